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
using Pro.Common.LogCenter;
using Pro.QH360API;
using Pro.QH360API.Common;

namespace Editor.BLL.EditorDB
{
    /// <summary>账户行（JW_Account）以及从平台（stubs/Pro.QH360API）下载该账户。</summary>
    public class BAccount
    {
        private static TableDal Dal
        {
            get { return DalFactory.EditorDB.Account; }
        }

        private static DBKey KeyOf(long aAccountID)
        {
            // The account's user database is keyed by the account ID as decimal text; ResetQuota
            // parses it back.
            return new DBKey { DBType = EDBType.UserDB, Key = aAccountID.ToString() };
        }

        /// <summary>账户自己的行；首次下载之前为 null。</summary>
        public static MAccount GetByAccountID(DBKey aKey, long aAccountID)
        {
            var where = new List<SqlWhere> { Dal.GetWhereEqual(ESqlConnectionSign.AND, "ID", aAccountID) };
            return Dal.Select<MAccount>(DalFactory.DBManager.DBConn.GetConn(aKey), where).FirstOrDefault();
        }

        /// <summary>
        /// 填充一个还没有账户行的账户数据库：账户（余额、预算……）及其计划、
        /// 单元、关键词、创意、子链、凤舞物料和图片，与平台上的一致，全部没有本地
        /// 修改并已备份（UpdateBak）。已有账户行的数据库保持不变；没有账户行时先清掉上次
        /// 下载中断留下的数据。失败时返回 false（记日志）。
        /// </summary>
        public static bool InitAccountData(DBKey aKey, long aAccountID, string aAccountName)
        {
            try
            {
                // The account row is inserted only after a full download, so its presence means
                // the data is complete.
                if (GetByAccountID(aKey, aAccountID) != null) return true;
                // 没有账户行：库里什么也没有，或是上次下载中断留下的数据；从空表开始
                var conn = DalFactory.DBManager.DBConn.GetConn(aKey);
                foreach (TableDal t in DalFactory.EditorDB.All) t.Delete(conn, null);
                var api = QH360Client.Default;
                JObject acc = api.GetAccount(aAccountID);
                var account = new MAccount { ID = aAccountID, Name = aAccountName };
                // The throw is caught below and logged, and false is returned. The tables stay
                // empty with no account row, so the next call starts over.
                if (acc == null) throw new InvalidOperationException("平台没有返回账户 " + aAccountID);
                Fill(account, acc);
                BSync.Download(aKey, api, aAccountID);
                // Inserted last, so if Download throws, no row exists and the next call clears the
                // partial data.
                Dal.Insert(conn, new object[] { account });
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Print.Error("BAccount.InitAccountData " + aAccountID, ex);
                return false;
            }
        }

        /// <summary>用平台上的余额、预算、公司和排除 IP 刷新账户行（名称不变）。</summary>
        public static MAccount GetAccountInfo(long aAccountID, bool aForce)
        {
            DBKey key = KeyOf(aAccountID);
            JObject acc = QH360Client.Default.GetAccount(aAccountID);
            MAccount row = GetByAccountID(key, aAccountID);
            // If the platform returns nothing, the local row is returned unchanged, which may be
            // null.
            if (acc == null) return row;
            bool isNew = row == null;
            row = row ?? new MAccount { ID = aAccountID, Name = (string)acc["name"] };
            Fill(row, acc);
            var conn = DalFactory.DBManager.DBConn.GetConn(key);
            // Only company, balance, budget and excluded IPs are updated, so a local name is kept.
            if (isNew) Dal.Insert(conn, new object[] { row });
            else Dal.Execute(conn, cmd => "UPDATE `" + Dal.TableName + "` SET `ComName`=" + SqlBuilder.Param(cmd, row.ComName) + ",`Balance`=" + SqlBuilder.Param(cmd, row.Balance)
                + ",`Budget`=" + SqlBuilder.Param(cmd, row.Budget) + ",`ExcludeIps`=" + SqlBuilder.Param(cmd, row.ExcludeIps) + " WHERE `ID`=" + SqlBuilder.Param(cmd, aAccountID));
            return row;
        }

        /// <summary>在平台上重置账户的限额；Data 为 ResetQuota，带剩余限额。</summary>
        public static APIResult ResetQuota(DBKey aKey)
        {
            // Throws if the key is not a plain account number.
            return QH360Client.Default.ResetQuota(long.Parse(aKey.Key));
        }

        private static void Fill(MAccount aRow, JObject aAcc)
        {
            aRow.ComName = (string)aAcc["company"];
            // A missing balance or budget is stored as 0.
            aRow.Balance = (double?)aAcc["balance"] ?? 0;
            aRow.Budget = (double?)aAcc["budget"] ?? 0;
            JToken ips = aAcc["excludeIps"];
            aRow.ExcludeIps = ips == null ? null : ips.Type == JTokenType.String ? (string)ips : ips.ToString(Formatting.None);
        }
    }
}
