/*
 * Declares the base class that every editor table row derives from, plus the EOperateStatus codes
 * for pending local changes. Its one computed member, ErrorStatus, turns the row's conflict,
 * repeat and local status codes into messages through ErrorManager.
 */
using System.Collections.Generic;
using System.Linq;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;
using Editor.Domain.Error;
using Pro.Common;

namespace Editor.Domain.EditorDB
{
    /// <summary>行带有的本地修改，供下次上传。</summary>
    public enum EOperateStatus
    {
        None = 0,
        Add = 1,
        Update = 2,
        Delete = 3,
    }

    /// <summary>每个编辑器行都有的列：id、暂停、平台状态、本地修改及其错误、重复与冲突标记、备份。</summary>
    public class JW_Base
    {
        /// <summary>平台 id（上传前为 0）。</summary>
        public long ID { get; set; }
        /// <summary>本地 id，在账户数据库内唯一。</summary>
        public long UUID { get; set; }
        public EPause Pause { get; set; }
        public EOnlineStatus OnlineStatus { get; set; }
        public EOperateStatus OperateStatus { get; set; }
        /// <summary>LocalStatusModel 的 JSON 列表：该行的本地校验错误及平台的拒绝。</summary>
        public string LocalStatus { get; set; }
        public ERepeatStatus RepeatStatus { get; set; }
        public EConflictsStatus ConflictsStatus { get; set; }
        /// <summary>该行最近一次下载或上传时的 JSON（Editor.BLL UpdateBak），用于还原。</summary>
        public string Bak { get; set; }

        /// <summary>列表的“错误”列：冲突、重复和本地错误的提示（与编辑面板列出的相同），以“；”分隔，无错误为空。</summary>
        public string ErrorStatus
        {
            get
            {
                var errors = new List<string>();
                // A nonzero value means the mark is set; conflicts are listed first, then the
                // repeat mark, then local errors in JSON order.
                if (ConflictsStatus != 0) errors.Add(ErrorManager.GetValidationResult(ConflictsStatus).Message);
                if (RepeatStatus != 0) errors.Add(ErrorManager.GetValidationResult(RepeatStatus).Message);
                // The JSON is parsed on every read of the property; when parsing yields null, no
                // local errors are added.
                var status = MyJson.Deserialize<List<LocalStatusModel>>(LocalStatus);
                if (status != null) errors.AddRange(status.Select(x => ErrorManager.GetValidationResult(x.ErrorCode).Message));
                // Example: one conflict and two local errors give three messages joined as
                // "A；B；C"; with nothing set, Join returns an empty string.
                return string.Join("；", errors);
            }
        }
    }
}
