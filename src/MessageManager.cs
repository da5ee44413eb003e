/*
 * Singleton registry. On construction it creates one manager for each ManagerType value except
 * NONE, where the value's name resolves to a class through Type.GetType. It then routes dispatched
 * events to the manager stored for the requested type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageManager
{
	private Dictionary<ManagerType, ManagerBase> dicAllManager = new Dictionary<ManagerType, ManagerBase>();
	/// <summary>
	/// Created when the class is first used, so all managers are built on the first access to
	/// instance.
	/// </summary>
	static readonly MessageManager _instance = new MessageManager();

	private MessageManager()
	{
        Array values = Enum.GetValues(typeof(ManagerType));
        for (int i = 0; i < values.Length; i++)
        {
            ManagerType mt = (ManagerType)values.GetValue(i);  
            if (mt == ManagerType.NONE)
                continue;
            // A bare type name is searched only in the executing assembly and mscorlib; enum
            // values without a matching class are skipped.
            Type t = Type.GetType(mt.ToString());
            if (t == null)
                continue;
            // The class needs a public parameterless constructor and must derive from ManagerBase;
            // otherwise creation or the cast throws.
            ManagerBase managerBase = (ManagerBase)Activator.CreateInstance(t);
            dicAllManager.Add(mt, managerBase);
        }
    }

	public static MessageManager instance
	{
		get
		{
			return _instance;
		}
	}

	public ManagerBase GetManagerByType(ManagerType managerType)
	{
		return dicAllManager.TryGet(managerType);
	}

	public void Dispatch(ManagerType managerType, int eventCode, params object[] paras) 
	{
		GetManagerByType(managerType).Execute(eventCode, paras);
	}

}
