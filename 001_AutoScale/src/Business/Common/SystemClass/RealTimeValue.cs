using AutoScale.BLL.DAL;

namespace AutoScale.Business.Common.SystemClass
{
    /// <summary>
    /// 系统实时状态
    /// </summary>
    public static class RealTimeValue
    {
        /// <summary>
        /// 机器报警
        /// </summary>
        public static class MachineAlarm
        {
            /// <summary>
            /// 数据库连接异常：数据库连不上时为 true
            /// </summary>
            public static bool DataBaseError
            {
                get { return !DbHelper.CanConnect(); }
            }
        }
    }
}
