/*
 * A read-only grid of rows from GetBucketStockInRecords, with no save menu.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 料桶入料记录（菜单 M018）
    /// </summary>
    public class frm_Rpt_BucketStockInRecord : FrmGridTemp
    {
        public frm_Rpt_BucketStockInRecord()
            : base("料桶入料记录", new B_MenuForms().GetBucketStockInRecords)
        {
        }
    }
}
