// 替身：代替厂商的登录与权限库 UserAuthorityManagementWinform（本程序无法取得）的共享状态。
using System.Collections.Generic;
using UserAuthorityManagementWinform.Common;
using UserAuthorityManagementWinform.Model;

namespace UserAuthorityManagementWinform.DAL
{
    /// <summary>
    /// 各个 B_Interface 实例共用的回调与菜单点击的分派
    /// </summary>
    public class D_Api
    {
        public delegate void DelegEvent(string[] p);

        public delegate void MenuNoDelegEvent(string MenuNo, List<AuthModel> ListAuth);

        /// <summary>
        /// 登录、登出后调用
        /// </summary>
        internal static DelegEvent AuthCheckEvent;

        /// <summary>
        /// 权限套用到菜单后调用
        /// </summary>
        internal static DelegEvent AuthInitEvent;

        /// <summary>
        /// 点击菜单项：收到该项的点击内容（数组）
        /// </summary>
        internal static DelegEvent MenuClickEvent;

        /// <summary>
        /// 点击菜单项：收到该项的菜单编号与权限（点击内容为 "MenuNo" 的项）
        /// </summary>
        internal static MenuNoDelegEvent MenuNoClickEvent;

        /// <summary>
        /// 菜单项被点击：按定义只走两个回调中的一个
        /// </summary>
        public static void MenuClick(string menuNo)
        {
            Definition d = Definition.Find(menuNo);
            if (d.Click == "MenuNo")
            {
                if (MenuNoClickEvent != null) MenuNoClickEvent(menuNo, GetAuthByMenuNo(menuNo));
            }
            else if (MenuClickEvent != null)
            {
                MenuClickEvent(d.Click.Split(','));
            }
        }

        /// <summary>
        /// 当前用户对该菜单项的权限：需登录的项只给已登录的用户
        /// </summary>
        public static List<AuthModel> GetAuthByMenuNo(string menuNo)
        {
            List<AuthModel> list = new List<AuthModel>();
            Definition d = Definition.Find(menuNo);
            if (d != null && (!d.NeedLogin || Mtd.UserNickName != ""))
            {
                list.Add(new AuthModel() { MenuNo = menuNo, UserNo = Mtd.UserNo });
            }
            return list;
        }
    }
}
