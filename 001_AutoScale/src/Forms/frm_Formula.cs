/*
 * A read-only grid of formula rows from GetFormulas, with no save menu.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 配方管理（菜单 M004）
    /// </summary>
    public class frm_Formula : FrmGridTemp
    {
        public frm_Formula()
            : base("配方管理", new B_MenuForms().GetFormulas)
        {
        }
    }
}
