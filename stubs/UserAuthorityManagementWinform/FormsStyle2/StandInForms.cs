// 替身：代替厂商的登录与权限库 UserAuthorityManagementWinform（本程序无法取得）的管理窗体。
// 用户、群组与权限的维护属于登录服务；替身的窗体只显示它的固定名单。
using System.Windows.Forms;
using UserAuthorityManagementWinform.DAL;

namespace UserAuthorityManagementWinform.FormsStyle2
{
    public class StandInForm : Form
    {
        public StandInForm(string text)
        {
            Text = text;
            ClientSize = new System.Drawing.Size(360, 120);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new Label()
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(10),
                Text = "替身：用户与权限由登录服务维护。\r\n可登录的用户（编号|昵称）：" + string.Join("，", Definition.Users)
                    + "\r\n登录后可用全部菜单；未登录只可登录、切换语言与离开系统。"
            });
        }
    }

    public class frm_UserChangePassword : StandInForm
    {
        public frm_UserChangePassword() : base("修改密码") { }
    }

    public class frm_UserGroup : StandInForm
    {
        public frm_UserGroup() : base("群组资料") { }
    }

    public class frm_GroupAuthUserWinform : StandInForm
    {
        public frm_GroupAuthUserWinform() : base("群组授权维护") { }
    }

    public class frm_User : StandInForm
    {
        public frm_User() : base("用户资料维护") { }
    }

    public class frm_UserGroupMapping : StandInForm
    {
        public frm_UserGroupMapping() : base("用户群组设定") { }
    }

    public class frm_Init : StandInForm
    {
        public frm_Init() : base("参数设定") { }
    }
}
