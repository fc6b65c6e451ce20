/*
 * Watches a PLC-initiated handshake on the group named "PLCHandShake" plus the given name, on
 * whichever Server was constructed last. Each DataChange stores the newest boolean per item name
 * in a shared dictionary under a lock. Check then compares the items named by StartName and
 * RequestName and raises events outside the lock. DeviceActionComplete fires once each time both
 * items become true together. After GetRequestOFF, RequestActionComplete fires once the request
 * item is read as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common;

namespace OPCDeviceService.Handshake
{
    /// <summary>
    /// PLC请求交握：监视组 "PLCHandShake"+名称 中名为 StartName、RequestName 的两个PLC点位。
    /// 两点同时ON时发 DeviceActionComplete；调用 GetRequestOFF 后，请求点OFF时发 RequestActionComplete
    /// </summary>
    public class PLCRepuestHandshake
    {
        public delegate void DeviceActionEventArgs(object ActionEventArgs);

        /// <summary>
        /// PLC开始、请求点位同时ON
        /// </summary>
        public event DeviceActionEventArgs DeviceActionComplete;

        /// <summary>
        /// PLC请求点位OFF（GetRequestOFF 之后）
        /// </summary>
        public event DeviceActionEventArgs RequestActionComplete;

        public string StartName { get; set; }

        public string RequestName { get; set; }

        private readonly object locker = new object();
        private readonly Dictionary<string, bool> values = new Dictionary<string, bool>();
        private Group group;
        private bool isStart;
        private bool isGetRequestOFF;

        /// <summary>
        /// 在最近连接的OPC服务（Server.Current）上后台加载交握组，失败只记日志
        /// </summary>
        public PLCRepuestHandshake(string HandshakeName)
        {
            // Captured on the calling thread before the task starts, so a Server built later does
            // not change which connection this handshake uses.
            Server server = Server.Current;
            Task.Run(() =>
            {
                try
                {
                    Device.Group deviceGroup = server.Setting.listChannels.SelectMany(n => n.listGroups).Where(n => n.Name == "PLCHandShake" + HandshakeName).FirstOrDefault();
                    group = new Group(server, deviceGroup);
                    group.DataChange += Group_DataChange;
                    group.InitLoad();
                }
                catch (Exception ex)
                {
                    Log.GetIns().WriteErrorLog(ex, Log.LogType.OPC);
                }
            });
        }

        /// <summary>
        /// 等待PLC请求点位OFF
        /// </summary>
        public void GetRequestOFF()
        {
            lock (locker)
            {
                isGetRequestOFF = true;
            }
            // Checks at once, so a request item already reported OFF completes without waiting for
            // another change.
            Check();
        }

        private void Group_DataChange(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps)
        {
            lock (locker)
            {
                for (int i = 0; i < NumItems; i++)
                {
                    int clientHandle = (int)ClientHandles.GetValue(ClientHandles.GetLowerBound(0) + i);
                    Device.Item item = group.DeviceItem.Where(n => n.ClientHandle == clientHandle).FirstOrDefault();
                    if (item != null)
                    {
                        // Convert.ToBoolean makes any nonzero number count as ON. Changes for
                        // client handles not in the group are skipped.
                        values[item.Name] = Convert.ToBoolean(ItemValues.GetValue(ItemValues.GetLowerBound(0) + i));
                    }
                }
            }
            Check();
        }

        private void Check()
        {
            bool start = false;
            bool requestOFF = false;
            lock (locker)
            {
                bool startValue, requestValue;
                values.TryGetValue(StartName ?? "", out startValue);
                // isRequestRead keeps a never-reported request item from counting as OFF, even
                // though its out value defaults to false.
                bool isRequestRead = values.TryGetValue(RequestName ?? "", out requestValue);
                if (startValue && requestValue)
                {
                    // Fires only on the rising edge. For example, callbacks with (start, request)
                    // = (T,T), (T,T), (F,T), (T,T) set start to true, false, false, true, which
                    // gives two DeviceActionComplete events.
                    start = !isStart;
                    isStart = true;
                }
                else
                {
                    isStart = false;
                }
                if (isGetRequestOFF && isRequestRead && !requestValue)
                {
                    isGetRequestOFF = false;
                    requestOFF = true;
                }
            }
            // When one Check sees both conditions, DeviceActionComplete is raised before
            // RequestActionComplete.
            if (start && DeviceActionComplete != null)
            {
                DeviceActionComplete(this);
            }
            if (requestOFF && RequestActionComplete != null)
            {
                RequestActionComplete(this);
            }
        }
    }
}
