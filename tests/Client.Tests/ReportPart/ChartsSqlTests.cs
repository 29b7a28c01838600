using System;
using System.Collections.Generic;
using System.Linq;
using Client.Tests.ReportBll;
using Report.Bll.BLLManager;
using Report.Bll.ReportDB;
using Report.Model;
using Report.Model.ReportDB;
using Report.Model.SQL.Enum;
using Report.Model.SQL.Model;
using Xunit;

namespace Client.Tests.ReportPart
{
    /// <summary>O2–O5: the overview charts' SQL as KeywordTop/QuerywordTop/PlanTop and AccountCost/Click/Ctr build it (inside their WPF controls), on the rows a test inserts.</summary>
    public class ChartsSqlTests : ReportDbTest
    {
        private const string S = "20240301", E = "20240305", Y = "20240304"; // start, end, the day before the end
        private const string Latest = "(SELECT max(clickLoghour) FROM kt_keyword_index_table)"; // KeywordTop.GetFormatTime of today

        public static IEnumerable<object[]> Charts()
        {
            const string stats = "INSERT INTO kt_keyword_statistics_table (planname,groupname,keyword,devicetype,clickDate,cc,pp,sumcoat) VALUES ('p','g','k1',1,'2024-03-02',5,50,9.5),('p','g','k2',1,'2024-03-03',8,80,3),('p','g','k3',1,'2024-03-09',99,99,99);";
            // KeywordTop cost, all devices, history
            yield return new object[] { stats, "SELECT planname,groupname,keyword,sumcoat money,0 totalcount,0 point,  false deltaflag  FROM  `kt_keyword_statistics_table` where clickDate>='" + S + "' and clickDate<='" + E + "' and packuserid=0 and clickDate>='" + S + "' and clickDate<='" + E + "' ORDER BY sumcoat desc limit 0, 10;", "k1:money=9.5|k2:money=3" };
            // KeywordTop clicks, one device, range ending today: statistics up to yesterday + today's index rows
            yield return new object[] { stats + "INSERT INTO kt_keyword_index_table (planname,groupname,keyword,devicetype,clickloghour,pp) VALUES ('p','g','k4',1,CURDATE(),20);",
                " (SELECT planname,groupname,keyword,0 money,cc totalcount ,0 point,  false deltaflag  FROM  `kt_keyword_statistics_table` where deviceType= 1 and clickDate>='" + S + "' and clickDate<='" + DateTime.Now.ToString("yyyyMMddHHmmss") + "' and clickDate<='" + DateTime.Today.AddDays(-1).ToString("yyyyMMdd") + "' and packuserid=0 GROUP BY planname,groupname, keyword ) union ALL ( SELECT planname,groupname,keyword,0 money,pp totalcount,0 point,  false deltaflag  FROM `kt_keyword_index_table` where devicetype=1 and clickLoghour <= '" + DateTime.Now.ToString("yyyyMMddHHmmss") + "' and clickLoghour >= '" + S + "' and clickLoghour >= '" + DateTime.Today.AddDays(-1).ToString("yyyyMMdd") + "' and packuserid=0 GROUP BY planname,groupname ,keyword ) order by totalcount desc limit 0, 10;",
                "k3:totalcount=99|k4:totalcount=20|k2:totalcount=8|k1:totalcount=5" };
            // KeywordTop impressions of today: the latest hour
            yield return new object[] { "INSERT INTO kt_keyword_index_table (planname,groupname,keyword,devicetype,clickloghour,pp) VALUES ('p','g','k1',2,'2024-03-05 10:00',7),('p','g','k2',2,'2024-03-05 11:00',4);",
                "SELECT planname,groupname,keyword,0 money,0 totalcount,pp point,  false deltaflag  FROM `kt_keyword_index_table` where clickLoghour=" + Latest + " and packuserid=0 and clickLoghour=" + Latest + "  ORDER BY pp desc limit 0, 10;", "k2:point=4" };
            // QuerywordTop: clicks summed per word in the range (dates as yyyyMMdd)
            yield return new object[] { "INSERT INTO summary (word,click,type,StatisticalDate) VALUES ('w',3,2,'2024-03-01'),('w',4,2,'2024-03-05'),('v',5,2,'2024-03-02'),('w',50,2,'2024-03-06');",
                "select word as word,sum(click) as click\nfrom summary\nwhere type=2\nand StatisticalDate >= " + S + "\nand StatisticalDate <= " + E + "\ngroup by word\norder by click desc\nlimit 0,20", "w:click=7|v:click=5" };
            // PlanTop, range ending today: today's local rows and the history summed per plan
            yield return new object[] { "INSERT INTO R_BASE_Local (PlanName,C_RT,HandPrice,ServPrice,Type,UpdateDate) VALUES ('a',1,2,1,2,NOW()); INSERT INTO R_BASE (PlanName,C_RT,HandPrice,ServPrice,Type,UpdateDate) VALUES ('a',1,2,1,2,'2024-03-02'),('b',1,5,0,2,'2024-03-02');",
                "SELECT PlanName,SUM(RType) AS RType,SUM(RCost) AS RCost FROM (SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost\n FROM R_BASE_Local\n WHERE UpdateDate >= CURDATE() AND UpdateDate <= NOW()\n GROUP BY PlanName\n UNION ALL\n SELECT PlanName,SUM(C_RT) AS RType,SUM(HandPrice)+SUM(ServPrice) AS RCost\n FROM R_BASE\n WHERE UpdateDate >= '2024-03-01 00:00:00' AND UpdateDate <= '" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + " 23:59:59'\n GROUP BY PlanName) t GROUP BY PlanName\n ORDER BY RCost DESC\n LIMIT 10",
                "a:RCost=6|b:RCost=5" };
        }

        [Theory, MemberData(nameof(Charts))]
        public void ChartQuery_ReturnsTheFiguresOfTheInsertedRows(string aInsert, string aSql, string aExpected)
        {
            var conn = BLLFactory.DBManager.DbCon.GetConn(Key);
            BLLFactory.Keyword.GetCustomCommand(conn, aInsert, null).ExecuteNonQuery();
            var got = new List<string>();
            string column = aExpected.Split('|')[0].Split(':')[1].Split('=')[0];
            using (var reader = BLLFactory.Keyword.GetCustomCommand(conn, aSql, null).ExecuteReader())
                while (reader.Read())
                    got.Add(Enumerable.Range(0, reader.FieldCount).Where(i => new[] { "keyword", "word", "PlanName" }.Contains(reader.GetName(i))).Select(i => reader[i]).First()
                        + ":" + column + "=" + Convert.ToDouble(reader[column]));
            Assert.Equal(aExpected.Split('|'), got);
        }

        [Fact]
        public void AccountCharts_TodayBranch_ReadsTodaysRowsAndTheRange()
        {
            DateTime start = DateTime.Today.AddDays(-3);
            BAccountRpt.Insert(Key, new List<MAccountRpt> {
                new MAccountRpt { RDate = DateTime.Today, RType = DeviceType.PC, RClick = 4 },
                new MAccountRpt { RDate = start, RType = DeviceType.Mobile, RClick = 2 },
                new MAccountRpt { RDate = start.AddDays(-1), RType = DeviceType.PC, RClick = 100 } });
            // AccountCost / AccountClick / AccountCtr when the range ends today
            var rows = BAccountRpt.GetList(Key, new List<SqlWhere> {
                BLLFactory.AccountRpt.GetWhereEqual(ESqlConnectionSign.None, "RDate", DateTime.Today),
                BLLFactory.AccountRpt.GetWhereBetweenAnd(ESqlConnectionSign.Or, "RDate", start, DateTime.Now.AddDays(-1)) });
            Assert.Equal(6, rows.Sum(r => r.RClick));
        }
    }
}
