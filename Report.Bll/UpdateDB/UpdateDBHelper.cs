using System;
using System.Collections.Generic;
using Jwsem.MainSDK.Models;
using Report.Bll.BLLManager;
using Report.Model.CommEnum;
using Report.Model.Common;

namespace Report.Bll.UpdateDB
{
    /// <summary>Creates or upgrades the accounts' local report databases from Schema/*.sql.</summary>
    public static class UpdateDBHelper
    {
        /// <summary>
        /// For each account, every database of its keys (one per EDBType): created when missing, then every schema
        /// statement run (CREATE ... IF NOT EXISTS, so running it again changes nothing). False when one fails.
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
                Report.Model.Log.MyLog.Log.Print.Error("ToUpdateDB", ex);
                return false;
            }
        }
    }
}
