/*
 * Settings for one OPC server: its address, its ProgID, default settings for new groups, and the
 * groups and per-line channels configured under it.
 */
using System.Collections.Generic;

namespace OPCDeviceService.Device
{
    /// <summary>
    /// OPC服务配置（DeviceSettingsTest.xml 的 OPCServer 节点）
    /// </summary>
    public class Server
    {
        public string ServerIP { get; set; }

        /// <summary>
        /// OPC服务名（ProgID）
        /// </summary>
        public string ServerName { get; set; }

        public bool DefaultGroupIsActive { get; set; }

        public float DefaultGroupDeadband { get; set; }

        public int DefaultGroupUpdateRate { get; set; }

        public string Name { get; set; }

        public string ChannelName { get; set; }

        public List<Group> listGroups { get; set; }

        /// <summary>
        /// 通道（每条生产线一个）
        /// </summary>
        public List<Channel> listChannels { get; set; }
    }
}
