-- Local report database of one DBKey (MariaDB). Every statement may run again without changing anything.

-- Report files made by the report centre, and their making tasks.
CREATE TABLE IF NOT EXISTS `ReportFile` (
  `id` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `FileUuid` VARCHAR(64) NOT NULL,
  `AccountID` BIGINT NOT NULL DEFAULT 0,
  `AccountName` VARCHAR(255) NULL,
  `FileName` VARCHAR(255) NULL,
  `FileExtension` VARCHAR(16) NULL,
  `FileStatus` INT NOT NULL DEFAULT 0,
  `ReportType` INT NOT NULL DEFAULT 0,
  `DeviceType` INT NOT NULL DEFAULT 0,
  `ReportStartDate` DATETIME NULL,
  `ReportEndDate` DATETIME NULL,
  `FileCreateTime` DATETIME NULL,
  `ReportDetails` MEDIUMTEXT NULL,
  `Remark` VARCHAR(1024) NULL,
  UNIQUE KEY `ux_FileUuid` (`FileUuid`)
);
CREATE TABLE IF NOT EXISTS `ReportTask` (
  `id` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `TaskUuid` VARCHAR(64) NOT NULL,
  `AccountID` BIGINT NOT NULL DEFAULT 0,
  `FileName` VARCHAR(255) NULL,
  `FileExtension` VARCHAR(16) NULL,
  `TaskStatus` INT NOT NULL DEFAULT 0,
  `ReportStartDate` DATETIME NULL,
  `ReportEndDate` DATETIME NULL,
  `TaskCreateTime` DATETIME NULL,
  `ReportDetails` MEDIUMTEXT NULL,
  `Remark` VARCHAR(1024) NULL,
  UNIQUE KEY `ux_TaskUuid` (`TaskUuid`)
);

-- Tables read by the overview charts' own SQL (PlanTop, KeywordTop, QuerywordTop).
CREATE TABLE IF NOT EXISTS `R_BASE` (
  `id` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `PlanName` VARCHAR(255) NULL,
  `C_RT` INT NOT NULL DEFAULT 0,
  `HandPrice` DOUBLE NOT NULL DEFAULT 0,
  `ServPrice` DOUBLE NOT NULL DEFAULT 0,
  `Type` SMALLINT NOT NULL DEFAULT 0,
  `UpdateDate` DATETIME NOT NULL,
  KEY `ix_type_date` (`Type`, `UpdateDate`)
);
CREATE TABLE IF NOT EXISTS `R_BASE_Local` LIKE `R_BASE`;
CREATE TABLE IF NOT EXISTS `kt_keyword_index_table` (
  `id` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `planname` VARCHAR(255) NULL,
  `groupname` VARCHAR(255) NULL,
  `keyword` VARCHAR(255) NULL,
  `devicetype` SMALLINT NOT NULL DEFAULT 0,
  `clickloghour` DATETIME NULL,
  `packuserid` BIGINT NOT NULL DEFAULT 0,
  `totalcount` BIGINT NOT NULL DEFAULT 0,
  `originalclick` BIGINT NOT NULL DEFAULT 0,
  `pp` BIGINT NOT NULL DEFAULT 0,
  `money` DOUBLE NOT NULL DEFAULT 0,
  KEY `ix_hour` (`clickloghour`)
);
CREATE TABLE IF NOT EXISTS `kt_keyword_statistics_table` (
  `id` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `planname` VARCHAR(255) NULL,
  `groupname` VARCHAR(255) NULL,
  `keyword` VARCHAR(255) NULL,
  `devicetype` SMALLINT NOT NULL DEFAULT 0,
  `clickDate` DATE NULL,
  `packuserid` BIGINT NOT NULL DEFAULT 0,
  `cc` BIGINT NOT NULL DEFAULT 0,
  `pp` BIGINT NOT NULL DEFAULT 0,
  `point` BIGINT NOT NULL DEFAULT 0,
  `totalcount` BIGINT NOT NULL DEFAULT 0,
  `allim` BIGINT NOT NULL DEFAULT 0,
  `allpoint` BIGINT NOT NULL DEFAULT 0,
  `money` DOUBLE NOT NULL DEFAULT 0,
  `sumcoat` DOUBLE NOT NULL DEFAULT 0,
  `avgcost` DOUBLE NOT NULL DEFAULT 0,
  `ccost` DOUBLE NOT NULL DEFAULT 0,
  `pcost` DOUBLE NOT NULL DEFAULT 0,
  `cost` DOUBLE NOT NULL DEFAULT 0,
  KEY `ix_date` (`clickDate`)
);
CREATE TABLE IF NOT EXISTS `summary` (
  `id` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `word` VARCHAR(255) NULL,
  `click` BIGINT NOT NULL DEFAULT 0,
  `type` SMALLINT NOT NULL DEFAULT 0,
  `StatisticalDate` DATE NULL,
  KEY `ix_date` (`StatisticalDate`)
);
