/*
 * Runs two PC-to-PLC handshakes over OPC for a weighing line: formula download and data upload.
 * Each handshake has a PLCRepuestHandshake object. Its start event makes the PC write its own
 * handshake item TRUE. Its request-complete event, which follows GetFormulaPLCRepuest or
 * GetDataUploadPLCRepuest, is passed on through FormulaRequestComplete or
 * DataUpLoadRequestComplete. FormulaWrite turns a list of bucket formulas into one
 * BaseFormulaModel per PLC bucket slot, fills unused slots and silos with 999 rows, and sends each
 * through the Formula group. The AsyncWriteComplete callbacks use the transaction ID to tell ON
 * from OFF or auto from manual, raise the matching completion delegate, and retry on failure,
 * while busy flags stop re-entry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using OPCDeviceService;
using OPCDeviceService.Device;
using Common;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.IO.Ports;
using OPCDeviceService.Handshake;
using CustomScale.Business.CustomModel;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Controls;

namespace CustomScale.Business.CustomScale
{
    public partial class OPCScale
    {
        #region 参数声明

        // One log list per thread, since callbacks, workers and tasks log at the same time.
        [ThreadStatic]
        static ArrayList arrLog;

        /// <summary>
        /// Busy flags where true means idle; isFormulaPCHandshake, isFormulaWrite and
        /// isDataUploadPCHandShake are cleared by FormulaPCHandShake, FormulaWrite and
        /// DataUploadPCHandShake on entry and set back to true when their work ends or their write
        /// callback arrives, and a call made while its flag is false is logged and dropped, not
        /// queued.
        /// </summary>
        private bool isFormulaPCHandshake = true;
        private bool isFormulaWrite = true;
        private bool isDataUploadPCHandShake = true;
        private bool isBucketWeighingRead = true;
        private bool isPCControlReset = true;
        private bool isPause = true;
        private bool isAuto_Manual = true;
        private bool isPCAlarm = true;
        private bool isNextMeasuringFlag = true;
        private bool isManualMeasuringSignal = true;
        private bool isBarcodeCodeScanning = true;

        /// <summary>
        /// PLC配方区的桶位数：配方写入时每个桶位都写（多出的写空桶），由调用方设置
        /// </summary>
        public int MaxWeighingBatch { get; set; }

        /// <summary>
        /// 手动称量模式（否则为全自动），由调用方设置
        /// </summary>
        public bool IsManual { get; set; }

        /// <summary>
        /// 料仓设置：每个料仓一行（物料、料仓号、标志），与配方的 IngredientList 按下标对应，由调用方设置
        /// </summary>
        public List<OPCDeviceService.Model.BatchMaterialSet> listFormulas { get; set; }

        /// <summary>
        /// 配方写入时当前的料仓行
        /// </summary>
        private OPCDeviceService.Model.BatchMaterialSet BatchMaterialSet;

        public event ManualMeasuringSignalWriteCompleteEventArgs ManualMeasuringSignalWriteComplete;

        /// <summary>
        /// Raised in this file only by FormulaPCHandShake, with SystemSettingTypeEnum.FormulaDown,
        /// after a TRUE handshake write on which every item reports error 0.
        /// </summary>
        public event SaveParameterActionEventArgs SaveParameterComplete;

        public event GetDoubleValueEventArgs GetDoubleParameterComplete;

        public event GetBoolenValueEventArgs GetBoolenParameterComplete;

        public event DeviceActionEventArgs ScanWriteComplete;
        public event DeviceActionEventArgs ScanResetBucketNoComplete;
        public event DeviceActionEventArgs ScanResetFlagComplete;

        public event ConnectionEventArgs ConnectionComplete;

        public event DeviceActionEventArgs SystemResetInitLoadComplete;

        #endregion

        #region 构造函数

        /// <summary>
        /// Stores the OPC server and channel, builds the two PLC request handshakes and wires their
        /// start and request-complete events to the handlers below, then runs every InitLoad step
        /// in order inside one try, so an exception in any step skips all the steps after it and is
        /// only logged. InitLoadOPCFormula starts a background worker and returns at once, so the
        /// formula group fields can still be unset when the constructor returns, and methods that
        /// use them depend on that worker having finished.
        /// </summary>
        public OPCScale(OPCDeviceService.Server OPCServer, Channel DeviceServiceChannel)
        {
            try
            {
                this.OPCServer = OPCServer;

                this.DeviceServiceChannel = DeviceServiceChannel;

                // Data-upload handshake: its DeviceActionComplete starts the PC TRUE write and its
                // RequestActionComplete is relayed as DataUpLoadRequestComplete.
                this.PLCRepuestHandshakeDataUpload = new PLCRepuestHandshake("Upload");
                this.PLCRepuestHandshakeDataUpload.DeviceActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(PLCRepuestHandshakeDataUpload_DeviceActionComplete);
                this.PLCRepuestHandshakeDataUpload.RequestActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(PLCRepuestHandshakeDataUpload_RequestActionComplete);
                // Both handshake objects are given the same item names, PLCStart and PLCRequest.
                this.PLCRepuestHandshakeDataUpload.StartName = "PLCStart";
                this.PLCRepuestHandshakeDataUpload.RequestName = "PLCRequest";

                // Formula-download handshake, wired the same way but to the formula handlers and
                // FormulaRequestComplete.
                this.PLCRepuestHandshakeFormula = new PLCRepuestHandshake("Formula");
                this.PLCRepuestHandshakeFormula.DeviceActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(PLCRepuestHandshakeFormula_DeviceActionComplete);
                this.PLCRepuestHandshakeFormula.RequestActionComplete += new PLCRepuestHandshake.DeviceActionEventArgs(PLCRepuestHandshakeFormula_RequestActionComplete);
                this.PLCRepuestHandshakeFormula.StartName = "PLCStart";
                this.PLCRepuestHandshakeFormula.RequestName = "PLCRequest";

                // These InitLoad calls run in this order, and the first one that throws ends the
                // sequence.
                InitLoadPLCConnectionState();
                InitLoadOPCFormula();
                InitLoadOPCBucketWeighing();
                InitLoadOPCMeasuringFlag();

                InitLoadOPCNextMeasuringFlag();
                InitLoadOPCAlarm();
                InitLoadOPCControlPoint();

                InitLoadSystemRun();

                InitLoadOPCScaleRealValue();
                InitLoadOPCMeasuringBucketWeighing();

                InitLoadPause();
                InitLoadAuto_Maual();
                InitLoadPCControlReset();
                InitLoadManualMeasuringSignal();
                InitLoadPCAlarm();

                InitLoadVibrationOpen();
                InitLoadVibrationClose();
                InitLoadOtherSystemParameter();
                InitLoadMeasuringTimeout();

                InitLoadMachineType();
                InitLoadEmptyMachine();
                InitLoadBlankingWay();
                InitLoadBarcodeCodeScanning();
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 读取配方下载交握 ON 回调方法
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void PLCRepuestHandshakeFormula_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                // arrLog is replaced on each log call; each thread has its own.
                arrLog = new ArrayList();
                // The new ArrayList before each Add also matters because a [ThreadStatic] field
                // with no initializer is null on every thread until it is assigned.
                arrLog.Add("PLC 配方下载点位同时ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                arrLog = new ArrayList();
                arrLog.Add("开始写入PC 配方交握 TRUE");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                // If a formula handshake write is already running, this TRUE request is logged and
                // dropped rather than waited for.
                this.FormulaPCHandShake(true);
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }

        }

        /// <summary>
        /// 启动配方下载 PC交握
        /// </summary>
        /// <param name="value"></param>
        public void FormulaPCHandShake(bool value)
        {
            try
            {
                // Re-entry guard, the same as for the formula write: the flag is false from here
                // until the worker's finally block sets it back to true.
                if (!this.isFormulaPCHandshake)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入配方下载信号过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                    return;
                }
                this.isFormulaPCHandshake = false;

                // RunWorkerAsync returns immediately and DoWork runs on a pool thread, so this
                // method returns before the handshake write has been made.
                using (BackgroundWorker b = new BackgroundWorker())
                {
                    b.DoWork += new DoWorkEventHandler(delegate(object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            try
                            {
                                #region 同步写入

                                #region 写入值Copy
                                // The arrays are sized by the group's ItemCount, but only items
                                // named "PCHandShakeFormula" are filled and count is reset to the
                                // number of matches; with ItemCount 3 and one match, SyncWrite is
                                // called with count 1 and only the first handle and value.
                                int count = this.DeviceServicePCHandShakeFormula.ItemCount;
                                int[] serverHandles = new int[count];
                                object[] values = new object[count];
                                int[] errors = new int[count];
                                count = 0;
                                foreach (Item item in this.DeviceServicePCHandShakeFormula.listItems)
                                {
                                    if (item.Name == "PCHandShakeFormula")
                                    {
                                        serverHandles[count] = item.OPCItems.ServerHandle;
                                        values[count] = value;
                                        count++;
                                    }
                                }
                                #endregion
                                // With no matching item nothing is written, nothing is logged or
                                // raised, and the finally block only resets the busy flag.
                                if (count > 0)
                                {
                                    this.OPCGroupPCHandShakeFormula.MainGroup.SyncWrite(count, serverHandles, values, out errors);

                                    if (errors.Length > 0)
                                    {
                                        // OPC returns one result code per item and 0 means
                                        // success, so the write counts as successful only if every
                                        // code is 0.
                                        if (errors.Where(n => n != 0).Count() == 0)
                                        {
                                            if (value)
                                            {
                                                arrLog = new ArrayList();
                                                arrLog.Add("PC 配方下载信号开始写入 True 成功");
                                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);

                                                // Only a successful TRUE write raises
                                                // SaveParameterComplete(FormulaDown). A failed
                                                // write here is only logged and is not retried,
                                                // unlike the async callback.
                                                if (SaveParameterComplete != null)
                                                {
                                                    SaveParameterComplete(Common.SystemManage.SystemEnum.SystemSettingTypeEnum.FormulaDown);
                                                }
                                            }
                                            else
                                            {
                                                arrLog = new ArrayList();
                                                arrLog.Add("PC 配方下载信号开始写入 False 成功");
                                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);
                                            }
                                        }
                                        else
                                        {
                                            if (value)
                                            {
                                                arrLog = new ArrayList();
                                                arrLog.Add("PC 配方下载信号开始写入 true 失败");
                                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);
                                            }
                                            else
                                            {
                                                arrLog = new ArrayList();
                                                arrLog.Add("PC 配方下载信号开始写入 false 失败");
                                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                            catch (Exception error)
                            {
                                // The finally block below runs after this catch, so the flag still
                                // ends up true when the worker finishes.
                                this.isFormulaPCHandshake = false;
                                arrLog = new ArrayList();
                                arrLog.Add("写入配方下载信号异常,请及时处理下载配方!");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);

                                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
                            }
                        }
                        finally
                        {
                            this.isFormulaPCHandshake = true;
                        }
                    });

                    b.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object send, RunWorkerCompletedEventArgs args)
                    {
                    });

                    b.RunWorkerAsync();
                }
            }
            catch (Exception error)
            {
                // This catch only sees exceptions from creating or starting the worker; exceptions
                // inside DoWork are caught within it.
                this.isFormulaPCHandshake = true;
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 异步写入PC 配方交握 回调方法
        /// </summary>
        /// <param name="TransactionID"></param>
        /// <param name="NumItems"></param>
        /// <param name="ClientHandles"></param>
        /// <param name="Errors"></param>
        private void OPCGroupPCHandShakeFormula_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // The busy flag is cleared before the result is checked, so the retry calls below
                // pass FormulaPCHandShake's re-entry guard.
                this.isFormulaPCHandshake = true;

                if (Errors.Length > 0)
                {
                    int[] results = new int[Errors.Length];
                    // Errors arrives as an untyped Array, so it is copied into an int[] so that
                    // LINQ can test every code against 0.
                    Array.Copy(Errors, results, Errors.Length);
                    if (results.Where(n => n != 0).Count() == 0)
                    {
                        // The ID stored on the group marks the ON write and any other ID is
                        // treated as OFF; with a stored ID of 10, a callback for 10 raises
                        // FormulaReceiveONComplete and one for 11 raises
                        // FormulaReceiveOFFComplete.
                        if (TransactionID == this.DeviceServicePCHandShakeFormula.TransactionID)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 配方下载信号开始写入 True 成功");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);

                            if (FormulaReceiveONComplete != null)
                            {
                                FormulaReceiveONComplete.Invoke();
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 配方下载信号开始写入 False 成功");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);

                            if (FormulaReceiveOFFComplete != null)
                            {
                                FormulaReceiveOFFComplete.Invoke();
                            }
                        }
                    }
                    else
                    {
                        // On failure the same value is written again through FormulaPCHandShake,
                        // which writes synchronously and logs the result of the new attempt
                        // itself.
                        if (TransactionID == this.DeviceServicePCHandShakeFormula.TransactionID)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 配方下载信号开始写入 true 失败");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);

                            //重新写入
                            this.FormulaPCHandShake(true);
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 配方下载信号开始写入 false 失败");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);

                            //重新写入
                            this.FormulaPCHandShake(false);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 调用配方下载 PLC Request OFF
        /// </summary>
        public void GetFormulaPLCRepuest()
        {
            try
            {
                // Nothing is requested, and nothing is logged, when the formula handshake object
                // was not created.
                if (this.PLCRepuestHandshakeFormula != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取PLC 配方下载 Requst OFF");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);

                    this.PLCRepuestHandshakeFormula.GetRequestOFF();
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 获取配方PLC Request OFF
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void PLCRepuestHandshakeFormula_RequestActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC 配方下载 Requst OFF Complete,开始写入PC 配方交握OFF");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);

                // This handler only logs and relays; the PC OFF write named in the log is left to
                // whoever subscribes to FormulaRequestComplete.
                if (this.FormulaRequestComplete != null)
                {
                    this.FormulaRequestComplete.Invoke();
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        #endregion

        #region 配方下载变量声明

        /// <summary>
        /// 初始化加载配方下载状态
        /// </summary>
        private void InitLoadOPCFormula()
        {
            try
            {
                using (BackgroundWorker b = new BackgroundWorker())
                {
                    b.DoWork += new DoWorkEventHandler(delegate(object send, DoWorkEventArgs args)
                    {
                        try
                        {
                            // The groups are looked up by name in the channel's group list, so the
                            // channel must hold groups named "Formula" and "PCHandShakeFormula";
                            // FirstOrDefault yields null when a name is missing.
                            this.DeviceServiceFormula = this.DeviceServiceChannel.listGroups.Where(n => n.Name == "Formula").FirstOrDefault();
                            this.OPCGroupFormula = new OPCDeviceService.Group(this.OPCServer, this.DeviceServiceFormula);
                            // The formula group's write completions go to
                            // OPCGroupFormula_AsyncWriteComplete, which tells auto from manual by
                            // transaction ID and retries failed writes.
                            this.OPCGroupFormula.AsyncWriteComplete += new OPCDeviceService.Group.AsyncWriteCompleteEventHandler(OPCGroupFormula_AsyncWriteComplete);
                            this.OPCGroupFormula.InitLoad();

                            this.DeviceServicePCHandShakeFormula = this.DeviceServiceChannel.listGroups.Where(n => n.Name == "PCHandShakeFormula").FirstOrDefault();
                            this.OPCGroupPCHandShakeFormula = new OPCDeviceService.Group(this.OPCServer, this.DeviceServicePCHandShakeFormula);
                            // Handshake completions go to
                            // OPCGroupPCHandShakeFormula_AsyncWriteComplete.
                            this.OPCGroupPCHandShakeFormula.AsyncWriteComplete += new OPCDeviceService.Group.AsyncWriteCompleteEventHandler(OPCGroupPCHandShakeFormula_AsyncWriteComplete);
                            this.OPCGroupPCHandShakeFormula.InitLoad();
                        }
                        catch (Exception error)
                        {
                            Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
                        }
                    });

                    b.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object send, RunWorkerCompletedEventArgs args)
                    {
                    });

                    b.RunWorkerAsync();
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 配方写入 
        /// </summary>
        /// <param name="listBucketFormulas"></param>
        /// <param name="ManualMeasuringFlag"></param>
        public void FormulaWrite(List<FormulaDetailModel> listBucketFormulas, int ManualMeasuringFlag)
        {
            try
            {
                // Re-entry guard. A call is dropped while a write is in flight: the flag is false
                // from the start of the write task until it ends.
                if (!this.isFormulaWrite)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入配方信息过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);

                    return;
                }

                // Kept in a field so that OPCGroupFormula_AsyncWriteComplete can retry with the
                // same list; it is assigned before the null check, so a call with null also clears
                // the stored list.
                this.listBucketFormulas = listBucketFormulas;

                if (this.listBucketFormulas == null)
                {
                    this.isFormulaWrite = true;

                    return;
                }
                this.isFormulaWrite = false;

                // The work runs on a task, so FormulaWrite returns before any bucket is sent and
                // reports results only through the completion delegates and the log.
                Task task = new Task(delegate()
                {
                    try
                    {
                        // One bucket is written for each PLC slot from 0 to MaxWeighingBatch - 1;
                        // with MaxWeighingBatch 4 and two formulas in auto mode, slots 0 and 1
                        // carry formulas, slot 2 is the first filler, and if
                        // FormulaReceiveONComplete has a subscriber the task returns there, so
                        // slot 3 is not written.
                        for (int i = 0; i < MaxWeighingBatch; i++)
                        {
                            #region 配方写入

                            // A new model for each slot, so rows from one bucket never carry over
                            // into the next.
                            BaseFormulaModel BaseFormulaModel = new BaseFormulaModel();

                            // Slots past the end of the list become filler buckets: bucket number
                            // 999 and SiloCount rows with every numeric field 999 and every flag
                            // false.
                            if (i >= listBucketFormulas.Count)
                            {
                                #region 写空参数
                                //列表段参数
                                BaseFormulaModel.BucketNumber = 999;

                                for (int j = 0; j < ScaleFormula.SiloCount; j++)
                                {
                                    // A new BatchMaterialSet is made for each row and the field
                                    // only points at the newest one, so the rows already added to
                                    // the list are not changed.
                                    this.BatchMaterialSet = new OPCDeviceService.Model.BatchMaterialSet();
                                    this.BatchMaterialSet.MaterialCode = 999;
                                    this.BatchMaterialSet.SiloCode = 999;
                                    this.BatchMaterialSet.Label = 999;
                                    this.BatchMaterialSet.BlnColor = false;
                                    this.BatchMaterialSet.BlnAdditive = false;
                                    this.BatchMaterialSet.BlnInOneKey = false;
                                    this.BatchMaterialSet.BlnManual = false;
                                    this.BatchMaterialSet.IntType = 999;
                                    this.BatchMaterialSet.FltQuantityDemand = 999;

                                    BaseFormulaModel.listBatchMaterial.Add(this.BatchMaterialSet);
                                }
                                #endregion
                            }
                            else
                            {
                                // A formula bucket always gets exactly SiloCount rows, one per
                                // silo index, so IngredientList and listFormulas must each have at
                                // least SiloCount entries; a shorter list throws, the catch logs
                                // it, and the rest of the slots are not written.
                                int BucketIndex = i;
                                for (int j = 0; j < ScaleFormula.SiloCount; j++)
                                {
                                    // A null ingredient means the silo is not used in this bucket,
                                    // so that index gets a 999 filler row to keep the silo
                                    // positions aligned.
                                    if (listBucketFormulas[BucketIndex].IngredientList[j] != null)
                                    {
                                        #region 对应料仓
                                        this.BatchMaterialSet = new OPCDeviceService.Model.BatchMaterialSet();
                                        // Material, silo, colour, additive, one-key, manual and
                                        // type settings come from the silo row listFormulas[j];
                                        // only the label and the required quantity come from the
                                        // bucket's own ingredient.
                                        this.BatchMaterialSet.MaterialCode = listFormulas[j].MaterialCode;
                                        this.BatchMaterialSet.SiloCode = listFormulas[j].SiloCode;
                                        this.BatchMaterialSet.Label = listBucketFormulas[BucketIndex].IngredientList[j].IngredientLabel;
                                        this.BatchMaterialSet.BlnColor = listFormulas[j].BlnColor;
                                        this.BatchMaterialSet.BlnAdditive = listFormulas[j].BlnAdditive;
                                        this.BatchMaterialSet.BlnInOneKey = listFormulas[j].BlnInOneKey;
                                        this.BatchMaterialSet.BlnManual = listFormulas[j].BlnManual;
                                        this.BatchMaterialSet.IntType = listFormulas[j].IntType;
                                        this.BatchMaterialSet.FltQuantityDemand = listBucketFormulas[BucketIndex].IngredientList[j].IngredientRequiredvalue;
                                        BaseFormulaModel.listBatchMaterial.Add(this.BatchMaterialSet);
                                        #endregion
                                    }
                                    else
                                    {
                                        #region 写空参数
                                        this.BatchMaterialSet = new OPCDeviceService.Model.BatchMaterialSet();
                                        this.BatchMaterialSet.MaterialCode = 999;
                                        this.BatchMaterialSet.SiloCode = 999;
                                        this.BatchMaterialSet.Label = 999;
                                        this.BatchMaterialSet.BlnColor = false;
                                        this.BatchMaterialSet.BlnAdditive = false;
                                        this.BatchMaterialSet.BlnInOneKey = false;
                                        this.BatchMaterialSet.BlnManual = false;
                                        this.BatchMaterialSet.IntType = 999;
                                        this.BatchMaterialSet.FltQuantityDemand = 999;

                                        BaseFormulaModel.listBatchMaterial.Add(this.BatchMaterialSet);
                                        #endregion
                                    }
                                }
                            }

                            // The group definition is fetched again for each slot and stored back
                            // in the field before FormulaSet uses it.
                            DeviceServiceFormula = this.DeviceServiceChannel.listGroups.Where(n => n.Name == "Formula").FirstOrDefault();

                            // FormulaSet returns false when the bucket was not accepted; that path
                            // logs and restarts the whole write.
                            if (this.OPCGroupFormula.FormulaSet(BaseFormulaModel, DeviceServiceFormula, DeviceServiceChannel.LineNo))
                            {
                                #region 全自动称量
                                if (!this.IsManual)
                                {
                                    // Fully automatic mode. Only the first filler pass, where i
                                    // equals the bucket count, announces
                                    // FormulaReceiveONComplete and ends the task. With no
                                    // subscriber the loop keeps going and writes the remaining
                                    // filler buckets. If the list already fills every slot up to
                                    // MaxWeighingBatch, this branch is never reached.
                                    if (i == listBucketFormulas.Count)
                                    {
                                        // The busy flag is set to true before the subscriber runs,
                                        // so a FormulaWrite started from inside
                                        // FormulaReceiveONComplete passes the re-entry guard.
                                        this.isFormulaWrite = true;

                                        if (FormulaReceiveONComplete != null)
                                        {
                                            FormulaReceiveONComplete.Invoke();

                                            return;
                                        }
                                    }
                                }
                                    #endregion
                                    #region 手动称量
                                else
                                {
                                    // Manual mode raises FormulaManualWriteComplete after every
                                    // successful bucket, filler buckets included, not once per
                                    // formula.
                                    if (FormulaManualWriteComplete != null)
                                    {
                                        FormulaManualWriteComplete.Invoke();
                                    }
                                }
                                #endregion
                            }
                            else
                            {
                                // A failed bucket does not resume at its own slot: the retry below
                                // starts a new task that writes every slot again from index 0 with
                                // the same list and flag, and each further failure starts another
                                // full pass.
                                arrLog = new ArrayList();
                                arrLog.Add("写入配方信息失败,正在重新写入........");
                                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);

                                //重新写入
                                this.isFormulaWrite = true;
                                // isFormulaWrite was set to true just above, so this recursive
                                // call passes its own guard, starts the new task and returns
                                // before the current task breaks out.
                                this.FormulaWrite(listBucketFormulas, ManualMeasuringFlag);

                                break;
                            }
                            #endregion
                        }
                    }
                    catch (Exception error)
                    {
                        // Covers exceptions such as a short IngredientList or listFormulas, or
                        // unset group fields; the slots not yet written stay as they were on the
                        // PLC.
                        this.isFormulaWrite = true;
                        Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
                    }
                    finally
                    {
                        // The busy flag is set back to true on every exit, including the early
                        // return and the break after a retry, so after a retry it is true while
                        // the retry task still runs.
                        this.isFormulaWrite = true;
                    }
                });
                task.Start();
            }
            catch (Exception error)
            {
                this.isFormulaWrite = true;
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 异步写完成返回
        /// </summary>
        /// <param name="TransactionID"></param>
        /// <param name="NumItems"></param>
        /// <param name="ClientHandles"></param>
        /// <param name="Errors"></param>
        private void OPCGroupFormula_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // The busy flag is cleared first, so the retry below passes FormulaWrite's guard.
                this.isFormulaWrite = true;

                if (Errors.Length > 0)
                {
                    int[] results = new int[Errors.Length];
                    Array.Copy(Errors, results, Errors.Length);
                    if (results.Where(n => n != 0).Count() == 0)
                    {
                        // An ID above the group's stored transaction ID marks a manual write and
                        // any other ID an automatic one; with a stored ID of 10, a callback for 12
                        // raises FormulaManualWriteComplete and one for 10 raises
                        // FormulaAutoWriteComplete.
                        if (TransactionID > this.DeviceServiceFormula.TransactionID)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("手动配方写入成功");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                            if (FormulaManualWriteComplete != null)
                            {
                                FormulaManualWriteComplete.Invoke();
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("配方写入成功,开始获取配方下载 PLC Request OFF");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                            if (this.FormulaAutoWriteComplete != null)
                            {
                                this.FormulaAutoWriteComplete.Invoke();
                            }
                        }
                    }
                    else
                    {
                        // A failed write is retried with the list kept by the last FormulaWrite
                        // call and with ManualMeasuringFlag set to the ID minus the stored ID, for
                        // example 12 - 10 = 2, or 0 for an automatic write.
                        arrLog = new ArrayList();
                        arrLog.Add("配方写入失败");
                        Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.LineNo);

                        //重新写入
                        this.FormulaWrite(listBucketFormulas, TransactionID - this.DeviceServiceFormula.TransactionID);
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Virtual hook whose body here contains no statements, so calling it on this class has no
        /// effect unless a derived class overrides it.
        /// </summary>
        public virtual void ONFormulaWrite(FormulaDetailModel FormulaDetailModel)
        {
            try
            {
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        #endregion

        #region 数据上传

        /// <summary>
        /// 读取数据上传交握 ON 回调方法
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void PLCRepuestHandshakeDataUpload_DeviceActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("PLC 数据上传点位同时ON");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                arrLog = new ArrayList();
                arrLog.Add("开始写入PC 数据上传 TRUE");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                // As with the formula handshake, this TRUE request is dropped with a log if a
                // data-upload handshake write is already running.
                this.DataUploadPCHandShake(true);
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 启动数据上传 PC交握
        /// </summary>
        /// <param name="value"></param>
        public void DataUploadPCHandShake(bool value)
        {
            try
            {
                // Re-entry guard: the flag is false from here until the task's finally block sets
                // it back to true.
                if (!this.isDataUploadPCHandShake)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("写入数据上传信号过程中........");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                    return;
                }
                this.isDataUploadPCHandShake = false;

                Task task = new Task(delegate()
                {
                    try
                    {
                        // Unlike the formula handshake, every item in the data-upload handshake
                        // group is written with the same value, with no name filter.
                        int count = this.DeviceServicePCHandShakeDataUpload.ItemCount;
                        int[] serverHandles = new int[count];
                        object[] values = new object[count];
                        int[] errors = new int[count];
                        count = 0;
                        foreach (Item item in this.DeviceServicePCHandShakeDataUpload.listItems)
                        {
                            serverHandles[count] = item.OPCItems.ServerHandle;
                            values[count] = value;
                            count++;
                        }

                        // With an empty group nothing is sent, so no completion callback follows
                        // for this call.
                        if (count > 0)
                        {
                            // Asynchronous write: success and failure are reported by
                            // OPCGroupPCHandShakeDataUpload_AsyncWriteComplete, which tells ON (the
                            // stored transaction ID) from OFF (the stored ID + 1).
                            this.OPCGroupPCHandShakeDataUpload.MainGroup.AsyncWrite(count, serverHandles, values, out errors, this.DeviceServicePCHandShakeDataUpload.TransactionID + (value ? 0 : 1));
                        }
                    }
                    catch (Exception error)
                    {
                        Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
                    }
                    finally
                    {
                        // This runs as soon as AsyncWrite returns, so the busy flag covers only
                        // issuing the write; the completion callback also sets it to true when it
                        // arrives.
                        this.isDataUploadPCHandShake = true;
                    }
                });
                task.Start();
            }
            catch (Exception error)
            {
                this.isDataUploadPCHandShake = true;
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 异步写入PC 数据上传交握 回调方法
        /// </summary>
        /// <param name="TransactionID"></param>
        /// <param name="NumItems"></param>
        /// <param name="ClientHandles"></param>
        /// <param name="Errors"></param>
        private void OPCGroupPCHandShakeDataUpload_AsyncWriteComplete(int TransactionID, int NumItems, ref Array ClientHandles, ref Array Errors)
        {
            try
            {
                // The busy flag is cleared first, so the retry calls below pass
                // DataUploadPCHandShake's guard.
                this.isDataUploadPCHandShake = true;

                if (Errors.Length > 0)
                {
                    int[] results = new int[Errors.Length];
                    Array.Copy(Errors, results, Errors.Length);
                    if (results.Where(n => n != 0).Count() == 0)
                    {
                        // The stored ID marks ON and any other ID OFF; with a stored ID of 20 the
                        // TRUE write uses 20 and raises DataUpLoadReceiveONComplete, and the FALSE
                        // write uses 21 and raises DataUpLoadReceiveOFFComplete.
                        if (TransactionID == this.DeviceServicePCHandShakeDataUpload.TransactionID)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 数据上传信号开始写入 True 成功");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                            if (DataUpLoadReceiveONComplete != null)
                            {
                                DataUpLoadReceiveONComplete.Invoke();
                            }
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 数据上传信号开始写入 False 成功");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                            if (DataUpLoadReceiveOFFComplete != null)
                            {
                                DataUpLoadReceiveOFFComplete.Invoke();
                            }
                        }
                    }
                    else
                    {
                        // On failure the same value is written again, and the new attempt reports
                        // back through this callback once more.
                        if (TransactionID == this.DeviceServicePCHandShakeDataUpload.TransactionID)
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 数据上传信号开始写入 True 失败");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                            //重新写入
                            this.DataUploadPCHandShake(true);
                        }
                        else
                        {
                            arrLog = new ArrayList();
                            arrLog.Add("PC 数据上传信号开始写入 False 失败");
                            Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                            //重新写入
                            this.DataUploadPCHandShake(false);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// Starts a background worker whose DoWork body contains no statements, so all it does is
        /// start and finish.
        /// </summary>
        private void OPCGroupPCHandShakeDataUploadONComplete()
        {
            try
            {
                using (BackgroundWorker b = new BackgroundWorker())
                {
                    b.DoWork += new DoWorkEventHandler(delegate(object send, DoWorkEventArgs args)
                    {
                        try
                        {
                        }
                        catch (Exception error)
                        {
                            Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
                        }
                    });

                    b.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object send, RunWorkerCompletedEventArgs args)
                    {
                    });

                    b.RunWorkerAsync();
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 调用数据上传 PLC Request OFF
        /// </summary>
        public void GetDataUploadPLCRepuest()
        {
            try
            {
                // Nothing is requested, and nothing is logged, when the data-upload handshake
                // object was not created.
                if (this.PLCRepuestHandshakeDataUpload != null)
                {
                    arrLog = new ArrayList();
                    arrLog.Add("获取PLC 数据上传 Requst OFF");
                    Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                    this.PLCRepuestHandshakeDataUpload.GetRequestOFF();
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 获取数据上传PLC Request OFF
        /// </summary>
        /// <param name="ActionEventArgs"></param>
        private void PLCRepuestHandshakeDataUpload_RequestActionComplete(object ActionEventArgs)
        {
            try
            {
                arrLog = new ArrayList();
                arrLog.Add("获取PLC 数据上传 Requst OFF Complete,开始写入PC 配方交握OFF");
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, DeviceServiceChannel.Name);

                // Only logs and relays DataUpLoadRequestComplete; any PC OFF write is left to the
                // subscriber.
                if (this.DataUpLoadRequestComplete != null)
                {
                    this.DataUpLoadRequestComplete.Invoke();
                }
            }
            catch (Exception error)
            {
                Log.GetIns().WriteErrorLog(error, Log.LogType.Error);
            }
        }

        #endregion
    }
}
