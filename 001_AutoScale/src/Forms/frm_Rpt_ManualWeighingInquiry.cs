/*
 * Lists what B_MenuForms.GetWeighingRecords returns in the grid template titled 手动称量跟踪, passing no
 * save callback or editable column.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 手动称量跟踪（菜单 M020）
    /// </summary>
    public class frm_Rpt_ManualWeighingInquiry : FrmGridTemp
    {
        public frm_Rpt_ManualWeighingInquiry()
            : base("手动称量跟踪", new B_MenuForms().GetWeighingRecords)
        {
        }
    }
}
