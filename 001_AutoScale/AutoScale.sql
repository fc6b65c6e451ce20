-- AutoScale database: schema and the plainest seed rows the program needs.
-- Loaded by db-setup.sh (.ci/run); tests reload it to start from the seed rows.
-- Each section belongs to the part of the program that reads it.

SET NAMES utf8mb4;

-- ===== Common: word bank and interface texts =====

DROP TABLE IF EXISTS WordBank;
CREATE TABLE WordBank (
    id INT AUTO_INCREMENT PRIMARY KEY,
    WordType VARCHAR(50) NOT NULL,
    WordCode VARCHAR(50) NOT NULL,
    WordName VARCHAR(100) NOT NULL
);
INSERT INTO WordBank (WordType, WordCode, WordName) VALUES
    ('DateRange', '30', '近30天'),
    ('DateRange', '1', '今天'),
    ('DateRange', '7', '近7天'),
    ('DateRange', '90', '近90天');

DROP TABLE IF EXISTS LanguageText;
CREATE TABLE LanguageText (
    id INT AUTO_INCREMENT PRIMARY KEY,
    LanguageCode VARCHAR(10) NOT NULL,
    ControlName VARCHAR(50) NOT NULL,
    ControlText VARCHAR(200) NOT NULL
);
INSERT INTO LanguageText (LanguageCode, ControlName, ControlText) VALUES
    ('zh-CN', 'A0092', '数据库连接异常'),
    ('zh-CN', 'A0093', '配方已设置复称参数'),
    ('zh-CN', 'W0050', '请输入正确格式的超差值'),
    ('zh-CN', 'W0044', '确定删除配方:'),
    ('zh-CN', 'W0140', '执行成功'),
    ('zh-CN', 'W0764', '上报数据队列已完成，不可再上报'),
    ('zh-CN', 'M025', '执行成功'),
    ('zh-CN', 'W0172', '执行失败'),
    ('en-US', 'A0092', 'Database connection error'),
    ('en-US', 'A0093', 'This formula already has recheck parameters'),
    ('en-US', 'W0050', 'Please enter the tolerance as a number'),
    ('en-US', 'W0044', 'Delete formula: '),
    ('en-US', 'W0140', 'Done'),
    ('en-US', 'W0764', 'This upload task is finished and cannot be sent again'),
    ('en-US', 'M025', 'Done'),
    ('en-US', 'W0172', 'Failed');

-- ===== Production data shared by the dialogs, the menu forms and the station =====

-- Materials and the buckets (channels) that hold them.
DROP TABLE IF EXISTS Material;
CREATE TABLE Material (
    id INT AUTO_INCREMENT PRIMARY KEY,
    MaterialNo VARCHAR(50) NOT NULL,
    MaterialName VARCHAR(100) NOT NULL
);
INSERT INTO Material (MaterialNo, MaterialName) VALUES
    ('MAT001', '白砂糖'),
    ('MAT002', '食盐'),
    ('MAT003', '淀粉');

DROP TABLE IF EXISTS Bucket;
CREATE TABLE Bucket (
    id INT AUTO_INCREMENT PRIMARY KEY,
    ChannelNo INT NOT NULL,
    MaterialNo VARCHAR(50) NOT NULL,
    Stock DECIMAL(12,3) NOT NULL DEFAULT 0
);
INSERT INTO Bucket (ChannelNo, MaterialNo, Stock) VALUES
    (1, 'MAT001', 50.000),
    (2, 'MAT002', 20.000),
    (3, 'MAT003', 35.000);

-- Formulas (GUID is the key the other tables use) and their lines, one per bucket.
DROP TABLE IF EXISTS Formula;
CREATE TABLE Formula (
    id INT AUTO_INCREMENT PRIMARY KEY,
    GUID VARCHAR(36) NOT NULL,
    FormulaCode VARCHAR(50) NOT NULL,
    FormulaName VARCHAR(100) NOT NULL,
    MaterialTotalWeight DECIMAL(12,3) NOT NULL DEFAULT 0,
    Tolerance DECIMAL(12,3) NOT NULL DEFAULT 0
);
INSERT INTO Formula (GUID, FormulaCode, FormulaName, MaterialTotalWeight, Tolerance) VALUES
    ('6f1c2a10-0000-4000-8000-000000000001', 'F001', '甜味配方', 1.500, 0.010),
    ('6f1c2a10-0000-4000-8000-000000000002', 'F002', '咸味配方', 2.000, 0.020),
    ('6f1c2a10-0000-4000-8000-000000000003', 'F103', '混合配方', 3.250, 0.030);

DROP TABLE IF EXISTS FormulaDetail;
CREATE TABLE FormulaDetail (
    id INT AUTO_INCREMENT PRIMARY KEY,
    FormulaGuid VARCHAR(36) NOT NULL,
    ChannelNo INT NOT NULL,
    MaterialNo VARCHAR(50) NOT NULL,
    MaterialWeight DECIMAL(12,4) NOT NULL DEFAULT 0,
    Speed2 INT NOT NULL DEFAULT 0,
    Speed3 INT NOT NULL DEFAULT 0,
    Inching DECIMAL(6,1) NOT NULL DEFAULT 0,
    DropDiff DECIMAL(12,3) NOT NULL DEFAULT 0,
    Tolerance DECIMAL(12,3) NOT NULL DEFAULT 0
);
INSERT INTO FormulaDetail (FormulaGuid, ChannelNo, MaterialNo, MaterialWeight, Speed2, Speed3, Inching, DropDiff, Tolerance) VALUES
    ('6f1c2a10-0000-4000-8000-000000000001', 1, 'MAT001', 1000.0000, 60, 30, 0.5, 2.000, 5.000),
    ('6f1c2a10-0000-4000-8000-000000000001', 3, 'MAT003', 500.0000, 50, 25, 0.5, 1.000, 5.000),
    ('6f1c2a10-0000-4000-8000-000000000002', 2, 'MAT002', 2000.0000, 60, 30, 1.0, 2.000, 10.000),
    ('6f1c2a10-0000-4000-8000-000000000003', 1, 'MAT001', 1250.0000, 60, 30, 0.5, 2.000, 10.000),
    ('6f1c2a10-0000-4000-8000-000000000003', 2, 'MAT002', 1000.0000, 60, 30, 0.5, 2.000, 10.000),
    ('6f1c2a10-0000-4000-8000-000000000003', 3, 'MAT003', 1000.0000, 50, 25, 0.5, 1.000, 10.000);

-- Work orders. OrderState: 0 waiting, 1 in production, 2 finished. SortID is the queue order;
-- BucketNo is the bucket (station) the order runs on.
DROP TABLE IF EXISTS WorkOrder;
CREATE TABLE WorkOrder (
    id INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderNo VARCHAR(50) NOT NULL,
    FormulaGuid VARCHAR(36) NOT NULL,
    Batch INT NOT NULL DEFAULT 1,
    FinishBatch INT NOT NULL DEFAULT 0,
    OrderState INT NOT NULL DEFAULT 0,
    SortID INT NOT NULL DEFAULT 0,
    BucketNo INT NOT NULL DEFAULT 0,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    FinishTime DATETIME NULL
);
INSERT INTO WorkOrder (WorkOrderNo, FormulaGuid, Batch, FinishBatch, OrderState, SortID, BucketNo) VALUES
    ('WO20261201', '6f1c2a10-0000-4000-8000-000000000001', 5, 2, 1, 1, 0),
    ('WO20261202', '6f1c2a10-0000-4000-8000-000000000002', 3, 0, 0, 2, 0),
    ('WO20261203', '6f1c2a10-0000-4000-8000-000000000003', 2, 0, 0, 3, 0),
    ('WO20261130', '6f1c2a10-0000-4000-8000-000000000001', 4, 4, 2, 0, 0);

-- Weighings: one row per weighed material of a batch.
DROP TABLE IF EXISTS WeighingRecord;
CREATE TABLE WeighingRecord (
    id INT AUTO_INCREMENT PRIMARY KEY,
    WorkOrderNo VARCHAR(50) NOT NULL,
    Batch INT NOT NULL,
    ChannelNo INT NOT NULL,
    MaterialNo VARCHAR(50) NOT NULL,
    SetWeight DECIMAL(12,4) NOT NULL DEFAULT 0,
    WeighingValue DECIMAL(12,4) NOT NULL DEFAULT 0,
    IsError INT NOT NULL DEFAULT 0,
    PrintError INT NOT NULL DEFAULT 0,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
INSERT INTO WeighingRecord (WorkOrderNo, Batch, ChannelNo, MaterialNo, SetWeight, WeighingValue, IsError, PrintError) VALUES
    ('WO20261201', 1, 1, 'MAT001', 1000.0000, 1001.2000, 0, 0),
    ('WO20261201', 1, 3, 'MAT003', 500.0000, 499.5000, 0, 0),
    ('WO20261201', 2, 1, 'MAT001', 1000.0000, 1007.0000, 1, 1),
    ('WO20261201', 2, 3, 'MAT003', 500.0000, 500.4000, 0, 0);

-- ===== Recheck parameters and records =====

-- Recheck parameters: at most one per formula; IsRecheck marks the formulas being rechecked.
DROP TABLE IF EXISTS FormulaRecheckParam;
CREATE TABLE FormulaRecheckParam (
    id INT AUTO_INCREMENT PRIMARY KEY,
    FormulaGuid VARCHAR(36) NOT NULL,
    Tolerance DECIMAL(12,3) NOT NULL DEFAULT 0,
    IsRecheck TINYINT(1) NOT NULL DEFAULT 0,
    UNIQUE KEY UQ_FormulaRecheckParam_FormulaGuid (FormulaGuid)
);
INSERT INTO FormulaRecheckParam (FormulaGuid, Tolerance, IsRecheck) VALUES
    ('6f1c2a10-0000-4000-8000-000000000001', 0.015, 1);

-- Recheck records: a completed batch weighed again, with the tolerance in force at that time.
DROP TABLE IF EXISTS FormulaRecheckRecord;
CREATE TABLE FormulaRecheckRecord (
    id INT AUTO_INCREMENT PRIMARY KEY,
    FormulaGuid VARCHAR(36) NOT NULL,
    Tolerance DECIMAL(12,3) NOT NULL DEFAULT 0,
    BatchBarcode VARCHAR(50) NOT NULL,
    CompleteBatch INT NOT NULL DEFAULT 0,
    BatchWeight DECIMAL(12,3) NOT NULL DEFAULT 0,
    WeighingValue DECIMAL(12,3) NOT NULL DEFAULT 0,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
INSERT INTO FormulaRecheckRecord (FormulaGuid, Tolerance, BatchBarcode, CompleteBatch, BatchWeight, WeighingValue, CreateTime) VALUES
    ('6f1c2a10-0000-4000-8000-000000000001', 0.015, 'WO20261201-001', 1, 1.501, 1.498, CURDATE() + INTERVAL 1 MINUTE),
    ('6f1c2a10-0000-4000-8000-000000000001', 0.015, 'WO20261201-002', 2, 1.507, 1.509, CURDATE() + INTERVAL 2 MINUTE),
    ('6f1c2a10-0000-4000-8000-000000000002', 0.020, 'WO20261125-001', 1, 2.003, 2.001, NOW() - INTERVAL 10 DAY);

-- ===== MES upload queue =====

-- MES upload queue: one row per upload. TaskCode is the kind (WorkOrderAdd, WorkOrderUpt,
-- WeighingRecordAdd), Parameter1 the data sent to the MES as stored. A task the MES has taken is
-- IsFinished with its FinishTime; a failed try leaves Notes = 'Fail'.
-- Seed: one finished task, unfinished ones of each kind, one the MES cannot read (broken JSON)
-- and one of a kind the program does not know.
DROP TABLE IF EXISTS UploadTasks;
CREATE TABLE UploadTasks (
    id INT AUTO_INCREMENT PRIMARY KEY,
    TaskType VARCHAR(20) NOT NULL DEFAULT 'MES',
    TaskCode VARCHAR(20) NOT NULL,
    Parameter1 TEXT NOT NULL,
    Parameter2 VARCHAR(200) NOT NULL DEFAULT '',
    Parameter3 VARCHAR(200) NOT NULL DEFAULT '',
    Parameter4 VARCHAR(200) NOT NULL DEFAULT '',
    Parameter5 VARCHAR(200) NOT NULL DEFAULT '',
    Notes VARCHAR(200) NOT NULL DEFAULT '',
    IsFinished TINYINT(1) NOT NULL DEFAULT 0,
    FinishTime DATETIME NULL,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
INSERT INTO UploadTasks (TaskCode, Parameter1, Notes, IsFinished, FinishTime) VALUES
    ('WorkOrderAdd', '{"WorkOrderNo":"WO20261130","FormulaCode":"F001","Batch":4}', '', 1, CURDATE() + INTERVAL 1 MINUTE),
    ('WorkOrderAdd', '{"WorkOrderNo":"WO20261202","FormulaCode":"F002","Batch":3}', '', 0, NULL),
    ('WorkOrderAdd', '{"WorkOrderNo":"WO20261203","FormulaCode":"F103","Batch":2}', '', 0, NULL),
    ('WorkOrderUpt', '{"WorkOrderNo":"WO20261201","OrderState":1,"FinishBatch":2}', '', 0, NULL),
    ('WeighingRecordAdd', '{"WorkOrderNo":"WO20261201","Batch":2,"ChannelNo":1,"MaterialNo":"MAT001","SetWeight":1000.0,"WeighingValue":1007.0}', '', 0, NULL),
    ('WorkOrderUpt', '{"WorkOrderNo":"WO20261202","OrderState":', '', 0, NULL),
    ('PrintLabel', '{"Barcode":"WO20261201-02"}', '', 0, NULL);

-- ===== The tables of the menu forms =====

-- Bucket stock adjustments (frm_BucketStockAdjust writes, frm_Rpt_BucketStockAdjust shows).
DROP TABLE IF EXISTS BucketStockAdjust;
CREATE TABLE BucketStockAdjust (
    id INT AUTO_INCREMENT PRIMARY KEY,
    ChannelNo INT NOT NULL,
    MaterialNo VARCHAR(50) NOT NULL,
    OldStock DECIMAL(12,3) NOT NULL DEFAULT 0,
    NewStock DECIMAL(12,3) NOT NULL DEFAULT 0,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
INSERT INTO BucketStockAdjust (ChannelNo, MaterialNo, OldStock, NewStock) VALUES
    (1, 'MAT001', 48.500, 50.000),
    (2, 'MAT002', 21.000, 20.000);

-- Stock added to the buckets (frm_TankStorageAdd writes, frm_Rpt_BucketStockInRecord shows).
DROP TABLE IF EXISTS BucketStockInRecord;
CREATE TABLE BucketStockInRecord (
    id INT AUTO_INCREMENT PRIMARY KEY,
    ChannelNo INT NOT NULL,
    MaterialNo VARCHAR(50) NOT NULL,
    AddWeight DECIMAL(12,3) NOT NULL DEFAULT 0,
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
INSERT INTO BucketStockInRecord (ChannelNo, MaterialNo, AddWeight) VALUES
    (1, 'MAT001', 25.000),
    (3, 'MAT003', 10.000);

-- Formula groups: one row per formula in a group.
DROP TABLE IF EXISTS FormulaGroup;
CREATE TABLE FormulaGroup (
    id INT AUTO_INCREMENT PRIMARY KEY,
    GroupCode VARCHAR(50) NOT NULL,
    GroupName VARCHAR(100) NOT NULL,
    FormulaGuid VARCHAR(36) NOT NULL
);
INSERT INTO FormulaGroup (GroupCode, GroupName, FormulaGuid) VALUES
    ('G01', '调味组', '6f1c2a10-0000-4000-8000-000000000001'),
    ('G01', '调味组', '6f1c2a10-0000-4000-8000-000000000002'),
    ('G02', '混合组', '6f1c2a10-0000-4000-8000-000000000003');

-- Calls to the MES interface (TaskCode and Parameter1 as in the upload queue; Notes '' or 'Fail').
DROP TABLE IF EXISTS MFG_InterfaceLog;
CREATE TABLE MFG_InterfaceLog (
    id INT AUTO_INCREMENT PRIMARY KEY,
    TaskCode VARCHAR(20) NOT NULL,
    Parameter1 TEXT NOT NULL,
    Notes VARCHAR(100) NOT NULL DEFAULT '',
    CreateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
INSERT INTO MFG_InterfaceLog (TaskCode, Parameter1, Notes) VALUES
    ('WorkOrderAdd', 'WO20261201', ''),
    ('WeighingRecordAdd', 'WO20261201', 'Fail');

-- System and factory parameters, one row per parameter.
DROP TABLE IF EXISTS SystemConfig;
CREATE TABLE SystemConfig (
    id INT AUTO_INCREMENT PRIMARY KEY,
    ConfigName VARCHAR(50) NOT NULL,
    ConfigValue VARCHAR(200) NOT NULL
);
INSERT INTO SystemConfig (ConfigName, ConfigValue) VALUES
    ('SmartMode', '0'),
    ('Drop', '1');

-- ===== Device word codes =====

-- Device word codes: the text of each code in each language (devices in DeviceSettingsTest.xml name
-- their code in LanguageCode), and the groups of controls that show them (LoadDeviceXml).
DROP TABLE IF EXISTS WordCode;
CREATE TABLE WordCode (
    id INT AUTO_INCREMENT PRIMARY KEY,
    Code VARCHAR(50) NOT NULL,
    LanguageCode VARCHAR(10) NOT NULL,
    LanguageText VARCHAR(200) NOT NULL
);
INSERT INTO WordCode (Code, LanguageCode, LanguageText) VALUES
    ('D001', 'zh-CN', '1号秤重量'),
    ('D001', 'en-US', 'Scale 1 weight'),
    ('D002', 'zh-CN', '通讯状态'),
    ('D002', 'en-US', 'Communication');

DROP TABLE IF EXISTS WordCodeGroup;
CREATE TABLE WordCodeGroup (
    id INT AUTO_INCREMENT PRIMARY KEY,
    GroupName VARCHAR(50) NOT NULL,
    Code VARCHAR(50) NOT NULL,
    ControlName VARCHAR(50) NOT NULL
);
INSERT INTO WordCodeGroup (GroupName, Code, ControlName) VALUES
    ('ScaleRealValue', 'D001', 'lblScale1'),
    ('PLCState', 'D002', 'lblCommunication');
