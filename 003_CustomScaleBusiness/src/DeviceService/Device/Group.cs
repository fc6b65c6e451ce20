/*
 * A named list of points; FBSScale uses the first group whose Name matches.
 */
using System.Collections.Generic;

namespace DeviceService.Device
{
    /// <summary>
    /// 设备组
    /// </summary>
    public class Group
    {
        public string Name { get; set; }

        public string Sort { get; set; }

        public List<Device> listDevices { get; set; }
    }
}
