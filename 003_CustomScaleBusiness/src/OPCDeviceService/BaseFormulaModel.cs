/*
 * One bucket for Group.FormulaSet. The constructor starts with an empty silo list, so FormulaSet
 * can read its Count without a null check.
 */
using System.Collections.Generic;

namespace OPCDeviceService
{
    /// <summary>
    /// 写入PLC的一桶配方：桶号和各料仓行（Group.FormulaSet 写入）
    /// </summary>
    public class BaseFormulaModel
    {
        public int BucketNumber { get; set; }

        public List<Model.BatchMaterialSet> listBatchMaterial { get; set; }

        public BaseFormulaModel()
        {
            listBatchMaterial = new List<Model.BatchMaterialSet>();
        }
    }
}
