using Editor.Domain.CommEnum;

namespace Editor.Domain.Common
{
    /// <summary>Names one editor database: its kind and its key (an account id).</summary>
    public class DBKey
    {
        /// <summary>Sub-folder of the host's current user under the program's "User" folder; empty for none. Set by the start.</summary>
        public static string UserIndex { get; set; } = string.Empty;

        public EDBType DBType { get; set; }
        public string Key { get; set; }

        public EDBType GetDBType()
        {
            return DBType;
        }

        public override string ToString()
        {
            return DBType + "_" + Key;
        }

        public override bool Equals(object obj)
        {
            var other = obj as DBKey;
            return other != null && other.DBType == DBType && other.Key == Key;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
