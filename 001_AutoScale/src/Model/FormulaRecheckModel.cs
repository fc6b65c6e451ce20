namespace AutoScale.Model
{
    /// <summary>
    /// 配方复称参数
    /// </summary>
    public class FormulaRecheckModel
    {
        public int id { get; set; }

        /// <summary>
        /// 配方 GUID
        /// </summary>
        public string FormulaGuid { get; set; }

        /// <summary>
        /// 复称允差(kg)
        /// </summary>
        public decimal Tolerance { get; set; }
    }
}
