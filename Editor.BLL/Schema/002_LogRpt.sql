-- 账户后台下载报告的记录，每天一行（Editor.BLL.EditorDB.BLogRpt）。
CREATE TABLE IF NOT EXISTS `JW_LogRpt` (
  `Date` DATE NOT NULL,
  `Status` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`Date`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
