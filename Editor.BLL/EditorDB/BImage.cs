using System.Collections.Generic;
using System.Linq;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using MySqlConnector;

namespace Editor.BLL.EditorDB
{
    /// <summary>The account's image library (JW_Image) and the images bound to groups (JW_Group.ImageIDs, a JSON list of image ids).</summary>
    public class BImage
    {
        private static TableDal Dal { get { return DalFactory.EditorDB.Image; } }

        /// <summary>The image with this platform id; all images for 0.</summary>
        public static List<MImage> GetListById(DBKey aKey, long aID)
        {
            var wheres = aID == 0 ? null : new List<SqlWhere> { Dal.GetWhereContain(ESqlConnectionSign.AND, "ID", new[] { aID }) };
            return Dal.Select<MImage>(DalFactory.DBManager.DBConn.GetConn(aKey), wheres, null, "`AddTime` DESC");
        }

        /// <summary>Images with these platform ids.</summary>
        public static List<MImage> GetListByIdList(DBKey aKey, List<long> aIDs, params SqlColumn[] aColumns)
        {
            if (aIDs == null || aIDs.Count == 0) return new List<MImage>();
            var wheres = new List<SqlWhere> { Dal.GetWhereContain(ESqlConnectionSign.AND, "ID", aIDs) };
            return Dal.Select<MImage>(DalFactory.DBManager.DBConn.GetConn(aKey), wheres, WithID(aColumns));
        }

        /// <summary>Images whose tags contain any of the words (all images when no word is given).</summary>
        public static List<MImage> GetListByTags(DBKey aKey, List<string> aTags)
        {
            var words = (aTags ?? new List<string>()).Select(t => t.Trim()).Where(t => t.Length > 0).ToList();
            if (words.Count == 0) return GetListById(aKey, 0);
            var group = new SqlWhere { Search = ESqlSearchSign.AND, Connection = ESqlConnectionSign.AND, Wheres = words.Select(w => Dal.GetWhereContain(ESqlConnectionSign.OR, "TagWord", w)).ToList() };
            return Dal.Select<MImage>(DalFactory.DBManager.DBConn.GetConn(aKey), new List<SqlWhere> { group }, null, "`AddTime` DESC");
        }

        /// <summary>Images bound to any of these groups (by group UUID).</summary>
        public static List<MImage> GetListByGroupUUid(DBKey aKey, List<long> aGroupUuids, params SqlColumn[] aColumns)
        {
            var ids = BGroup.GetList(aKey, aGroupUuids ?? new List<long>())
                .SelectMany(g => Pro.Common.MyJson.Deserialize<List<long>>(g.ImageIDs) ?? new List<long>()).Distinct().ToList();
            return GetListByIdList(aKey, ids, aColumns);
        }

        /// <summary>Deletes the local images that match (all for none).</summary>
        public static int Delete(MySqlConnection aConn, List<SqlWhere> aWheres)
        {
            return Dal.Delete(aConn, aWheres);
        }

        private static SqlColumn[] WithID(SqlColumn[] aColumns)
        {
            if (aColumns == null || !aColumns.Any(c => c != null && !string.IsNullOrEmpty(c.ColumnName))) return null;
            return aColumns.Concat(new[] { new SqlColumn { TableName = JW_Image.TableName, ColumnName = "ID" } }).ToArray();
        }
    }
}
