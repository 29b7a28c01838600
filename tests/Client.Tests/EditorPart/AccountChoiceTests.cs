/*
 * Tests saving the account chosen on a switch, and choosing which listed account opens at startup.
 * Each instance points EditorConfig at its own temporary ini file. Dispose restores the static
 * path and ChosedAccountCount and deletes the file, so later tests see the settings as they were.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Editor.Application.Manager;
using Editor.Domain.Config;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>切换账户时记下所选账户（EditorWindowHelper → MainManager.ToSaveChosedAccount），下次启动时打开它。</summary>
    [Collection("QH360Client.DataFilePath")] // EditorConfig 的设置文件和计数与设置测试共用
    public class AccountChoiceTests : IDisposable
    {
        private readonly string _oldPath = EditorConfig.EditorSettingFilePath;
        private readonly int _oldCount = EditorConfig.ChosedAccountCount;
        /// <summary>
        /// A fresh file name per instance means no test starts with choices saved by another.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "choice_" + Guid.NewGuid().ToString("N") + ".ini");

        public AccountChoiceTests()
        {
            EditorConfig.EditorSettingFilePath = _file;
        }

        public void Dispose()
        {
            EditorConfig.EditorSettingFilePath = _oldPath;
            EditorConfig.ChosedAccountCount = _oldCount;
            File.Delete(_file);
        }

        [Fact]
        public void SwitchIsSaved_AndTheLastChosenListedAccountOpens()
        {
            // With nothing saved yet, Choose falls back to the first listed account.
            Assert.Equal(20180001, ChosedAccountSetting.Choose(new List<long> { 20180001, 20180002 }));
            MainManager.ToSaveChosedAccount(20180001, 20180003);
            MainManager.ToSaveChosedAccount(20180003, 20180002);
            // Each save puts the newly chosen account in front. After the first call the list is
            // 20180003 then 20180001; the second call puts 20180002 ahead of both.
            Assert.Equal(new List<long> { 20180002, 20180003, 20180001 }, ChosedAccountSetting.Load());
            Assert.Equal(20180002, ChosedAccountSetting.Choose(new List<long> { 20180001, 20180002 }));
            // 宿主不再列出的账户被跳过
            Assert.Equal(20180003, ChosedAccountSetting.Choose(new List<long> { 20180001, 20180003 }));
            // An empty host list yields 0.
            Assert.Equal(0, ChosedAccountSetting.Choose(new List<long>()));
        }

        [Fact]
        public void SavedList_KeepsAtMostTheSettingsCount()
        {
            // With a limit of 2, the three accounts saved (1, then 3, then 2 in front) are cut to
            // the two most recent, dropping 1.
            EditorConfig.ChosedAccountCount = 2;
            MainManager.ToSaveChosedAccount(1, 2);
            MainManager.ToSaveChosedAccount(2, 3);
            Assert.Equal(new List<long> { 3, 2 }, ChosedAccountSetting.Load());
        }
    }
}
