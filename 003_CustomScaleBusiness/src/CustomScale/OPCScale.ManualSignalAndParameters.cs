/*
 * Sets up OPC groups for a manual measuring signal and for machine parameters, writes to and reads
 * from them, and turns the server's asynchronous completions into log lines, callbacks or repeated
 * writes. Each InitLoad method runs on a background worker. It finds a named group in the
 * channel's group list, wraps it in an OPC group object and attaches its completion handlers, so
 * the write and read methods depend on the matching InitLoad having finished first. Callers choose
 * a signal or a setting type, and the methods map client handles to server handles and send the
 * request tagged with the group's transaction ID, which the completion handlers read back.
 * isManualMeasuringSignal gates manual writes until their completion reopens it, and the
 * next-measuring-flag completion resets isNextMeasuringFlag the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CustomScale.Business.Common.SystemManage;
using SystemEnum = CustomScale.Business.Common.SystemManage.SystemEnum;
using OPCDeviceService.Device;
using Common;
using System.ComponentModel;

namespace CustomScale.Business.CustomScale
{
    /// <summary>
    /// 实现OPC协议
    /// </summary>
    public partial class OPCScale 
    {
        #region OPCServer操作



        #region  下一次计量旗标写入
        /// <summary>
        /// Handles completion of a next-measuring-flag write. It recovers the written
        /// NextMeasuringEnum value from the transaction ID rather than from ClientHandles, and
        /// passes it to NextMeasuringFlagWrite again when the write fails.
        /// </summary>
        void OPCGroupNextMeasuringFlag_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // Reset before Errors is examined, so the flag is true after every completion: on
                // success, on failure, when Errors is empty, and before the retry below is issued.
                isNextMeasuringFlag = true;
                // An empty Errors array logs nothing, raises no callback and makes no retry.
                if (Errors.Length > 0)
                {
                    var arrErrors = new int[Errors.Length];
                    Array.Copy(Errors, arrErrors, Errors.Length);
                    // The write counts as successful only if every item's error code is zero, and
                    // one non-zero code sends the whole write down the failure path; for example,
                    // errors {0, 0} succeed and {0, 5} fail.
                    if (arrErrors.Where(b => b != 0).Count() == 0)
                    {
                        // arrLog is a field of the class, not a local, and each log call in this
                        // file first replaces it with a new list.
                        arrLog = new ArrayList();
                        arrLog.Add("下一次计量旗标写入成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                        // The NextMeasurementFlagComplete callback runs only after a fully successful write, on the thread
                        // that raised the completion event.
                        if (NextMeasurementFlagComplete != null)
                        {
                            NextMeasurementFlagComplete();
                        }
                    }
                    else
                    {
                        //写入失败后写入相同值
                        arrLog = new ArrayList();
                        arrLog.Add("下一次计量旗标写入失败");
                        Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                        // The value to write again is the offset of this completion's transaction
                        // ID from the group's base ID, cast to NextMeasuringEnum; with a base ID
                        // of 100 and a completion ID of 102, enum value 2 is written again.
                        NextMeasuringFlagWrite((SystemEnum.NextMeasuringEnum)(TransactionID - DeviceServiceNextMeasuringFlag.TransactionID));
                    }
                }
            }
            catch (Exception ex)
            {

                // Exceptions, including one thrown by the NextMeasurementFlagComplete callback or
                // by the retry, are logged and swallowed here, so the event that raised this
                // handler never sees them.
                Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
            }
        }

        #endregion



        #region  手动计量信号
        //初始化手动计量信号组
        void InitLoadManualMeasuringSignal()
        {
            // Loads the manual measuring signal group on a BackgroundWorker and returns at once,
            // so the group fields are assigned only once the worker has run, some time after this
            // call returns.
            try
            {
                // Leaving the using block disposes the worker right after RunWorkerAsync returns,
                // but the queued DoWork handler still runs, since disposing a BackgroundWorker
                // does not cancel its work.
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += (object send,DoWorkEventArgs args) => {
                        try
                        {
                            // Picks the first group named ManualMeasuringSignal, or null if the
                            // channel has none; any exception thrown while wrapping or loading it
                            // is logged below, and the group is left unset or only partly set up.
                            DeviceServiceManualMeasuringSignal = DeviceServiceChannel.listGroups.Where(n => n.Name == "ManualMeasuringSignal").FirstOrDefault();
                            OPCGroupManualMeasuringSignal = new OPCDeviceService.Group(OPCServer, DeviceServiceManualMeasuringSignal);
                            OPCGroupManualMeasuringSignal.AsyncWriteComplete += new OPCDeviceService.Group.AsyncWriteCompleteEventHandler(OPCGroupManualMeasuringSignal_AsyncWriteComplete);
                            OPCGroupManualMeasuringSignal.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
                        }
                        };
                    bgworker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) => {
                        };
                    // RunWorkerAsync queues DoWork on another thread and returns without waiting
                    // for it.
                    bgworker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
            }
        }
        //写入手动计量信号
        public void ManualMeasuringSignalWrite(bool value, SystemEnum.ManualMeasuringSignal ManualMeasuringSignal)
        {
            // Writes one manual measuring signal, as 1 or 0, to the group item whose client handle
            // equals the enum value. A call made while the gate is closed is logged and dropped,
            // not queued. The outcome arrives later through
            // OPCGroupManualMeasuringSignal_AsyncWriteComplete.
            try
            {
                if (!isManualMeasuringSignal)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获写入手动信号过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                    return;
                }
                // The write is done on a task so the caller does not wait on the OPC call. The
                // gate is closed before the task starts and stays closed until the completion
                // handler, the task when it writes nothing, or one of the exception handlers sets
                // it back to true.
                isManualMeasuringSignal = false;
                // The body runs only once Start is called below, and this method returns without
                // waiting for it.
                System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
                {
                    try
                    {
                        var dicWriteValue = new Dictionary<int, object>();
                        // The enum value is compared with each item's ClientHandle and only the
                        // first match is taken. For example, a signal with enum value 3 writes to
                        // the item with client handle 3, keyed by that item's ServerHandle, with
                        // True sent as 1 and False as 0.
                        foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupManualMeasuringSignal.DeviceItem)
                        {
                            if ((int)ManualMeasuringSignal == deviceItem.ClientHandle)
                            {
                                dicWriteValue.Add(deviceItem.ServerHandle, value ? 1 : 0);
                                break;
                            }
                        }
                        // If no item matches, or the group is not subscribed, nothing is written
                        // and no completion event follows, so the gate is opened again here.
                        if (dicWriteValue.Count > 0 && DeviceServiceManualMeasuringSignal.IsSubscribed)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add(string.Format("{0}PC 写入手动配方写入成功信号 {1} 开始", ManualMeasuringSignal,value ? "True" : "False"));
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                            // A True write uses the group's base transaction ID and a False write
                            // the base ID + 1, so the completion can tell which value was written.
                            OPCGroupManualMeasuringSignal.AsyncWrite(dicWriteValue, DeviceServiceManualMeasuringSignal.TransactionID + (value ? 0 : 1));
                        }
                        else
                        {
                            isManualMeasuringSignal = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception inside the task reopens the gate here; without this the
                        // gate would stay closed and every later call would be dropped at the gate
                        // check.
                        isManualMeasuringSignal = true;
                        Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
                    }
                });
                task.Start();
            }
            catch (Exception ex)
            {
                // Only failures that happen before the task is created or started land here;
                // exceptions in the task body are caught inside it.
                isManualMeasuringSignal = true;
                Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
            }
        }
        /// <summary>
        /// Handles completion of a manual signal write. The transaction ID tells a True write from
        /// a False one, and the first returned client handle, cast back to the enum, tells which
        /// signal it was. Success raises ManualMeasuringSignalWriteComplete, and failure writes the
        /// same value to the same signal again.
        /// </summary>
        void OPCGroupManualMeasuringSignal_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // Reopened before anything else so that the retry calls below get past the gate
                // check in ManualMeasuringSignalWrite; set any later, they would be logged and
                // dropped. An empty Errors array also leaves the gate open.
                isManualMeasuringSignal = true;
                if (Errors.Length > 0)
                {
                    var arrErrors = new int[Errors.Length];
                    Array.Copy(Errors, arrErrors, Errors.Length);
                    // Success requires every error code to be zero, as in the next-measuring-flag
                    // handler.
                    if (arrErrors.Where(b => b != 0).Count() == 0)
                    {
                        if (ClientHandles.Length > 0)
                        {
                            var arrClientHandles = new int[ClientHandles.Length];
                            Array.Copy(ClientHandles, arrClientHandles, ClientHandles.Length);
                            // Only the base transaction ID counts as a True write; every other ID,
                            // not just base + 1, is handled as a False write.
                            if (TransactionID == DeviceServiceManualMeasuringSignal.TransactionID)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("PC 写入手动配方写入成功信号 True 成功，开始3倒计时");
                                Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                                if (arrClientHandles.Count() > 0)
                                {
                                    if (ManualMeasuringSignalWriteComplete != null)
                                    {
                                        // The signal passed on is the first client handle cast to
                                        // the enum; with handles {3}, the callback gets (true,
                                        // signal 3). Only the first handle is used, even if the
                                        // completion reports several.
                                        ManualMeasuringSignalWriteComplete(true, (SystemEnum.ManualMeasuringSignal)arrClientHandles[0]);
                                    }
                                }
                            }
                            else
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("PC 写入手动配方写入成功信号 False 成功");
                                Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                                if (arrClientHandles.Count() > 0)
                                {
                                    if (ManualMeasuringSignalWriteComplete != null)
                                    {
                                        ManualMeasuringSignalWriteComplete(false, (SystemEnum.ManualMeasuringSignal)arrClientHandles[0]);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (ClientHandles.Length > 0)
                        {
                            var arrClientHandles = new int[ClientHandles.Length];
                            Array.Copy(ClientHandles, arrClientHandles, ClientHandles.Length);
                            if (TransactionID == DeviceServiceManualMeasuringSignal.TransactionID)
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("PC 写入手动配方写入成功信号 True 失败");
                                Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                                if (arrClientHandles.Count() > 0)
                                {
                                    // The retry goes through the normal write path, so it starts a
                                    // new task and a new write, and its own completion comes back
                                    // here and can trigger another retry if that write fails too.
                                    ManualMeasuringSignalWrite(true, (SystemEnum.ManualMeasuringSignal)arrClientHandles[0]);
                                }
                            }
                            else
                            {
                                arrLog = new ArrayList();
                                arrLog.Add("PC 写入手动配方写入成功信号 False 失败");
                                Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                                if (arrClientHandles.Count() > 0)
                                {
                                    ManualMeasuringSignalWrite(false, (SystemEnum.ManualMeasuringSignal)arrClientHandles[0]);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Exceptions from the callbacks or from a retry are logged and swallowed here.
                Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
            }
        }
        #endregion

        #region  其他功能操作

        //保存参数

        public void SaveBoolenParameter(SystemEnum.SystemSettingTypeEnum systemSettingType, Dictionary<int, bool> dicValue)
        {
            // Writes boolean settings to the group chosen by systemSettingType. Each dictionary
            // key is a client handle matched to a group item, and its value is sent as the string
            // "1" or "0" under that item's server handle. For example, {5: true, 9: false} against
            // a group whose only item has client handle 5 and server handle 201 sends {201: "1"},
            // and key 9 is dropped without notice. Setting types without a case here write
            // nothing.
            try
            {
                Dictionary<int, Object> dicWriteValue = new Dictionary<int, object>();
                // BucketType is served by the BlankingWay group; the other cases use the group of
                // the same name.
                switch (systemSettingType)
                {
                    #region 机台类型

                    case SystemEnum.SystemSettingTypeEnum.MachineType:
                        foreach (int handle in dicValue.Keys)
                        {
                            foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupMachineType.DeviceItem)
                            {
                                if (handle == deviceItem.ClientHandle)
                                {
                                    // If two matched items share a server handle, Add throws, the
                                    // catch below logs it and no write is sent for this call.
                                    dicWriteValue.Add(deviceItem.ServerHandle, dicValue[handle] == true ? "1" : "0");
                                    break;
                                }
                            }
                        }
                        // Nothing is written or logged when no key matched or the group is not
                        // subscribed. The end log line follows AsyncWrite at once, so it marks
                        // that the request was issued, not that the server finished; the result
                        // comes back through the group's write-completion handler.
                        if (dicWriteValue.Count > 0 && DeviceServiceMachineType.IsSubscribed)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("写入机台类型开始");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                            OPCGroupMachineType.AsyncWrite(dicWriteValue, DeviceServiceMachineType.TransactionID);
                            arrLog = new ArrayList();
                            arrLog.Add("写入机台类型结束");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                        }
                        else
                        {
                        }
                        break;

                    #endregion
                    #region 桶下料方式

                    case SystemEnum.SystemSettingTypeEnum.BucketType:
                        foreach (int handle in dicValue.Keys)
                        {
                            foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupBlankingWay.DeviceItem)
                            {
                                if (handle == deviceItem.ClientHandle)
                                {
                                    dicWriteValue.Add(deviceItem.ServerHandle, dicValue[handle] == true ? "1" : "0");
                                    break;
                                }
                            }
                        }
                        if (dicWriteValue.Count > 0 && DeviceServiceBlankingWay.IsSubscribed)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("写入桶下料方式开始");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                            OPCGroupBlankingWay.AsyncWrite(dicWriteValue, DeviceServiceBlankingWay.TransactionID);
                            arrLog = new ArrayList();
                            arrLog.Add("写入桶下料方式结束");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                        }
                        else
                        {
                        }
                        break;
                    #endregion

                    #region 空桶试机

                    case SystemEnum.SystemSettingTypeEnum.EmptyMachine:
                        foreach (int handle in dicValue.Keys)
                        {
                            foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupEmptyMachine.DeviceItem)
                            {
                                if (handle == deviceItem.ClientHandle)
                                {
                                    dicWriteValue.Add(deviceItem.ServerHandle, dicValue[handle] == true ? "1" : "0");
                                    break;
                                }
                            }
                        }
                        if (dicWriteValue.Count > 0 && DeviceServiceEmptyMachine.IsSubscribed)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("写入空桶试机开始");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                            OPCGroupEmptyMachine.AsyncWrite(dicWriteValue, DeviceServiceEmptyMachine.TransactionID);
                            arrLog = new ArrayList();
                            arrLog.Add("写入空桶试机结束");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                        }
                        else
                        {
                        }
                        break;
                    #endregion
                }
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
            }
        }
        /// <summary>
        /// Writes numeric settings the same way SaveBoolenParameter writes boolean ones, except
        /// that each double is sent as given. No scaling is applied here, unlike the read handler,
        /// which divides raw values by 10 to the power of DecimalDigit; a 12.5 goes out as 12.5.
        /// Types with no case here, such as MachineType, write nothing.
        /// </summary>
        public void SaveDoubleParameter(SystemEnum.SystemSettingTypeEnum systemSettingType, Dictionary<int, double> dicValue)
        {
            try
            {
                Dictionary<int, Object> dicWriteValue = new Dictionary<int, object>();
                switch (systemSettingType)
                {
                    #region 气锤振动开时间

                    case SystemEnum.SystemSettingTypeEnum.VibrationOpen:
                        foreach (int handle in dicValue.Keys)
                        {
                            foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupVibrationOpen.DeviceItem)
                            {
                                if (handle == deviceItem.ClientHandle)
                                {
                                    dicWriteValue.Add(deviceItem.ServerHandle, dicValue[handle]);
                                    break;
                                }
                            }
                        }
                        if (dicWriteValue.Count > 0 && DeviceServiceVibrationOpen.IsSubscribed)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("写入气锤振动开时间开始");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                            // For VibrationOpen, the completion is handled by
                            // OPCGroupVibrationOpen_AsyncWriteComplete, which raises
                            // SaveParameterComplete only when every error code is zero.
                            OPCGroupVibrationOpen.AsyncWrite(dicWriteValue, DeviceServiceVibrationOpen.TransactionID);
                            arrLog = new ArrayList();
                            arrLog.Add("写入气锤振动开时间结束");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                        }
                        else
                        {
                        }
                        break;
                    #endregion
                    #region 气锤振动关时间

                    case SystemEnum.SystemSettingTypeEnum.VibrationClose:
                        foreach (int handle in dicValue.Keys)
                        {
                            foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupVibrationClose.DeviceItem)
                            {
                                if (handle == deviceItem.ClientHandle)
                                {
                                    dicWriteValue.Add(deviceItem.ServerHandle, dicValue[handle]);
                                    break;
                                }
                            }
                        }
                        if (dicWriteValue.Count > 0 && DeviceServiceVibrationClose.IsSubscribed)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("写入气锤振动关时间开始");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                            OPCGroupVibrationClose.AsyncWrite(dicWriteValue, DeviceServiceVibrationClose.TransactionID);
                            arrLog = new ArrayList();
                            arrLog.Add("写入气锤振动关时间结束");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                        }
                        else
                        {
                        }
                        break;
                    #endregion
                    #region 桶计量超时时间

                    case SystemEnum.SystemSettingTypeEnum.MeasuringTimeout:
                        foreach (int handle in dicValue.Keys)
                        {
                            foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupMeasuringTimeout.DeviceItem)
                            {
                                if (handle == deviceItem.ClientHandle)
                                {
                                    dicWriteValue.Add(deviceItem.ServerHandle, dicValue[handle]);
                                    break;
                                }
                            }
                        }
                        if (dicWriteValue.Count > 0 && DeviceServiceMeasuringTimeout.IsSubscribed)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("写入桶计量超时时间开始");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                            OPCGroupMeasuringTimeout.AsyncWrite(dicWriteValue, DeviceServiceMeasuringTimeout.TransactionID);
                            arrLog = new ArrayList();
                            arrLog.Add("写入桶计量超时时间结束");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                        }
                        else
                        {
                        }
                        break;
                    #endregion

                    #region 其他系统参数

                    case SystemEnum.SystemSettingTypeEnum.OtherSystemParameter:
                        foreach (int handle in dicValue.Keys)
                        {
                            foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupOtherSystemParameter.DeviceItem)
                            {
                                if (handle == deviceItem.ClientHandle)
                                {
                                    dicWriteValue.Add(deviceItem.ServerHandle, dicValue[handle]);
                                    break;
                                }
                            }
                        }
                        if (dicWriteValue.Count > 0 && DeviceServiceOtherSystemParameter.IsSubscribed)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("写入其他参数开始");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                            OPCGroupOtherSystemParameter.AsyncWrite(dicWriteValue, DeviceServiceOtherSystemParameter.TransactionID);
                            arrLog = new ArrayList();
                            arrLog.Add("写入其他参数结束");
                            Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                        }
                        else
                        {
                        }
                        break;

                        #endregion
                }
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
            }

        }
        /// <summary>
        /// Requests a read of every item in the group chosen by systemSettingType and returns
        /// without waiting. The values come back through that group's read-completion handler,
        /// tagged with the group's base transaction ID. The defualt type, and any type without a
        /// case, reads nothing.
        /// </summary>
        public void GetParameter(SystemEnum.SystemSettingTypeEnum systemSettingType)
        {
            try
            {
                switch (systemSettingType)
                {
                    case SystemEnum.SystemSettingTypeEnum.defualt:
                        break;

                    #region 气锤振动开始时间

                    case SystemEnum.SystemSettingTypeEnum.VibrationOpen:
                        // Server handles are gathered in the order of the group's items, so the
                        // array holds exactly one entry per item; an empty group gives an empty
                        // array.
                        var arrVibrationOpenServerHandle = new int[OPCGroupVibrationOpen.DeviceItem.Count()];
                        for (int i = 0; i < OPCGroupVibrationOpen.DeviceItem.Count(); i++)
                        {
                            arrVibrationOpenServerHandle[i] = OPCGroupVibrationOpen.DeviceItem[i].ServerHandle;
                        }
                        // OPCGroupVibrationOpen_AsyncReadComplete receives this read and raises
                        // GetDoubleParameterComplete with the scaled values.
                        OPCGroupVibrationOpen.AsyncRead(arrVibrationOpenServerHandle, DeviceServiceVibrationOpen.TransactionID);
                        break;

                    #endregion						
                    #region 气锤振动关闭时间

                    case SystemEnum.SystemSettingTypeEnum.VibrationClose:
                        var arrVibrationCloseServerHandle = new int[OPCGroupVibrationClose.DeviceItem.Count()];
                        for (int i = 0; i < OPCGroupVibrationClose.DeviceItem.Count(); i++)
                        {
                            arrVibrationCloseServerHandle[i] = OPCGroupVibrationClose.DeviceItem[i].ServerHandle;
                        }
                        OPCGroupVibrationClose.AsyncRead(arrVibrationCloseServerHandle, DeviceServiceVibrationClose.TransactionID);
                        break;

                    #endregion
                    #region 桶计量超时时间

                    case SystemEnum.SystemSettingTypeEnum.MeasuringTimeout:
                        var arrMeasuringTimeoutServerHandle = new int[OPCGroupMeasuringTimeout.DeviceItem.Count()];
                        for (int i = 0; i < OPCGroupMeasuringTimeout.DeviceItem.Count(); i++)
                        {
                            arrMeasuringTimeoutServerHandle[i] = OPCGroupMeasuringTimeout.DeviceItem[i].ServerHandle;
                        }
                        OPCGroupMeasuringTimeout.AsyncRead(arrMeasuringTimeoutServerHandle, DeviceServiceMeasuringTimeout.TransactionID);
                        break;

                    #endregion
                    #region 其他系统参数

                    case SystemEnum.SystemSettingTypeEnum.OtherSystemParameter:
                        var arrOtherSystemParameterServerHandle = new int[OPCGroupOtherSystemParameter.DeviceItem.Count()];
                        for (int i = 0; i < OPCGroupOtherSystemParameter.DeviceItem.Count(); i++)
                        {
                            arrOtherSystemParameterServerHandle[i] = OPCGroupOtherSystemParameter.DeviceItem[i].ServerHandle;
                        }
                        OPCGroupOtherSystemParameter.AsyncRead(arrOtherSystemParameterServerHandle, DeviceServiceOtherSystemParameter.TransactionID);
                        break;

                    #endregion
                    #region 机台类型

                    case SystemEnum.SystemSettingTypeEnum.MachineType:
                        var arrMachineTypeServerHandle = new int[OPCGroupMachineType.DeviceItem.Count()];
                        for (int i = 0; i < OPCGroupMachineType.DeviceItem.Count(); i++)
                        {
                            arrMachineTypeServerHandle[i] = OPCGroupMachineType.DeviceItem[i].ServerHandle;
                        }
                        OPCGroupMachineType.AsyncRead(arrMachineTypeServerHandle, DeviceServiceMachineType.TransactionID);
                        break;

                    #endregion
                    #region 桶下料方式

                    // BucketType reads the BlankingWay group, the same group SaveBoolenParameter
                    // writes for this type.
                    case SystemEnum.SystemSettingTypeEnum.BucketType:
                        var arrBlankingWayServerHandle = new int[OPCGroupBlankingWay.DeviceItem.Count()];
                        for (int i = 0; i < OPCGroupBlankingWay.DeviceItem.Count(); i++)
                        {
                            arrBlankingWayServerHandle[i] = OPCGroupBlankingWay.DeviceItem[i].ServerHandle;
                        }
                        OPCGroupBlankingWay.AsyncRead(arrBlankingWayServerHandle, DeviceServiceBlankingWay.TransactionID);
                        break;

                    #endregion
                    #region 空桶试机

                    case SystemEnum.SystemSettingTypeEnum.EmptyMachine:
                        var arrEmptyMachineServerHandle = new int[OPCGroupEmptyMachine.DeviceItem.Count()];
                        for (int i = 0; i < OPCGroupEmptyMachine.DeviceItem.Count(); i++)
                        {
                            arrEmptyMachineServerHandle[i] = OPCGroupEmptyMachine.DeviceItem[i].ServerHandle;
                        }
                        OPCGroupEmptyMachine.AsyncRead(arrEmptyMachineServerHandle, DeviceServiceEmptyMachine.TransactionID);
                        break;

                    #endregion
                }
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
            }
        }

        #endregion




        #region   气锤振动开始时间
        /// <summary>
        /// Loads the VibrationOpen group on a BackgroundWorker in the same way as
        /// InitLoadManualMeasuringSignal, but attaches both the write and the read completion
        /// handlers, so SaveDoubleParameter and GetParameter for VibrationOpen report back through
        /// the handlers below.
        /// </summary>
        void InitLoadVibrationOpen()
        {
            try
            {
                using (BackgroundWorker bgworker = new BackgroundWorker())
                {
                    bgworker.DoWork += (object send,DoWorkEventArgs args) => {
                        try
                        {
                            DeviceServiceVibrationOpen = DeviceServiceChannel.listGroups.Where(n => n.Name == "VibrationOpen").FirstOrDefault();
                            OPCGroupVibrationOpen = new OPCDeviceService.Group(OPCServer, DeviceServiceVibrationOpen);
                            OPCGroupVibrationOpen.AsyncWriteComplete += new OPCDeviceService.Group.AsyncWriteCompleteEventHandler(OPCGroupVibrationOpen_AsyncWriteComplete);
                            OPCGroupVibrationOpen.AsyncReadComplete += new OPCDeviceService.Group.AsyncReadCompleteEventHandler(OPCGroupVibrationOpen_AsyncReadComplete);
                            OPCGroupVibrationOpen.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
                        }
                        };
                    bgworker.RunWorkerCompleted += (object send, RunWorkerCompletedEventArgs args) => {
                        };
                    bgworker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {

                Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
            }
        }
        /// <summary>
        /// Turns a VibrationOpen read into scaled doubles keyed by client handle. Each group item
        /// is looked up among the returned client handles, and the value at the same index is
        /// divided by 10 to the power of that item's DecimalDigit; a raw 125 with DecimalDigit 1
        /// becomes 12.5, and with DecimalDigit 0 it stays 125.
        /// </summary>
        void OPCGroupVibrationOpen_AsyncReadComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors)
        {
            try
            {
                // An empty Qualities array raises no callback at all.
                if (Qualities.Length > 0)
                {
                    var arrQualities = new int[Qualities.Length];
                    Array.Copy(Qualities, arrQualities, Qualities.Length);
                    // Quality_Good (192) is the OPC DA "good" quality code. Values are reported only if every
                    // item is good; otherwise the read is silently ignored.
                    if (arrQualities.Where(b => b != (int)OPCDeviceService.OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("获取气锤振动开时间成功");
                        Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.LineNo);
                        var arrItemValues = new int[ItemValues.Length];
                        Array.Copy(ItemValues, arrItemValues, ItemValues.Length);
                        var arrClientHandles = new int[ClientHandles.Length];
                        Array.Copy(ClientHandles, arrClientHandles, ClientHandles.Length);
                        var dicValue = new Dictionary<int, double>();
                        foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupVibrationOpen.DeviceItem)
                        {
                            // Matching by handle rather than by position lets the returned order
                            // differ from the item order. A returned handle that matches no item
                            // is ignored, and a match whose index lies past the end of the values
                            // is skipped.
                            for (int i = 0; i < arrClientHandles.Length; i++)
                            {
                                if (deviceItem.ClientHandle == arrClientHandles[i])
                                {
                                    if (arrItemValues.Length > i)
                                    {
                                        // If two items share a client handle, Add throws, the
                                        // catch below logs it and the callback is not raised.
                                        dicValue.Add(arrClientHandles[i], arrItemValues[i] / (Math.Pow(10, deviceItem.DecimalDigit)));
                                    }
                                    break;
                                }
                            }
                        }
                        // The GetDoubleParameterComplete callback receives a dictionary keyed by client handle. The
                        // dictionary may be partial, or empty if nothing matched.
                        if (GetDoubleParameterComplete != null)
                        {
                            GetDoubleParameterComplete(SystemEnum.SystemSettingTypeEnum.VibrationOpen, dicValue);
                        }
                    }
                    else
                    { 
                    
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
            }
        }
        /// <summary>
        /// Handles completion of a VibrationOpen save, whatever transaction ID it carries, and on
        /// success raises SaveParameterComplete with VibrationOpen.
        /// </summary>
        void OPCGroupVibrationOpen_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // Only a fully successful save raises SaveParameterComplete. A failed save is neither logged nor
                // retried here, unlike the signal writes.
                if (Errors.Length > 0)
                {
                    var arrErrors = new int[Errors.Length];
                    Array.Copy(Errors, arrErrors, Errors.Length);
                    // Success means every error code is zero; an empty Errors array counts as
                    // neither success nor failure and raises nothing.
                    if (arrErrors.Where(b => b != 0).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("保存气锤振动开时间成功");
                        Log.GetIns().WriteReadmeLog(arrLog,Log.LogType._50灌装机状态, DeviceServiceChannel.Name);
                        if (SaveParameterComplete != null)
                        {
                            SaveParameterComplete(SystemEnum.SystemSettingTypeEnum.VibrationOpen);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType._10主日志);
            }
        }

        #endregion
        #endregion
    }
}
