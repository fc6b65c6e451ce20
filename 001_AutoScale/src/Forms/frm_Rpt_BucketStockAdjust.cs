/*
 * A read-only grid of rows from GetBucketStockAdjusts, with no save menu.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 料桶库存调整记录（菜单 M016）
    /// </summary>
    public class frm_Rpt_BucketStockAdjust : FrmGridTemp
    {
        public frm_Rpt_BucketStockAdjust()
            : base("料桶库存调整记录", new B_MenuForms().GetBucketStockAdjusts)
        {
        }
    }
}
