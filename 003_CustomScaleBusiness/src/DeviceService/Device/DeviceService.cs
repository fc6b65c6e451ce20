/*
 * Connection settings and point groups for one fieldbus PLC. FBSScale connects with IP, Port and
 * StationNo, logs under Name, and finds groups by Name in listGroups.
 */
using System.Collections.Generic;

namespace DeviceService.Device
{
    /// <summary>
    /// 设备服务配置（DeviceSettingsTest.xml 的 DeviceService 节点）
    /// </summary>
    public class DeviceService
    {
        public string IP { get; set; }

        public int Port { get; set; }

        public string StationNo { get; set; }

        public string Name { get; set; }

        public string LineNo { get; set; }

        public List<Group> listGroups { get; set; }
    }
}
