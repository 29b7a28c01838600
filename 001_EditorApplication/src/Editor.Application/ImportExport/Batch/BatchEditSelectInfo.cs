/*
 * Enumerations for the batch window's steps and edit tabs, plus a model that turns the edit page's
 * text lines into a map from keyword UUID to new keyword text. GetChanges parses the lines into
 * pairs and then queries the account's keywords that are not marked deleted; on the Select tab the
 * query is limited to the chosen plans or groups. It applies the first matching pair to each
 * keyword.
 */
using System.Collections.Generic;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;

namespace Editor.Application.ImportExport.Batch
{
    /// <summary>批量窗口的步骤：先编辑页，再检查页。</summary>
    public enum EBatchStep { Edit, Edit_Check }

    /// <summary>编辑页的选项卡：所选计划 / 单元下的行，或包含该文字的行。</summary>
    public enum EBatchEditSelectType { Select, Contain }

    /// <summary>
    /// 编辑页填写的一次关键词批量修改：Document 的每行为 "旧文字,新文字"（或以制表符分隔）。
    /// Select：SelectParent（DataType 为 Plan 时为计划，否则为单元）下关键词等于旧文字的关键词；
    /// Contain：账户中关键词包含旧文字的关键词。Replace：新文字替换整个关键词；
    /// 否则只替换关键词中的旧文字部分。
    /// </summary>
    public class BatchEditSelectInfo
    {
        public EDataType DataType { get; set; }
        public EBatchEditSelectType BatchType { get; set; }
        public List<long> SelectParent { get; set; }
        public bool Replace { get; set; }
        public string[] Document { get; set; }

        /// <summary>本次修改涉及的每个关键词（UUID）的新关键词。</summary>
        public Dictionary<long, string> GetChanges(DBKey aKey)
        {
            // Each line is split only at its first comma, tab or full-width comma, so "a,b,c"
            // gives old "a" and new "b,c"; lines with no separator, or with a blank old part, are
            // dropped.
            var pairs = (Document ?? new string[0]).Select(l => l.Split(new[] { ',', '\t', '，' }, 2)).Where(p => p.Length == 2 && p[0].Trim() != "")
                .Select(p => new[] { p[0].Trim(), p[1].Trim() }).ToList();
            var wheres = new List<SqlWhere> { DalFactory.EditorDB.Keyword.GetWhereNotEqual(ESqlConnectionSign.AND, "OperateStatus", EOperateStatus.Delete) };
            if (BatchType == EBatchEditSelectType.Select)
                wheres.Add(DalFactory.EditorDB.Keyword.GetWhereContain(ESqlConnectionSign.AND, DataType == EDataType.Plan ? "PlanUUID" : "GroupUUID", SelectParent ?? new List<long>()));
            var changes = new Dictionary<long, string>();
            foreach (MKeyword k in BKeyword.GetList(aKey, wheres))
            {
                string word = k.Word ?? "";
                // Only the first matching pair in line order is used; on the Contain tab an
                // earlier pair "shoe" wins over a later "shoes" for the word "red shoes".
                var p = pairs.FirstOrDefault(x => BatchType == EBatchEditSelectType.Select ? word == x[0] : word.Contains(x[0]));
                if (p == null) continue;
                // Example with Replace off: the word "red shoes" and the pair ("red", "blue") give
                // "blue shoes"; with Replace on the result is just "blue".
                string now = Replace ? p[1] : word.Replace(p[0], p[1]);
                // Results equal to the old word are left out, so the map holds only real edits.
                if (now != word) changes[k.UUID] = now;
            }
            return changes;
        }
    }
}
