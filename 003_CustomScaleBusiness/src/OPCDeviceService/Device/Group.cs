/*
 * Configuration of one OPC group and its items. The runtime Group uses Name to create the group on
 * the server and adds listItems in list order. It subscribes to data changes only when DataChange
 * is true.
 */
using System.Collections.Generic;

namespace OPCDeviceService.Device
{
    /// <summary>
    /// OPC组配置
    /// </summary>
    public class Group
    {
        public string Name { get; set; }

        public string ChannelName { get; set; }

        public int UpdateRate { get; set; }

        /// <summary>
        /// 组是否启用（写入前检查）
        /// </summary>
        public bool IsSubscribed { get; set; }

        /// <summary>
        /// 组是否订阅数据变化（DataChange）
        /// </summary>
        public bool DataChange { get; set; }

        public bool Write { get; set; }

        public bool Read { get; set; }

        /// <summary>
        /// 本组读写的基准事务号
        /// </summary>
        public int TransactionID { get; set; }

        public List<Item> listItems { get; set; }

        public int ItemCount
        {
            // Throws NullReferenceException if listItems was never set.
            get { return listItems.Count; }
        }

        /// <summary>
        /// 按标签名写入时的标签：即本组的项
        /// </summary>
        public List<Item> listTags
        {
            // Returns the same list, not a copy, so changes made through either property are
            // shared.
            get { return listItems; }
        }
    }
}
