/*
 * Shows GetWeighingRecords rows in the grid template titled 过磅条码, with no save callback or
 * editable column.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 过磅条码（菜单 M014）
    /// </summary>
    public class frm_WeighingBarcode : FrmGridTemp
    {
        public frm_WeighingBarcode()
            : base("过磅条码", new B_MenuForms().GetWeighingRecords)
        {
        }
    }
}
