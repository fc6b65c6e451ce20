/*
 * Writes a DataTable to a CSV file. The header line holds the column captions and each row
 * follows. A field containing a comma, quote or line break is wrapped in quotes with its inner
 * quotes doubled.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace AutoScale.Common
{
    /// <summary>
    /// CSV 文件
    /// </summary>
    public class CSVFileHelper
    {
        /// <summary>
        /// 以系统默认编码保存 CSV：首行为各列的 Caption，文件夹不存在时创建
        /// </summary>
        public void SaveCSV_EncodingDefault(DataTable dt, string fullPath)
        {
            fullPath = fullPath.Replace('\\', Path.DirectorySeparatorChar);
            string folder = Path.GetDirectoryName(fullPath);
            // A bare file name has no folder part, so nothing is created for it.
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Join(",", dt.Columns.Cast<DataColumn>().Select(c => Field(c.Caption))));
            foreach (DataRow row in dt.Rows)
            {
                sb.AppendLine(string.Join(",", row.ItemArray.Select(v => Field(v.ToString()))));
            }
            File.WriteAllText(fullPath, sb.ToString(), Encoding.Default);
        }

        private static string Field(string value)
        {
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return value;
            // Example: a"b becomes "a""b". A DBNull cell becomes an empty field.
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
