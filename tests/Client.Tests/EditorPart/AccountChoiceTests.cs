using System;
using System.Collections.Generic;
using System.IO;
using Editor.Application.Manager;
using Editor.Domain.Config;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>The account switch records the chosen account (EditorWindowHelper → MainManager.ToSaveChosedAccount) and the next start opens it.</summary>
    [Collection("QH360Client.DataFilePath")] // EditorConfig's settings file and counts are shared with the settings test
    public class AccountChoiceTests : IDisposable
    {
        private readonly string _oldPath = EditorConfig.EditorSettingFilePath;
        private readonly int _oldCount = EditorConfig.ChosedAccountCount;
        private readonly string _file = Path.Combine(Path.GetTempPath(), "e15_" + Guid.NewGuid().ToString("N") + ".ini");

        public AccountChoiceTests() { EditorConfig.EditorSettingFilePath = _file; }

        public void Dispose()
        {
            EditorConfig.EditorSettingFilePath = _oldPath;
            EditorConfig.ChosedAccountCount = _oldCount;
            File.Delete(_file);
        }

        [Fact]
        public void SwitchIsSaved_AndTheLastChosenListedAccountOpens()
        {
            Assert.Equal(20180001, ChosedAccountSetting.Choose(new List<long> { 20180001, 20180002 }));
            ChosedAccountSetting.Save(20180001, 20180003); // what MainManager.ToSaveChosedAccount does on a switch
            ChosedAccountSetting.Save(20180003, 20180002);
            Assert.Equal(new List<long> { 20180002, 20180003, 20180001 }, ChosedAccountSetting.Load());
            Assert.Equal(20180002, ChosedAccountSetting.Choose(new List<long> { 20180001, 20180002 }));
            // an account the host no longer lists is passed over
            Assert.Equal(20180003, ChosedAccountSetting.Choose(new List<long> { 20180001, 20180003 }));
            Assert.Equal(0, ChosedAccountSetting.Choose(new List<long>()));
        }

        [Fact]
        public void SavedList_KeepsAtMostTheSettingsCount()
        {
            EditorConfig.ChosedAccountCount = 2;
            ChosedAccountSetting.Save(1, 2);
            ChosedAccountSetting.Save(2, 3);
            Assert.Equal(new List<long> { 3, 2 }, ChosedAccountSetting.Load());
        }
    }
}
