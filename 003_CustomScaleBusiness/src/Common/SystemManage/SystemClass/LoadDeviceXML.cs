/*
 * Builds the communication and language settings once, in a static constructor that runs on first
 * use of the class. InitDeviceSetting reads an XML file from the application base directory and
 * turns DeviceService elements into services holding groups of devices, and OPCServer elements
 * into servers holding channels, groups and items, appending them to the two public static lists.
 * InitDeviceWordCode then loads word texts and word groups through B_WordBank and joins them by
 * code into per-group, per-language entries. Each step logs its own errors, so a failure keeps
 * whatever was already added and the other step still runs.
 */
using System;
using System.Collections.Generic;
using AutoScale.Model.XML;
using System.Xml;
using Common;
using AutoScale.Model.LogicObject;
using AutoScale.BLL;
using DeviceService.Device;
using OPCDeviceService.Device;

namespace CustomScale.Business.Common.SystemManage.SystemClass
{
    /// <summary>
    /// 加载XML配置文件
    /// </summary>
    public class LoadDeviceXml
    {
        /// <summary>
        /// Static field initializers run before this body, so the four lists already exist when the
        /// Init methods add to them. The private Init methods are called only from here, so the
        /// file and the word bank are read once per application domain.
        /// </summary>
        static LoadDeviceXml()
        {
            try
            {
                // Device settings load before the word texts, and neither depends on the other.
                // Each Init method catches its own exceptions, so the outer catch is reached only
                // if the logging inside them throws.
                InitDeviceSetting();
                InitDeviceWordCode();
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 读取XML中具体设备配置信息
        /// </summary>
        private static void InitDeviceSetting()
        {
            try
            {
                XmlDocument loadingDoc = new XmlDocument();
                XmlReaderSettings s = new System.Xml.XmlReaderSettings();
                // Comment nodes are dropped while reading, so the child-node loops below never
                // meet them; the DeviceService loops otherwise take every child they find.
                s.IgnoreComments = true;
                // The file name is fixed and joined to the application base directory with a
                // backslash. A missing or malformed file throws here; the catch below logs it and
                // both device lists stay empty. The reader closes the file once it is read.
                using (XmlReader reader = XmlReader.Create(AppDomain.CurrentDomain.BaseDirectory + "\\DeviceSettingsTest.xml", s))
                    loadingDoc.Load(reader);
                XmlElement root = loadingDoc.DocumentElement;
                // GetElementsByTagName matches at any depth under the root, not only direct
                // children. It returns elements in document order, so services and servers are
                // added in the order they appear in the file.
                XmlNodeList deviceServiceNodes = root.GetElementsByTagName("DeviceService");
                XmlNodeList opcServerNodes = root.GetElementsByTagName("OPCServer");
                loadingDoc = null;

                //deviceServer
                foreach (XmlNode deviceServiceNode in deviceServiceNodes)
                {
                    // Each DeviceService element must carry IP, Port, StationNo, Name and LineNo.
                    // If one is missing, Attributes[...] returns null and .Value throws, which
                    // ends the whole load in the catch below; services added before it are kept.
                    // Port must parse as an int.
                    DeviceService.Device.DeviceService deviceService = new DeviceService.Device.DeviceService();
                    deviceService.listGroups = new List<DeviceService.Device.Group>();
                    deviceService.IP = deviceServiceNode.Attributes["IP"].Value;
                    deviceService.Port = int.Parse(deviceServiceNode.Attributes["Port"].Value);
                    deviceService.StationNo = deviceServiceNode.Attributes["StationNo"].Value;
                    deviceService.Name = deviceServiceNode.Attributes["Name"].Value;
                    deviceService.LineNo = deviceServiceNode.Attributes["LineNo"].Value;

                    //group
                    XmlNodeList groupNodes = ((XmlElement)deviceServiceNode).ChildNodes;
                    // Every child of a service is read as a group, with no check of the element
                    // name, and must have Name and Sort; Sort is kept as text, not as a number.
                    foreach (XmlNode groupNode in groupNodes)
                    {
                        DeviceService.Device.Group group = new DeviceService.Device.Group();
                        group.listDevices = new List<Device>();
                        group.Name = groupNode.Attributes["Name"].Value;
                        group.Sort = groupNode.Attributes["Sort"].Value;

                        //device
                        XmlNodeList deviceNodes = ((XmlElement)groupNode).ChildNodes;
                        // Each child of a group is read as a device. IO_Address, Length, Title,
                        // Step, DecimalDigit and DataType are required, and the four numbers go
                        // through int.Parse. Byte, ClientHandle, Type and LanguageCode are
                        // optional and keep the Device defaults when absent.
                        foreach (XmlNode deviceNode in deviceNodes)
                        {
                            Device device = new Device();
                            device.IO_Address = deviceNode.Attributes["IO_Address"].Value;
                            device.Length = int.Parse(deviceNode.Attributes["Length"].Value);
                            device.Title = deviceNode.Attributes["Title"].Value;
                            device.Step = int.Parse(deviceNode.Attributes["Step"].Value);
                            device.DecimalDigit = int.Parse(deviceNode.Attributes["DecimalDigit"].Value);
                            device.DataType = int.Parse(deviceNode.Attributes["DataType"].Value);
                            if (deviceNode.Attributes["Byte"] != null)
                                device.Byte = int.Parse(deviceNode.Attributes["Byte"].Value);

                            if (deviceNode.Attributes["ClientHandle"] != null)
                                device.ClientHandle = int.Parse(deviceNode.Attributes["ClientHandle"].Value);

                            if (deviceNode.Attributes["Type"] != null)
                                device.Type = deviceNode.Attributes["Type"].Value;

                            if (deviceNode.Attributes["LanguageCode"] != null)
                                device.LanguageCode = deviceNode.Attributes["LanguageCode"].Value;


                            //添加设备
                            group.listDevices.Add(device);
                        }
                        // A group is attached only after all its devices have parsed. The service
                        // is added to the list last, so a failure inside any of its groups leaves
                        // out the whole service.
                        deviceService.listGroups.Add(group);
                    }
                    listDeviceServices.Add(deviceService);
                }

                //opcServer
                foreach (XmlNode opcServerNode in opcServerNodes)
                {
                    // Every OPC server attribute is optional. A deadband such as "0.5" is read
                    // with a dot, whatever the machine's decimal separator.
                    Server opcServer = new Server();
                    // listGroups is created empty and is not filled here; OPC groups are reached
                    // through listChannels.
                    opcServer.listGroups = new List<OPCDeviceService.Device.Group>();
                    opcServer.listChannels = new List<Channel>();
                    //setting
                    if (opcServerNode.Attributes["ServerIP"] != null)
                        opcServer.ServerIP = opcServerNode.Attributes["ServerIP"].Value;
                    if (opcServerNode.Attributes["ServerName"] != null)
                        opcServer.ServerName = opcServerNode.Attributes["ServerName"].Value;
                    // Convert.ToBoolean accepts true or false in any letter case; other text
                    // throws and ends the load.
                    if (opcServerNode.Attributes["DefaultGroupIsActive"] != null)
                        opcServer.DefaultGroupIsActive = Convert.ToBoolean(opcServerNode.Attributes["DefaultGroupIsActive"].Value);
                    if (opcServerNode.Attributes["DefaultGroupDeadband"] != null)
                        opcServer.DefaultGroupDeadband = float.Parse(opcServerNode.Attributes["DefaultGroupDeadband"].Value, System.Globalization.CultureInfo.InvariantCulture);
                    if (opcServerNode.Attributes["DefaultGroupUpdateRate"] != null)
                        opcServer.DefaultGroupUpdateRate = int.Parse(opcServerNode.Attributes["DefaultGroupUpdateRate"].Value);
                    if (opcServerNode.Attributes["Name"] != null)
                        opcServer.Name = opcServerNode.Attributes["Name"].Value;
                    if (opcServerNode.Attributes["ChannelName"] != null)
                        opcServer.ChannelName = opcServerNode.Attributes["ChannelName"].Value;
                    
                    //channel
                    XmlNodeList opcChannelNodes = ((XmlElement)opcServerNode).ChildNodes;
                    // Only children named OPCChannel become channels, and other elements under the
                    // server are skipped. The channel's line attribute is spelled LineNO, unlike
                    // LineNo on DeviceService.
                    foreach (XmlNode opcChannelNode in opcChannelNodes)
                    {
                        if (opcChannelNode.Name == "OPCChannel")
                        {
                            Channel opcChannel = new Channel();
                            opcChannel.listGroups = new List<OPCDeviceService.Device.Group>();
                            if (opcChannelNode.Attributes["Name"] != null)
                                opcChannel.Name = opcChannelNode.Attributes["Name"].Value;
                            if (opcChannelNode.Attributes["LineNO"] != null)
                                opcChannel.LineNo = opcChannelNode.Attributes["LineNO"].Value;

                            //group
                            XmlNodeList opcGroupNodes = ((XmlElement)opcChannelNode).ChildNodes;
                            foreach (XmlNode opcGroupNode in opcGroupNodes)
                            {
                                if (opcGroupNode.Name == "OPCGroup")
                                {
                                    OPCDeviceService.Device.Group opcGroup = new OPCDeviceService.Device.Group();
                                    opcGroup.listItems = new List<Item>();
                                    // Each group copies its channel's Name, which keeps Channel's
                                    // default when the channel element had no Name attribute.
                                    opcGroup.ChannelName = opcChannel.Name;
                                    if (opcGroupNode.Attributes["UpdateRate"] != null)
                                        opcGroup.UpdateRate = int.Parse(opcGroupNode.Attributes["UpdateRate"].Value);
                                    // bool.Parse takes true or false in any letter case; any other
                                    // text throws and ends the load.
                                    if (opcGroupNode.Attributes["IsSubscribed"] != null)
                                        opcGroup.IsSubscribed = bool.Parse(opcGroupNode.Attributes["IsSubscribed"].Value);
                                    if (opcGroupNode.Attributes["DataChange"] != null)
                                        opcGroup.DataChange = bool.Parse(opcGroupNode.Attributes["DataChange"].Value);
                                    if (opcGroupNode.Attributes["Write"] != null)
                                        opcGroup.Write = bool.Parse(opcGroupNode.Attributes["Write"].Value);
                                    if (opcGroupNode.Attributes["Read"] != null)
                                        opcGroup.Read = bool.Parse(opcGroupNode.Attributes["Read"].Value);
                                    if (opcGroupNode.Attributes["TransactionID"] != null)
                                        opcGroup.TransactionID = int.Parse(opcGroupNode.Attributes["TransactionID"].Value);
                                    if (opcGroupNode.Attributes["Name"] != null)
                                        opcGroup.Name = opcGroupNode.Attributes["Name"].Value;

                                    //item
                                    XmlNodeList opcItemNodes = ((XmlElement)opcGroupNode).ChildNodes;
                                    foreach (XmlNode opcItemNode in opcItemNodes)
                                    {
                                        // Only OPCItem children become items. Every item attribute
                                        // is optional, and the numeric ones go through int.Parse.
                                        if (opcItemNode.Name == "OPCItem")
                                        {
                                            Item opcItem = new Item();
                                            if (opcItemNode.Attributes["ItemID"] != null)
                                                opcItem.ItemID = opcItemNode.Attributes["ItemID"].Value;
                                            if (opcItemNode.Attributes["ClientHandle"] != null)
                                                opcItem.ClientHandle = int.Parse(opcItemNode.Attributes["ClientHandle"].Value);
                                            if (opcItemNode.Attributes["ServerHandle"] != null)
                                                opcItem.ServerHandle = int.Parse(opcItemNode.Attributes["ServerHandle"].Value);
                                            if (opcItemNode.Attributes["DecimalDigit"] != null)
                                                opcItem.DecimalDigit = int.Parse(opcItemNode.Attributes["DecimalDigit"].Value);
                                            if (opcItemNode.Attributes["Byte"] != null)
                                                opcItem.Byte = int.Parse(opcItemNode.Attributes["Byte"].Value);
                                            if (opcItemNode.Attributes["Name"] != null)
                                                opcItem.Name = opcItemNode.Attributes["Name"].Value;
                                            if (opcItemNode.Attributes["Type"] != null)
                                                opcItem.Type = opcItemNode.Attributes["Type"].Value;

                                            //添加设备
                                            opcGroup.listItems.Add(opcItem);
                                        }
                                    }
                                    opcChannel.listGroups.Add(opcGroup);
                                }
                            }
                            opcServer.listChannels.Add(opcChannel);
                        }
                    }
                    // A server with no OPCChannel child is parsed but not added. An OPCServer
                    // element that holds only attributes therefore leaves no entry.
                    if (opcServer.listChannels.Count > 0)
                    {
                        listOPCDeviceServices.Add(opcServer);
                    }

                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }

        }
        #region 通信信息
        /// <summary>
        /// 设备服务
        /// </summary>
        public static List<DeviceService.Device.DeviceService> listDeviceServices = new List<DeviceService.Device.DeviceService>();
        /// <summary>
        /// OPC服务
        /// </summary>
        public static List<OPCDeviceService.Device.Server> listOPCDeviceServices = new List<OPCDeviceService.Device.Server>();
        #endregion 通信信息

        #region 语言包
        /// <summary>
        /// 语言包文字
        /// </summary>
        public static List<WordCodeModel> ListWordCodeModels = new List<WordCodeModel>();

        /// <summary>
        /// 语言包组
        /// </summary>
        public static List<WordCodeGroupModel> listWordCodeGroupModels = new List<WordCodeGroupModel>();

        /// <summary>
        /// 读取语言包文字
        /// </summary>
        private static void InitDeviceWordCode()
        {
            try
            {
                // ListWordCodeModels is replaced by the returned list, not appended to, so the
                // initial empty list is discarded.
                B_WordBank bus = new B_WordBank();
                //语言包文字
                ListWordCodeModels = bus.GetWordCodeDetail();

                //语言包组
                List<WordCodeGroupModel> listWordCodeGroupModelSource = bus.GetWordCodeGroupDetail();
                // Joins each group's words to the full word list by Code: the group supplies Code
                // and ControlName, and the full list supplies LanguageCode and LanguageText.
                // Example: a group word with Code X and ControlName btnSave, plus two full-list
                // rows for X in two languages, yields two entries in the new group. A code with no
                // full-list row yields none.
                foreach (WordCodeGroupModel wordGroup in listWordCodeGroupModelSource)
                {
                    WordCodeGroupModel model = new WordCodeGroupModel();
                    model.ListWordCodeModels = new List<WordCodeModel>();
                    model.GroupName = wordGroup.GroupName;
                    foreach (WordCodeModel word1 in wordGroup.ListWordCodeModels)
                    {
                        // The inner scan covers the whole list for each group word, so the work
                        // grows as group words times total words. Duplicates in either list
                        // produce duplicate entries.
                        foreach (WordCodeModel word2 in ListWordCodeModels)
                        {
                            WordCodeModel wordModel = new WordCodeModel();
                            if (word1.Code == word2.Code)
                            {
                                wordModel.Code = word1.Code;
                                wordModel.ControlName = word1.ControlName;
                                wordModel.LanguageCode = word2.LanguageCode;
                                wordModel.LanguageText = word2.LanguageText;
                                model.ListWordCodeModels.Add(wordModel);
                            }
                        }
                    }
                    // listWordCodeGroupModels is appended to, not replaced, and groups keep the
                    // source order. A failure midway keeps the groups already added.
                    listWordCodeGroupModels.Add(model);
                }
            }
            catch (Exception ex)
            {
                global::Common.Log.GetIns().WriteErrorLog(ex);
            }

        }

        #endregion 语言包
    }
}
