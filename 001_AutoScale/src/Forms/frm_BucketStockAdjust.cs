/*
 * Shows bucket rows from GetBuckets. Only Stock can be edited, and modified rows are saved through
 * AdjustBucketStock.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 料桶库存调整（菜单 M008），可改 Stock 并保存
    /// </summary>
    public class frm_BucketStockAdjust : FrmGridTemp
    {
        public frm_BucketStockAdjust()
            : base("料桶库存调整", new B_MenuForms().GetBuckets, new B_MenuForms().AdjustBucketStock, "Stock")
        {
        }
    }
}
