/*
 * Configuration of one OPC item, filled in further when its group loads. The runtime Group stores
 * the added OPCItem and its ServerHandle here.
 */
namespace OPCDeviceService.Device
{
    /// <summary>
    /// OPC项配置
    /// </summary>
    public class Item
    {
        public string ItemID { get; set; }

        public int ClientHandle { get; set; }

        /// <summary>
        /// 服务端句柄：组加载（Group.InitLoad）时由OPC服务给出
        /// </summary>
        public int ServerHandle { get; set; }

        /// <summary>
        /// 小数位：读到的整数值除以 10^DecimalDigit
        /// </summary>
        public int DecimalDigit { get; set; }

        public int Byte { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// 组加载时加入OPC服务的项
        /// </summary>
        public OPCAutomation.OPCItem OPCItems { get; set; }

        /// <summary>
        /// 标签在OPC服务上的全名（ItemID），按标签名写入时用
        /// </summary>
        public string Del_ChannelNameForGroupName()
        {
            // Returns ItemID unchanged; the runtime Group's tag-name write compares tag names
            // against this value.
            return ItemID;
        }
    }
}
