-- 账户最近几天的每日汇总，由编辑器后台下载报告时缓存（ReportCommand.Account_Report_Background）。
CREATE TABLE IF NOT EXISTS `JW_AccountReport` (
  `Date` DATE NOT NULL PRIMARY KEY,
  `Views` BIGINT NOT NULL DEFAULT 0,
  `Clicks` BIGINT NOT NULL DEFAULT 0,
  `Cost` DOUBLE NOT NULL DEFAULT 0
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
