/*
 * Gives the grid template GetBucketsToAdd as loader, AddTankStorage as saver and AddWeight as
 * editable column, the same calls BarcodeScanning makes for weighted scans.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 罐仓投料（菜单 M041），可改 AddWeight 并保存
    /// </summary>
    public class frm_TankStorageAdd : FrmGridTemp
    {
        public frm_TankStorageAdd()
            : base("罐仓投料", new B_MenuForms().GetBucketsToAdd, new B_MenuForms().AddTankStorage, "AddWeight")
        {
        }
    }
}
