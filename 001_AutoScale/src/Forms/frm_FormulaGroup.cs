/*
 * A read-only grid of formula group rows from GetFormulaGroups, with no save.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 配方组（菜单 M043）
    /// </summary>
    public class frm_FormulaGroup : FrmGridTemp
    {
        public frm_FormulaGroup()
            : base("配方组", new B_MenuForms().GetFormulaGroups)
        {
        }
    }
}
