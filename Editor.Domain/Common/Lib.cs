/*
 * Records user activity codes as trace output and declares StringCache's nested reference type.
 */
using System.Diagnostics;
namespace Editor.Domain.Common
{
    /// <summary>记录用户操作（宿主的行为统计）；此处每条记录写一行 Trace。</summary>
    public static class Lib
    {
        public enum EUserActivityCode
        {
            QueryRank = 1,
        }

        public static void InsertActivityRecordByCode(EUserActivityCode aCode)
        {
            // The enum is formatted by name, giving "UserActivity: QueryRank"; a code with no
            // defined name prints as its number.
            Trace.WriteLine("UserActivity: " + aCode);
        }
    }

    /// <summary>一次批量编辑各步骤之间按引用共享的字符串。</summary>
    public static class StringCache
    {
        public class StringReference
        {
        }
    }
}
