/*
 * Reads and writes SystemConfig.xml in the program directory. The file is loaded on every call,
 * and the whole document is saved after each write.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;

namespace AutoScale.Common
{
    /// <summary>
    /// 程序目录下的参数文件 SystemConfig.xml：根节点下每个参数节点一行，其子节点为列
    /// </summary>
    public static class XMLHelper
    {
        public static string FilePath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemConfig.xml"); }
        }

        /// <summary>
        /// 名为 nodeName 的节点，每个一行；没有时返回 null
        /// </summary>
        public static DataTable GetXmlToDataTable(string nodeName)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(FilePath);
            // The XPath is relative to the root element, so only direct children named nodeName
            // are matched.
            XmlNodeList nodes = doc.DocumentElement.SelectNodes(nodeName);
            if (nodes.Count == 0) return null;

            DataTable dt = new DataTable(nodeName);
            foreach (XmlNode node in nodes)
            {
                foreach (XmlNode child in node.SelectNodes("*"))
                {
                    // Columns are the union of child names in the order first seen. A row that
                    // lacks a child leaves that cell DBNull, and all columns are string-typed.
                    if (!dt.Columns.Contains(child.Name)) dt.Columns.Add(child.Name);
                }
                DataRow row = dt.NewRow();
                foreach (XmlNode child in node.SelectNodes("*"))
                {
                    row[child.Name] = child.InnerText;
                }
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// 写入名为 nodeName 的节点的子节点值（节点或子节点没有时新建）
        /// </summary>
        public static void SaveXMLNodesValue(string nodeName, Dictionary<string, string> values)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(FilePath);
            // Only the first matching node is updated. Example: {"Port":"502"} for node "Scale"
            // yields <Scale><Port>502</Port></Scale>, creating either element if absent.
            XmlNode node = doc.DocumentElement.SelectSingleNode(nodeName) ?? doc.DocumentElement.AppendChild(doc.CreateElement(nodeName));
            foreach (KeyValuePair<string, string> value in values)
            {
                XmlNode child = node.SelectSingleNode(value.Key) ?? node.AppendChild(doc.CreateElement(value.Key));
                child.InnerText = value.Value;
            }
            doc.Save(FilePath);
        }
    }
}
