using System.Collections.Generic;
using Editor.Domain.CommEnum;

namespace Editor.Domain.Error
{
    /// <summary>A check's outcome: error or not, and the message shown.</summary>
    public class ValidResult
    {
        public bool IsError { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// Turns the codes of a row's status (LocalStatusModel.ErrorCode, ConflictsStatus, RepeatStatus) into the message the edit panels list.
    /// Code 0 is no error; codes not in the table are the platform's own and show with their number.
    /// </summary>
    public static class ErrorManager
    {
        /// <summary>Local check codes that Editor.BLL's validators write into LocalStatus.</summary>
        public const long Code_Empty = 101, Code_TooLong = 102, Code_BadUrl = 103, Code_BadNumber = 104;

        private static readonly Dictionary<long, string> Messages = new Dictionary<long, string>
        {
            { (long)EConflictsStatus.Conflict, "本地修改与网络数据冲突" },
            { (long)ERepeatStatus.Repeat, "存在重复数据" },
            { Code_Empty, "内容不能为空" },
            { Code_TooLong, "内容超出长度限制" },
            { Code_BadUrl, "网址格式不正确" },
            { Code_BadNumber, "数值超出允许范围" },
        };

        public static ValidResult GetValidationResult(long aCode)
        {
            if (aCode == 0) return new ValidResult { IsError = false, Message = string.Empty };
            string msg;
            if (!Messages.TryGetValue(aCode, out msg)) msg = "未知错误（错误代码：" + aCode + "）";
            return new ValidResult { IsError = true, Message = msg };
        }

        public static ValidResult GetValidationResult(EConflictsStatus aStatus)
        {
            return GetValidationResult((long)aStatus);
        }

        public static ValidResult GetValidationResult(ERepeatStatus aStatus)
        {
            return GetValidationResult((long)aStatus);
        }
    }
}
