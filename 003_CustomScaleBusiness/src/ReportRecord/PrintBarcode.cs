/*
 * Prints labels from a named template. The constructor reads LabelTemplate.xml from the
 * application's base directory, takes the first Label whose Name matches, and turns its Word and
 * Code elements into lists whose Content the caller fills in. The print method builds a printer
 * command script from each entry that has content. It sends the script as UTF-8 over TCP to the
 * host:port in the LabelPrinter app setting. One instance can be filled and printed repeatedly.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;

namespace CustomScale.Business.ReportRecord
{
    /// <summary>
    /// 条码标签：标签模板（程序目录下 LabelTemplate.xml 中 Name 同名的 Label）的文字与条码，
    /// 填好 Content 后以 TSC 打印机指令（TSPL）发往标签打印机（设置 LabelPrinter，主机:端口）
    /// </summary>
    public class PrintBarcode
    {
        /// <summary>
        /// 标签上的一行文字：Text 为前缀（或资源键），Content 为打印的内容
        /// </summary>
        public class PrintWord
        {
            public string Key { get; set; }

            public string Text { get; set; }

            public string Content { get; set; }

            public int X { get; set; }

            public int Y { get; set; }
        }

        /// <summary>
        /// 标签上的一个条码（Code128）
        /// </summary>
        public class PrintCode
        {
            public string Content { get; set; }

            public int X { get; set; }

            public int Y { get; set; }

            public int Height { get; set; }
        }

        public List<PrintWord> printWords;

        public List<PrintCode> printCodes;

        /// <summary>
        /// 标签宽、高（mm）
        /// </summary>
        private int width, height;

        public PrintBarcode(string labelName)
        {
            // First throws when no label has this name, and the int casts below throw when a
            // required attribute is missing.
            XElement label = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LabelTemplate.xml")).Root.Elements("Label").First(n => (string)n.Attribute("Name") == labelName);
            width = (int)label.Attribute("Width");
            height = (int)label.Attribute("Height");
            // Words start with empty Content, so a word prints only after the caller sets it. Key
            // and Text are read from the template but never printed.
            printWords = label.Elements("Word").Select(n => new PrintWord { Key = (string)n.Attribute("Key"), Text = (string)n.Attribute("Text"), Content = "", X = (int)n.Attribute("X"), Y = (int)n.Attribute("Y") }).ToList();
            // Codes keep their template Content, so a code that has content in the template prints
            // even if the caller sets nothing.
            printCodes = label.Elements("Code").Select(n => new PrintCode { Content = (string)n.Attribute("Content"), X = (int)n.Attribute("X"), Y = (int)n.Attribute("Y"), Height = (int)n.Attribute("Height") }).ToList();
        }

        /// <summary>
        /// 打印一张：有内容的文字与条码
        /// </summary>
        public void TSCBarcodePrint()
        {
            StringBuilder sb = new StringBuilder();
            // Header with label size, a 2 mm gap, UTF-8 text and a cleared buffer. For example,
            // Width 60 and Height 40 give "SIZE 60 mm,40 mm".
            sb.Append(string.Format("SIZE {0} mm,{1} mm\r\nGAP 2 mm,0\r\nCODEPAGE UTF-8\r\nCLS\r\n", width, height));
            foreach (PrintWord word in printWords.Where(n => !string.IsNullOrEmpty(n.Content)))
            {
                sb.Append(string.Format("TEXT {0},{1},\"TSS24.BF2\",0,1,1,\"{2}\"\r\n", word.X, word.Y, word.Content));
            }
            foreach (PrintCode code in printCodes.Where(n => !string.IsNullOrEmpty(n.Content)))
            {
                sb.Append(string.Format("BARCODE {0},{1},\"128\",{2},1,0,2,2,\"{3}\"\r\n", code.X, code.Y, code.Height, code.Content));
            }
            sb.Append("PRINT 1\r\n");

            // Expects "host:port". A missing setting, or a value without a colon, throws here
            // before any connection is opened.
            string[] printer = ConfigurationManager.AppSettings["LabelPrinter"].Split(':');
            using (TcpClient client = new TcpClient(printer[0], int.Parse(printer[1])))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(sb.ToString());
                client.GetStream().Write(bytes, 0, bytes.Length);
            }
        }
    }
}
