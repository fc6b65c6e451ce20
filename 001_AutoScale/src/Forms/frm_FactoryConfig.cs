/*
 * Edits factory configuration rows in the ConfigValue column and announces a successful save
 * through ModifyFactoryConfig.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 工厂参数设定（菜单 M030），可改 ConfigValue 并保存
    /// </summary>
    public class frm_FactoryConfig : FrmGridTemp
    {
        public delegate void delModifyFactoryConfig();
        public event delModifyFactoryConfig ModifyFactoryConfig;

        public frm_FactoryConfig()
            : base("工厂参数设定", new B_MenuForms().GetFactoryConfig, new B_MenuForms().UpdateFactoryConfig, "ConfigValue")
        {
        }

        protected override void AfterSave()
        {
            // Runs only after modified rows were saved. doDelegCommon fires first, then
            // ModifyFactoryConfig.
            base.AfterSave();
            if (ModifyFactoryConfig != null) ModifyFactoryConfig();
        }
    }
}
