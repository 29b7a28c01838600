using Pro.Common;
using Xunit;

namespace Client.Tests.ProCommon
{
    public class TagBytesTests
    {
        /// <summary>图片标签上限 40 字节（ImageAdd、ImageTagEdit）按 GBK 计：20 个汉字正好 40，21 个超出（UTF-8 会把 14 个就算成 42）。</summary>
        [Fact]
        public void ATagOf20ChineseCharactersFits_21DoNot()
        {
            Assert.Equal(40, MyTools.Gbk.GetByteCount(new string('优', 20)));
            Assert.Equal(42, MyTools.Gbk.GetByteCount(new string('优', 21)));
            Assert.Equal(5, MyTools.Gbk.GetByteCount("ab优a"));
        }
    }
}
