/*
 * Builds lists of SqlWhere filter conditions for the partial FilterManager class, chosen by an
 * EDataType. Each private static method starts from a new list and returns it empty for data types
 * it does not handle, so callers always receive a list and never null. GetWhereList nests its
 * per-table conditions inside one outer SqlWhere. GetWhereList404, GetWhereList404copy and
 * GetWhereList505 add their conditions straight to the returned list. Column names are read from
 * DalFactory.EditorDB table accessors, so the conditions follow those table definitions.
 */
using System.Collections.Generic;
using Editor.BLL.Factory;
using Editor.Domain;
using Editor.Domain.CommEnum;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;

namespace Editor.Application.Manager
{
    public partial class FilterManager
    {
        /// <summary>
        /// Returns at most one top-level SqlWhere, a group whose Wheres holds two not-equal
        /// conditions on the table that matches dataType. For example, Windows yields one group
        /// containing Name != "" and Level != 0.
        /// </summary>
        private static List<SqlWhere> GetWhereList(EDataType dataType)
        {
            var SqlWhereList = new List<SqlWhere>();
            // The outer group is built before the switch and only gets conditions inside a case.
            // Its Search and Connection values apply to the group itself, not to the nested
            // conditions.
            var SqlWhere = new SqlWhere();
            // Wheres must be created here, because every case below calls Add on it.
            SqlWhere.Wheres = new List<SqlWhere>();
            SqlWhere.Search = ESqlSearchSign.LessThan;
            SqlWhere.Connection = ESqlConnectionSign.OR;
            // The switch has no default branch. Any EDataType not listed falls through to the Add
            // below with an empty Wheres.
            switch (dataType)
            {
                // Account is the only case that returns early. Its result is an empty list, not a
                // list holding an empty group.
                case EDataType.Account:
                    return SqlWhereList;
                case EDataType.Windows:
                    // Each table case follows the same pattern. It adds an AND-joined condition
                    // that Name is not the empty string, then one that Level is not 0, both taken
                    // from that table's own accessor. To add a new table, copy this pair with the
                    // new accessor.
                    var windowsWhereNotEqual = DalFactory.EditorDB.Windows.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Windows.GetName.Name, "");
                    SqlWhere.Wheres.Add(windowsWhereNotEqual);
                    var windowsWhereNotEqual2 = DalFactory.EditorDB.Windows.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Windows.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(windowsWhereNotEqual2);
                    break;
                case EDataType.Guides:
                    var guidesWhereNotEqual = DalFactory.EditorDB.Guides.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Guides.GetName.Name, "");
                    SqlWhere.Wheres.Add(guidesWhereNotEqual);
                    var guidesWhereNotEqual2 = DalFactory.EditorDB.Guides.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Guides.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(guidesWhereNotEqual2);
                    break;
                case EDataType.Lists:
                    var listsWhereNotEqual = DalFactory.EditorDB.Lists.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Lists.GetName.Name, "");
                    SqlWhere.Wheres.Add(listsWhereNotEqual);
                    var listsWhereNotEqual2 = DalFactory.EditorDB.Lists.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Lists.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(listsWhereNotEqual2);
                    break;
                case EDataType.Links:
                    var linksWhereNotEqual = DalFactory.EditorDB.Links.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Links.GetName.Name, "");
                    SqlWhere.Wheres.Add(linksWhereNotEqual);
                    var linksWhereNotEqual2 = DalFactory.EditorDB.Links.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Links.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(linksWhereNotEqual2);
                    break;
                case EDataType.Plan:
                    var planWhereNotEqual = DalFactory.EditorDB.Plan.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Plan.GetName.Name, "");
                    SqlWhere.Wheres.Add(planWhereNotEqual);
                    var planWhereNotEqual2 = DalFactory.EditorDB.Plan.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Plan.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(planWhereNotEqual2);
                    break;
                case EDataType.Group:
                    var groupWhereNotEqual = DalFactory.EditorDB.Group.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Group.GetName.Name, "");
                    SqlWhere.Wheres.Add(groupWhereNotEqual);
                    var groupWhereNotEqual2 = DalFactory.EditorDB.Group.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Group.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(groupWhereNotEqual2);
                    break;
                case EDataType.Idea:
                    var ideaWhereNotEqual = DalFactory.EditorDB.Idea.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Idea.GetName.Name, "");
                    SqlWhere.Wheres.Add(ideaWhereNotEqual);
                    var ideaWhereNotEqual2 = DalFactory.EditorDB.Idea.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Idea.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(ideaWhereNotEqual2);
                    break;
                case EDataType.Keyword:
                    var keywordWhereNotEqual = DalFactory.EditorDB.Keyword.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Keyword.GetName.Name, "");
                    SqlWhere.Wheres.Add(keywordWhereNotEqual);
                    var keywordWhereNotEqual2 = DalFactory.EditorDB.Keyword.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Keyword.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(keywordWhereNotEqual2);
                    break;
                case EDataType.Sublink:
                    var sublinkWhereNotEqual = DalFactory.EditorDB.Sublink.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Sublink.GetName.Name, "");
                    SqlWhere.Wheres.Add(sublinkWhereNotEqual);
                    var sublinkWhereNotEqual2 = DalFactory.EditorDB.Sublink.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Sublink.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(sublinkWhereNotEqual2);
                    break;
                case EDataType.Phone:
                    var phoneWhereNotEqual = DalFactory.EditorDB.Phone.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Phone.GetName.Name, "");
                    SqlWhere.Wheres.Add(phoneWhereNotEqual);
                    var phoneWhereNotEqual2 = DalFactory.EditorDB.Phone.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.Phone.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(phoneWhereNotEqual2);
                    break;
                case EDataType.PCShortSublinks:
                    var pcShortSublinksWhereNotEqual = DalFactory.EditorDB.PCShortSublinks.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.PCShortSublinks.GetName.Name, "");
                    SqlWhere.Wheres.Add(pcShortSublinksWhereNotEqual);
                    var pcShortSublinksWhereNotEqual2 = DalFactory.EditorDB.PCShortSublinks.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.PCShortSublinks.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(pcShortSublinksWhereNotEqual2);
                    break;
                case EDataType.MobileShortSublinks:
                    var mobileShortSublinksWhereNotEqual = DalFactory.EditorDB.MobileShortSublinks.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.MobileShortSublinks.GetName.Name, "");
                    SqlWhere.Wheres.Add(mobileShortSublinksWhereNotEqual);
                    var mobileShortSublinksWhereNotEqual2 = DalFactory.EditorDB.MobileShortSublinks.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.MobileShortSublinks.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(mobileShortSublinksWhereNotEqual2);
                    break;
                case EDataType.ShortGuides:
                    var shortGuidesWhereNotEqual = DalFactory.EditorDB.ShortGuides.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.ShortGuides.GetName.Name, "");
                    SqlWhere.Wheres.Add(shortGuidesWhereNotEqual);
                    var shortGuidesWhereNotEqual2 = DalFactory.EditorDB.ShortGuides.GetWhereNotEqual(ESqlConnectionSign.AND, DalFactory.EditorDB.ShortGuides.GetLevel.Name, 0);
                    SqlWhere.Wheres.Add(shortGuidesWhereNotEqual2);
                    break;
            }
            // The group is added exactly once, after the switch. A handled table gives a
            // one-element list with two nested conditions. An unhandled type gives a one-element
            // list whose group has no conditions.
            SqlWhereList.Add(SqlWhere);
            return SqlWhereList;
        }
        /// <summary>
        /// Only Group gets a condition. Every other data type gets an empty list. The result has at
        /// most one entry, added at the top level rather than nested.
        /// </summary>
        private static List<SqlWhere> GetWhereList404(EDataType dataType)
        {
            var SqlWhereList = new List<SqlWhere>();
            if (dataType != EDataType.Group)
            {
                return SqlWhereList;
            }
            // The text is built with string.Format, and every placeholder in the template is {0},
            // so the JW_Idea table name is filled in at each spot.
            var condition1 = string.Format(
                @"NOT EXISTS (SELECT * FROM {0} WHERE text1 = {0}.DefaultReplaceText AND ReplaceRegularExpression = {0}.DefaultReplaceExpression)",
                Domain.EditorDB.JW_Idea.TableName,
                Domain.EditorDB.JW_Idea.TableName
                );
            // The formatted text is passed as the value of a not-contain condition on Group's Name
            // column, joined with OR.
            var SqlWhere1 = DalFactory.EditorDB.Group.GetWhereNotContain(ESqlConnectionSign.OR, DalFactory.EditorDB.Group.GetName.Name, condition1);
            SqlWhereList.Add(SqlWhere1);
            return SqlWhereList;
        }
        /// <summary>
        /// Identical to GetWhereList404 except that the formatted text uses the JW_Keyword table
        /// name instead of JW_Idea. A change to one method's template or connection may need the
        /// same change in the other.
        /// </summary>
        private static List<SqlWhere> GetWhereList404copy(EDataType dataType)
        {
            var SqlWhereList = new List<SqlWhere>();
            if (dataType != EDataType.Group)
            {
                return SqlWhereList;
            }
            // As in GetWhereList404, the template uses only {0}, so the keyword table name fills
            // each placeholder.
            var condition1 = string.Format(
                @"NOT EXISTS (SELECT * FROM {0} WHERE text1 = {0}.DefaultReplaceText AND ReplaceRegularExpression = {0}.DefaultReplaceExpression)",
                Domain.EditorDB.JW_Keyword.TableName,
                Domain.EditorDB.JW_Keyword.TableName
                );
            var SqlWhere1 = DalFactory.EditorDB.Group.GetWhereNotContain(ESqlConnectionSign.OR, DalFactory.EditorDB.Group.GetName.Name, condition1);
            SqlWhereList.Add(SqlWhere1);
            return SqlWhereList;
        }
        /// <summary>
        /// For Idea, returns three separate top-level conditions instead of one nested group, so
        /// each entry carries its own AND connection. Other data types get an empty list.
        /// </summary>
        private static List<SqlWhere> GetWhereList505(EDataType dataType)
        {
            var SqlWhereList = new List<SqlWhere>();
            // Only Idea is handled. No other branch exists, so every other data type falls
            // straight through to the return with an empty list.
            if (dataType == EDataType.Idea)
            {
                // Each call builds a not-like condition on Idea's MatchType column. The three
                // values are "Phrase", "Broad" and "Exact", added in that order and each joined
                // with AND.
                var SqlWhere1 = DalFactory.EditorDB.Idea.GetWhereNotLike(ESqlConnectionSign.AND, DalFactory.EditorDB.Idea.GetMatchType.Name, "Phrase");
                SqlWhereList.Add(SqlWhere1);
                var SqlWhere2 = DalFactory.EditorDB.Idea.GetWhereNotLike(ESqlConnectionSign.AND, DalFactory.EditorDB.Idea.GetMatchType.Name, "Broad");
                SqlWhereList.Add(SqlWhere2);
                var SqlWhere3 = DalFactory.EditorDB.Idea.GetWhereNotLike(ESqlConnectionSign.AND, DalFactory.EditorDB.Idea.GetMatchType.Name, "Exact");
                SqlWhereList.Add(SqlWhere3);
            }
            // The list length is always 0 or 3, depending only on whether dataType is Idea.
            return SqlWhereList;
        }
    }
}
