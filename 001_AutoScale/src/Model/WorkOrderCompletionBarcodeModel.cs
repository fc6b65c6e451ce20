using System.Collections.Generic;

namespace AutoScale.Model
{
    /// <summary>
    /// 工单一批（一桶）完成后打印标签的内容
    /// </summary>
    public class WorkOrderCompletionBarcodeModel
    {
        public string WorkOrderNo { get; set; }

        public int Batch { get; set; }

        /// <summary>
        /// 产品（配方名称）
        /// </summary>
        public string ProductNo { get; set; }

        /// <summary>
        /// 超差行的工位，如 [1]
        /// </summary>
        public string AlarmStation { get; set; }

        /// <summary>
        /// 这一批的称量记录
        /// </summary>
        public List<WeighingRecordModel> listWeighingRecordModels { get; set; }
    }
}
