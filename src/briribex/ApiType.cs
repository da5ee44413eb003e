/*
 * Names the server request types; VersionManager uses getAppVersion for its update check.
 */
namespace briribex
{
    /// <summary>
    /// 接口类型
    /// </summary>
    public enum ApiType
    {
        none,
        getLogin,
        ModifyPassword,
        SMSCode,
        Region,
        getAppVersion,
        getProjectId,
        getStudentClass,
        getUserInfo,
        unsubscribe,
    }
}
