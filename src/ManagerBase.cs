using System.Collections.Generic;

/// <summary>
/// Holds the listeners bound to each event code. MessageManager makes one manager per ManagerType
/// and hands each Dispatch to it.
/// </summary>
public class ManagerBase
{
    private Dictionary<int, List<MessageBase>> dicMessage = new Dictionary<int, List<MessageBase>>();

    /// <summary>
    /// A listener is kept once per code, so codes passed again by a later Bind change nothing.
    /// </summary>
    public void Add(int[] eventCodes, MessageBase listener)
    {
        for (int i = 0; i < eventCodes.Length; i++)
        {
            List<MessageBase> lisListener = dicMessage.TryGet(eventCodes[i]);
            if (lisListener == null)
            {
                lisListener = new List<MessageBase>();
                dicMessage.Add(eventCodes[i], lisListener);
            }
            if (!lisListener.Contains(listener))
            {
                lisListener.Add(listener);
            }
        }
    }

    public void Remove(int[] eventCodes, MessageBase listener)
    {
        for (int i = 0; i < eventCodes.Length; i++)
        {
            List<MessageBase> lisListener = dicMessage.TryGet(eventCodes[i]);
            if (lisListener != null)
            {
                lisListener.Remove(listener);
            }
        }
    }

    public void Execute(int eventCode, params object[] paras)
    {
        List<MessageBase> lisListener = dicMessage.TryGet(eventCode);
        if (lisListener == null)
            return;
        // A copy, so a listener may bind or unbind while the event is handed on.
        foreach (MessageBase listener in lisListener.ToArray())
        {
            listener.Execute(eventCode, paras);
        }
    }
}
