/*
 * Checks that UpdateDBHelper.ToUpdateDB gives an account's database the full table set. When it
 * runs again, it must bring back a dropped table without losing rows in the tables that remain.
 */
using System;
using System.Collections.Generic;
using Jwsem.MainSDK.Models;
using Report.Bll.ReportDB;
using Report.Bll.UpdateDB;
using Report.Bll.BLLManager;
using Report.Model;
using Report.Model.ReportDB;
using Xunit;

namespace Client.Tests.ReportBll
{
    public class UpdateDBHelperTests : ReportDbTest
    {
        /// <summary>
        /// The comparison below is set equality, so every table the update creates must be listed
        /// here, and no other.
        /// </summary>
        private static readonly string[] AllTables =
        {
            "AccountRpt", "PlanRpt", "GroupRpt", "KeywordRpt", "IdeaRpt", "SublinkRpt", "FengwuRpt", "QuerywordRpt", "CityRpt",
            "RegionRpt", "InvalidClickRpt", "ReportFile", "ReportTask", "R_BASE", "R_BASE_Local", "kt_keyword_index_table",
            "kt_keyword_statistics_table", "summary",
        };

        private List<ResGetAccList> Accounts
        {
            get
            {
                // One account with this test's ID, so the database that gets built is the one
                // Dispose drops.
                return new List<ResGetAccList> { new ResGetAccList { AccID = AccountId, AccName = "a" } };
            }
        }

        [Fact]
        public void FreshDatabase_GetsEveryTable()
        {
            Assert.True(UpdateDBHelper.ToUpdateDB(Accounts));
            Assert.Equal(new HashSet<string>(AllTables), new HashSet<string>(Tables()));
        }

        [Fact]
        public void ExistingDatabase_KeepsItsRowsAndGetsMissingTablesBack()
        {
            Assert.True(UpdateDBHelper.ToUpdateDB(Accounts));
            BAccountRpt.Insert(Key, new List<MAccountRpt> { new MAccountRpt { RDate = DateTime.Today, RType = DeviceType.PC, RCost = 12.5 } });
            // Removes one table with raw SQL, leaving a database that is only partly built.
            Scalar("DROP TABLE `" + DbCon.DatabaseName(Key) + "`.`summary`");

            // The second run must recreate summary and leave the AccountRpt row with cost 12.5 in
            // place.
            Assert.True(UpdateDBHelper.ToUpdateDB(Accounts));

            Assert.Contains("summary", Tables());
            var rows = BAccountRpt.GetList(Key, null);
            Assert.Equal(12.5, Assert.Single(rows).RCost);
        }
    }
}
