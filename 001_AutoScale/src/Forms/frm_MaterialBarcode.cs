/*
 * A read-only grid of GetMaterials rows, the same source as the material form.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 料号条码（菜单 M007）
    /// </summary>
    public class frm_MaterialBarcode : FrmGridTemp
    {
        public frm_MaterialBarcode()
            : base("料号条码", new B_MenuForms().GetMaterials)
        {
        }
    }
}
