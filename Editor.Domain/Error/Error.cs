/*
 * Turns a row's status code into a ValidResult for display. A code of zero gives no error and an
 * empty message. A code found in the Messages table gives that table's text. Any other nonzero
 * code gives a generic message that includes the number. The enum overloads only cast to long and
 * reuse the same lookup.
 */
using System.Collections.Generic;
using Editor.Domain.CommEnum;

namespace Editor.Domain.Error
{
    /// <summary>检查结果：是否出错及显示的消息。</summary>
    public class ValidResult
    {
        public bool IsError { get; set; }
        public string Message { get; set; }
    }

    /// <summary>
    /// 将行状态的代码（LocalStatusModel.ErrorCode、ConflictsStatus、RepeatStatus）转换为编辑面板列出的消息。
    /// 代码 0 表示无错误；表中没有的代码为平台自身的代码，连同其编号显示。
    /// </summary>
    public static class ErrorManager
    {
        /// <summary>Editor.BLL 的校验器写入 LocalStatus 的本地检查代码。</summary>
        public const long Code_Empty = 101, Code_TooLong = 102, Code_BadUrl = 103, Code_BadNumber = 104;

        /// <summary>
        /// Keys mix enum values cast to long with the local codes 101 to 104. Two equal keys would
        /// make this static initializer throw the first time the class is used.
        /// </summary>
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
            // This check runs before the table lookup, so an enum value equal to 0 is reported as
            // no error.
            if (aCode == 0) return new ValidResult { IsError = false, Message = string.Empty };
            string msg;
            // Example: code 999 is not in the table, so the message is the unknown-error text with
            // 999 appended.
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
