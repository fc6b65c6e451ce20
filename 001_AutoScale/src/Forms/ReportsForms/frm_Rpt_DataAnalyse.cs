/*
 * A read-only grid of GetWeighingRecords rows, the same source as the batch report form.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms.ReportsForms
{
    /// <summary>
    /// 数据分析（菜单 M047）
    /// </summary>
    public class frm_Rpt_DataAnalyse : FrmGridTemp
    {
        public frm_Rpt_DataAnalyse()
            : base("数据分析", new B_MenuForms().GetWeighingRecords)
        {
        }
    }
}
