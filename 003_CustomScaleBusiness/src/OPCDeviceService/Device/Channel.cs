/*
 * Groups of OPC items belonging to one production line, identified by LineNo.
 */
using System.Collections.Generic;

namespace OPCDeviceService.Device
{
    /// <summary>
    /// OPC通道（一条生产线的全部OPC组）
    /// </summary>
    public class Channel
    {
        public string Name { get; set; }

        public string LineNo { get; set; }

        public List<Group> listGroups { get; set; }
    }
}
