/*
 * Reads on/off switches from the SystemConfig table. Each property runs a query on every read,
 * with no caching, and only a stored value whose text is exactly "1" counts as on; a missing row
 * or any other value reads as off.
 */
using AutoScale.BLL.DAL;
using MySqlConnector;

namespace AutoScale.Business.Common.SystemClass
{
    /// <summary>
    /// 系统设置（表 SystemConfig，系统参数设定窗体维护；值 1 为开）
    /// </summary>
    public static class SysteSetting
    {
        /// <summary>
        /// 智能模式：二段速、三段速、寸动由设备自行控制，不显示
        /// </summary>
        public static bool SmartMode
        {
            get { return Setting("SmartMode"); }
        }

        /// <summary>
        /// 智能模式下是否使用落差
        /// </summary>
        public static bool Drop
        {
            get { return Setting("Drop"); }
        }

        private static bool Setting(string name)
        {
            object value = DbHelper.Scalar("SELECT ConfigValue FROM SystemConfig WHERE ConfigName = @ConfigName",
                new MySqlParameter("@ConfigName", name));
            return value != null && value.ToString() == "1";
        }
    }
}
