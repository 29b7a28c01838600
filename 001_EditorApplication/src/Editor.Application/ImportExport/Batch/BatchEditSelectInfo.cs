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
    /// <summary>Steps of the batch window: the edit page, then the check page.</summary>
    public enum EBatchStep { Edit, Edit_Check }

    /// <summary>Tab of the edit page: rows under the selected plans/groups, or rows containing the text.</summary>
    public enum EBatchEditSelectType { Select, Contain }

    /// <summary>
    /// A batch edit of keywords, as the edit page filled it: each line of Document is "old text,new text" (or tab-separated).
    /// Select: keywords under SelectParent (plans when DataType is Plan, else groups) whose word is the old text;
    /// Contain: keywords of the account whose word contains the old text. Replace: the new text becomes the whole word;
    /// else only the old text in the word is replaced.
    /// </summary>
    public class BatchEditSelectInfo
    {
        public EDataType DataType { get; set; }
        public EBatchEditSelectType BatchType { get; set; }
        public List<long> SelectParent { get; set; }
        public bool Replace { get; set; }
        public string[] Document { get; set; }

        /// <summary>The new word of each keyword (UUID) this edit changes.</summary>
        public Dictionary<long, string> GetChanges(DBKey aKey)
        {
            var pairs = (Document ?? new string[0]).Select(l => l.Split(new[] { ',', '\t', '，' }, 2)).Where(p => p.Length == 2 && p[0].Trim() != "")
                .Select(p => new[] { p[0].Trim(), p[1].Trim() }).ToList();
            var wheres = new List<SqlWhere> { DalFactory.EditorDB.Keyword.GetWhereNotEqual(ESqlConnectionSign.AND, "OperateStatus", EOperateStatus.Delete) };
            if (BatchType == EBatchEditSelectType.Select)
                wheres.Add(DalFactory.EditorDB.Keyword.GetWhereContain(ESqlConnectionSign.AND, DataType == EDataType.Plan ? "PlanUUID" : "GroupUUID", SelectParent ?? new List<long>()));
            var changes = new Dictionary<long, string>();
            foreach (MKeyword k in BKeyword.GetList(aKey, wheres))
            {
                string word = k.Word ?? "";
                var p = pairs.FirstOrDefault(x => BatchType == EBatchEditSelectType.Select ? word == x[0] : word.Contains(x[0]));
                if (p == null) continue;
                string now = Replace ? p[1] : word.Replace(p[0], p[1]);
                if (now != word) changes[k.UUID] = now;
            }
            return changes;
        }
    }
}
