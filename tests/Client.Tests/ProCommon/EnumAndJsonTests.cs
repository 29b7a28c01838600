using System.Collections.Generic;
using Pro.Common;
using Xunit;

namespace Client.Tests.ProCommon
{
    public class EnumAndJsonTests
    {
        private enum Sample
        {
            [AttachBinderData("暂停")]
            Pause = 1,
            Unmarked = 2,
        }

        [Fact]
        public void GetAttachBinderData_ReadsAttributeElseName()
        {
            Assert.Equal("暂停", Sample.Pause.GetAttachBinderData());
            Assert.Equal("Unmarked", EnumExtensions.GetAttachBinderData(Sample.Unmarked));
            Assert.Equal("9", ((Sample)9).GetAttachBinderData());
            Assert.Equal(string.Empty, EnumExtensions.GetAttachBinderData(null));
        }

        [Fact]
        public void MyJson_RoundTripsAndBadJsonGivesDefault()
        {
            string json = MyJson.SerializeObject(new List<int> { 1, 2, 3 });
            Assert.Equal("[1,2,3]", json);
            Assert.Equal(new List<int> { 1, 2, 3 }, MyJson.Deserialize<List<int>>(json));
            Assert.Null(MyJson.Deserialize<List<string>>(""));
            Assert.Null(MyJson.Deserialize<List<string>>(null));
            Assert.Null(MyJson.Deserialize<List<string>>("[\"a\","));
        }
    }
}
