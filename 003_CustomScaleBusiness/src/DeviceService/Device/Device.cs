/*
 * Configuration of one PLC point. FBSScale reads and writes it by IO_Address, treats DataType 0 as
 * a bit, scales other values by 10^DecimalDigit, and picks points by ClientHandle or Title.
 */
namespace DeviceService.Device
{
    /// <summary>
    /// 设备点位
    /// </summary>
    public class Device
    {
        public string IO_Address { get; set; }

        public int Length { get; set; }

        public string Title { get; set; }

        public int Step { get; set; }

        public int DecimalDigit { get; set; }

        public int DataType { get; set; }

        public int Byte { get; set; }

        public int ClientHandle { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// 词码（WordCode.Code），界面按语言取文字
        /// </summary>
        public string LanguageCode { get; set; }
    }
}
