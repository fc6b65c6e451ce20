using System.Configuration;

namespace AutoScale.Business.Common.SystemClass
{
    /// <summary>
    /// 系统设置（来自 App.config 的 appSettings）
    /// </summary>
    public static class SysteSetting
    {
        /// <summary>
        /// 智能模式：二段速、三段速、寸动由设备自行控制，不显示
        /// </summary>
        public static bool SmartMode = Setting("SmartMode");

        /// <summary>
        /// 智能模式下是否使用落差
        /// </summary>
        public static bool Drop = Setting("Drop");

        private static bool Setting(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            return !string.IsNullOrEmpty(value) && bool.Parse(value);
        }
    }
}
