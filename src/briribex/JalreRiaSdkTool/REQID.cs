using UnityEngine;

namespace briribex.JalreRiaSdkTool
{
    /// <summary>
    /// Values are explicit, so reordering members does not change them; each value must stay
    /// unique.
    /// </summary>
    public enum REQID
    {
        /// <summary>
        /// 获取照片,保存返回路径
        /// </summary>
        GET_PHOTO=0 ,
        /// <summary>
        /// 获取视频路径,保存返回路径
        /// </summary>
        GET_VIDEO=1 ,
        /// <summary>
        /// 复制应用外异常的文件到SD卡上,取回
        /// </summary>
        CopyAssetToSDCard=2 ,
        /// <summary>
        /// 开启通知
        /// </summary>
        Open_Notification=3 ,
        /// <summary>
        /// 接收到信息(开启本地服务后,点击通知跳转到应用传入部分参数值数据)
        /// </summary>
        Receive_Message=4 ,
    }
}
