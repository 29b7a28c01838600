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
        /// changes and backed up (UpdateBak). A database with its account row is left as it is; without one, leftovers of a
        /// broken download are cleared first. False (logged) on failure.
        /// </summary>
        public static bool InitAccountData(DBKey aKey, long aAccountID, string aAccountName)
        {
            try
            {
                if (GetByAccountID(aKey, aAccountID) != null) return true;
                // no account row: nothing or a broken earlier download is there; start from empty tables
                var conn = DalFactory.DBManager.DBConn.GetConn(aKey);
                foreach (TableDal t in DalFactory.EditorDB.All) t.Delete(conn, null);
                var api = QH360Client.Default;
                JObject acc = api.GetAccount(aAccountID);
                var account = new MAccount { ID = aAccountID, Name = aAccountName };
                if (acc != null) Fill(account, acc);
                if (acc != null) BSync.Download(aKey, api, aAccountID);
                Dal.Insert(conn, new object[] { account });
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
    }
}
