/*
 * A read-only grid of interface log rows from GetMFGInterfaceLogs, with no save menu.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// MES 接口记录（菜单 M044）
    /// </summary>
    public class frm_MFG_InterfaceLog : FrmGridTemp
    {
        public frm_MFG_InterfaceLog()
            : base("MES 接口记录", new B_MenuForms().GetMFGInterfaceLogs)
        {
        }
    }
}
