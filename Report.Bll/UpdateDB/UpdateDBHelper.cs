/*
 * Makes sure every account has one local database per EDBType value, passing EnsureDatabase the
 * name built from a DBKey of that type and the account id. A null account list does nothing and
 * returns true. The first exception stops the loop, is logged, and the method returns false.
 */
using System;
using System.Collections.Generic;
using Jwsem.MainSDK.Models;
using Report.Bll.BLLManager;
using Report.Model.CommEnum;
using Report.Model.Common;
using Report.Model.Log;

namespace Report.Bll.UpdateDB
{
    /// <summary>按 Schema/*.sql 创建或升级各账户的本地报表数据库。</summary>
    public static class UpdateDBHelper
    {
        /// <summary>
        /// 对每个账户，其各键的每个数据库（每个 EDBType 一个）：不存在时创建，再执行每条 schema
        /// 语句（CREATE ... IF NOT EXISTS，故重复执行不会改变任何内容）。有一个失败时返回 false。
        /// </summary>
        public static bool ToUpdateDB(List<ResGetAccList> aAccounts)
        {
            try
            {
                foreach (var account in aAccounts ?? new List<ResGetAccList>())
                    foreach (EDBType type in Enum.GetValues(typeof(EDBType)))
                        BLLFactory.DBManager.DbCon.EnsureDatabase(DbCon.DatabaseName(new DBKey { DBType = type, Key = account.AccID.ToString() }));
                return true;
            }
            catch (Exception ex)
            {
                MyLog.Log.Print.Error("ToUpdateDB", ex);
                return false;
            }
        }
    }
}
