/*
 * Turns the recipe rows of one bucket into a 35-slot ingredient list indexed by silo number. It
 * also turns the bucket table into a matching 35-slot silo list whose material codes are material
 * ids. Both lists keep null wherever no row names that silo, so callers can index them by silo
 * number minus one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AutoScale.BLL.Forms;
using CustomScale.Business.CustomModel;
using OPCDeviceService.Model;

namespace CustomScale.Business.CustomScale
{
    /// <summary>
    /// 秤的配方：数据库中的配方明细与料仓，换成写给 PLC 的一桶配方与料仓行
    /// </summary>
    public static class ScaleFormula
    {
        /// <summary>
        /// 每桶配方的料仓行数（同 OPCScale.FormulaWrite）
        /// </summary>
        public const int SiloCount = 35;

        /// <summary>
        /// 一桶配方：明细（ChannelNo、MaterialWeight）按料仓号放入 IngredientList（标签为批号），SetValue 为总重
        /// </summary>
        public static FormulaDetailModel GetBucketFormula(DataTable formulaLines, int batch)
        {
            FormulaDetailModel model = new FormulaDetailModel();
            model.Batch = batch;
            // Pre-filled with 35 nulls so rows can be assigned by index; a ChannelNo outside 1..35
            // throws ArgumentOutOfRangeException.
            model.IngredientList = new List<IngredientModel>(new IngredientModel[SiloCount]);
            foreach (DataRow row in formulaLines.Rows)
            {
                // Example: a row with ChannelNo 3 and MaterialWeight 12.5 fills slot 2; add a
                // second row with ChannelNo 7 and weight 4, and SetValue ends at 16.5.
                model.IngredientList[Convert.ToInt32(row["ChannelNo"]) - 1] = new IngredientModel { IngredientLabel = batch, IngredientRequiredvalue = Convert.ToSingle(row["MaterialWeight"]) };
                // A repeated ChannelNo leaves the last such row in the slot while SetValue still
                // adds the weight of every row.
                model.SetValue += Convert.ToDecimal(row["MaterialWeight"]);
            }
            return model;
        }

        /// <summary>
        /// 料仓行：各料仓（Bucket）按料仓号放入，物料代码为物料的 id；没有料仓的位置为 null
        /// </summary>
        public static List<BatchMaterialSet> GetSilos()
        {
            B_MenuForms bMenuForms = new B_MenuForms();
            // Maps MaterialNo to id; a repeated MaterialNo makes ToDictionary throw
            // ArgumentException.
            Dictionary<string, int> materials = bMenuForms.GetMaterials().Rows.Cast<DataRow>().ToDictionary(r => r["MaterialNo"].ToString(), r => Convert.ToInt32(r["id"]));
            List<BatchMaterialSet> silos = new List<BatchMaterialSet>(new BatchMaterialSet[SiloCount]);
            foreach (DataRow row in bMenuForms.GetBuckets().Rows)
            {
                int channelNo = Convert.ToInt32(row["ChannelNo"]);
                // A bucket whose MaterialNo is not in the material table throws
                // KeyNotFoundException. Example: ChannelNo 5 holding a material with id 12 fills
                // slot 4 with SiloCode 5 and MaterialCode 12.
                silos[channelNo - 1] = new BatchMaterialSet { SiloCode = channelNo, MaterialCode = materials[row["MaterialNo"].ToString()] };
            }
            return silos;
        }
    }
}
