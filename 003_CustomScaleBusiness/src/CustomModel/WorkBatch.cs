namespace CustomScale.Business.CustomModel
{
    /// <summary>
    /// 排入生产的工单及其完成的批数
    /// </summary>
    public class WorkBatch
    {
        public string WorkOrderNo { get; set; }

        /// <summary>
        /// 已完成批数
        /// </summary>
        public int FinishBatch { get; set; }

        /// <summary>
        /// 工单是否完成
        /// </summary>
        public bool isComplete { get; set; }
    }

    /// <summary>
    /// 生产中的工单
    /// </summary>
    public class WorkOrderModel : WorkBatch
    {
        /// <summary>
        /// 批数
        /// </summary>
        public int Batch { get; set; }

        public string FormulaCode { get; set; }

        public string FormulaName { get; set; }

        /// <summary>
        /// 配方已修改，下次下载配方前重新读取
        /// </summary>
        public bool isUpdateFormula { get; set; }
    }
}
