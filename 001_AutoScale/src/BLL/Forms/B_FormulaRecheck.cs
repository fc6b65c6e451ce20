/*
 * Data access for formula rechecking. It lists formulas, maintains the FormulaRecheckParam rows
 * that can override a formula's tolerance, and queries the FormulaRecheckRecord history. Params
 * and records are inner-joined to Formula by GUID, so a row whose formula is gone is left out of
 * the results. Each method runs on its own connection, except SaveFormulaRecheckParams, which
 * wraps all its updates in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AutoScale.BLL.DAL;
using AutoScale.Model;
using MySqlConnector;

namespace AutoScale.BLL.Forms
{
    /// <summary>
    /// 配方复称：配方、复称参数（每个配方最多一条）与复称记录
    /// </summary>
    public class B_FormulaRecheck
    {
        public DataTable GetFormulas()
        {
            return DbHelper.GetTable("SELECT id, GUID, FormulaCode, FormulaName, MaterialTotalWeight, Tolerance FROM Formula ORDER BY FormulaCode");
        }

        /// <summary>
        /// 复称参数；formulaGuid 为空时取全部
        /// </summary>
        public DataTable GetFormulaRecheckParams(string formulaGuid)
        {
            return DbHelper.GetTable(@"SELECT p.id, p.FormulaGuid, f.FormulaCode, f.FormulaName, f.MaterialTotalWeight, p.Tolerance, p.IsRecheck
                FROM FormulaRecheckParam p JOIN Formula f ON f.GUID = p.FormulaGuid
                WHERE @FormulaGuid = '' OR p.FormulaGuid = @FormulaGuid ORDER BY f.FormulaCode",
                new MySqlParameter("@FormulaGuid", formulaGuid));
        }

        public bool AddFormulaRecheckParams(FormulaRecheckModel model)
        {
            // IsRecheck is not set here, so a new row takes the column default; returns true when
            // a row was inserted.
            return DbHelper.Execute("INSERT INTO FormulaRecheckParam (FormulaGuid, Tolerance) VALUES (@FormulaGuid, @Tolerance)",
                new MySqlParameter("@FormulaGuid", model.FormulaGuid), new MySqlParameter("@Tolerance", model.Tolerance)) > 0;
        }

        /// <summary>
        /// 保存修改的允差（按 id）
        /// </summary>
        public void SaveFormulaRecheckParams(List<FormulaRecheckModel> models)
        {
            // All updates share one transaction: if any update throws, Commit is skipped and
            // disposing the transaction rolls back the earlier ones.
            using (MySqlConnection conn = DbHelper.Open())
            using (MySqlTransaction tran = conn.BeginTransaction())
            {
                foreach (FormulaRecheckModel model in models)
                {
                    using (MySqlCommand cmd = new MySqlCommand("UPDATE FormulaRecheckParam SET Tolerance = @Tolerance WHERE id = @id", conn, tran))
                    {
                        cmd.Parameters.AddWithValue("@Tolerance", model.Tolerance);
                        cmd.Parameters.AddWithValue("@id", model.id);
                        // An id with no matching row updates nothing and raises no error.
                        cmd.ExecuteNonQuery();
                    }
                }
                // Commit happens once, after every model has been written.
                tran.Commit();
            }
        }

        public bool DelFormulaRecheckParams(FormulaRecheckModel model)
        {
            // Only model.id is read; returns false when no row had that id.
            return DbHelper.Execute("DELETE FROM FormulaRecheckParam WHERE id = @id", new MySqlParameter("@id", model.id)) > 0;
        }

        /// <summary>
        /// 切换是否复称
        /// </summary>
        public bool UpdateRecheckState(FormulaRecheckModel model)
        {
            // NOT flips the stored flag in the database, so calling twice restores it; only
            // model.id is used.
            return DbHelper.Execute("UPDATE FormulaRecheckParam SET IsRecheck = NOT IsRecheck WHERE id = @id", new MySqlParameter("@id", model.id)) > 0;
        }

        /// <summary>
        /// 复称记录：配方编号、批次条码为空时不过滤，复称时间在 from 与 to 之间
        /// </summary>
        public DataTable GetFormulaRecheckRecord(string formulaCode, string batchBarcode, DateTime from, DateTime to)
        {
            return DbHelper.GetTable(@"SELECT r.id, r.FormulaGuid, f.FormulaCode, f.FormulaName, f.MaterialTotalWeight, r.Tolerance,
                    r.BatchBarcode, r.CompleteBatch, r.BatchWeight, r.WeighingValue, r.CreateTime
                FROM FormulaRecheckRecord r JOIN Formula f ON f.GUID = r.FormulaGuid
                WHERE (@FormulaCode = '' OR f.FormulaCode LIKE CONCAT('%', @FormulaCode, '%'))
                  AND (@BatchBarcode = '' OR r.BatchBarcode LIKE CONCAT('%', @BatchBarcode, '%'))
                  AND r.CreateTime BETWEEN @From AND @To
                ORDER BY r.CreateTime",
                new MySqlParameter("@FormulaCode", formulaCode), new MySqlParameter("@BatchBarcode", batchBarcode),
                new MySqlParameter("@From", from), new MySqlParameter("@To", to));
        }
    }
}
