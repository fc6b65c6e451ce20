/*
 * Declares an empty public class with no members or behavior.
 */
using OPCDeviceService.Device;

namespace CustomScale.Business.Common.SystemManage.SystemClass
{
    public class OPCServer
    {
    }
}
