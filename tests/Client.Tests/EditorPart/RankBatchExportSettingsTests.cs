/*
 * Covers two editor features: batch editing of keyword words from a two-column document, and
 * saving the upload and editor settings to a file that is read back at startup. The batch test
 * builds keywords in groups 7 and 8, lets BatchEditSelectInfo work out the UUID-to-new-word
 * changes for group 7 and applies them with BKeyword.Edit. The settings test points EditorConfig
 * at a temporary file and restores the statics it changes when it ends.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Tests.EditorBll;
using Editor.Application.ImportExport.Batch;
using Editor.Application.Manager;
using Editor.BLL.EditorDB;
using Editor.Domain.CommEnum;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.Domain.Setting;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests never run at the
    /// same moment as the other tests that share this collection.
    /// </summary>
    [Collection("QH360Client.DataFilePath")]
    public class RankBatchExportSettingsTests
    {
        private static List<MKeyword> AddWords(EditorDb db, long aGroup, params string[] aWords)
        {
            // SetAddDefault fills the remaining fields a new keyword needs before Add stores the
            // list; the same objects are returned so the test can read their UUIDs afterwards.
            var rows = aWords.Select(w => { var k = new MKeyword { Word = w, Price = 1, PlanUUID = 1, GroupUUID = aGroup }; BKeyword.SetAddDefault(db.Key, k); return k; }).ToList();
            BKeyword.Add(db.Key, rows);
            return rows;
        }

        [Theory]
        [InlineData(EBatchEditSelectType.Select, false, "新词,推广助手官网")]
        [InlineData(EBatchEditSelectType.Contain, false, "新词,新词官网")]
        [InlineData(EBatchEditSelectType.Contain, true, "新词,新词")]
        public void BatchEdit_OnSelectedAndContainedRows(EBatchEditSelectType aType, bool aReplace, string aExpected)
        {
            using (var db = new EditorDb())
            {
                var rows = AddWords(db, 7, "推广助手", "推广助手官网").Concat(AddWords(db, 8, "其他")).ToList();
                // Only groups listed in SelectParent are searched, so the word in group 8 stays
                // unchanged, and the second document line names a word no keyword has. Select
                // matches whole words; Contain matches words that include the old text and,
                // without Replace, swaps only that text, while with Replace the whole word becomes
                // the new one, as the three expected strings show.
                var info = new BatchEditSelectInfo { DataType = EDataType.Keyword, BatchType = aType, SelectParent = new List<long> { 7 }, Replace = aReplace, Document = new[] { "推广助手,新词", "无此词,x" } };
                var changes = info.GetChanges(db.Key);
                // Each change maps a keyword UUID to its new word; grouping by the new word makes
                // one Edit call per distinct value.
                foreach (var c in changes.GroupBy(x => x.Value)) BKeyword.Edit(db.Key, c.Select(x => x.Key).ToList(), "Word", c.Key);
                var words = BKeyword.GetList(db.Key, rows.Select(r => r.UUID).ToList()).OrderBy(r => r.UUID).Select(r => r.Word).ToList();
                Assert.Equal(aExpected + ",其他", string.Join(",", words));
            }
        }

        [Fact]
        public void Settings_SavedAndLoadedAgain()
        {
            // The settings path and the values that loading overwrites are saved here so the
            // finally block can put them back for other tests.
            string old = EditorConfig.EditorSettingFilePath;
            var sizes = OnlineConfig.Upload;
            int count = EditorConfig.ChosedAccountCount, ignore = EditorConfig.IgnoreValidate;
            EditorConfig.EditorSettingFilePath = System.IO.Path.GetTempFileName();
            try
            {
                EditorSettingManager.SaveUploadSetting(new UploadSetting { GroupAddCount = 100, FengWuUpdateCount = 1 });
                EditorSettingManager.SaveEditorConfigSetting(new EditorConfigSetting { ChosedAccount = 3, IgnoreValidate = 1 });
                MainManager.ToLoadConfig(""); // 编辑器启动时读取它们
                Assert.Equal(100, OnlineConfig.Upload.GroupAddCount);
                Assert.Equal(1, OnlineConfig.Upload.FengWuUpdateCount);
                Assert.Equal(3, EditorConfig.ChosedAccountCount);
                Assert.Equal(1, EditorConfig.IgnoreValidate);
                EditorSettingManager.DeleteSetting(EditorConfig.EditorSettingFilePath, EditorConfig.EditorSettingIni, EditorConfig.ThisUploadSetting);
                // Once DeleteSetting has run with the upload-setting name, loading the upload
                // setting again yields null instead of the saved values.
                Assert.Null(EditorSettingManager.LoadUploadSetting());
            }
            finally
            {
                System.IO.File.Delete(EditorConfig.EditorSettingFilePath); EditorConfig.EditorSettingFilePath = old;
                OnlineConfig.Upload = sizes; EditorConfig.ChosedAccountCount = count; EditorConfig.IgnoreRepeatCheck = EditorConfig.IgnoreValidate = ignore;
            }
        }
    }
}
