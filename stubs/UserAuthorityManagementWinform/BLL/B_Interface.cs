// 替身：代替厂商的登录与权限库 UserAuthorityManagementWinform（本程序无法取得）的接口类。
using System.Collections.Generic;
using System.Windows.Controls;
using UserAuthorityManagementWinform.Common;
using UserAuthorityManagementWinform.DAL;
using UserAuthorityManagementWinform.FormsStyle2;
using UserAuthorityManagementWinform.Model;

namespace UserAuthorityManagementWinform.BLL
{
    /// <summary>
    /// 菜单生成、语言、权限与登录。状态是静态的：每次 new 的实例都看到同一份菜单、回调与登录用户
    /// </summary>
    public class B_Interface
    {
        /// <summary>
        /// GenerateMenu 生成的菜单项（菜单编号 → MenuItem）。记作 object，没有 WPF 时（Mono）本类也能载入，登录照常
        /// </summary>
        private static Dictionary<string, object> menuItems;

        // 同一个方法重复登记只记一次
        public void SetFormAuthCheckDelegentEvent(D_Api.DelegEvent deleg)
        {
            D_Api.AuthCheckEvent -= deleg;
            D_Api.AuthCheckEvent += deleg;
        }

        public void SetFormAuthInitDelegentEvent(D_Api.DelegEvent deleg)
        {
            D_Api.AuthInitEvent -= deleg;
            D_Api.AuthInitEvent += deleg;
        }

        public void SetMenuClickDelegentEvent(D_Api.DelegEvent deleg)
        {
            D_Api.MenuClickEvent -= deleg;
            D_Api.MenuClickEvent += deleg;
        }

        public void SetMenuClickDelegentEvent(D_Api.MenuNoDelegEvent deleg)
        {
            D_Api.MenuNoClickEvent -= deleg;
            D_Api.MenuNoClickEvent += deleg;
        }

        /// <summary>
        /// 按菜单定义在 menu 中生成菜单项，标题用当前语言
        /// </summary>
        public void GenerateMenu(ref Menu menu)
        {
            menu.Items.Clear();
            menuItems = new Dictionary<string, object>();
            foreach (Definition d in Definition.Menus)
            {
                MenuItem item = new MenuItem() { Tag = d.MenuNo, Header = d.Caption(Mtd.Language) };
                if (d.Click != "")
                {
                    item.Click += (sender, e) => D_Api.MenuClick(d.MenuNo);
                }
                if (d.Parent == "") menu.Items.Add(item); else ((MenuItem)menuItems[d.Parent]).Items.Add(item);
                menuItems[d.MenuNo] = item;
            }
        }

        /// <summary>
        /// 把 menu 中各菜单项的标题换成当前语言
        /// </summary>
        public void MenuSetLanguage(ref Menu menu)
        {
            SetCaptions(menu.Items);
        }

        private void SetCaptions(ItemCollection items)
        {
            foreach (object o in items)
            {
                MenuItem item = o as MenuItem;
                if (item == null || !(item.Tag is string)) continue;
                Definition d = Definition.Find((string)item.Tag);
                if (d != null) item.Header = d.Caption(Mtd.Language);
                SetCaptions(item.Items);
            }
        }

        /// <summary>
        /// 按当前用户的权限启用或停用生成的菜单项，然后调用权限初始化的回调
        /// </summary>
        public void SetAuthorityWPFMenu()
        {
            if (menuItems != null) EnableMenuItems();
            if (D_Api.AuthInitEvent != null) D_Api.AuthInitEvent(new string[] { Mtd.UserNo });
        }

        private void EnableMenuItems()
        {
            foreach (KeyValuePair<string, object> kv in menuItems)
            {
                ((MenuItem)kv.Value).IsEnabled = D_Api.GetAuthByMenuNo(kv.Key).Count > 0;
            }
        }

        /// <summary>
        /// 生成的菜单项，没有则为 null
        /// </summary>
        public MenuItem GetMenu(string menuNo)
        {
            object item = null;
            if (menuItems != null) menuItems.TryGetValue(menuNo, out item);
            return (MenuItem)item;
        }

        public List<AuthModel> GetAuthByMenuNo(string menuNo)
        {
            return D_Api.GetAuthByMenuNo(menuNo);
        }

        /// <summary>
        /// 登录窗选一个用户；确定后记下用户、套用权限并调用登录检查的回调，取消则不变
        /// </summary>
        public void Login()
        {
            using (frm_Login frm = new frm_Login())
            {
                if (frm.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                Mtd.UserNo = frm.UserNo;
                Mtd.UserNickName = frm.NickName;
            }
            AfterUserChanged();
        }

        public void Logout()
        {
            Mtd.UserNo = "";
            Mtd.UserNickName = "";
            AfterUserChanged();
        }

        private void AfterUserChanged()
        {
            SetAuthorityWPFMenu();
            if (D_Api.AuthCheckEvent != null) D_Api.AuthCheckEvent(new string[] { Mtd.UserNo });
        }
    }
}
