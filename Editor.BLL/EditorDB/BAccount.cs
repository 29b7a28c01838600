using System;
using System.Collections.Generic;
using System.Linq;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pro.QH360API;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Request.FengWuRequest;

namespace Editor.BLL.EditorDB
{
    /// <summary>The account row (JW_Account) and the account's download from the platform (stubs/Pro.QH360API).</summary>
    public class BAccount
    {
        private static TableDal Dal { get { return DalFactory.EditorDB.Account; } }

        private static DBKey KeyOf(long aAccountID) { return new DBKey { DBType = EDBType.UserDB, Key = aAccountID.ToString() }; }

        /// <summary>The account's own row, or null before its first download.</summary>
        public static MAccount GetByAccountID(DBKey aKey, long aAccountID)
        {
            var where = new List<SqlWhere> { Dal.GetWhereEqual(ESqlConnectionSign.AND, "ID", aAccountID) };
            return Dal.Select<MAccount>(DalFactory.DBManager.DBConn.GetConn(aKey), where).FirstOrDefault();
        }

        /// <summary>
        /// Fills an account database that has no account row yet: the account (balance, budget, ...) and its plans,
        /// groups, keywords, ideas, sublinks, FengWu items and images as the platform has them, all without local
        /// changes and backed up (UpdateBak). A database already filled is left as it is. False (logged) on failure.
        /// </summary>
        public static bool InitAccountData(DBKey aKey, long aAccountID, string aAccountName)
        {
            try
            {
                if (GetByAccountID(aKey, aAccountID) != null) return true;
                var api = QH360Client.Default;
                JObject acc = api.GetAccount(aAccountID);
                var account = new MAccount { ID = aAccountID, Name = aAccountName };
                if (acc != null) Fill(account, acc);
                if (acc != null) Download(aKey, api, aAccountID);
                Dal.Insert(DalFactory.DBManager.DBConn.GetConn(aKey), new object[] { account });
                return true;
            }
            catch (Exception ex)
            {
                Pro.Common.LogCenter.LogHelper.Instance.Print.Error("BAccount.InitAccountData " + aAccountID, ex);
                return false;
            }
        }

        /// <summary>Refreshes the account row (name kept) with the platform's balance, budget, company and excluded IPs.</summary>
        public static MAccount GetAccountInfo(long aAccountID, bool aForce)
        {
            DBKey key = KeyOf(aAccountID);
            JObject acc = QH360Client.Default.GetAccount(aAccountID);
            MAccount row = GetByAccountID(key, aAccountID);
            if (acc == null) return row;
            bool isNew = row == null;
            row = row ?? new MAccount { ID = aAccountID, Name = (string)acc["name"] };
            Fill(row, acc);
            var conn = DalFactory.DBManager.DBConn.GetConn(key);
            if (isNew) Dal.Insert(conn, new object[] { row });
            else Dal.Execute(conn, cmd => "UPDATE `" + Dal.TableName + "` SET `ComName`=" + SqlBuilder.Param(cmd, row.ComName) + ",`Balance`=" + SqlBuilder.Param(cmd, row.Balance)
                + ",`Budget`=" + SqlBuilder.Param(cmd, row.Budget) + ",`ExcludeIps`=" + SqlBuilder.Param(cmd, row.ExcludeIps) + " WHERE `ID`=" + SqlBuilder.Param(cmd, aAccountID));
            return row;
        }

        /// <summary>Resets the account's quota on the platform; Data is a ResetQuota with the quota left.</summary>
        public static APIResult ResetQuota(DBKey aKey)
        {
            return QH360Client.Default.ResetQuota(long.Parse(aKey.Key));
        }

        private static void Fill(MAccount aRow, JObject aAcc)
        {
            aRow.ComName = (string)aAcc["company"];
            aRow.Balance = (double?)aAcc["balance"] ?? 0;
            aRow.Budget = (double?)aAcc["budget"] ?? 0;
            JToken ips = aAcc["excludeIps"];
            aRow.ExcludeIps = ips == null ? null : ips.Type == JTokenType.String ? (string)ips : ips.ToString(Formatting.None);
        }

        // ------------------------------------------------------------------ download

        private static void Download(DBKey aKey, QH360Client aApi, long aAcc)
        {
            var plans = new Dictionary<long, long>();       // platform campaign id -> plan UUID
            var groups = new Dictionary<long, Tuple<long, long>>(); // platform group id -> (group UUID, plan UUID)
            BPlan.Add(aKey, aApi.GetItems(aAcc, "campaign").Select(c =>
            {
                var p = New<MPlan>(aKey, c);
                p.Name = (string)c["name"];
                p.Budget = (double?)c["budget"] ?? 0;
                p.Regions = p.RegionsBak = Json(c["regions"]);
                p.Schedule = Json(c["schedule"]);
                p.Negative = Json(c["negativeWords"]);
                p.ExactNegative = Json(c["exactNegativeWords"]);
                p.PriceRatio = (double?)c["mobilePriceRate"] ?? 1;
                DateTime d;
                if (DateTime.TryParse((string)c["startDate"], out d)) p.StartDate = d;
                if (DateTime.TryParse((string)c["endDate"], out d)) p.EndDate = d;
                plans[p.ID] = p.UUID;
                return Done(p, BPlan.UpdateBak);
            }).ToList());
            BGroup.Add(aKey, aApi.GetItems(aAcc, "group").Select(g =>
            {
                var m = New<MGroup>(aKey, g);
                m.PlanID = (long?)g["campaignId"] ?? 0;
                long planUuid;
                plans.TryGetValue(m.PlanID, out planUuid);
                m.PlanUUID = planUuid;
                m.Name = (string)g["name"];
                m.Price = (double?)g["price"] ?? 0;
                m.Negative = Json(g["negativeWords"]);
                m.ExactNegative = Json(g["exactNegativeWords"]);
                m.ImageIDs = Json(g["imageIds"]);
                groups[m.ID] = Tuple.Create(m.UUID, m.PlanUUID);
                return Done(m, BGroup.UpdateBak);
            }).ToList());
            BKeyword.Add(aKey, Children<MKeyword>(aKey, aApi, aAcc, "keyword", groups, (m, k) =>
            {
                m.Word = (string)k["word"];
                m.Price = (double?)k["price"] ?? 0;
                m.VisitUrl = (string)k["url"];
                m.MobileVisitUrl = (string)k["mobileUrl"];
                EMatchType t;
                m.MatchType = Enum.TryParse((string)k["matchType"], true, out t) ? t : EMatchType.Exact;
                BKeyword.UpdateBak(m);
            }));
            BIdea.Add(aKey, Children<MIdea>(aKey, aApi, aAcc, "creative", groups, (m, c) =>
            {
                m.Title = (string)c["title"];
                m.Desc1 = (string)c["description1"];
                m.Desc2 = (string)c["description2"];
                m.ShowUrl = (string)c["displayUrl"];
                m.VisitUrl = (string)c["destinationUrl"];
                m.MobileShowUrl = (string)c["mobileDisplayUrl"];
                m.MobileVisitUrl = (string)c["mobileDestinationUrl"];
                BIdea.UpdateBak(m);
            }));
            BSublink.Add(aKey, Children<MSublink>(aKey, aApi, aAcc, "sublink", groups, (m, s) =>
            {
                m.Desc = (string)s["text"];
                m.DescUrl = (string)s["url"];
                m.DeviceType = (string)s["device"] == "mobile" ? EDeviceType.Mobile : EDeviceType.PC;
                BSublink.UpdateBak(m);
            }));
            FengWu<MLists, ListsType>(aKey, aApi, aAcc, "lists", groups, BLists.ConvertToDBModel, BLists.Add, BLists.UpdateBak);
            FengWu<MShortGuides, ShortGuidesType>(aKey, aApi, aAcc, "shortGuides", groups, BShortGuides.ConvertToDBModel, BShortGuides.Add, BShortGuides.UpdateBak);
            FengWu<MPCShortSublinks, SublinksType>(aKey, aApi, aAcc, "pcShortSublinks", groups, BPCShortSublinks.ConvertToDBModel, BPCShortSublinks.Add, BPCShortSublinks.UpdateBak);
            FengWu<MMobileShortSublinks, SublinksType>(aKey, aApi, aAcc, "mobileShortSublinks", groups, BMobileShortSublinks.ConvertToDBModel, BMobileShortSublinks.Add, BMobileShortSublinks.UpdateBak);
            FengWu<MGuides, GuidesType>(aKey, aApi, aAcc, "guides", groups, BGuides.ConvertToDBModel, BGuides.Add, BGuides.UpdateBak);
            FengWu<MWindows, WindowsType>(aKey, aApi, aAcc, "windows", groups, BWindows.ConvertToDBModel, BWindows.Add, BWindows.UpdateBak);
            FengWu<MLinks, LinksType>(aKey, aApi, aAcc, "links", groups, BLinks.ConvertToDBModel, BLinks.Add, BLinks.UpdateBak);
            DalFactory.EditorDB.Image.Insert(DalFactory.DBManager.DBConn.GetConn(aKey), aApi.GetItems(aAcc, "image").Select(i =>
            {
                DateTime added;
                DateTime.TryParse((string)i["addTime"], out added);
                return (object)new MImage { ID = (long)i["id"], UUID = GuidFactory.GetGuid(aKey), OnlineURL = (string)i["url"], URL = (string)i["url"],
                    Width = (int?)i["width"] ?? 0, Height = (int?)i["height"] ?? 0, AddTime = added, TagWord = (string)i["tags"] };
            }).ToList());
        }

        /// <summary>A downloaded row: platform id and pause, a new UUID, no local change.</summary>
        private static T New<T>(DBKey aKey, JObject aItem) where T : JW_Base, new()
        {
            var m = new T();
            BTable<T>.SetAddDefault(aKey, m);
            m.ID = (long?)aItem["id"] ?? 0;
            m.Pause = (string)aItem["status"] == "pause" ? EPause.Pause : EPause.Unpause;
            m.OnlineStatus = EOnlineStatus.Effective;
            m.OperateStatus = EOperateStatus.None;
            return m;
        }

        private static T Done<T>(T aRow, Action<T> aBak) { aBak(aRow); return aRow; }

        /// <summary>Rows below a group (keywords, ideas, ...), tied to their group and plan.</summary>
        private static List<T> Children<T>(DBKey aKey, QH360Client aApi, long aAcc, string aKind, Dictionary<long, Tuple<long, long>> aGroups, Action<T, JObject> aFill) where T : JW_Base, new()
        {
            var rows = new List<T>();
            foreach (JObject item in aApi.GetItems(aAcc, aKind))
            {
                T m = New<T>(aKey, item);
                long groupId = (long?)item["groupId"] ?? 0;
                Tuple<long, long> g;
                if (!aGroups.TryGetValue(groupId, out g)) continue;
                Set(m, "GroupID", groupId);
                Set(m, "GroupUUID", g.Item1);
                Set(m, "PlanUUID", g.Item2);
                aFill(m, item);
                rows.Add(m);
            }
            return rows;
        }

        /// <summary>FengWu items: {id, groupId, status, content[FengWu request type]} converted as the add windows do.</summary>
        private static void FengWu<T, TContent>(DBKey aKey, QH360Client aApi, long aAcc, string aKind, Dictionary<long, Tuple<long, long>> aGroups,
            Func<List<TContent>, T> aConvert, Func<DBKey, IEnumerable<T>, int> aAdd, Action<T> aBak) where T : JW_Base, new()
        {
            var rows = Children<T>(aKey, aApi, aAcc, aKind, aGroups, (m, i) => { });
            var items = aApi.GetItems(aAcc, aKind).ToDictionary(i => (long?)i["id"] ?? 0);
            for (int n = 0; n < rows.Count; n++)
            {
                T row = rows[n];
                JToken content = items[row.ID]["content"];
                T converted = aConvert(content == null ? new List<TContent>() : content.ToObject<List<TContent>>());
                foreach (var p in TableDal.Props(typeof(T)).Values)
                    if (p.PropertyType == typeof(string) && p.DeclaringType != typeof(JW_Base) && p.GetValue(converted) != null) p.SetValue(row, p.GetValue(converted));
                aBak(row);
            }
            aAdd(aKey, rows);
        }

        private static void Set(object aRow, string aProperty, long aValue)
        {
            System.Reflection.PropertyInfo p;
            if (TableDal.Props(aRow.GetType()).TryGetValue(aProperty, out p)) p.SetValue(aRow, aValue);
        }

        private static string Json(JToken aToken)
        {
            return aToken == null || aToken.Type == JTokenType.Null ? null : aToken.ToString(Formatting.None);
        }
    }
}
