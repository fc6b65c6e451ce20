/*
 * Backs the menu forms. Most methods return a whole table for display. The update, adjust and add
 * methods write every row back one statement at a time, each on its own connection, and match rows
 * by id. Factory configuration is the exception: it lives in an XML parameter node rather than the
 * database, and is read into and written from a two-column name/value table through XMLHelper.
 */
using System.Data;
using System.Linq;
using AutoScale.Common;
using AutoScale.BLL.DAL;
using MySqlConnector;

namespace AutoScale.BLL.Forms
{
    /// <summary>
    /// 菜单窗体的数据：每个窗体读一张表，可改的窗体写回修改的行（按 id）
    /// </summary>
    public class B_MenuForms
    {
        public DataTable GetMaterials()
        {
            return DbHelper.GetTable("SELECT * FROM Material ORDER BY id");
        }

        public DataTable GetBuckets()
        {
            return DbHelper.GetTable("SELECT * FROM Bucket ORDER BY ChannelNo");
        }

        /// <summary>
        /// 料桶及本次投料量 AddWeight（默认 0）
        /// </summary>
        public DataTable GetBucketsToAdd()
        {
            // AddWeight starts at 0 with a DECIMAL(12,3) type; AddTankStorage reads it back per
            // row.
            return DbHelper.GetTable("SELECT id, ChannelNo, MaterialNo, Stock, CAST(0 AS DECIMAL(12,3)) AS AddWeight FROM Bucket ORDER BY ChannelNo");
        }

        public DataTable GetFormulas()
        {
            return DbHelper.GetTable("SELECT * FROM Formula ORDER BY id");
        }

        public DataTable GetFormulaGroups()
        {
            return DbHelper.GetTable("SELECT * FROM FormulaGroup ORDER BY id");
        }

        public DataTable GetWorkOrders()
        {
            return DbHelper.GetTable("SELECT * FROM WorkOrder ORDER BY id");
        }

        /// <summary>
        /// 完工工单（OrderState 2）
        /// </summary>
        public DataTable GetFinishedWorkOrders()
        {
            // Orders in states 0 and 1 are excluded.
            return DbHelper.GetTable("SELECT * FROM WorkOrder WHERE OrderState = 2 ORDER BY id");
        }

        public DataTable GetWeighingRecords()
        {
            return DbHelper.GetTable("SELECT * FROM WeighingRecord ORDER BY id");
        }

        /// <summary>
        /// 超差的称量记录（IsError 1）
        /// </summary>
        public DataTable GetWeighingErrors()
        {
            return DbHelper.GetTable("SELECT * FROM WeighingRecord WHERE IsError = 1 ORDER BY id");
        }

        public DataTable GetBucketStockAdjusts()
        {
            return DbHelper.GetTable("SELECT * FROM BucketStockAdjust ORDER BY id");
        }

        public DataTable GetBucketStockInRecords()
        {
            return DbHelper.GetTable("SELECT * FROM BucketStockInRecord ORDER BY id");
        }

        public DataTable GetMFGInterfaceLogs()
        {
            return DbHelper.GetTable("SELECT * FROM MFG_InterfaceLog ORDER BY id");
        }

        public DataTable GetSystemConfig()
        {
            return DbHelper.GetTable("SELECT * FROM SystemConfig ORDER BY id");
        }

        /// <summary>
        /// 工厂参数：手工秤参数文件的 ManualScaleParam 节点（MSScaleSetting 也改这里），每个参数一行
        /// </summary>
        public DataTable GetFactoryConfig()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ConfigName");
            dt.Columns.Add("ConfigValue");
            // The XML node is pivoted: each column of its first row becomes one
            // ConfigName/ConfigValue row, e.g. two columns give two rows. A node with no rows
            // makes Rows[0] throw.
            DataTable param = XMLHelper.GetXmlToDataTable("ManualScaleParam");
            foreach (DataColumn col in param.Columns)
            {
                dt.Rows.Add(col.ColumnName, param.Rows[0][col]);
            }
            // AcceptChanges marks the built rows as unchanged, so later edits show up as modified
            // rows.
            dt.AcceptChanges();
            return dt;
        }

        /// <summary>
        /// 组成料桶：改料桶所装的物料
        /// </summary>
        public void UpdateBucketMaterial(DataTable dt)
        {
            // Every row in the table is written, not only edited ones. Each is its own statement
            // with no transaction, so a failure midway leaves earlier rows saved.
            foreach (DataRow row in dt.Rows)
            {
                DbHelper.Execute("UPDATE Bucket SET MaterialNo = @MaterialNo WHERE id = @id",
                    new MySqlParameter("@MaterialNo", row["MaterialNo"]), new MySqlParameter("@id", row["id"]));
            }
        }

        /// <summary>
        /// 料桶库存调整：记下调整前后的库存，再改库存
        /// </summary>
        public void AdjustBucketStock(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                // The INSERT ... SELECT runs first, so OldStock captures the stock before the
                // UPDATE in the same command overwrites it. An id with no bucket inserts and
                // updates nothing.
                DbHelper.Execute("INSERT INTO BucketStockAdjust (ChannelNo, MaterialNo, OldStock, NewStock) SELECT ChannelNo, MaterialNo, Stock, @Stock FROM Bucket WHERE id = @id;"
                    + " UPDATE Bucket SET Stock = @Stock WHERE id = @id",
                    new MySqlParameter("@Stock", row["Stock"]), new MySqlParameter("@id", row["id"]));
            }
        }

        /// <summary>
        /// 罐仓投料：记下投料量，库存加上投料量
        /// </summary>
        public void AddTankStorage(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                // Stock grows from its current value, e.g. Stock 12.5 plus AddWeight 3 gives 15.5.
                // A row left at 0 still writes a zero-weight record.
                DbHelper.Execute("INSERT INTO BucketStockInRecord (ChannelNo, MaterialNo, AddWeight) SELECT ChannelNo, MaterialNo, @AddWeight FROM Bucket WHERE id = @id;"
                    + " UPDATE Bucket SET Stock = Stock + @AddWeight WHERE id = @id",
                    new MySqlParameter("@AddWeight", row["AddWeight"]), new MySqlParameter("@id", row["id"]));
            }
        }

        public void UpdateSystemConfig(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                // Only ConfigValue is written; other edited columns are ignored.
                DbHelper.Execute("UPDATE SystemConfig SET ConfigValue = @ConfigValue WHERE id = @id",
                    new MySqlParameter("@ConfigValue", row["ConfigValue"]), new MySqlParameter("@id", row["id"]));
            }
        }

        public void UpdateFactoryConfig(DataTable dt)
        {
            // Rows become a name-to-value dictionary. A duplicate ConfigName makes ToDictionary
            // throw before anything is saved, and a DBNull value is saved as an empty string.
            XMLHelper.SaveXMLNodesValue("ManualScaleParam", dt.Rows.Cast<DataRow>().ToDictionary(r => r["ConfigName"].ToString(), r => r["ConfigValue"].ToString()));
        }
    }
}
