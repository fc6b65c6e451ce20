// 替身：代替厂商的登录与权限库 UserAuthorityManagementWinform（本程序无法取得）中的公共参数。
namespace UserAuthorityManagementWinform.Common
{
    /// <summary>
    /// 权限库的公共参数：当前语言与登录用户（AutoScale.Common.Mtd.Language 读写的就是这里的 Language）
    /// </summary>
    public class Mtd
    {
        /// <summary>
        /// 当前语言（如 zh-CN、en-US），菜单标题按它显示
        /// </summary>
        public static string Language = "zh-CN";

        /// <summary>
        /// 登录用户编号，未登录为 ""
        /// </summary>
        public static string UserNo = "";

        /// <summary>
        /// 登录用户昵称，未登录为 ""
        /// </summary>
        public static string UserNickName = "";
    }
}
