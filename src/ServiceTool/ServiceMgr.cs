using briribex;
using UnityEngine;
using FENVENIA.Framework.Tool;
using UnityEngine.EventSystems;

namespace ServiceTool
{
    /// <summary>
    /// 统一通知的服务器的状态
    /// </summary>
    public enum ServiceStatus
    {
        /// <summary>
        /// Values are implicit, so RUNNING is 0 and the default value.
        /// </summary>
        RUNNING,
        PAUSE,
        RESUME,
        CLOSE,
    }
    /// <summary>
    /// 服务的类型，服务不设计同时创建两个，每个service之间要建立关系
    /// </summary>
    public enum ServiceType
    {
        /// <summary>
        /// Values follow declaration order; inserting a member shifts every value below it.
        /// </summary>
        WifiService,
        BluetoothService,
        /// <summary>
        /// 综合服务 ---> 蓝牙和wifi 搜到的（==>可以在 内容配置里生成 ）
        /// </summary>
        HandlerService,
    }
}
