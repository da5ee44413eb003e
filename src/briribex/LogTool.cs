/*
 * Defines log categories and a log record of message, stack trace, display colour and category,
 * declared identically in two namespaces.
 */
using UnityEngine;

namespace briribex
{
    public enum eLogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
        All,
    }
    /// <summary>
    /// A default instance has null strings, a fully transparent colour and type Error.
    /// </summary>
    public struct sLogData
    {
        public string message;
        public string stackTrace;
        public Color color;
        public eLogType type;
    }
}

namespace FENVENIA.Framework
{
    public enum eLogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
        All,
    }
    public struct sLogData
    {
        public string message;
        public string stackTrace;
        public Color color;
        public eLogType type;
    }
}
