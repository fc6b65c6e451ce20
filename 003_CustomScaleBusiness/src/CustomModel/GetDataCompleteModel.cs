/*
 * Holds the same four properties as FormulaSetCompleteModel (address, title, completion flag and
 * text value) in a separate type, so the two cannot stand in for each other.
 */
namespace CustomScale.Business.CustomModel
{
    /// <summary>
    /// 称重扫描条码触发读取配方完成
    /// </summary>
    public class GetDataCompleteModel
    {
        private string title;
        /// <summary>
        /// 设置完成标题
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        private string iO_Address;
        /// <summary>
        /// 设置完成的地址
        /// </summary>
        public string IO_Address
        {
            get { return iO_Address; }
            set { iO_Address = value; }
        }

        private bool setComplete;
        /// <summary>
        /// 是否设置完成
        /// </summary>
        public bool isSetComplete
        {
            get { return setComplete; }
            set { setComplete = value; }
        }

        /// <summary>
        /// DeviceValue keeps the device value as a string and is null until set.
        /// </summary>
        private string deviceValue;
        public string DeviceValue
        {
            get { return deviceValue; }
            set { deviceValue = value; }
        }
    }
}
