/*
 * Shows the rows from B_MenuForms.GetWorkOrders in the grid template titled 工单, without a save
 * callback or editable column.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 工单（菜单 M010）
    /// </summary>
    public class frm_WorkOrder : FrmGridTemp
    {
        public frm_WorkOrder()
            : base("工单", new B_MenuForms().GetWorkOrders)
        {
        }
    }
}
