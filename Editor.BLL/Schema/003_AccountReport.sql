-- The account's daily totals of the last days, cached by the editor's background report download (ReportCommand.Account_Report_Background).
CREATE TABLE IF NOT EXISTS `JW_AccountReport` (
  `Date` DATE NOT NULL PRIMARY KEY,
  `Views` BIGINT NOT NULL DEFAULT 0,
  `Clicks` BIGINT NOT NULL DEFAULT 0,
  `Cost` DOUBLE NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
