namespace AutoScale.Model
{
    /// <summary>
    /// 上报数据队列查询条件：未设置（null 或空）的条件不参与查询
    /// </summary>
    public class UploadTasksModel
    {
        /// <summary>
        /// 是否已完成
        /// </summary>
        public bool IsFinished { get; set; }

        /// <summary>
        /// 队列编号（任务代码），模糊匹配
        /// </summary>
        public string TaskCode { get; set; }

        /// <summary>
        /// 完成时间起，格式 yyyy-MM-dd HH:mm
        /// </summary>
        public string FinishTimeFrom { get; set; }

        /// <summary>
        /// 完成时间止，格式 yyyy-MM-dd HH:mm
        /// </summary>
        public string FinishTimeTo { get; set; }
    }
}
