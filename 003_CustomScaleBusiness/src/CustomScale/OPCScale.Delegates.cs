/*
 * Declares delegate types nested in OPCScale that set callback signatures: a single bool, a call
 * with no arguments, or dictionaries keyed by int holding double or bool values, some paired with
 * a SystemSettingTypeEnum or a string tag.
 */
using System.Collections.Generic;
using CustomScale.Business.Common.SystemManage.SystemEnum;

namespace CustomScale.Business.CustomScale
{
    /// <summary>
    /// OPC通讯
    /// </summary>
    public partial class OPCScale
    {
        #region 委托

        public delegate void ConnectionEventArgs(bool Value);

        public delegate void DataUpLoadEventArgs(Dictionary<int, double> dicValue);

        public delegate void DeviceActionEventArgs();

        /// <summary>
        /// Same shape as GetDoubleValueEventArgs, except the dictionary values are bool instead of
        /// double.
        /// </summary>
        public delegate void GetBoolenValueEventArgs(SystemSettingTypeEnum systemSettingType, Dictionary<int, bool> dicValue);

        public delegate void GetDoubleValueEventArgs(SystemSettingTypeEnum systemSettingType, Dictionary<int, double> dicValue);

        /// <summary>
        /// Pairs a bool with the ManualMeasuringSignal passed alongside it.
        /// </summary>
        public delegate void ManualMeasuringSignalWriteCompleteEventArgs(bool value, ManualMeasuringSignal ManualMeasuringSignal);

        public delegate void RealTimeValueEventArgs(string RealTimeTag, Dictionary<int, bool> dicValue);

        public delegate void SaveParameterActionEventArgs(SystemSettingTypeEnum systemSettingType);

        #endregion
    }
}
