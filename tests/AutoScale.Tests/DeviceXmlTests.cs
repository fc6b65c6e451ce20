/*
 * Loads the device settings through LoadDeviceXml's static lists and checks what they hold. The
 * first test reads the file shipped beside the program: one device service on port 502, one OPC
 * channel with its groups, and four word codes from the database. The second test writes a faulty
 * file into a new folder and loads it in a separate application domain. It gets back how many
 * entries were read before the fault and shows that the word codes still load. The lists in the
 * test domain stay as the first test sees them.
 */
using System;
using System.IO;
using System.Linq;
using CustomScale.Business.Common.SystemManage.SystemClass;
using Xunit;

namespace AutoScale.Tests
{
    /// <summary>
    /// LoadDeviceXml reads DeviceSettingsTest.xml beside the program and the word codes from the database.
    /// </summary>
    [Collection("Database")]
    public class DeviceXmlTests
    {
        [Fact]
        public void ShippedFileGivesTheDevicesTheOpcChannelAndTheWordCodes()
        {
            // Single fails unless the file gives exactly one device service.
            var device = LoadDeviceXml.listDeviceServices.Single();
            Assert.Equal(502, device.Port);
            // Each of the first two groups must hold exactly one device, with language codes D001
            // and D002.
            Assert.Equal(new[] { "D001", "D002" }, device.listGroups.Take(2).Select(n => n.listDevices.Single().LanguageCode));

            // There must be exactly one OPC server entry, and it must have exactly one channel.
            var channel = LoadDeviceXml.listOPCDeviceServices.Single().listChannels.Single();
            Assert.Equal("L01", channel.LineNo);
            var formula = channel.listGroups.Single(n => n.Name == "Formula");
            Assert.Equal(200, formula.TransactionID);
            Assert.Equal("Line1", formula.ChannelName);
            // DecimalDigit is taken from the first item of the BucketWeighing group.
            Assert.Equal(2, channel.listGroups.Single(n => n.Name == "BucketWeighing").listItems[0].DecimalDigit);

            // The four word codes come from the database. Two of them belong to the ScaleRealValue
            // group, in zh-CN and then en-US, so index 1 is the English text.
            Assert.Equal(4, LoadDeviceXml.ListWordCodeModels.Count);
            var scaleWords = LoadDeviceXml.listWordCodeGroupModels.Single(n => n.GroupName == "ScaleRealValue").ListWordCodeModels;
            Assert.Equal(new[] { "zh-CN", "en-US" }, scaleWords.Select(n => n.LanguageCode));
            Assert.All(scaleWords, n => Assert.Equal("lblScale1", n.ControlName));
            Assert.Equal("Scale 1 weight", scaleWords[1].LanguageText);
        }

        [Fact]
        public void BrokenFileKeepsTheServicesReadBeforeTheFaultAndStillLoadsTheWordCodes()
        {
            // LoadDeviceXml reads its file once per application domain, from the domain's folder.
            string dir = Path.Combine(Path.GetTempPath(), "DeviceXmlTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Only .dll and .exe files are copied, so the new domain runs the same assemblies but
            // finds the test's own DeviceSettingsTest.xml instead of the shipped one.
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory).Where(n => n.EndsWith(".dll") || n.EndsWith(".exe")))
            {
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            }
            // Service A is well formed. Service B has Port='x', which cannot be parsed as a
            // number. The OPCServer element comes after B.
            File.WriteAllText(Path.Combine(dir, "DeviceSettingsTest.xml"),
                "<DeviceSettings><DeviceService IP='127.0.0.1' Port='502' StationNo='1' Name='A' LineNo='L01' />" +
                "<DeviceService IP='127.0.0.1' Port='x' StationNo='2' Name='B' LineNo='L01' />" +
                "<OPCServer ServerName='S'><OPCChannel Name='C' /></OPCServer></DeviceSettings>");
            // The current configuration file is reused, so the new domain reaches the same
            // database for the word codes.
            AppDomain domain = AppDomain.CreateDomain("broken", null, new AppDomainSetup
            {
                ApplicationBase = dir,
                ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile
            });
            try
            {
                // DoCallBack runs LoadInDomain inside the new domain, where the first use of the
                // lists reads the faulty file.
                domain.DoCallBack(LoadInDomain);
                // 1 service was read (A, before the fault), 0 OPC services (they come after B),
                // and all 4 word codes.
                Assert.Equal(new[] { 1, 0, 4 }, (int[])domain.GetData("counts"));
                // Exactly one error log must be written under the new folder, and it must name the
                // FormatException from B's port.
                Assert.Contains("FormatException", File.ReadAllText(Directory.GetFiles(Path.Combine(dir, "Log", "Error")).Single()));
            }
            finally
            {
                // The domain is unloaded before the folder is deleted, because it still holds the
                // copied assemblies open.
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// The lists exist only inside this domain, so their counts go back to the test as an int
        /// array through the domain's data. The array crosses the domain by value.
        /// </summary>
        private static void LoadInDomain()
        {
            AppDomain.CurrentDomain.SetData("counts", new[]
            {
                LoadDeviceXml.listDeviceServices.Count, LoadDeviceXml.listOPCDeviceServices.Count, LoadDeviceXml.ListWordCodeModels.Count
            });
        }
    }
}
