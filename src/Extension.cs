/// <summary>
/// Downcasts a ManagerBase or BasePanel to a derived type; a mismatched type throws
/// InvalidCastException.
/// </summary>
public static class Extension
{
    public static T ToManager<T>(this ManagerBase value)
        where T : ManagerBase
    {
        return (T)value;
    }

    public static T ToClass<T>(this BasePanel value)
        where T : BasePanel
    {
        return (T)value;
    }
}
