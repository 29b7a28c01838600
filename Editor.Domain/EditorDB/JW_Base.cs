using System.Collections.Generic;
using System.Linq;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Error;

namespace Editor.Domain.EditorDB
{
    /// <summary>What local changes a row carries for the next upload.</summary>
    public enum EOperateStatus
    {
        None = 0,
        Add = 1,
        Update = 2,
        Delete = 3,
    }

    /// <summary>Columns every editor row has: ids, pause, platform status, local change and its errors, duplicate and conflict marks, backup.</summary>
    public class JW_Base
    {
        /// <summary>Platform id (0 until uploaded).</summary>
        public long ID { get; set; }
        /// <summary>Local id, unique in the account database.</summary>
        public long UUID { get; set; }
        public EPause Pause { get; set; }
        public EOnlineStatus OnlineStatus { get; set; }
        public EOperateStatus OperateStatus { get; set; }
        /// <summary>JSON list of LocalStatusModel: the row's local validation errors and the platform's refusals.</summary>
        public string LocalStatus { get; set; }
        public ERepeatStatus RepeatStatus { get; set; }
        public EConflictsStatus ConflictsStatus { get; set; }
        /// <summary>JSON of the row as last downloaded or uploaded (Editor.BLL UpdateBak), for restore.</summary>
        public string Bak { get; set; }

        /// <summary>列表的“错误”列：冲突、重复和本地错误的提示（与编辑面板列出的相同），以“；”分隔，无错误为空。</summary>
        public string ErrorStatus
        {
            get
            {
                var errors = new List<string>();
                if (ConflictsStatus != 0) errors.Add(ErrorManager.GetValidationResult(ConflictsStatus).Message);
                if (RepeatStatus != 0) errors.Add(ErrorManager.GetValidationResult(RepeatStatus).Message);
                var status = Pro.Common.MyJson.Deserialize<List<LocalStatusModel>>(LocalStatus);
                if (status != null) errors.AddRange(status.Select(x => ErrorManager.GetValidationResult(x.ErrorCode).Message));
                return string.Join("；", errors);
            }
        }
    }
}
