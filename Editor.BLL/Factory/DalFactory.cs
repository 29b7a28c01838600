/*
 * Holds the process-wide entry points to editor data: one DBManager for connections and one
 * EditorDBTables, which creates a TableDal per editor table when DalFactory is first used. Each
 * table is registered under its table name together with the column that serves as a row's name.
 * For maps an entity type to its TableDal by reading that type's public static TableName field, so
 * callers that only hold a Type can still reach the right table.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Editor.Domain.EditorDB;

namespace Editor.BLL.Factory
{
    /// <summary>编辑器数据访问的入口：连接（DBManager.DBConn）和每表一个 TableDal（EditorDB）。</summary>
    public static class DalFactory
    {
        /// <summary>
        /// Created once and never replaced, so every caller shares these two instances and their
        /// caches.
        /// </summary>
        private static readonly DBManager _DBManager = new DBManager();
        private static readonly EditorDBTables _EditorDB = new EditorDBTables();

        public static DBManager DBManager
        {
            get { return _DBManager; }
        }

        public static EditorDBTables EditorDB
        {
            get { return _EditorDB; }
        }
    }

    /// <summary>编辑器数据库的各表，各带一个作为行名称的列。</summary>
    public class EditorDBTables
    {
        private readonly Dictionary<string, TableDal> _ByName = new Dictionary<string, TableDal>(StringComparer.OrdinalIgnoreCase);

        public EditorDBTables()
        {
            // The second argument is the name column that TableDal.GetName returns; for example,
            // Keyword rows are named by "Word" and Phone rows by "Num".
            Account = Add(JW_Account.TableName, "Name");
            Plan = Add(JW_Plan.TableName, "Name");
            Group = Add(JW_Group.TableName, "Name");
            Keyword = Add(JW_Keyword.TableName, "Word");
            Idea = Add(JW_Idea.TableName, "Title");
            Sublink = Add(JW_Sublink.TableName, "Desc");
            Phone = Add(JW_Phone.TableName, "Num");
            Windows = Add(JW_Windows.TableName, "Title1");
            Guides = Add(JW_Guides.TableName, "Title1");
            Links = Add(JW_Links.TableName, "Name");
            Lists = Add(JW_Lists.TableName, "Title1");
            ShortGuides = Add(JW_ShortGuides.TableName, "Title1");
            PCShortSublinks = Add(JW_PCShortSublinks.TableName, "Links");
            MobileShortSublinks = Add(JW_MobileShortSublinks.TableName, "Links");
            Image = Add(JW_Image.TableName, "TagWord");
            Tabs = Add(JW_Tabs.TableName, "Name");
        }

        public TableDal Account { get; private set; }
        public TableDal Plan { get; private set; }
        public TableDal Group { get; private set; }
        public TableDal Keyword { get; private set; }
        public TableDal Idea { get; private set; }
        public TableDal Sublink { get; private set; }
        public TableDal Phone { get; private set; }
        public TableDal Windows { get; private set; }
        public TableDal Guides { get; private set; }
        public TableDal Links { get; private set; }
        public TableDal Lists { get; private set; }
        public TableDal ShortGuides { get; private set; }
        public TableDal PCShortSublinks { get; private set; }
        public TableDal MobileShortSublinks { get; private set; }
        public TableDal Image { get; private set; }
        public TableDal Tabs { get; private set; }

        /// <summary>所有表。</summary>
        public IEnumerable<TableDal> All
        {
            // Enumerates every table registered by the constructor, in no defined order.
            get { return _ByName.Values; }
        }

        /// <summary>实体类型对应的表（按其 TableName 常量）。</summary>
        public TableDal For(Type aEntity)
        {
            // FlattenHierarchy lets the TableName constant be inherited from a base entity class.
            // A type with no such field makes f null, and the next line then throws. A name that
            // was not registered in the constructor throws KeyNotFoundException.
            var f = aEntity.GetField("TableName", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return _ByName[(string)f.GetValue(null)];
        }

        private TableDal Add(string aTable, string aNameColumn)
        {
            var t = new TableDal(aTable, aNameColumn);
            // The lookup ignores case, so names that differ only in case reach the same entry, and
            // registering a name twice replaces the earlier lookup entry.
            _ByName[aTable] = t;
            return t;
        }
    }
}
