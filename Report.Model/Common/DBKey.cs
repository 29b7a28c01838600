/*
 * Identifies one local database by its type and key. ToString gives the text under which commands
 * and tasks are registered.
 */
using Report.Model.CommEnum;

namespace Report.Model.Common
{
    /// <summary>
    /// 数据库键：库的类型 + 键（账户ID）。一个键对应一个本地库，命令和后台任务按 ToString() 的文字登记。
    /// </summary>
    public class DBKey
    {
        public EDBType DBType { get; set; }

        public string Key { get; set; }

        public EDBType GetDBType()
        {
            return DBType;
        }

        /// <summary>"类型_键"，例如 "Account_123"；没有键时为空串。</summary>
        public override string ToString()
        {
            // A null or empty key gives an empty string, whatever the type.
            return string.IsNullOrEmpty(Key) ? string.Empty : DBType + "_" + Key;
        }
    }
}
