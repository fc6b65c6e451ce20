/*
 * Connects six OPC item groups of the scale (vibration close time, measuring timeout, other system
 * parameters, machine type, blanking way and empty-position signal) to read and write completion
 * handlers, and turns those completions into the class's parameter events. Each InitLoad method
 * runs on a BackgroundWorker. It finds the group definition by name in
 * DeviceServiceChannel.listGroups, wraps it in an OPCDeviceService.Group bound to OPCServer,
 * attaches the handlers and calls InitLoad on the group. A read completion is used only when every
 * quality is good. Its values are matched to the group's DeviceItem entries by client handle, with
 * numeric values scaled by decimal digits and boolean values passed through, and the result goes
 * to GetDoubleParameterComplete or GetBoolenParameterComplete. A write completion raises
 * SaveParameterComplete only when every error code is zero, and all handlers share the arrLog
 * field and the per-group fields assigned during initialisation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomScale.Business.Common.SystemManage;
using System.Collections;
using SystemEnum = CustomScale.Business.Common.SystemManage.SystemEnum;
using OPCDeviceService;
using Common;
using System.ComponentModel;

namespace CustomScale.Business.CustomScale
{
    public partial class OPCScale
    {
        #region 气锤关时间

        /// <summary>
        /// 初始化气锤关时间
        /// </summary>
        private void InitLoadVibrationClose()
        {
            // The outer try covers only creating and starting the worker. Failures in the group
            // setup happen later on the worker thread, so the try inside DoWork catches and logs
            // them instead.
            try
            {
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    // DoWork runs on a thread-pool thread, so DeviceServiceVibrationClose and
                    // OPCGroupVibrationClose may not be assigned yet when InitLoadVibrationClose
                    // returns.
                    backgroundWorker.DoWork += delegate(object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            // FirstOrDefault yields null when no group in listGroups is named
                            // VibrationClose. That null is passed on to the Group constructor, and
                            // any exception that follows is only logged, not rethrown.
                            DeviceServiceVibrationClose = DeviceServiceChannel.listGroups.Where(n => n.Name == "VibrationClose").FirstOrDefault();
                            OPCGroupVibrationClose = new OPCDeviceService.Group(OPCServer, DeviceServiceVibrationClose);
                            // Both completion handlers are attached before the group's InitLoad is
                            // called, so any completion raised from that call onward reaches this
                            // class.
                            OPCGroupVibrationClose.AsyncWriteComplete += new Group.AsyncWriteCompleteEventHandler(OPCGroupVibrationClose_AsyncWriteComplete);
                            OPCGroupVibrationClose.AsyncReadComplete += new Group.AsyncReadCompleteEventHandler(OPCGroupVibrationClose_AsyncReadComplete);
                            OPCGroupVibrationClose.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
                        }
                    };
                    // The completion handler is empty, so nothing runs back on the starting thread
                    // once setup ends. Setup errors have already been logged inside DoWork.
                    backgroundWorker.RunWorkerCompleted += delegate(object send, RunWorkerCompletedEventArgs args)
                    {

                    };
                    // RunWorkerAsync returns at once, so the caller continues while the group is
                    // still being set up.
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 异步读取气锤关时间状态
        /// </summary>
        private void OPCGroupVibrationClose_AsyncReadComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors)
        {
            try
            {
                // An empty Qualities array means no item was reported. The method then logs
                // nothing and raises no event.
                if (Qualities.Length > 0)
                {
                    int[] intQualities = new int[Qualities.Length];
                    // Array.Copy converts each boxed quality into an int slot. An element it
                    // cannot store as int makes it throw, and the outer catch logs that without
                    // raising any event.
                    Array.Copy(Qualities, intQualities, Qualities.Length);
                    // The batch is accepted only when every quality equals Quality_Good. A single
                    // item of any other quality discards the whole read silently, with no log
                    // entry and no event.
                    if (intQualities.Where(b => b != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        // arrLog is a field shared by all of these callbacks and is replaced with
                        // a new list each time, so WriteReadmeLog receives just this one message.
                        arrLog = new ArrayList();
                        arrLog.Add("获取气锤振动关时间成功");
                        // Read success is logged against DeviceServiceChannel.LineNo, while the
                        // write completions log against DeviceServiceChannel.Name.
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.CallBack, DeviceServiceChannel.LineNo);

                        // Values and client handles become parallel int arrays: the value at
                        // position i belongs to the handle at position i.
                        int[] intItemValues = new int[ItemValues.Length];
                        Array.Copy(ItemValues, intItemValues, ItemValues.Length);
                        int[] intClientHandles = new int[ClientHandles.Length];
                        Array.Copy(ClientHandles, intClientHandles, ClientHandles.Length);

                        Dictionary<int, double> dicVibrationClose = new Dictionary<int, double>();

                        // Each device item is found by searching the callback's handle list, so
                        // the callback's order need not match DeviceItem order. Items whose handle
                        // is absent from this callback are left out of the dictionary.
                        foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupVibrationClose.DeviceItem)
                        {
                            for (int i = 0; i < intClientHandles.Length; i++)
                            {
                                if (deviceItem.ClientHandle == intClientHandles[i])
                                {
                                    // If the values array is shorter than the handle list, a
                                    // handle found beyond its end gets no entry, but the search
                                    // for that item still stops.
                                    if (intItemValues.Length > i)
                                    {
                                        // The raw integer is divided by 10 raised to the item's
                                        // DecimalDigit, giving a double. A raw 1500 with
                                        // DecimalDigit 2 becomes 15.0, and with DecimalDigit 0 it
                                        // stays 1500.0. Two device items sharing a client handle
                                        // would make Add throw, so the outer catch would log it
                                        // and no event would be raised.
                                        dicVibrationClose.Add(intClientHandles[i], intItemValues[i] / Math.Pow(10, deviceItem.DecimalDigit));
                                    }
                                    // The search ends at the first matching handle, so each device
                                    // item adds at most one entry.
                                    break;
                                }
                            }
                        }

                        // Read results reach listeners only through GetDoubleParameterComplete, keyed by client handle.
                        // When no listener is attached, the values are read and then discarded.
                        if (GetDoubleParameterComplete != null)
                        {
                            GetDoubleParameterComplete(SystemEnum.SystemSettingTypeEnum.VibrationClose, dicVibrationClose);
                        }
                    }
                    else
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 异步写完成
        /// </summary>
        private void OPCGroupVibrationClose_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // An empty Errors array is handled like a failed write: nothing is logged and no
                // event is raised.
                if (Errors.Length > 0)
                {
                    int[] intErrors = new int[Errors.Length];
                    Array.Copy(Errors, intErrors, Errors.Length);

                    // One nonzero error code is enough to suppress both the success log and the
                    // event. A failed write produces no report from this handler.
                    if (intErrors.Where(b => b != 0).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("保存气锤振动关时间成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.CallBack, DeviceServiceChannel.Name);

                        // SaveParameterComplete tells listeners that every item in the group was written. It is
                        // raised only when all items succeed.
                        if (SaveParameterComplete != null)
                        {
                            SaveParameterComplete(SystemEnum.SystemSettingTypeEnum.VibrationClose);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        #endregion

        #region 计量超时时间

        /// <summary>
        /// 初始化计量超时时间
        /// </summary>
        private void InitLoadMeasuringTimeout()
        {
            try
            {
                // Same setup sequence as the vibration close group, on its own worker and for the
                // group named MeasuringTimeout.
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += delegate(object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            // A missing MeasuringTimeout group leaves this lookup null. The
                            // failure then surfaces only as a logged exception, and
                            // OPCGroupMeasuringTimeout may stay unassigned.
                            DeviceServiceMeasuringTimeout = DeviceServiceChannel.listGroups.Where(n => n.Name == "MeasuringTimeout").FirstOrDefault();
                            OPCGroupMeasuringTimeout = new OPCDeviceService.Group(OPCServer, DeviceServiceMeasuringTimeout);
                            OPCGroupMeasuringTimeout.AsyncWriteComplete += new Group.AsyncWriteCompleteEventHandler(OPCGroupMeasuringTimeout_AsyncWriteComplete);
                            OPCGroupMeasuringTimeout.AsyncReadComplete += new Group.AsyncReadCompleteEventHandler(OPCGroupMeasuringTimeout_AsyncReadComplete);
                            OPCGroupMeasuringTimeout.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += delegate(object send, RunWorkerCompletedEventArgs args)
                    {

                    };
                    // The worker starts here. The group's handlers are not attached until DoWork
                    // has run on the pool thread.
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 异步读取计量超时时间状态
        /// </summary>
        private void OPCGroupMeasuringTimeout_AsyncReadComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors)
        {
            try
            {
                // Empty Qualities means no reported items, and nothing happens.
                if (Qualities.Length > 0)
                {
                    int[] intQualities = new int[Qualities.Length];
                    Array.Copy(Qualities, intQualities, Qualities.Length);
                    // As with the vibration close read, one quality other than Quality_Good drops
                    // the whole batch without a log entry.
                    if (intQualities.Where(b => b != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("获取计量超时时间成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.CallBack, DeviceServiceChannel.LineNo);

                        // Array.Copy here needs every value to be storable as int. A value of
                        // another type makes it throw, and the outer catch logs that.
                        int[] intItemValues = new int[ItemValues.Length];
                        Array.Copy(ItemValues, intItemValues, ItemValues.Length);
                        int[] intClientHandles = new int[ClientHandles.Length];
                        Array.Copy(ClientHandles, intClientHandles, ClientHandles.Length);
                        
                        Dictionary<int, double> dicMeasuringTimeout = new Dictionary<int, double>();

                        // Matching follows OPCGroupMeasuringTimeout.DeviceItem, so only handles
                        // known to this group end up in the dictionary.
                        foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupMeasuringTimeout.DeviceItem)
                        {
                            for (int i = 0; i < intClientHandles.Length; i++)
                            {
                                if (deviceItem.ClientHandle == intClientHandles[i])
                                {
                                    if (intItemValues.Length > i)
                                    {
                                        // Worked example: a raw 300 with DecimalDigit 1 is stored
                                        // as 30.0 under its client handle.
                                        dicMeasuringTimeout.Add(intClientHandles[i], intItemValues[i] / Math.Pow(10, deviceItem.DecimalDigit));
                                    }
                                    break;
                                }
                            }
                        }

                        if (GetDoubleParameterComplete != null)
                        {
                            // This dictionary goes through the same event as the vibration close
                            // values. Listeners can tell them apart only by the MeasuringTimeout
                            // type argument.
                            GetDoubleParameterComplete(SystemEnum.SystemSettingTypeEnum.MeasuringTimeout, dicMeasuringTimeout);
                        }
                    }
                    else
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 异步写完成
        /// </summary>
        private void OPCGroupMeasuringTimeout_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // Empty Errors gives neither log nor event.
                if (Errors.Length > 0)
                {
                    int[] intErrors = new int[Errors.Length];
                    Array.Copy(Errors, intErrors, Errors.Length);

                    // Only an all-zero error list counts as success. Anything else ends the
                    // handler silently.
                    if (intErrors.Where(b => b != 0).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("保存计量超时时间成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.CallBack, DeviceServiceChannel.Name);

                        if (SaveParameterComplete != null)
                        {
                            // Listeners learn of the save only through this call, and only after
                            // every item in the group was written without error.
                            SaveParameterComplete(SystemEnum.SystemSettingTypeEnum.MeasuringTimeout);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        #endregion

        #region 其他参数

        /// <summary>
        /// 初始化其他参数
        /// </summary>
        private void InitLoadOtherSystemParameter()
        {
            try
            {
                // Same worker-based setup, here for the group named OtherSystemParameter.
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += delegate(object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            DeviceServiceOtherSystemParameter = DeviceServiceChannel.listGroups.Where(n => n.Name == "OtherSystemParameter").FirstOrDefault();
                            OPCGroupOtherSystemParameter = new OPCDeviceService.Group(OPCServer, DeviceServiceOtherSystemParameter);
                            OPCGroupOtherSystemParameter.AsyncWriteComplete += new Group.AsyncWriteCompleteEventHandler(OPCGroupOtherSystemParameter_AsyncWriteComplete);
                            OPCGroupOtherSystemParameter.AsyncReadComplete += new Group.AsyncReadCompleteEventHandler(OPCGroupOtherSystemParameter_AsyncReadComplete);
                            // The group's InitLoad runs only after both handlers are attached, as
                            // in the other regions.
                            OPCGroupOtherSystemParameter.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += delegate(object send, RunWorkerCompletedEventArgs args)
                    {

                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 异步读取其他参数状态
        /// </summary>
        private void OPCGroupOtherSystemParameter_AsyncReadComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors)
        {
            try
            {
                // Nothing is done when Qualities is empty.
                if (Qualities.Length > 0)
                {
                    int[] intQualities = new int[Qualities.Length];
                    Array.Copy(Qualities, intQualities, Qualities.Length);
                    // Every quality must be Quality_Good. Otherwise the read is dropped silently,
                    // and unlike the vibration close read this handler never writes a success
                    // entry.
                    if (intQualities.Where(b => b != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        // Unlike the other numeric reads, values are converted one by one through
                        // their string form with Convert.ToInt32 instead of Array.Copy. A value
                        // whose text is an integer is accepted whatever type it is stored as.
                        int[] intItemValues = new int[ItemValues.Length];
                        try
                        {
                            // The bounds test inside the loop holds for every index the loop
                            // visits, because both arrays have length ItemValues.Length.
                            for (int i = 0; i < ItemValues.Length; i++)
                            {
                                if (intItemValues.Length > i && ItemValues.Length > i)
                                {
                                    // GetValue(i + 1) reads positions 1 through Length, so copy
                                    // slot i takes the element at position i + 1. This lines up
                                    // with an array whose lower bound is 1.
                                    intItemValues[i] = Convert.ToInt32(ItemValues.GetValue(i + 1).ToString());
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed conversion is logged and processing continues. Slots not
                            // yet filled keep the default 0, so those items are reported as 0.0
                            // after scaling.
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
                        }
                        // Client handles are still copied with Array.Copy, and position i here
                        // pairs with slot i of the converted values.
                        int[] intClientHandles = new int[ClientHandles.Length];
                        Array.Copy(ClientHandles, intClientHandles, ClientHandles.Length);

                        Dictionary<int, double> dicOtherSystemParameter = new Dictionary<int, double>();

                        foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupOtherSystemParameter.DeviceItem)
                        {
                            for (int i = 0; i < intClientHandles.Length; i++)
                            {
                                if (deviceItem.ClientHandle == intClientHandles[i])
                                {
                                    if (intItemValues.Length > i)
                                    {
                                        // Same scaling as the other numeric groups: a raw 25 with
                                        // DecimalDigit 1 is reported as 2.5.
                                        dicOtherSystemParameter.Add(intClientHandles[i], intItemValues[i] / Math.Pow(10, deviceItem.DecimalDigit));
                                    }
                                    break;
                                }
                            }
                        }

                        if (GetDoubleParameterComplete != null)
                        {
                            // Reported through the shared double event under the
                            // OtherSystemParameter type, keyed by client handle like the other
                            // numeric groups.
                            GetDoubleParameterComplete(SystemEnum.SystemSettingTypeEnum.OtherSystemParameter, dicOtherSystemParameter);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 异步写完成
        /// </summary>
        private void OPCGroupOtherSystemParameter_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // An empty Errors array is treated like a failure: no log entry and no event.
                if (Errors.Length > 0)
                {
                    int[] intErrors = new int[Errors.Length];
                    Array.Copy(Errors, intErrors, Errors.Length);

                    // Success requires all error codes to be zero. A partial write is neither
                    // logged nor reported.
                    if (intErrors.Where(b => b != 0).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("保存其他参数成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.CallBack, DeviceServiceChannel.Name);

                        if (SaveParameterComplete != null)
                        {
                            SaveParameterComplete(SystemEnum.SystemSettingTypeEnum.OtherSystemParameter);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        #endregion

        #region 机台类型

        /// <summary>
        /// 初始化机台类型
        /// </summary>
        private void InitLoadMachineType()
        {
            try
            {
                // Same worker-based setup, here for the group named MachineType, whose values are
                // handled as booleans by its read handler.
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += delegate(object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            // If no group is named MachineType, the null lookup result is passed
                            // to the Group constructor, and any resulting exception is only
                            // logged.
                            DeviceServiceMachineType = DeviceServiceChannel.listGroups.Where(n => n.Name == "MachineType").FirstOrDefault();
                            OPCGroupMachineType = new OPCDeviceService.Group(OPCServer, DeviceServiceMachineType);
                            OPCGroupMachineType.AsyncWriteComplete += new Group.AsyncWriteCompleteEventHandler(OPCGroupMachineType_AsyncWriteComplete);
                            OPCGroupMachineType.AsyncReadComplete += new Group.AsyncReadCompleteEventHandler(OPCGroupMachineType_AsyncReadComplete);
                            OPCGroupMachineType.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += delegate(object send, RunWorkerCompletedEventArgs args)
                    {

                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 异步读取机台类型状态
        /// </summary>
        private void OPCGroupMachineType_AsyncReadComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors)
        {
            try
            {
                // An empty Qualities array leaves the method with nothing to do.
                if (Qualities.Length > 0)
                {
                    int[] intQualities = new int[Qualities.Length];
                    Array.Copy(Qualities, intQualities, Qualities.Length);
                    // Any quality other than Quality_Good drops the whole read, with nothing
                    // logged.
                    if (intQualities.Where(b => b != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        // Values are copied into a bool array, so each element must be stored as a
                        // Boolean, or Array.Copy throws and the outer catch logs it. No success
                        // entry is written for this boolean group.
                        Boolean[] boolItemValues = new Boolean[ItemValues.Length];
                        Array.Copy(ItemValues, boolItemValues, ItemValues.Length);
                        int[] intClientHandles = new int[ClientHandles.Length];
                        Array.Copy(ClientHandles, intClientHandles, ClientHandles.Length);

                        Dictionary<int, bool> dicMachineType = new Dictionary<int, bool>();

                        // Each device item is paired with its value by client handle, just as in
                        // the numeric groups.
                        foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupMachineType.DeviceItem)
                        {
                            for (int i = 0; i < intClientHandles.Length; i++)
                            {
                                if (deviceItem.ClientHandle == intClientHandles[i])
                                {
                                    if (boolItemValues.Length > i)
                                    {
                                        // Boolean values are stored as read, with no DecimalDigit
                                        // scaling. A duplicate client handle among the device
                                        // items would make Add throw and suppress the event.
                                        dicMachineType.Add(intClientHandles[i], boolItemValues[i]);
                                    }
                                    break;
                                }
                            }
                        }

                        // Boolean groups report through GetBoolenParameterComplete instead of GetDoubleParameterComplete, because their
                        // dictionary holds bool values rather than double.
                        if (GetBoolenParameterComplete != null)
                        {
                            GetBoolenParameterComplete(SystemEnum.SystemSettingTypeEnum.MachineType, dicMachineType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 异步写完成
        /// </summary>
        private void OPCGroupMachineType_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // Empty Errors means nothing is logged or raised.
                if (Errors.Length > 0)
                {
                    int[] intErrors = new int[Errors.Length];
                    Array.Copy(Errors, intErrors, Errors.Length);

                    // Only an all-zero error list leads to the success log and
                    // SaveParameterComplete.
                    if (intErrors.Where(b => b != 0).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("保存机台类型成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.CallBack, DeviceServiceChannel.Name);

                        if (SaveParameterComplete != null)
                        {
                            // The save is reported under the MachineType setting type, the same
                            // type its read handler uses.
                            SaveParameterComplete(SystemEnum.SystemSettingTypeEnum.MachineType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        #endregion

        #region 下料方式

        /// <summary>
        /// 初始化下料方式
        /// </summary>
        private void InitLoadBlankingWay()
        {
            try
            {
                // Same worker-based setup, here for the group named BlankingWay.
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += delegate(object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            // A missing BlankingWay group gives a null lookup. Any exception that
                            // follows is logged, and OPCGroupBlankingWay may stay unassigned.
                            DeviceServiceBlankingWay = DeviceServiceChannel.listGroups.Where(n => n.Name == "BlankingWay").FirstOrDefault();
                            OPCGroupBlankingWay = new OPCDeviceService.Group(OPCServer, DeviceServiceBlankingWay);
                            OPCGroupBlankingWay.AsyncWriteComplete += new Group.AsyncWriteCompleteEventHandler(OPCGroupBlankingWay_AsyncWriteComplete);
                            OPCGroupBlankingWay.AsyncReadComplete += new Group.AsyncReadCompleteEventHandler(OPCGroupBlankingWay_AsyncReadComplete);
                            OPCGroupBlankingWay.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += delegate(object send, RunWorkerCompletedEventArgs args)
                    {

                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 异步读取下料方式状态
        /// </summary>
        private void OPCGroupBlankingWay_AsyncReadComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors)
        {
            try
            {
                // An empty Qualities array ends the handler without effect.
                if (Qualities.Length > 0)
                {
                    int[] intQualities = new int[Qualities.Length];
                    Array.Copy(Qualities, intQualities, Qualities.Length);
                    // All qualities must be Quality_Good before any value is used.
                    if (intQualities.Where(b => b != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        // Every value must be a Boolean for this copy to succeed. Otherwise the
                        // outer catch logs the error and no event is raised.
                        Boolean[] boolItemValues = new Boolean[ItemValues.Length];
                        Array.Copy(ItemValues, boolItemValues, ItemValues.Length);
                        int[] intClientHandles = new int[ClientHandles.Length];
                        Array.Copy(ClientHandles, intClientHandles, ClientHandles.Length);

                        Dictionary<int, bool> dicBlankingWay = new Dictionary<int, bool>();

                        // Values are matched to OPCGroupBlankingWay.DeviceItem by client handle,
                        // and each item adds at most one entry.
                        foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupBlankingWay.DeviceItem)
                        {
                            for (int i = 0; i < intClientHandles.Length; i++)
                            {
                                if (deviceItem.ClientHandle == intClientHandles[i])
                                {
                                    if (boolItemValues.Length > i)
                                    {
                                        dicBlankingWay.Add(intClientHandles[i], boolItemValues[i]);
                                    }
                                    break;
                                }
                            }
                        }

                        if (GetBoolenParameterComplete != null)
                        {
                            // The dictionary is reported under BucketType, the same setting type
                            // this group's write completion uses, so listeners receive
                            // blanking-way values under that key.
                            GetBoolenParameterComplete(SystemEnum.SystemSettingTypeEnum.BucketType, dicBlankingWay);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 异步写完成
        /// </summary>
        private void OPCGroupBlankingWay_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // Empty Errors produces no log and no event.
                if (Errors.Length > 0)
                {
                    int[] intErrors = new int[Errors.Length];
                    Array.Copy(Errors, intErrors, Errors.Length);

                    // A single nonzero error code suppresses the success report for the whole
                    // group.
                    if (intErrors.Where(b => b != 0).Count() == 0)
                    {
                        arrLog = new ArrayList();
                        arrLog.Add("保存下料方式成功");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.CallBack, DeviceServiceChannel.Name);

                        if (SaveParameterComplete != null)
                        {
                            // The save is signalled with BucketType, which matches the type used
                            // by this group's read handler.
                            SaveParameterComplete(SystemEnum.SystemSettingTypeEnum.BucketType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        #endregion

        #region 空位检测信号

        /// <summary>
        /// 初始化空位检测信号
        /// </summary>
        private void InitLoadEmptyMachine()
        {
            try
            {
                // Same worker-based setup, here for the group named EmptyMachine.
                using (BackgroundWorker backgroundWorker = new BackgroundWorker())
                {
                    backgroundWorker.DoWork += delegate(object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            DeviceServiceEmptyMachine = DeviceServiceChannel.listGroups.Where(n => n.Name == "EmptyMachine").FirstOrDefault();
                            OPCGroupEmptyMachine = new OPCDeviceService.Group(OPCServer, DeviceServiceEmptyMachine);
                            // The write handler attached here is not defined in this region, but
                            // it is attached before InitLoad like every other handler.
                            OPCGroupEmptyMachine.AsyncWriteComplete += new Group.AsyncWriteCompleteEventHandler(OPCGroupEmptyMachine_AsyncWriteComplete);
                            OPCGroupEmptyMachine.AsyncReadComplete += new Group.AsyncReadCompleteEventHandler(OPCGroupEmptyMachine_AsyncReadComplete);
                            // Once InitLoad runs, the read handler below can receive completions
                            // for this group.
                            OPCGroupEmptyMachine.InitLoad();
                        }
                        catch (Exception ex)
                        {
                            Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
                        }
                    };
                    backgroundWorker.RunWorkerCompleted += delegate(object send, RunWorkerCompletedEventArgs args)
                    {

                    };
                    backgroundWorker.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }

        /// <summary>
        /// 异步读取空位检测信号状态
        /// </summary>
        private void OPCGroupEmptyMachine_AsyncReadComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps, ref Array Errors)
        {
            try
            {
                // An empty Qualities array means no items, so nothing is reported.
                if (Qualities.Length > 0)
                {
                    int[] intQualities = new int[Qualities.Length];
                    Array.Copy(Qualities, intQualities, Qualities.Length);
                    // Any quality other than Quality_Good discards the whole batch of
                    // empty-position signals silently.
                    if (intQualities.Where(b => b != (int)OPCDATASOURCE.Quality_Good).Count() == 0)
                    {
                        // Each value must be stored as a Boolean for this copy to succeed. A
                        // mismatch is logged by the outer catch and no event is raised.
                        Boolean[] boolItemValues = new Boolean[ItemValues.Length];
                        Array.Copy(ItemValues, boolItemValues, ItemValues.Length);
                        int[] intClientHandles = new int[ClientHandles.Length];
                        Array.Copy(ClientHandles, intClientHandles, ClientHandles.Length);

                        Dictionary<int, bool> dicEmptyMachine = new Dictionary<int, bool>();

                        // Each device item of the group is looked up by client handle, so items
                        // absent from this callback are missing from the dictionary.
                        foreach (OPCDeviceService.Device.Item deviceItem in OPCGroupEmptyMachine.DeviceItem)
                        {
                            for (int i = 0; i < intClientHandles.Length; i++)
                            {
                                if (deviceItem.ClientHandle == intClientHandles[i])
                                {
                                    if (boolItemValues.Length > i)
                                    {
                                        // Signals are stored unchanged under their client handle.
                                        // A duplicate handle would make Add throw, and the outer
                                        // catch would log it.
                                        dicEmptyMachine.Add(intClientHandles[i], boolItemValues[i]);
                                    }
                                    break;
                                }
                            }
                        }

                        // Empty-position signals go to the same GetBoolenParameterComplete listener as the other boolean
                        // groups, told apart by the EmptyMachine key.
                        if (GetBoolenParameterComplete != null)
                        {
                            GetBoolenParameterComplete(SystemEnum.SystemSettingTypeEnum.EmptyMachine, dicEmptyMachine);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.BLL);
            }
        }
        #endregion
    }
}
