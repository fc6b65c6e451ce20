/*
 * A read-only grid of rows from GetFinishedWorkOrders, with no save menu.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 完工工单（菜单 M011）
    /// </summary>
    public class frm_FinishWorkOrder : FrmGridTemp
    {
        public frm_FinishWorkOrder()
            : base("完工工单", new B_MenuForms().GetFinishedWorkOrders)
        {
        }
    }
}
