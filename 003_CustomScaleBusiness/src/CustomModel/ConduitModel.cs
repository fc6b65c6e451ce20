/*
 * Describes one bucket's piping as plain properties: the bucket-side conduit number and serial,
 * the bucket number, its line, and the scale's own conduit number and serial. There is no logic or
 * validation.
 */
namespace CustomScale.Business.CustomModel
{
    /// <summary>
    /// 配管料仓
    /// </summary>
    public class ConduitModel
    {
        /// <summary>
        /// Conduit and bucket numbers are text while serials are ints, so ordering by ConduitNo
        /// compares text.
        /// </summary>
        private string conduitNo;
        /// <summary>
        /// 配管编号
        /// </summary>
        public string ConduitNo
        {
            get { return conduitNo; }
            set { conduitNo = value; }
        }
        private int conduitSerialNo;
        /// <summary>
        /// 配管序号
        /// </summary>
        public int ConduitSerialNo
        {
            get { return conduitSerialNo; }
            set { conduitSerialNo = value; }
        }
        private string bucketNo;
        /// <summary>
        /// 料仓编号
        /// </summary>
        public string BucketNo
        {
            get { return bucketNo; }
            set { bucketNo = value; }
        }

        /// <summary>
        /// 料仓所属的生产线
        /// </summary>
        private int lineNO;
        /// <summary>
        /// LineNO is an int here, while FormulaDetailModel keeps a text LineNo beside its own int
        /// LineNO.
        /// </summary>
        public int LineNO
        {
            get { return lineNO; }
            set { lineNO = value; }
        }

        /// <summary>
        /// 秤的配管编号
        /// </summary>
        private string scaleConduitNo;
        public string ScaleConduitNo
        {
            get { return scaleConduitNo; }
            set { scaleConduitNo = value; }
        }

        /// <summary>
        /// 秤的配管序号
        /// </summary>
        private int scaleConduitSerialNo;
        public int ScaleConduitSerialNo
        {
            get { return scaleConduitSerialNo; }
            set { scaleConduitSerialNo = value; }
        }

    }
}
