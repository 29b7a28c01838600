using System;
using Pro.Common;
using Xunit;

namespace Client.Tests.ProCommon
{
    public class MyConvertTests
    {
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("  ")]
        [InlineData("abc")]
        [InlineData("12abc")]
        public void BadInput_GivesZero(string input)
        {
            Assert.Equal(0, MyConvert.ToInt(input));
            Assert.Equal(0L, MyConvert.ToLong(input));
            Assert.Equal(0d, MyConvert.ToDouble(input));
        }

        [Fact]
        public void DbNullAndOverflow_GiveZero()
        {
            Assert.Equal(0d, MyConvert.ToDouble(DBNull.Value));
            Assert.Equal(0L, MyConvert.ToLong(DBNull.Value));
            Assert.Equal(0, MyConvert.ToInt("99999999999"));
            Assert.Equal(0L, MyConvert.ToLong("1e30"));
        }

        [Fact]
        public void GoodInput_IsConverted()
        {
            Assert.Equal(12.5d, MyConvert.ToDouble(" 12.5 "));
            Assert.Equal(1234.56d, MyConvert.ToDouble("1,234.56"));
            Assert.Equal(3.14d, MyConvert.ToDouble(3.14m), 10);
            Assert.Equal(42L, MyConvert.ToLong("42"));
            Assert.Equal(9007199254740993L, MyConvert.ToLong("9007199254740993"));
            Assert.Equal(7L, MyConvert.ToLong(7));
            Assert.Equal(12, MyConvert.ToInt("12.9"));
            Assert.Equal(-3, MyConvert.ToInt(-3L));
        }

        [Fact]
        public void ToDateTime_UsesFormatOrFallsBackAndNeverThrows()
        {
            Assert.Equal(new DateTime(2024, 3, 5), MyConvert.ToDateTime("05/03/2024", "dd/MM/yyyy"));
            Assert.Equal(new DateTime(2024, 3, 5), MyConvert.ToDateTime("2024-03-05", ""));
            Assert.Equal(DateTime.Today, MyConvert.ToDateTime(DateTime.Now.ToShortDateString(), ""));
            Assert.Equal(DateTime.MinValue, MyConvert.ToDateTime("not a date", ""));
            Assert.Equal(DateTime.MinValue, MyConvert.ToDateTime(null, "yyyy-MM-dd"));
        }
    }
}
