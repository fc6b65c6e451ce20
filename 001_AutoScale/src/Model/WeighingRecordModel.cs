namespace AutoScale.Model
{
    /// <summary>
    /// 一条称量记录（表 WeighingRecord，重量以 kg 计；表中以 g 存）
    /// </summary>
    public class WeighingRecordModel
    {
        /// <summary>
        /// 料仓（工位）号，按它排序打印
        /// </summary>
        public int ChannelNo_Sort { get; set; }

        /// <summary>
        /// 称量重量（kg）
        /// </summary>
        public decimal WeighingValue { get; set; }

        /// <summary>
        /// 超差：0 否，1 是
        /// </summary>
        public int IsError { get; set; }

        /// <summary>
        /// 异常标签上的位置：0 不打印，1 超差行，2 超差工位表
        /// </summary>
        public int PrintError { get; set; }
    }
}
