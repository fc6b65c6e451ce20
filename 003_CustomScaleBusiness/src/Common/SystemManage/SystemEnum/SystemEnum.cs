/*
 * Declares the enumerations the scale business code shares: manual signal handles, parameter
 * groups, run states, log sources, and two flag and alarm enums that hold only None.
 */
using System.ComponentModel;

namespace CustomScale.Business.Common.SystemManage.SystemEnum
{
    /// <summary>
    /// 手动计量信号（值即 ManualMeasuringSignal 组各项的 ClientHandle）
    /// </summary>
    public enum ManualMeasuringSignal
    {
        DownloadManualFormulaSignal = 1,
        MachineUpAndDown = 2,
        ManualMobileChainConveyor = 3,
        StartTheManualMeasurement = 4,
        ManualStopWeighing = 5
    }

    /// <summary>
    /// 系统参数类型（保存、读取参数时区分参数组）；FormulaDown 为配方下载交握
    /// </summary>
    public enum SystemSettingTypeEnum
    {
        defualt,
        VibrationOpen,
        VibrationClose,
        MeasuringTimeout,
        OtherSystemParameter,
        MachineType,
        BucketType,
        EmptyMachine,
        /// <summary>
        /// FormulaDown is the only value that CustomTemplate's formula-download handler reacts to.
        /// </summary>
        FormulaDown
    }

    /// <summary>
    /// 下一次计量旗标（值为旗标数组的下标）
    /// </summary>
    public enum NextMeasuringEnum
    {
        None = 0
    }

    /// <summary>
    /// 报警类型
    /// </summary>
    public enum AlarmEnum
    {
        None = 0
    }

    /// <summary>
    /// 运行状态（运行按钮按状态动作）
    /// </summary>
    public enum RunningState
    {
        /// <summary>
        /// CustomTemplate sets RUNNING when the PLC confirms a run and Error on an alarm. A reset,
        /// a finished order or cleared alarms return it to IDLE.
        /// </summary>
        IDLE,
        Ready,
        RUNNING,
        Pause,
        MANUAL,
        Error
    }

    /// <summary>
    /// 日志类别（说明文字为日志的来源名）
    /// </summary>
    public enum LogTypeEnum
    {
        [Description("手动计量")]
        ManualMeasuring
    }
}
