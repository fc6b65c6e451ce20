-- AutoScale database: schema and the plainest seed rows the program's jobs need.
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

-- ===== Issue 3: formulas, recheck parameters and records =====

-- ===== Issue 4: MES upload queue, work orders and their formula lines =====

-- ===== Issue 6: the tables of the menu forms =====

-- ===== Issue 8: schedule and station =====

-- ===== Issue 9: device word codes =====
