/*
 * A plain data row for one silo in a recipe: material and silo codes, a label, four flags, a type
 * code and the demanded quantity as a float.
 */
namespace OPCDeviceService.Model
{
    /// <summary>
    /// 配方中一个料仓的一行：物料、料仓、标签、标志和需求量
    /// </summary>
    public class BatchMaterialSet
    {
        public int MaterialCode { get; set; }

        public int SiloCode { get; set; }

        public int Label { get; set; }

        public bool BlnColor { get; set; }

        public bool BlnAdditive { get; set; }

        public bool BlnInOneKey { get; set; }

        public bool BlnManual { get; set; }

        public int IntType { get; set; }

        public float FltQuantityDemand { get; set; }
    }
}
