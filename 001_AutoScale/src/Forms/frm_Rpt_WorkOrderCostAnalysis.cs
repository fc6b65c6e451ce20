/*
 * Lists the same GetWeighingRecords rows as the other weighing reports, here titled 工单用料分析, with
 * no save callback or editable column.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 工单用料分析（菜单 M017）
    /// </summary>
    public class frm_Rpt_WorkOrderCostAnalysis : FrmGridTemp
    {
        public frm_Rpt_WorkOrderCostAnalysis()
            : base("工单用料分析", new B_MenuForms().GetWeighingRecords)
        {
        }
    }
}
