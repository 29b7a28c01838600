-- Background report downloads of the account, one row per day (Editor.BLL.EditorDB.BLogRpt).
CREATE TABLE IF NOT EXISTS `JW_LogRpt` (
  `Date` DATE NOT NULL,
  `Status` INT NOT NULL DEFAULT 0,
  PRIMARY KEY (`Date`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
