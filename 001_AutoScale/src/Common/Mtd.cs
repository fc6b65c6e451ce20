using System;
using System.Configuration;

namespace AutoScale.Common
{
    /// <summary>
    /// 程序公共参数（来自 App.config 的 appSettings）与公共方法
    /// </summary>
    public class Mtd
    {
        static Mtd()
        {
            Language = Setting("Language", "zh-CN");
        }

        /// <summary>
        /// 当前语言（如 zh-CN、en-US），与权限库的 UserAuthorityManagementWinform.Common.Mtd.Language 是同一个值
        /// </summary>
        public static string Language
        {
            get { return UserAuthorityManagementWinform.Common.Mtd.Language; }
            set { UserAuthorityManagementWinform.Common.Mtd.Language = value; }
        }

        /// <summary>
        /// 防呆（料号条码）开关
        /// </summary>
        public static bool FoolProofing = bool.Parse(Setting("FoolProofing", "false"));

        /// <summary>
        /// 功能类型，3 与 MachineType 99 一起表示分料机
        /// </summary>
        public static int FunctionType = int.Parse(Setting("FunctionType", "0"));

        public static int MachineType = int.Parse(Setting("MachineType", "0"));

        /// <summary>
        /// 通讯方式：0 本地（FBS），1 OPC
        /// </summary>
        public static int CommType = int.Parse(Setting("CommType", "0"));

        /// <summary>
        /// 是否为数字（可带小数）
        /// </summary>
        public bool isFloat(string value)
        {
            decimal d;
            return decimal.TryParse(value, out d);
        }

        private static string Setting(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}

namespace Common
{
    /// <summary>
    /// With using Common, Mtd names this class; it is AutoScale.Common.Mtd.
    /// </summary>
    public class Mtd : AutoScale.Common.Mtd
    {
    }
}
