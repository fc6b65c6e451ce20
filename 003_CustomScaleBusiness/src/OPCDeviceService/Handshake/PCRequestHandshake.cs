/*
 * Runs a PC-initiated handshake on one OPC group. DeviceAction arms the handshake and writes true
 * to every item named PCRequest. The group's DataChange callback then waits for an item named
 * PLCResponse to report true. When it does, it writes false back to PCRequest and raises
 * DeviceActionComplete once. The isAction flag is the state shared between the caller and the
 * callback, and the callback is wired before the group's InitLoad is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace OPCDeviceService.Handshake
{
    /// <summary>
    /// PC请求交握：DeviceAction 把组内 PCRequest 点位置ON，PLC应答点位 PLCResponse ON 后
    /// 把 PCRequest 置OFF，并发 DeviceActionComplete
    /// </summary>
    public class PCRequestHandshake
    {
        public delegate void DeviceActionEventArgs(object ActionEventArgs);

        public event DeviceActionEventArgs DeviceActionComplete;

        private Device.Group deviceGroup;
        private Group group;
        private bool isAction;

        public PCRequestHandshake(Server server, Device.Group deviceGroup)
        {
            this.deviceGroup = deviceGroup;
            group = new Group(server, deviceGroup);
            group.DataChange += Group_DataChange;
            group.InitLoad();
        }

        public void DeviceAction()
        {
            // Armed before the write, so a PLCResponse that turns ON in answer to this write is
            // already counted.
            isAction = true;
            PCRequest(true);
        }

        private void PCRequest(bool value)
        {
            // One entry per PCRequest item, keyed by its ServerHandle. With no such item the
            // dictionary is empty, and ToDictionary throws if two of them share a ServerHandle.
            Dictionary<int, object> itemValues = group.DeviceItem.Where(n => n.Name == "PCRequest").ToDictionary(n => n.ServerHandle, n => (object)value);
            group.AsyncWrite(itemValues, deviceGroup.TransactionID);
        }

        private void Group_DataChange(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps)
        {
            for (int i = 0; i < NumItems; i++)
            {
                int clientHandle = (int)ClientHandles.GetValue(ClientHandles.GetLowerBound(0) + i);
                Device.Item item = group.DeviceItem.Where(n => n.ClientHandle == clientHandle).FirstOrDefault();
                // Only a true PLCResponse while armed counts. Any other item, or a true value
                // arriving while not armed, is ignored.
                if (isAction && item != null && item.Name == "PLCResponse" && Convert.ToBoolean(ItemValues.GetValue(ItemValues.GetLowerBound(0) + i)))
                {
                    // Disarmed before writing OFF, so a later true PLCResponse cannot raise the
                    // completion a second time.
                    isAction = false;
                    PCRequest(false);
                    if (DeviceActionComplete != null)
                    {
                        DeviceActionComplete(this);
                    }
                }
            }
        }
    }
}
