/*
 * Identifies a database by its type and key, with equality and hashing on both parts so the key
 * can be used in dictionaries.
 */
using Editor.Domain.CommEnum;

namespace Editor.Domain.Common
{
    /// <summary>标识一个编辑器数据库：类型及键（账户 id）。</summary>
    public class DBKey
    {
        /// <summary>宿主当前用户在程序 "User" 文件夹下的子文件夹；无则为空。启动时设置。</summary>
        public static string UserIndex { get; set; } = string.Empty;

        public EDBType DBType { get; set; }
        public string Key { get; set; }

        /// <summary>
        /// Returns the same value as the DBType property.
        /// </summary>
        public EDBType GetDBType()
        {
            return DBType;
        }

        public override string ToString()
        {
            // For example, a UserDB key "123" gives "UserDB_123".
            return DBType + "_" + Key;
        }

        public override bool Equals(object obj)
        {
            var other = obj as DBKey;
            // Keys are compared with ordinal, case-sensitive string equality; a DBKey is never
            // equal to an object of another type.
            return other != null && other.DBType == DBType && other.Key == Key;
        }

        public override int GetHashCode()
        {
            // The hash comes from the same "Type_Key" text, so keys that are equal under Equals
            // always hash alike.
            return ToString().GetHashCode();
        }
    }
}
