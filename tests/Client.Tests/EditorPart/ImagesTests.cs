/*
 * Tests image import, tagging, binding, unbinding, library deletion and refresh through BImage,
 * each on its own account. The constructor copies qh360data.json into a temporary folder, clones
 * its first account under a random id, points QH360Client.DataFilePath at the copy, and
 * initializes that account's local database. Dispose drops that database, restores the path and
 * deletes the folder. Results are checked both in local tables and in the items
 * QH360Client.Default returns for the account.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Editor.BLL.EditorDB;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.Common.Upload;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Model;
using Newtonsoft.Json.Linq;
using Pro.Common;
using Pro.QH360API;
using Xunit;

namespace Client.Tests.EditorPart
{
    /// <summary>图片作业（导入、解绑、图库删除和刷新），经由 ImageAdd、PicHouse、
    /// ImageActionHelper 和 IdeaEditHelper 所做的 BImage 调用，在平台替身数据的副本上用测试自己的账户进行。</summary>
    [Collection("QH360Client.DataFilePath")]
    public class ImagesTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "images_" + Guid.NewGuid().ToString("N"));
        private readonly string _oldPath = QH360Client.DataFilePath;
        /// <summary>
        /// The id falls in 910000000 to 919999998, since Next(9999999) returns 0 to 9999998.
        /// </summary>
        private readonly long _acc = 910000000L + new Random().Next(9999999);
        private readonly DBKey _key;
        private readonly TaskCommand _cmd;

        public ImagesTests()
        {
            Directory.CreateDirectory(_dir);
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "qh360data.json")));
            // DeepClone keeps the added account separate from the first one, which it would
            // otherwise share nodes with.
            JObject account = (JObject)data["accounts"][0].DeepClone();
            account["id"] = _acc;
            ((JArray)data["accounts"]).Add(account);
            File.WriteAllText(Path.Combine(_dir, "qh360data.json"), data.ToString());
            QH360Client.DataFilePath = Path.Combine(_dir, "qh360data.json");
            _key = new DBKey { DBType = EDBType.UserDB, Key = _acc.ToString() };
            // A command with no work serves only as the task passed into BImage calls.
            _cmd = new TaskCommand(_key, "test", null);
            Assert.True(BAccount.InitAccountData(_key, _acc, "示例"));
        }

        public void Dispose()
        {
            EditorBll.EditorDb.Drop(_key);
            QH360Client.DataFilePath = _oldPath;
            Directory.Delete(_dir, true);
        }

        // 文件头：PNG 160×100，JPEG（APP0 段之后是帧头）100×100
        private static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 160, 0, 0, 0, 100 };
        private static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF, 0xE0, 0, 4, 0, 0, 0xFF, 0xC0, 0, 17, 8, 0, 100, 0, 100, 3, 0, 0 };

        private MImage LocalCopy(string aTags, byte[] aFile)
        {
            // ImageAdd 在上传前把所选文件复制到 PictureHouseFilePath\account\guid
            string copy = Path.Combine(_dir, _key.Key, MyTools.NewGuid());
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.WriteAllBytes(copy, aFile);
            // Tags are stored as a JSON array holding the single tag, and the UUID comes from the
            // key's GuidFactory.
            return new MImage { UUID = GuidFactory.GetGuid(_key), URL = copy, TagWord = MyJson.SerializeObject(new List<string> { aTags }) };
        }

        [Fact]
        public void Import_TwoImages_UploadsTagsAndBinds_MissingFileRefused_UnbindKeepsTheOther()
        {
            List<MGroup> groups = BGroup.GetList(_key, new List<SqlWhere>()).Take(2).ToList();
            List<long> groupUuids = groups.Select(g => g.UUID).ToList();
            // Id 0 is used throughout these tests to list every library image.
            MImage library = BImage.GetListById(_key, 0).First();
            library.TagWord = MyJson.SerializeObject(new List<string> { "新标签" });

            // The third image points at a file that was never written.
            UploadImageResult added = BImage.AddImages(_key, _cmd, new List<MImage> { LocalCopy("课程", Png), LocalCopy("培训", Jpeg), new MImage { URL = Path.Combine(_dir, "missing.png") } }, EDeviceType.PC);
            // 找不到的文件被拒绝，记在错误项中
            Assert.Equal(2, added.ErrorItems.Single().ErrorCode);
            // 宽高从文件头读出（图库按宽高比筛选），不是 0×0
            Assert.Equal(new[] { "160x100", "100x100" }, added.SuccessImages.Select(i => BImage.GetListById(_key, i.ID).Single()).Select(i => i.Width + "x" + i.Height));
            Assert.All(added.SuccessImages, i => Assert.False(string.IsNullOrEmpty(i.OnlineURL)));
            // UpdateTags returns error items, so an empty result means the library image's new tag
            // was accepted.
            Assert.Empty(BImage.UpdateTags(_cmd, new List<MImage> { library }));
            var images = added.SuccessImages.Concat(new[] { library }).ToList();
            Assert.Empty(BImage.BindGroupAndPic(_cmd, EDeviceType.PC, groupUuids, images));

            Assert.Equal("[\"新标签\"]", BImage.GetListById(_key, library.ID).Single().TagWord);
            Assert.Equal("[\"新标签\"]", (string)QH360Client.Default.GetItems(_acc, "image").Single(i => (long)i["id"] == library.ID)["tags"]);
            Assert.Single(BImage.GetListByTags(_key, new List<string> { "培训" }));
            // The second group holds both uploaded images plus the library image.
            Assert.Equal(3, BImage.GetListByGroupUUid(_key, new List<long> { groupUuids[1] }).Count);

            // 把一张图片从两个单元解绑后，其他图片仍然绑定，本地和平台上都是如此
            Assert.Empty(BImage.UnBindGroupAndPic(_cmd, _key, groupUuids, new List<long> { library.ID }));
            Assert.Equal(2, BImage.GetListByGroupUUid(_key, new List<long> { groupUuids[0] }).Count);
            JObject online = QH360Client.Default.GetItems(_acc, "group").Single(g => (long)g["id"] == groups[0].ID);
            // On the platform, the first group's image ids must now be exactly the two uploaded
            // images.
            Assert.Equal(added.SuccessImages.Select(i => i.ID).OrderBy(i => i), online["imageIds"].ToObject<List<long>>().OrderBy(i => i));
        }

        [Fact]
        public void Import_TagsOfAnImageNotOnThePlatform_AreRefused()
        {
            // Id 1 is expected not to exist on the platform. The error's Name is the id as text,
            // and no local row is written.
            var unknown = new MImage { ID = 1, TagWord = "[\"x\"]" };
            UploadWorkErrorItem error = BImage.UpdateTags(_cmd, new List<MImage> { unknown }).Single();
            Assert.Equal("1", error.Name);
            Assert.Empty(BImage.GetListById(_key, 1));
        }

        [Fact]
        public void Library_DeleteRefusedKeepsTheImage_DeleteRemovesIt_RefreshBringsTheLibraryBack()
        {
            int count = BImage.GetListById(_key, 0).Count;
            long id = BImage.GetListById(_key, 0).First().ID;
            // This key names an account that was never initialized, so deleting through it is
            // refused with one error and the image stays.
            var stranger = new DBKey { DBType = EDBType.UserDB, Key = (_acc + 1).ToString() };
            Assert.Single(BImage.DeleteImages(_cmd, stranger, new List<long> { id }));
            Assert.Single(BImage.GetListById(_key, id));
            Assert.Empty(BImage.DeleteImages(_cmd, _key, new List<long> { id }));
            Assert.Equal(count - 1, BImage.GetListById(_key, 0).Count);
            Assert.DoesNotContain(QH360Client.Default.GetItems(_acc, "image"), i => (long)i["id"] == id);

            // PicHouse 的刷新清空本地表，重新下载平台的图库
            BImage.Delete(DalFactory.DBManager.DBConn.GetConn(_key), null);
            Assert.Empty(BImage.GetListById(_key, 0));
            Assert.Empty(BImage.GetImages(_cmd, _key));
            // After the refresh, the local library must hold the same image ids as the platform,
            // compared as sorted lists.
            Assert.Equal(QH360Client.Default.GetItems(_acc, "image").Select(i => (long)i["id"]).OrderBy(i => i), BImage.GetListById(_key, 0).Select(i => i.ID).OrderBy(i => i));
        }
    }
}
