/*
 * Base form that exposes doDelegCommon. Derived forms call OnDelegCommon to pass strings to any
 * subscriber, and nothing happens when there is none.
 */
using System.Windows.Forms;

namespace AutoScale.Forms.frmTemplates
{
    /// <summary>
    /// 窗体模板：菜单打开的窗体，保存后以 doDelegCommon 通知调用者
    /// </summary>
    public class FrmTemp : Form
    {
        public delegate void DelegCommon(string[] p);

        /// <summary>
        /// 窗体数据变更后通知调用者
        /// </summary>
        public event DelegCommon doDelegCommon;

        protected void OnDelegCommon(params string[] p)
        {
            if (doDelegCommon != null) doDelegCommon(p);
        }
    }
}
