/*
 * Exposes five user-scoped scale settings through one shared, synchronized instance; each property
 * reads or writes the settings store under its own name and falls back to the declared default
 * string, converted to the property type.
 */
using System.Configuration;

namespace AutoScale.Properties
{
    /// <summary>
    /// 用户设置：手工秤的称重设置（ScaleSetting 修改并保存，工位称量时读取）
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that concurrent readers and writers are serialized;
        /// every caller shares this one object through Default.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// 零点上限(kg)：净重不超过它（且不低于下限）视为秤在零点
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0.05")]
        public decimal ZeroUpperlimit
        {
            // With the defaults, a net weight of 0.03 lies between -0.05 and 0.05 and counts as
            // zero, while 0.06 does not.
            get { return (decimal)this["ZeroUpperlimit"]; }
            set { this["ZeroUpperlimit"] = value; }
        }

        /// <summary>
        /// 零点下限(kg)
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("-0.05")]
        public decimal ZeroLowerlimit
        {
            get { return (decimal)this["ZeroLowerlimit"]; }
            set { this["ZeroLowerlimit"] = value; }
        }

        /// <summary>
        /// 零点稳定次数：连续这么多次读数在零点内才算回零
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public decimal ZeroStableTimes
        {
            get { return (decimal)this["ZeroStableTimes"]; }
            set { this["ZeroStableTimes"] = value; }
        }

        /// <summary>
        /// 称重稳定次数：连续这么多次读数不变才算重量稳定
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("5")]
        public decimal WeightStableTimes
        {
            get { return (decimal)this["WeightStableTimes"]; }
            set { this["WeightStableTimes"] = value; }
        }

        /// <summary>
        /// 手动去皮：是时由操作员在秤上去皮，否则启动称量时以秤上的重量为皮重
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsManualTare
        {
            get { return (bool)this["IsManualTare"]; }
            // Setters change only the in-memory value, which persists once Save, inherited from
            // ApplicationSettingsBase, is called.
            set { this["IsManualTare"] = value; }
        }
    }
}
