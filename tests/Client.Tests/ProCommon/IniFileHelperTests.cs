using System;
using System.Collections.Specialized;
using System.IO;
using Pro.Common.FileHelper;
using Xunit;

namespace Client.Tests.ProCommon
{
    public class IniFileHelperTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "ini-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dir)) Directory.Delete(_dir, true);
        }

        [Fact]
        public void MissingFile_ReadsDefault_WriteCreatesFolderAndFile()
        {
            var ini = new IniFileHelper(Path.Combine(_dir, "sub", "a.ini"));
            Assert.Equal("def", ini.ReadString("S", "k", "def"));
            ini.WriteString("S", "k", "v1");
            Assert.True(File.Exists(Path.Combine(_dir, "sub", "a.ini")));
            Assert.Equal("v1", new IniFileHelper(Path.Combine(_dir, "sub", "a.ini")).ReadString("s", "K", "def"));
        }

        [Fact]
        public void Write_ReplacesInItsOwnSection_DeleteKeyAndEraseSection()
        {
            string path = Path.Combine(_dir, "b.ini");
            var ini = new IniFileHelper(path);
            ini.WriteString("A", "x", "1");
            ini.WriteString("B", "x", "2");
            ini.WriteString("A", "y", "a=b");
            ini.WriteString("A", "x", "3");
            Assert.Equal("3", ini.ReadString("A", "x", ""));
            Assert.Equal("2", ini.ReadString("B", "x", ""));
            Assert.Equal("a=b", ini.ReadString("A", "y", ""));

            var sections = new StringCollection();
            ini.ReadSections(sections);
            Assert.Equal(new[] { "A", "B" }, new[] { sections[0], sections[1] });

            ini.DeleteKey("A", "x");
            Assert.Equal("gone", ini.ReadString("A", "x", "gone"));
            Assert.Equal("a=b", ini.ReadString("A", "y", ""));

            ini.EraseSection("A");
            sections.Clear();
            ini.ReadSections(sections);
            Assert.Single(sections);
            Assert.Equal("none", ini.ReadString("A", "y", "none"));
            Assert.Equal("2", ini.ReadString("B", "x", ""));
        }
    }
}
