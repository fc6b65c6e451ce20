/*
 * Drives a set of OPC groups for the scale's PLC. Each InitLoad method finds a named group in
 * DeviceServiceChannel.listGroups on a background thread, wraps it in a Group on OPCServer and
 * attaches a handler. Read groups report through DataChange: a batch passes only when every
 * quality is good, and its values are then matched to the group's items by client handle and
 * raised as ConnectionComplete, ScaleRealTimeValue or RealTimeValue. Three write methods push
 * bools to whole groups through AsyncWrite, each guarded by a flag that is true when no write is
 * pending and cleared before the write starts. The write methods read group fields that the
 * InitLoad methods fill in, so those loads must have finished first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using OPCDeviceService;
using AutoScale.BLL;
using Common;
using AutoScale.Model;
using System.Threading.Tasks;
using System.Collections;
using System.ComponentModel;
using CustomScale.Business.Common.SystemManage;
using Device = OPCDeviceService.Device;
using SystemEnum = CustomScale.Business.Common.SystemManage.SystemEnum;

namespace CustomScale.Business.CustomScale
{
    public partial class OPCScale
    {
        #region 自动/手动
        /// <summary>
        /// Writes the same bool to every tag of the auto/manual group in one asynchronous OPC
        /// write. Only the completion handler, or a catch below, sets the busy flag back to true.
        /// </summary>
        public void Auto_Maunal(bool value)
        {
            // The outer try covers the flag check and the creation and start of the task. Errors
            // inside the task are caught by its own handler, because they happen after this method
            // has returned.
            try
            {
                // isAuto_Manual is true when no auto/manual write is pending. While it is false
                // the request is only logged and dropped, not queued, so a caller who needs the
                // value must call again after the completion.
                if (isAuto_Manual == false)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入自动信号过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPC, DeviceServiceChannel.Name);
                    return;
                }
                else
                {
                    // The flag is cleared before the write is started so that calls arriving
                    // meanwhile are turned away by the check above.
                    isAuto_Manual = false;
                    // The write runs on a thread-pool task, so Auto_Maunal returns before
                    // AsyncWrite is even called. Its result is only seen in
                    // OPCGroupAuto_Manual_AsyncWriteComplete.
                    Task run = new Task(() =>
                    {
                        try
                        {
                            System.Array Errors;
                            // There is one value slot per tag of the group, and the loop below
                            // gives every slot the same bool.
                            object[] ItemValues = new object[DeviceServiceAuto_Manual.listTags.Count];

                            // Tag names come from Del_ChannelNameForGroupName on each tag and keep
                            // listTags order, so TagNames[i] lines up with ItemValues[i].
                            List<string> listGroupTagsFullName = DeviceServiceAuto_Manual.listTags.Select(n => n.Del_ChannelNameForGroupName()).ToList();

                            System.Array TagNames = listGroupTagsFullName.ToArray();

                            for (int i = 0; i < DeviceServiceAuto_Manual.listTags.Count; i++)
                            {
                                ItemValues[i] = value;
                            }

                            // The transaction ID is the group's base ID for true and base + 1 for
                            // false. With a base of 100, Auto_Maunal(false) writes with ID 101.
                            // The item count is taken from TagNames, so it matches both arrays.
                            OPCGroupAuto_Manual.AsyncWrite(TagNames.Length, ref TagNames, ref ItemValues, out Errors, DeviceServiceAuto_Manual.TransactionID + (value ? 0 : 1), out System.Array subItemOrBlankStrings);
                        }
                        catch (System.Exception ex)
                        {
                            // A write that fails to start gets no completion, so the flag is set
                            // back here.
                            isAuto_Manual = true;
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }
                    });
                    run.Start();
                }

            }
            catch (System.Exception ex)
            {
                // This is reached only if building or starting the task throws. Setting the flag
                // back keeps later calls from being refused for good.
                isAuto_Manual = true;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// The auto/manual group raises this when an asynchronous write finishes. Errors carries
        /// one code per written item.
        /// </summary>
        private void OPCGroupAuto_Manual_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // The flag is set back before the results are checked so that the retry calls
                // below pass the busy check in Auto_Maunal. Setting it after them would make each
                // retry be dropped as still in progress.
                isAuto_Manual = true;
                // An empty Errors array leaves the flag ready again but logs nothing.
                if (Errors.Length > 0)
                {
                    int[] intErrors = new int[Errors.Length];

                    // Errors is copied into an int array so the codes can be compared with LINQ. A
                    // zero code counts as success for that item.
                    Array.Copy(Errors, intErrors, Errors.Length);

                    // The write counts as a success only if every item's code is zero. A single
                    // non-zero code sends the whole group down the failure path.
                    if (intErrors.Where(b => b != 0).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("PC手自动切换 成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPC, DeviceServiceChannel.Name);
                    }
                    else
                    {
                        // The base transaction ID means true was written and base + 1 false, so
                        // the retry writes the same value again.
                        if (TransactionID == DeviceServiceAuto_Manual.TransactionID)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC手自动切换 true 失败");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPC, DeviceServiceChannel.Name);
                            // There is no retry count or delay: each failed completion starts one
                            // more write of the same value through a new task.
                            Auto_Maunal(true);
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC手自动切换 false 失败");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPC, DeviceServiceChannel.Name);
                            Auto_Maunal(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here is only logged. The flag was already set back at the top, so
                // the next write is not blocked.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion

        #region PCAlarm

        /// <summary>
        /// Loads the PCAlarm group used by PCAlarmWrite. RunWorkerAsync returns at once and DoWork
        /// runs on a thread-pool thread, so DeviceServicePCAlarm and OPCGroupPCAlarm are set some
        /// time after this method returns.
        /// </summary>
        private void InitLoadPCAlarm()
        {
            try
            {
                using (BackgroundWorker bacWorker = new BackgroundWorker())
                {
                    bacWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // FirstOrDefault yields null when the channel has no group named
                            // PCAlarm. If several groups share the name, the first in listGroups
                            // is used.
                            DeviceServicePCAlarm = DeviceServiceChannel.listGroups.Where(n => n.Name == "PCAlarm").FirstOrDefault();

                            OPCGroupPCAlarm = new Group(OPCServer, DeviceServicePCAlarm);
                            // This group is only written, so it subscribes to AsyncWriteComplete
                            // rather than DataChange. The handler is attached before InitLoad is
                            // called.
                            OPCGroupPCAlarm.AsyncWriteComplete += OPCGroupPCAlarm_AsyncWriteComplete;
                            OPCGroupPCAlarm.InitLoad();
                        }
                        catch (System.Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }
                    };

                    bacWorker.RunWorkerCompleted += (send, args) =>
                    {

                    };
                    bacWorker.RunWorkerAsync();
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Follows the same pattern as Auto_Maunal, guarded by isPCAlarm and writing to every tag
        /// of the PCAlarm group. If it is called before InitLoadPCAlarm has filled
        /// DeviceServicePCAlarm, the task's own catch logs the error and sets the flag back.
        /// </summary>
        public void PCAlarmWrite(bool value)
        {
            try
            {
                // isPCAlarm is true when no alarm write is pending. A call made while one is
                // pending is logged and discarded.
                if (isPCAlarm == false)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入报警值过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPC, DeviceServiceChannel.Name);
                    return;
                }
                else
                {
                    // The flag is cleared before the task starts so that any call arriving
                    // meanwhile hits the check above. Only OPCGroupPCAlarm_AsyncWriteComplete or a
                    // catch here sets it back.
                    isPCAlarm = false;
                    Task run = new Task(() =>
                    {
                        try
                        {
                            System.Array Errors;
                            object[] ItemValues = new object[DeviceServicePCAlarm.listTags.Count];

                            List<string> listGroupTagsFullName = DeviceServicePCAlarm.listTags.Select(n => n.Del_ChannelNameForGroupName()).ToList();

                            System.Array TagNames = listGroupTagsFullName.ToArray();

                            for (int i = 0; i < DeviceServicePCAlarm.listTags.Count; i++)
                            {
                                ItemValues[i] = value;
                            }

                            // The base transaction ID stands for true and base + 1 for false. The
                            // completion handler matches the ID again to pick the log text and the
                            // retry value.
                            OPCGroupPCAlarm.AsyncWrite(TagNames.Length, ref TagNames, ref ItemValues, out Errors, DeviceServicePCAlarm.TransactionID + (value ? 0 : 1), out System.Array subItemOrBlankStrings);
                        }
                        catch (System.Exception ex)
                        {
                            isPCAlarm = true;
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }
                    });
                    run.Start();
                }
            }
            catch (System.Exception ex)
            {
                // Covers failures before the task runs, such as in creating or starting it.
                isPCAlarm = true;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Handles completion of a PCAlarm write. Unlike the auto/manual handler, it also logs
        /// which value succeeded.
        /// </summary>
        private void OPCGroupPCAlarm_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // The flag is set back first so that a retry from the failure branch is not
                // refused by the busy check in PCAlarmWrite.
                isPCAlarm = true;
                if (Errors.Length > 0)
                {
                    int[] intErrors = new int[Errors.Length];

                    // There is one int code per item, and zero means that item was written.
                    Array.Copy(Errors, intErrors, Errors.Length);

                    if (intErrors.Where(b => b != 0).Count() == 0)
                    {
                        // The base transaction ID means true was written and base + 1 false.
                        if (TransactionID == DeviceServicePCAlarm.TransactionID)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC Alarm True 成功");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPC, DeviceServiceChannel.Name);
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC Alarm False 成功");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPC, DeviceServiceChannel.Name);
                        }
                    }
                    else
                    {
                        // On failure the same value is written again through a fresh PCAlarmWrite call.
                        if (TransactionID == DeviceServicePCAlarm.TransactionID)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC Alarm True 失败");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPC, DeviceServiceChannel.Name);
                            PCAlarmWrite(true);
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC Alarm False 失败");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPC, DeviceServiceChannel.Name);
                            PCAlarmWrite(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is only logged, because the flag is already ready again.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion

        #region PLCConnectionState
        /// <summary>
        /// Loads the PLCState group on a background thread and subscribes to its DataChange.
        /// OPCGroupPLCConnectionState_DataChange turns those values into ConnectionComplete calls.
        /// </summary>
        private void InitLoadPLCConnectionState()
        {
            try
            {
                using (BackgroundWorker bacWorker = new BackgroundWorker())
                {
                    bacWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The result is null when no group named PLCState exists, and the
                            // first match wins if there are several.
                            DeviceServicePLCConnectionState = DeviceServiceChannel.listGroups.Where(n => n.Name == "PLCState").FirstOrDefault();

                            OPCGroupPLCConnectionState = new Group(OPCServer, DeviceServicePLCConnectionState);
                            OPCGroupPLCConnectionState.DataChange += OPCGroupPLCConnectionState_DataChange;
                            OPCGroupPLCConnectionState.InitLoad();
                        }
                        catch (System.Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }
                    };

                    bacWorker.RunWorkerCompleted += (send, args) =>
                    {

                    };
                    bacWorker.RunWorkerAsync();
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Handles value changes for the PLCState group. A batch is used only if every item's
        /// quality is good. Each client handle is then matched to a PLCState member, and three of
        /// the five named states raise ConnectionComplete through OnPLCStateChange, once per
        /// matched item, in the order the items arrive.
        /// </summary>
        private void OPCGroupPLCConnectionState_DataChange(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps)
        {
            try
            {
                // An empty Qualities array means nothing is reported at all.
                if (Qualities.Length > 0)
                {
                    int[] intQualities = new int[Qualities.Length];

                    Array.Copy(Qualities, intQualities, Qualities.Length);

                    // A single item with a quality other than Quality_Good discards the whole
                    // batch, including the good items in it.
                    if (intQualities.Where(n => n != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        if (ClientHandles.Length > 0 && ItemValues.Length > 0)
                        {
                            int[] arrClientHandles = new int[ClientHandles.Length];

                            Array.Copy(ClientHandles, arrClientHandles, ClientHandles.Length);

                            // Values are read as bools. Array.Copy throws if an element is not a
                            // bool, and the catch below then drops the batch.
                            bool[] arrItemValues = new bool[ItemValues.Length];

                            Array.Copy(ItemValues, arrItemValues, ItemValues.Length);

                            // Handles not listed in the switch are ignored. For example, handles
                            // CommunicationState and AxisFaultState with values true and false
                            // give ConnectionComplete(false) twice, the first because the
                            // communication bit is inverted.
                            for (int i = 0; i < arrClientHandles.Length; i++)
                            {
                                switch (arrClientHandles[i])
                                {
                                    case (int)PLCState.DeviationState:// 冲偏
                                        // This guards against a values array shorter than the
                                        // handle array.
                                        if (arrItemValues.Count() > i)
                                        {
                                            OnPLCStateChange(arrItemValues[i]);
                                        }
                                        break;
                                    case (int)PLCState.CommunicationState:// 通讯
                                        if (arrItemValues.Count() > i)
                                        {
                                            // The communication bit is passed inverted, unlike the
                                            // deviation and axis-fault bits, which are passed as
                                            // read.
                                            OnPLCStateChange(!arrItemValues[i]);
                                        }
                                        break;
                                    // Motor drive and door states are matched but raise nothing.
                                    case (int)PLCState.MotorDriveState:// 马更驱动器
                                        break;
                                    case (int)PLCState.AxisFaultState:// 轴故障状态
                                        if (arrItemValues.Count() > i)
                                        {
                                            OnPLCStateChange(arrItemValues[i]);
                                        }
                                        break;
                                    case (int)PLCState.DoorState:// 门的状态
                                        break;
                                }
                            }
                        }
                    }
                }
                else
                {

                }
            }
            catch (Exception ex)
            {
                // A failure is only logged, and no state change is raised for that batch.
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private void PingIpOrDomainName(string strIpOrDName)
        {
            try
            {
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Forwards a state bool to ConnectionComplete when it is set. Exceptions from the handler are logged and
        /// not rethrown, so one failing subscriber does not end the data-change callback.
        /// </summary>
        private void OnPLCStateChange(bool isConnection)
        {
            try
            {
                if (ConnectionComplete != null)
                {
                    ConnectionComplete.Invoke(isConnection);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion

        #region ScaleRealValue
        /// <summary>
        /// Loads the ScaleRealValue group on a background thread. Its DataChange handler turns
        /// readings into scaled values for ScaleRealTimeValue.
        /// </summary>
        private void InitLoadOPCScaleRealValue()
        {
            try
            {
                using (BackgroundWorker bacWorker = new BackgroundWorker())
                {
                    bacWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The result is null when the channel has no group named
                            // ScaleRealValue.
                            DeviceServiceScaleRealValue = DeviceServiceChannel.listGroups.Where(n => n.Name == "ScaleRealValue").FirstOrDefault();

                            OPCGroupScaleRealValue = new Group(OPCServer, DeviceServiceScaleRealValue);
                            OPCGroupScaleRealValue.DataChange += OPCGroupScaleRealValue_DataChange;
                            OPCGroupScaleRealValue.InitLoad();
                        }
                        catch (System.Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }
                    };

                    bacWorker.RunWorkerCompleted += (send, args) =>
                    {

                    };
                    bacWorker.RunWorkerAsync();
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Turns raw integer readings into scaled doubles keyed by client handle, then hands the
        /// whole dictionary to ScaleRealTimeValue in one call.
        /// </summary>
        private void OPCGroupScaleRealValue_DataChange(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps)
        {
            try
            {
                // Nothing is raised for an empty batch or for one with any non-good quality.
                if (Qualities.Length > 0)
                {
                    int[] intQualities = new int[Qualities.Length];

                    Array.Copy(Qualities, intQualities, Qualities.Length);

                    if (intQualities.Where(n => n != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        if (ClientHandles.Length > 0 && ItemValues.Length > 0)
                        {
                            int[] arrClientHandles = new int[ClientHandles.Length];

                            Array.Copy(ClientHandles, arrClientHandles, ClientHandles.Length);

                            // Raw values are copied as ints, and the scaling below turns them into
                            // doubles.
                            int[] arrItemValues = new int[ItemValues.Length];

                            Array.Copy(ItemValues, arrItemValues, ItemValues.Length);

                            Dictionary<int, double> dicRealValue = new Dictionary<int, double>();

                            // The outer loop runs over the group's own items so that each handle
                            // is looked up together with its DecimalDigit. Handles in the batch
                            // that belong to no item are left out, and the dictionary holds only
                            // handles present in this callback, not every item of the group.
                            foreach (Device.Item deviceItem in OPCGroupScaleRealValue.DeviceItem)
                            {
                                for (int i = 0; i < arrClientHandles.Length; i++)
                                {
                                    if (deviceItem.ClientHandle == arrClientHandles[i])
                                    {
                                        if (arrItemValues.Length > i)
                                        {
                                            // Dividing by 10 to the power DecimalDigit places the
                                            // decimal point. Raw 12345 with DecimalDigit 2 gives
                                            // 123.45, and DecimalDigit 0 keeps 12345.0. If two
                                            // items share a client handle, Add throws on the
                                            // second and the catch drops the batch.
                                            dicRealValue.Add(arrClientHandles[i], arrItemValues[i] / Math.Pow(10, deviceItem.DecimalDigit));
                                        }
                                        break;
                                    }
                                }
                            }

                            // Subscribers are called directly, so an exception from one of them
                            // lands in the catch below and is only logged. When no handle matched,
                            // an empty dictionary is still passed.
                            if (ScaleRealTimeValue != null)
                            {
                                ScaleRealTimeValue(dicRealValue);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion

        #region MeasuringFlag
        /// <summary>
        /// Loads the MeasuringSignals group on a background thread for the measuring-flag
        /// DataChange handler.
        /// </summary>
        private void InitLoadOPCMeasuringFlag()
        {
            try
            {
                using (BackgroundWorker bacWorker = new BackgroundWorker())
                {
                    bacWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            DeviceServiceMeasuringFlag = DeviceServiceChannel.listGroups.Where(n => n.Name == "MeasuringSignals").FirstOrDefault();

                            OPCGroupMeasuringFlag = new Group(OPCServer, DeviceServiceMeasuringFlag);
                            OPCGroupMeasuringFlag.DataChange += OPCGroupMeasuringFlag_DataChange;
                            OPCGroupMeasuringFlag.InitLoad();
                        }
                        catch (System.Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }
                    };

                    bacWorker.RunWorkerCompleted += (send, args) =>
                    {

                    };
                    bacWorker.RunWorkerAsync();
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Reports only good-quality batches, passing them to RealTimeValue under the key "Measurement" as
        /// handle-to-bool pairs.
        /// </summary>
        private void OPCGroupMeasuringFlag_DataChange(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps)
        {
            try
            {
                if (Qualities.Length > 0)
                {
                    int[] intQualities = new int[Qualities.Length];

                    Array.Copy(Qualities, intQualities, Qualities.Length);

                    if (intQualities.Where(n => n != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        if (ClientHandles.Length > 0 && ItemValues.Length > 0)
                        {
                            int[] arrClientHandles = new int[ClientHandles.Length];

                            Array.Copy(ClientHandles, arrClientHandles, ClientHandles.Length);

                            bool[] arrItemValues = new bool[ItemValues.Length];

                            Array.Copy(ItemValues, arrItemValues, ItemValues.Length);

                            Dictionary<int, bool> dicMeasuring = new Dictionary<int, bool>();

                            // Each group item is matched to at most one position in the batch, the
                            // first with its handle. Handles that belong to no item are skipped.
                            foreach (Device.Item deviceItem in OPCGroupMeasuringFlag.DeviceItem)
                            {
                                for (int i = 0; i < arrClientHandles.Length; i++)
                                {
                                    if (deviceItem.ClientHandle == arrClientHandles[i])
                                    {
                                        if (arrItemValues.Length > i)
                                        {
                                            // A repeated client handle among the group's items
                                            // makes Add throw, and the catch then drops the batch.
                                            dicMeasuring.Add(arrClientHandles[i], arrItemValues[i]);
                                        }
                                        break;
                                    }
                                }
                            }

                            if (RealTimeValue != null)
                            {
                                // The key tells RealTimeValue subscribers which group the values
                                // came from. The dictionary may be empty if no handle in the batch
                                // belongs to this group.
                                RealTimeValue("Measurement", dicMeasuring);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion

        #region Alarm
        /// <summary>
        /// Loads the Alarm group on a background thread. Its DataChange handler forwards
        /// good-quality bool values to RealTimeValue under the key "Alarm".
        /// </summary>
        private void InitLoadOPCAlarm()
        {
            try
            {
                using (BackgroundWorker bacWorker = new BackgroundWorker())
                {
                    bacWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            DeviceServiceAlarm = DeviceServiceChannel.listGroups.Where(n => n.Name == "Alarm").FirstOrDefault();

                            OPCGroupAlarm = new Group(OPCServer, DeviceServiceAlarm);
                            OPCGroupAlarm.DataChange += OPCGroupAlarm_DataChange;
                            OPCGroupAlarm.InitLoad();
                        }
                        catch (System.Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }
                    };

                    bacWorker.RunWorkerCompleted += (send, args) =>
                    {

                    };
                    bacWorker.RunWorkerAsync();
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Uses the same matching as the measuring handler. A batch is used only when every quality
        /// is good, values are read as bools, and only handles belonging to OPCGroupAlarm's items
        /// go into the dictionary.
        /// </summary>
        private void OPCGroupAlarm_DataChange(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps)
        {
            try
            {
                if (Qualities.Length > 0)
                {
                    int[] intQualities = new int[Qualities.Length];

                    Array.Copy(Qualities, intQualities, Qualities.Length);

                    if (intQualities.Where(n => n != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        if (ClientHandles.Length > 0 && ItemValues.Length > 0)
                        {
                            int[] arrClientHandles = new int[ClientHandles.Length];

                            Array.Copy(ClientHandles, arrClientHandles, ClientHandles.Length);

                            bool[] arrItemValues = new bool[ItemValues.Length];

                            Array.Copy(ItemValues, arrItemValues, ItemValues.Length);

                            // Keys are client handles and values are the alarm bits from this
                            // batch only.
                            Dictionary<int, bool> dicAlarm = new Dictionary<int, bool>();

                            foreach (Device.Item deviceItem in OPCGroupAlarm.DeviceItem)
                            {
                                for (int i = 0; i < arrClientHandles.Length; i++)
                                {
                                    if (deviceItem.ClientHandle == arrClientHandles[i])
                                    {
                                        if (arrItemValues.Length > i)
                                        {
                                            dicAlarm.Add(arrClientHandles[i], arrItemValues[i]);
                                        }
                                        break;
                                    }
                                }
                            }

                            if (RealTimeValue != null)
                            {
                                // This is raised with the key "Alarm" even if no handle matched,
                                // in which case the dictionary is empty.
                                RealTimeValue("Alarm", dicAlarm);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion

        #region ControlPoint

        /// <summary>
        /// Loads the group named RealTime into the ControlPoint fields. Its values are reported
        /// under the key "Handshake", not under the group's name.
        /// </summary>
        private void InitLoadOPCControlPoint()
        {
            try
            {
                using (BackgroundWorker bacWorker = new BackgroundWorker())
                {
                    bacWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            // The result is null when no group named RealTime exists.
                            DeviceServiceControlPoint = DeviceServiceChannel.listGroups.Where(n => n.Name == "RealTime").FirstOrDefault();

                            OPCGroupControlPoint = new Group(OPCServer, DeviceServiceControlPoint);
                            OPCGroupControlPoint.DataChange += OPCGroupControlPoint_DataChange;
                            OPCGroupControlPoint.InitLoad();
                        }
                        catch (System.Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }
                    };

                    bacWorker.RunWorkerCompleted += (send, args) =>
                    {

                    };
                    bacWorker.RunWorkerAsync();
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Same filtering as the other bool groups. Only good-quality items whose handles belong to
        /// this group are passed to RealTimeValue.
        /// </summary>
        private void OPCGroupControlPoint_DataChange(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps)
        {
            try
            {
                if (Qualities.Length > 0)
                {
                    int[] intQualities = new int[Qualities.Length];

                    Array.Copy(Qualities, intQualities, Qualities.Length);

                    if (intQualities.Where(n => n != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        if (ClientHandles.Length > 0 && ItemValues.Length > 0)
                        {
                            int[] arrClientHandles = new int[ClientHandles.Length];

                            Array.Copy(ClientHandles, arrClientHandles, ClientHandles.Length);

                            bool[] arrItemValues = new bool[ItemValues.Length];

                            Array.Copy(ItemValues, arrItemValues, ItemValues.Length);

                            Dictionary<int, bool> dicControlPoint = new Dictionary<int, bool>();

                            foreach (Device.Item deviceItem in OPCGroupControlPoint.DeviceItem)
                            {
                                for (int i = 0; i < arrClientHandles.Length; i++)
                                {
                                    if (deviceItem.ClientHandle == arrClientHandles[i])
                                    {
                                        if (arrItemValues.Length > i)
                                        {
                                            // These are handle-to-bool pairs. A duplicate handle
                                            // among the items makes Add throw and the batch is
                                            // dropped.
                                            dicControlPoint.Add(arrClientHandles[i], arrItemValues[i]);
                                        }
                                        break;
                                    }
                                }
                            }

                            if (RealTimeValue != null)
                            {
                                // Subscribers see these values under "Handshake". An empty
                                // dictionary is passed when no handle in the batch belongs to the
                                // group.
                                RealTimeValue("Handshake", dicControlPoint);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion

        #region NextMeasuringFlag
        /// <summary>
        /// Loads the SystemFlag123 group used by NextMeasuringFlagWrite and attaches
        /// OPCGroupNextMeasuringFlag_AsyncWriteComplete to its write completions.
        /// </summary>
        private void InitLoadOPCNextMeasuringFlag()
        {
            try
            {
                using (BackgroundWorker bacWorker = new BackgroundWorker())
                {
                    bacWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            DeviceServiceNextMeasuringFlag = DeviceServiceChannel.listGroups.Where(n => n.Name == "SystemFlag123").FirstOrDefault();

                            OPCGroupNextMeasuringFlag = new Group(OPCServer, DeviceServiceNextMeasuringFlag);
                            OPCGroupNextMeasuringFlag.AsyncWriteComplete += OPCGroupNextMeasuringFlag_AsyncWriteComplete;
                            OPCGroupNextMeasuringFlag.InitLoad();
                        }
                        catch (System.Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }
                    };

                    bacWorker.RunWorkerCompleted += (send, args) =>
                    {

                    };
                    bacWorker.RunWorkerAsync();
                }
            }
            catch (System.Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Writes a fixed pattern of bools, chosen by MeasuringFlag, to the tags of the
        /// SystemFlag123 group, guarded by isNextMeasuringFlag. Unlike the other two writes, it
        /// runs on a BackgroundWorker instead of a Task.
        /// </summary>
        public void NextMeasuringFlagWrite(SystemEnum.NextMeasuringEnum MeasuringFlag)
        {
            try
            {
                // True means ready. While a write is pending the request is logged and dropped.
                if (isNextMeasuringFlag == false)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入下一次计量旗标过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.OPC, DeviceServiceChannel.Name);
                    return;
                }

                // The flag is cleared before the worker starts, and the catches below set it back
                // if the write cannot be started.
                isNextMeasuringFlag = false;
                using (BackgroundWorker bacWorker = new BackgroundWorker())
                {
                    bacWorker.DoWork += (send, args) =>
                    {
                        try
                        {
                            object[] ItemValues = new object[DeviceServiceNextMeasuringFlag.listTags.Count];

                            // This is a template for twelve tags: index 8 starts true and all
                            // others false, and the selected index is set true on top of it.
                            object[] listValues = new object[] { 
	                            false
	                            ,false
	                            ,false
	                            ,false
	                            ,false
	                            ,false
	                            ,false
	                            ,false
	                            ,true
	                            ,false
	                            ,false
	                            ,false
                            };

                            // None sets index 0, and any other value sets the index equal to its
                            // enum number. A value whose number is 3 gives true at indices 3 and 8
                            // and false elsewhere. A number outside 0 to 11 throws
                            // IndexOutOfRangeException, which is caught below.
                            if (MeasuringFlag == SystemEnum.NextMeasuringEnum.None)
                            {
                                listValues[0] = true;
                            }
                            else
                            {
                                listValues[(int)MeasuringFlag] = true;
                            }

                            // Only the first listTags.Count entries are copied. With fewer than
                            // twelve tags the rest go unused; with more than twelve the copy
                            // throws and the catch resets the flag.
                            for (int i = 0; i < DeviceServiceNextMeasuringFlag.listTags.Count; i++)
                            {
                                ItemValues[i] = listValues[i];
                            }

                            System.Array Errors;

                            List<string> listGroupTagsFullName = DeviceServiceNextMeasuringFlag.listTags.Select(n => n.Del_ChannelNameForGroupName()).ToList();

                            System.Array TagNames = listGroupTagsFullName.ToArray();

                            // The transaction ID is the group's base ID plus the enum number, so a
                            // completion can tell which flag was written. For None the offset is
                            // None's own number, even though the pattern sets index 0.
                            OPCGroupNextMeasuringFlag.AsyncWrite(TagNames.Length, ref TagNames, ref ItemValues, out Errors, DeviceServiceNextMeasuringFlag.TransactionID + (int)MeasuringFlag, out System.Array subItemOrBlankStrings);
                        }
                        catch (System.Exception ex)
                        {
                            isNextMeasuringFlag = true;
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                        }
                    };

                    bacWorker.RunWorkerCompleted += (send, args) =>
                    {

                    };
                    bacWorker.RunWorkerAsync();
                }
            }
            catch (System.Exception ex)
            {
                // This is reached if setting up or starting the worker throws.
                isNextMeasuringFlag = true;
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }
        #endregion
    }
}
