/*
 * Base component for objects that handle numbered events. It registers itself with the manager
 * picked by thisManagerType, receives events through Execute, and sends events to any manager type
 * through MessageManager. Bind records codes and registers them, UnBind removes all recorded
 * codes, and OnDestroy unbinds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageBase : MonoBehaviour
{
	ManagerBase _managerBase;
	List<int> lisMessage = new List<int>();

	ManagerBase managerBase {
		get {
			// The manager is looked up lazily on first use; a NONE type only logs an error and the
			// lookup still runs.
			if (_managerBase == null) {
				if (thisManagerType == ManagerType.NONE)
					Debug.LogError("未设置ManagerType! " + GetType().ToString());
				_managerBase = MessageManager.instance.GetManagerByType(thisManagerType);
			}
			return _managerBase;
		}
	}

	protected virtual ManagerType thisManagerType { get; set; }

	public virtual void Execute(int eventCode, params object[] paras)
	{
		
	}

	public void Dispatch(ManagerType managerType, int eventCode, params object[] paras)
	{
		MessageManager.instance.Dispatch(managerType, eventCode, paras);
	}

	protected void Bind(params Int32[] eventCodes)
	{
		lisMessage.AddRange(eventCodes);
		// Passes every code bound so far, not only the new ones, so repeated Bind calls resend
		// earlier codes.
		managerBase.Add(lisMessage.ToArray(), this);
	}

	protected void UnBind()
	{
		managerBase.Remove(lisMessage.ToArray(), this);
		lisMessage.Clear();
	}

	protected virtual void OnDestroy()
	{
		if (lisMessage != null) {
			UnBind();
		}
	}
}
