namespace AutoScale.Model.ManualPC
{
    /// <summary>
    /// 工单排程的一行（手工秤主界面的排程列表）
    /// </summary>
    public class ScheduleDetail
    {
        public string WorkOrderNo { get; set; }

        /// <summary>
        /// 配方编号
        /// </summary>
        public string FormulaNo { get; set; }

        public string FormulaName { get; set; }

        /// <summary>
        /// 批次：已完成批次/工单批次
        /// </summary>
        public string Batch { get; set; }

        /// <summary>
        /// 工单状态：0 待生产，1 生产中，2 已完成
        /// </summary>
        public int MaterialMeteringState { get; set; }
    }
}
