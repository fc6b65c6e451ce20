using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 组成料桶（菜单 M003），可改 MaterialNo 并保存
    /// </summary>
    public class frm_MaterialAndBucket : FrmGridTemp
    {
        /// <summary>
        /// 调用者设置的当前用户权限（AuthModel 列表）
        /// </summary>
        public System.Collections.IList listAuthModel;

        public frm_MaterialAndBucket()
            : base("组成料桶", new B_MenuForms().GetBuckets, new B_MenuForms().UpdateBucketMaterial, "MaterialNo")
        {
        }
    }
}
