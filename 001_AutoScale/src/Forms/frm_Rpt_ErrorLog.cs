/*
 * A read-only grid of rows from GetWeighingErrors, with no save menu.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 异常记录（菜单 M015）
    /// </summary>
    public class frm_Rpt_ErrorLog : FrmGridTemp
    {
        public frm_Rpt_ErrorLog()
            : base("异常记录", new B_MenuForms().GetWeighingErrors)
        {
        }
    }
}
