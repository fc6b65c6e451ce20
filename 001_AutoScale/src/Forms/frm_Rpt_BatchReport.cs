/*
 * A read-only grid of GetWeighingRecords rows, the same source as data analysis.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 配料批次（菜单 M040）
    /// </summary>
    public class frm_Rpt_BatchReport : FrmGridTemp
    {
        public frm_Rpt_BatchReport()
            : base("配料批次", new B_MenuForms().GetWeighingRecords)
        {
        }
    }
}
