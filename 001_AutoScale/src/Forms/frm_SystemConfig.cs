/*
 * Gives the grid template GetSystemConfig as loader, UpdateSystemConfig as saver and ConfigValue
 * as the editable column, each from its own B_MenuForms instance.
 */
using AutoScale.BLL.Forms;
using AutoScale.Forms.frmTemplates;

namespace AutoScale.Forms
{
    /// <summary>
    /// 系统参数设定（菜单 M029），可改 ConfigValue 并保存
    /// </summary>
    public class frm_SystemConfig : FrmGridTemp
    {
        public frm_SystemConfig()
            : base("系统参数设定", new B_MenuForms().GetSystemConfig, new B_MenuForms().UpdateSystemConfig, "ConfigValue")
        {
        }
    }
}
