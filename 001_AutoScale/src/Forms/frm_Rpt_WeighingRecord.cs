/*
 * Lists what B_MenuForms.GetWeighingRecords returns in the grid template titled 过磅记录总表, passing no
 * save callback or editable column.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 过磅记录总表（菜单 M013）
    /// </summary>
    public class frm_Rpt_WeighingRecord : FrmGridTemp
    {
        public frm_Rpt_WeighingRecord()
            : base("过磅记录总表", new B_MenuForms().GetWeighingRecords)
        {
        }
    }
}
