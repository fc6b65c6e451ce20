// 替身：代替厂商的登录与权限库 UserAuthorityManagementWinform（本程序无法取得）的登录窗。
using System;
using System.Windows.Forms;
using UserAuthorityManagementWinform.DAL;

namespace UserAuthorityManagementWinform.FormsStyle2
{
    /// <summary>
    /// 登录：从固定的用户名单中选一个用户（替身不验证密码）
    /// </summary>
    public class frm_Login : Form
    {
        private ComboBox cbUser;

        public string UserNo { get; private set; }

        public string NickName { get; private set; }

        public frm_Login()
        {
            Text = "用户登录";
            ClientSize = new System.Drawing.Size(260, 80);
            StartPosition = FormStartPosition.CenterScreen;
            cbUser = new ComboBox() { Name = "cbUser", DropDownStyle = ComboBoxStyle.DropDownList, Left = 10, Top = 10, Width = 240 };
            cbUser.Items.AddRange(Definition.Users);
            cbUser.SelectedIndex = 0;
            Button btnOK = new Button() { Name = "btnOK", Text = "确定", Left = 90, Top = 45 };
            btnOK.Click += btnOK_Click;
            Button btnCancel = new Button() { Name = "btnCancel", Text = "取消", Left = 175, Top = 45, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { cbUser, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string[] user = cbUser.SelectedItem.ToString().Split('|');
            UserNo = user[0];
            NickName = user[1];
            DialogResult = DialogResult.OK;
        }
    }
}
