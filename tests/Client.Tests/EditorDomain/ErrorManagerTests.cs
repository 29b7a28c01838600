using System.Collections.Generic;
using System.Linq;
using Editor.Domain.Common;
using Editor.Domain.CommEnum;
using Editor.Domain.Error;
using Xunit;

namespace Client.Tests.EditorDomain
{
    public class ErrorManagerTests
    {
        [Fact]
        public void Status_json_of_a_row_turns_into_the_messages_the_panel_lists()
        {
            string localStatus = "[{\"ErrorCode\":101},{\"ErrorCode\":103},{\"ErrorCode\":70012}]";
            var codes = JsonHelper.Deserialize<List<LocalStatusModel>>(localStatus);
            var results = codes.Select(c => ErrorManager.GetValidationResult(c.ErrorCode)).ToList();

            Assert.All(results, r => Assert.True(r.IsError));
            Assert.Equal("内容不能为空", results[0].Message);
            Assert.Equal("网址格式不正确", results[1].Message);
            Assert.Contains("70012", results[2].Message);
        }

        [Fact]
        public void Conflict_and_repeat_marks_give_different_messages_also_as_long_codes()
        {
            var conflict = ErrorManager.GetValidationResult(EConflictsStatus.Conflict);
            var repeat = ErrorManager.GetValidationResult(ERepeatStatus.Repeat);
            Assert.True(conflict.IsError);
            Assert.True(repeat.IsError);
            Assert.NotEqual(conflict.Message, repeat.Message);
            Assert.Equal(conflict.Message, ErrorManager.GetValidationResult((long)EConflictsStatus.Conflict).Message);
            Assert.Equal(repeat.Message, ErrorManager.GetValidationResult((long)ERepeatStatus.Repeat).Message);
        }

        [Fact]
        public void No_error_code_and_unreadable_status_give_nothing_to_show()
        {
            Assert.False(ErrorManager.GetValidationResult(0L).IsError);
            Assert.False(ErrorManager.GetValidationResult(EConflictsStatus.NoConflict).IsError);
            Assert.False(ErrorManager.GetValidationResult(ERepeatStatus.NoRepeat).IsError);
            Assert.Null(JsonHelper.Deserialize<List<LocalStatusModel>>("not json"));
            Assert.Null(JsonHelper.Deserialize<List<LocalStatusModel>>(""));
        }
    }
}
