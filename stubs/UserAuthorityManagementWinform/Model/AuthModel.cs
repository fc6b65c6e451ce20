// 替身：代替厂商的登录与权限库 UserAuthorityManagementWinform（本程序无法取得）中的权限模型。
namespace UserAuthorityManagementWinform.Model
{
    /// <summary>
    /// 一条权限：用户可使用的菜单项
    /// </summary>
    public class AuthModel
    {
        public string MenuNo { get; set; }

        public string UserNo { get; set; }
    }
}
