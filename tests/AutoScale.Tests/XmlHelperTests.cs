/*
 * Round-trips the manual scale parameters through the program's own XML file. The test reads the
 * shipped upper zero limit, writes four values the way the settings screen saves them, and reads
 * them back. The file's original text is restored in finally, so later tests and runs see the
 * shipped values.
 */
using System.Collections.Generic;
using System.IO;
using AutoScale.Common;
using Xunit;

namespace AutoScale.Tests
{
    [Collection("Database")] // the menu forms' test changes the same file
    public class XmlHelperTests
    {
        [Fact]
        public void ManualScaleParametersRoundTripThroughTheShippedFile()
        {
            string original = File.ReadAllText(XMLHelper.FilePath);
            try
            {
                Assert.Equal("0.05", XMLHelper.GetXmlToDataTable("ManualScaleParam").Rows[0]["ZeroUpperlimit"]);

                // as MSScaleSetting.SaveManualParam writes them
                XMLHelper.SaveXMLNodesValue("ManualScaleParam", new Dictionary<string, string>
                {
                    { "ZeroUpperlimit", "0.08" }, { "ZeroLowerlimit", "-0.02" }, { "ZeroStableTimes", "4" }, { "WeightStableTimes", "6" }
                });

                var dt = XMLHelper.GetXmlToDataTable("ManualScaleParam");
                Assert.Single(dt.Rows);
                // Comparing the ItemArray checks that the node holds exactly these four values, in
                // this order, as strings.
                Assert.Equal(new object[] { "0.08", "-0.02", "4", "6" }, dt.Rows[0].ItemArray);
            }
            finally
            {
                File.WriteAllText(XMLHelper.FilePath, original);
            }
        }
    }
}
