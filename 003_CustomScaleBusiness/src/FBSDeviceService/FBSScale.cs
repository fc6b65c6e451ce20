/*
 * Drives a PLC over the fieldbus using the configured groups and points. Each public method
 * selects the points of one named group and hands a value to Write, which scales it per point,
 * writes it, logs it, and tracks which bit points it has set to 1. Completion events fire only
 * when Write reports success. Formula values come from a 35-slot ingredient list indexed by silo
 * number, and weights are read back and unscaled. Dispose writes 0 back to the bit points still
 * tracked as set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Common;
using CustomScale.Business.Common.SystemManage.SystemEnum;
using CustomScale.Business.CustomModel;
using FBSPlc;

namespace FBSDeviceService
{
    /// <summary>
    /// 现场总线（FBS）通讯：按设备配置（DeviceService 的组与点位）写读 PLC 点位。
    /// 组名同 OPC 的组：SystemRun、Pause、Auto_Manual、PCAlarm、ManualMeasuringSignal（ClientHandle 即信号枚举值）、
    /// BarcodeCodeScanning（Title 为 BarcodeScanningOK、BucketNo）、Formula（ClientHandle 为料仓号）、MeasuringBucketWeighing。
    /// DataType 0 为位（写 1/0），其余为字（按 DecimalDigit 放大取整）
    /// </summary>
    public class FBSScale : IDisposable
    {
        public delegate void DeviceActionEventArgs();

        public delegate void ManualMeasuringSignalWriteCompleteEventArgs(bool value, ManualMeasuringSignal ManualMeasuringSignal);

        /// <summary>
        /// Keys are the points' ClientHandle values; values are the weights after dividing by
        /// 10^DecimalDigit.
        /// </summary>
        public delegate void DataUpLoadEventArgs(Dictionary<int, double> dicValue);

        /// <summary>
        /// 系统运行写入完成
        /// </summary>
        public event DeviceActionEventArgs SystemRunComplete;

        /// <summary>
        /// 手动计量信号写入完成
        /// </summary>
        public event ManualMeasuringSignalWriteCompleteEventArgs ManualMeasuringSignalWriteComplete;

        /// <summary>
        /// 计量罐重量读取完成（ClientHandle→重量）
        /// </summary>
        public event DataUpLoadEventArgs DataUpLoadMeasureBucketComplete;

        private DeviceService.Device.DeviceService deviceService;

        private PlcStation plc;

        /// <summary>
        /// 写成 1 的位点位，复位时写回 0
        /// </summary>
        private List<string> listSetBits = new List<string>();

        // One log list per thread, since callbacks, workers and tasks log at the same time.
        [ThreadStatic]
        static ArrayList arrLog;

        public FBSScale(DeviceService.Device.DeviceService deviceService)
        {
            this.deviceService = deviceService;
            // The connection is opened once here and shared by every later read and write.
            plc = PlcStation.Connect(deviceService.IP, deviceService.Port, deviceService.StationNo);
        }

        public void SystemRun()
        {
            // Every point of the SystemRun group gets 1. The event is raised only when at least
            // one point was written without an exception.
            if (Write("SystemRun", d => true, 1) && SystemRunComplete != null)
            {
                SystemRunComplete();
            }
        }

        public void Pause(bool value)
        {
            // true writes 1 and false writes 0 to every Pause point; the result is not checked and
            // no event is raised.
            Write("Pause", d => true, value ? 1 : 0);
        }

        public void AutoManual(bool value)
        {
            Write("Auto_Manual", d => true, value ? 1 : 0);
        }

        public void PCAlarmWrite(bool value)
        {
            Write("PCAlarm", d => true, value ? 1 : 0);
        }

        public void ManualMeasuringSignalWrite(bool value, ManualMeasuringSignal ManualMeasuringSignal)
        {
            // Only the point whose ClientHandle equals the enum value is written. The event
            // carries back the same value and signal.
            if (Write("ManualMeasuringSignal", d => d.ClientHandle == (int)ManualMeasuringSignal, value ? 1 : 0) && ManualMeasuringSignalWriteComplete != null)
            {
                ManualMeasuringSignalWriteComplete(value, ManualMeasuringSignal);
            }
        }

        /// <summary>
        /// 条码扫描写入：键 BarcodeScanningOK、BucketNo 写到同名（Title）的点位
        /// </summary>
        public void WirteBarcodeCodeScanning(Dictionary<string, int> dicValue)
        {
            foreach (KeyValuePair<string, int> value in dicValue)
            {
                // One Write per key; a key with no point of that Title writes nothing and is
                // logged as 无点位.
                Write("BarcodeCodeScanning", d => d.Title == value.Key, value.Value);
            }
        }

        /// <summary>
        /// 写入一桶配方：各料仓点位写该料仓的需求量，没有用料的写 0
        /// </summary>
        public void FormulaWrite(FormulaDetailModel FormulaDetailModel)
        {
            foreach (DeviceService.Device.Device device in Devices("Formula"))
            {
                // ClientHandle is the 1-based silo number, so handle 3 reads IngredientList[2]. A
                // handle of 0 or less, a handle beyond the list, or an empty slot writes 0.
                IngredientModel ingredient = device.ClientHandle > 0 && device.ClientHandle <= FormulaDetailModel.IngredientList.Count ? FormulaDetailModel.IngredientList[device.ClientHandle - 1] : null;
                // Matching by reference writes only this point. Example: a required value of 12.5
                // on a point with DecimalDigit 1 is written as 125. The result of each Write is
                // ignored.
                Write("Formula", d => d == device, ingredient == null ? 0 : ingredient.IngredientRequiredvalue);
            }
        }

        /// <summary>
        /// 读取计量罐重量，结果由 DataUpLoadMeasureBucketComplete 返回
        /// </summary>
        public void MeasuringBucketWeighingRead()
        {
            try
            {
                // Each raw value is divided by 10^DecimalDigit, so 1234 with DecimalDigit 2 gives
                // 12.34. Two points with the same ClientHandle make ToDictionary throw; that is
                // logged and no event is raised.
                Dictionary<int, double> dicValue = Devices("MeasuringBucketWeighing").ToDictionary(d => d.ClientHandle, d => plc.Read(d.IO_Address) / Math.Pow(10, d.DecimalDigit));
                if (DataUpLoadMeasureBucketComplete != null)
                {
                    DataUpLoadMeasureBucketComplete(dicValue);
                }
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        /// <summary>
        /// 复位：PC 置 1 的位点位全部写回 0
        /// </summary>
        public void Dispose()
        {
            try
            {
                string[] bits;
                // The set is copied and cleared under the lock, then written outside it, so other
                // writers are not held up during PLC calls.
                lock (listSetBits)
                {
                    bits = listSetBits.ToArray();
                    listSetBits.Clear();
                }
                foreach (string address in bits)
                {
                    // An exception stops this loop and is only logged.
                    plc.Write(address, 0);
                }
                arrLog = new ArrayList();
                arrLog.Add("PC 复位位点位 " + string.Join(",", bits));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, deviceService.Name);
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
            }
        }

        private IEnumerable<DeviceService.Device.Device> Devices(string groupName)
        {
            DeviceService.Device.Group group = deviceService.listGroups.FirstOrDefault(g => g.Name == groupName);
            // A missing group yields no points, so Write returns false and logs 无点位 instead of
            // throwing.
            return group == null ? Enumerable.Empty<DeviceService.Device.Device>() : group.listDevices;
        }

        /// <summary>
        /// 写组中符合条件的点位；有点位写入且都成功时返回 true
        /// </summary>
        private bool Write(string groupName, Func<DeviceService.Device.Device, bool> match, double value)
        {
            try
            {
                // ToArray fixes the matched set, so the loop and the logged result refer to the
                // same points.
                DeviceService.Device.Device[] devices = Devices(groupName).Where(match).ToArray();
                foreach (DeviceService.Device.Device device in devices)
                {
                    // Bit points (DataType 0) get 1 for any nonzero value. Word points are scaled
                    // and rounded, so 2.5 with DecimalDigit 2 becomes 250.
                    int plcValue = device.DataType == 0 ? (value != 0 ? 1 : 0) : (int)Math.Round(value * Math.Pow(10, device.DecimalDigit));
                    plc.Write(device.IO_Address, plcValue);
                    lock (listSetBits)
                    {
                        // Removing first keeps each address at most once and drops a bit once 0 is
                        // written to it. The list therefore holds only bits this class last set to
                        // 1.
                        listSetBits.Remove(device.IO_Address);
                        if (device.DataType == 0 && plcValue == 1)
                        {
                            listSetBits.Add(device.IO_Address);
                        }
                    }
                }
                arrLog = new ArrayList();
                arrLog.Add(string.Format("PC 写入 {0} {1} {2}", groupName, value, devices.Length > 0 ? "成功" : "无点位"));
                Log.GetIns().WriteReadmeLog(arrLog, Log.LogType.Scan, deviceService.Name);
                // True means at least one point matched and none threw. An exception partway
                // returns false after earlier points were already written.
                return devices.Length > 0;
            }
            catch (Exception ex)
            {
                Log.GetIns().WriteErrorLog(ex, Log.LogType.Error);
                return false;
            }
        }
    }
}
