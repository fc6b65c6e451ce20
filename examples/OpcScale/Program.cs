/*
 * Runs a formula download end to end in one process. It plays the PLC through the OPCMemoryServer
 * registers of the first configured OPC server, plus a second OPC connection that watches the
 * formula area. The program side is an OPCDeviceService.Server and an OPCScale on the first
 * channel. The scale's events chain the steps: handshake ON written leads to FormulaWrite, the
 * written formula leads to waiting for request OFF, and that leads to writing the handshake OFF.
 * The main thread plays the PLC by setting registers and polling with Wait. It exits with code 1
 * if any step takes longer than ten seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using CustomScale.Business.Common.SystemManage.SystemClass;
using CustomScale.Business.Common.SystemManage.SystemEnum;
using CustomScale.Business.CustomModel;
using CustomScale.Business.CustomScale;
using OPCAutomation;
using OPCDeviceService.Device;

namespace OpcScaleExample
{
    /// <summary>
    /// Loads the device configuration (LoadDeviceXml), connects the OPC server link and builds the OPC
    /// scale on the OPC stand-in, then plays the PLC side of a formula download handshake and prints
    /// the formula buckets the PLC receives.
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            Console.WriteLine("Device services: {0}, OPC servers: {1}, word code groups: {2}",
                LoadDeviceXml.listDeviceServices.Count, LoadDeviceXml.listOPCDeviceServices.Count, LoadDeviceXml.listWordCodeGroupModels.Count);
            // Uses the first OPC server and its first channel; an empty list throws here.
            Server setting = LoadDeviceXml.listOPCDeviceServices[0];
            Channel channel = setting.listChannels[0];

            // The PLC: its registers start at their type's default, and it watches its formula area.
            OPCMemoryServer plc = OPCMemoryServer.Get(setting.ServerName);
            // Each non-array item gets its type's default, so "Int32" gives 0 and "Boolean" false,
            // and the handshake points start OFF. Array items are not set here, and the formula
            // handler below returns while MaterialCode reads as null.
            foreach (Item item in channel.listGroups.SelectMany(n => n.listItems).Where(n => !n.Type.EndsWith("[]")))
            {
                plc.SetValue(item.ItemID, Activator.CreateInstance(Type.GetType("System." + item.Type)));
            }
            List<Item> formulaItems = channel.listGroups.First(n => n.Name == "Formula").listItems;
            OPCAutomation.OPCServer plcSide = new OPCAutomation.OPCServer();
            plcSide.Connect(setting.ServerName, setting.ServerIP);
            // A separate connection and group watch the formula registers as the PLC would. Each
            // DataChange reads the whole area back from plc rather than from the callback arrays.
            OPCGroup formulaArea = plcSide.OPCGroups.Add("PLC formula area");
            formulaItems.ForEach(n => formulaArea.OPCItems.AddItem(n.ItemID, n.ClientHandle));
            formulaArea.DataChange += (int TransactionID, int NumItems, ref Array ClientHandles, ref Array ItemValues, ref Array Qualities, ref Array TimeStamps) =>
            {
                // Looks up a formula register by item name; First throws if the Formula group has
                // no item of that name.
                Func<string, Array> register = name => (Array)plc.GetValue(formulaItems.First(n => n.Name == name).ItemID);
                Array material = register("MaterialCode"), silo = register("SiloCode"), label = register("Label"), demand = register("FltQuantityDemand");
                if (material == null)
                {
                    return;
                }
                // Rows whose material is 999 are dropped, and when none remain the line reports
                // "all empty (999)".
                List<string> rows = Enumerable.Range(0, material.Length).Where(j => (int)material.GetValue(j) != 999)
                    .Select(j => string.Format("silo {0} material {1} label {2} demand {3}", silo.GetValue(j), material.GetValue(j), label.GetValue(j), demand.GetValue(j))).ToList();
                // The first Formula item's value is printed as BucketNumber. The row count is the
                // full array length, including dropped rows.
                Console.WriteLine("PLC received bucket: BucketNumber {0}, {1} rows, {2}", plc.GetValue(formulaItems[0].ItemID), material.Length,
                    rows.Count == 0 ? "all empty (999)" : string.Join("; ", rows));
            };
            // Turns on DataChange delivery for the formula area; before this the handler above is
            // not called.
            formulaArea.IsSubscribed = true;

            // The program: the OPC server link and the scale on the first channel.
            OPCDeviceService.Server server = new OPCDeviceService.Server(setting);
            OPCScale scale = new OPCScale(server, channel);
            // At most four batches. listFormulas has one row per silo, silo j carrying material
            // 100 + j, so silo 3 has material 103.
            scale.MaxWeighingBatch = 4;
            scale.listFormulas = Enumerable.Range(1, ScaleFormula.SiloCount).Select(j => new OPCDeviceService.Model.BatchMaterialSet { MaterialCode = 100 + j, SiloCode = j, IntType = 1 }).ToList();
            List<FormulaDetailModel> buckets = new List<FormulaDetailModel>();
            for (int b = 1; b <= 2; b++)
            {
                // SiloCount null entries, of which only indexes 0 and 2 get an ingredient. Bucket
                // 1 demands 12.5 and 3.2; bucket 2 demands 25 and 6.4.
                List<IngredientModel> ingredients = new List<IngredientModel>(new IngredientModel[ScaleFormula.SiloCount]);
                ingredients[0] = new IngredientModel { IngredientLabel = b, IngredientRequiredvalue = 12.5f * b };
                ingredients[2] = new IngredientModel { IngredientLabel = b, IngredientRequiredvalue = 3.2f * b };
                buckets.Add(new FormulaDetailModel { FormulaNo = "F001", IngredientList = ingredients });
            }
            // Each handler runs on the thread that raises the scale event and starts the next step
            // of the download.
            scale.SaveParameterComplete += type =>
            {
                Console.WriteLine("PC handshake ON written ({0}), writing the formula", type);
                scale.FormulaWrite(buckets, 0);
            };
            scale.FormulaReceiveONComplete += () =>
            {
                Console.WriteLine("Formula written, waiting for PLC Request OFF");
                scale.GetFormulaPLCRepuest();
            };
            scale.FormulaRequestComplete += () =>
            {
                Console.WriteLine("PLC Request OFF, writing PC handshake OFF");
                scale.FormulaPCHandShake(false);
            };
            // The PLC steps below start only after the scale's connection holds exactly as many
            // groups and items as the channel configures.
            Wait("the OPC groups to load", () => server.MyServer.OPCGroups.Count == channel.listGroups.Count
                && server.MyServer.OPCGroups.Sum(n => n.OPCItems.Count) == channel.listGroups.Sum(n => n.listItems.Count));

            // Returns the first configured ItemID ending with the suffix, such as
            // "PLCHandShakeFormula.PLCStart"; First throws when none matches.
            Func<string, string> pc = name => channel.listGroups.SelectMany(n => n.listItems).First(n => n.ItemID.EndsWith(name)).ItemID;
            Console.WriteLine("PLC: start and request ON");
            // The PLC asks by setting start and request ON together. The next wait expects the
            // program to answer with the PC handshake ON.
            plc.SetValue(pc("PLCHandShakeFormula.PLCStart"), true);
            plc.SetValue(pc("PLCHandShakeFormula.PLCRequest"), true);
            Wait("the PC handshake ON", () => true.Equals(plc.GetValue(pc("PCHandShakeFormula.PCHandShakeFormula"))));
            // Waits for the first Formula register to hold 999 before the PLC releases its
            // request.
            Wait("the formula", () => 999.Equals(plc.GetValue(formulaItems[0].ItemID)));
            Console.WriteLine("PLC: formula taken, request OFF");
            // Only the request goes OFF, which is what GetFormulaPLCRepuest waits for before the
            // handshake OFF is written.
            plc.SetValue(pc("PLCHandShakeFormula.PLCRequest"), false);
            Wait("the PC handshake OFF", () => false.Equals(plc.GetValue(pc("PCHandShakeFormula.PCHandShakeFormula"))));
            Console.WriteLine("Formula download done");
            // Both connections are closed; returning 0 means every wait finished in time.
            server.MyServer.Disconnect();
            plcSide.Disconnect();
            return 0;
        }

        private static void Wait(string what, Func<bool> condition)
        {
            // Polls every 20 ms. After more than 10 s it prints the step that timed out and ends
            // the whole process with exit code 1 instead of returning.
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > 10)
                {
                    Console.WriteLine("Timed out waiting for " + what);
                    Environment.Exit(1);
                }
                Thread.Sleep(20);
            }
        }
    }
}
