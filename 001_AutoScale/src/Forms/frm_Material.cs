/*
 * A read-only grid of material rows from GetMaterials, with no save menu.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 物料（菜单 M046）
    /// </summary>
    public class frm_Material : FrmGridTemp
    {
        public frm_Material()
            : base("物料", new B_MenuForms().GetMaterials)
        {
        }
    }
}
