/*
 * Keeps the account's image library and the images bound to groups in step with the 360 platform
 * through QH360Client. Reads go to the JW_Image table. The task methods call the platform first
 * and change local rows only for items it accepted, so a rejected item leaves local data as it
 * was. Per-image and per-group work fetches the platform's full item list once, then loops and
 * checks the task for cancellation on each item. Account ids come from parsing DBKey.Key as a
 * long, and failures become UploadWorkErrorItems through Error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.Common.Upload;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using Pro.Common;
using Pro.Common.LogCenter;
using Pro.QH360API;
using Pro.QH360API.Common;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 账户的图片库（JW_Image）以及绑定到单元的图片（JW_Group.ImageIDs，图片 id 的 JSON
    /// 列表），与平台保持一致（stubs/Pro.QH360API：类型 "image"；单元的 "imageIds"）。调用平台的
    /// 方法以 UploadWorkErrorItems 返回平台拒绝的行（空列表：全部完成；null：任务被取消）。
    /// </summary>
    public class BImage
    {
        /// <summary>
        /// BImage does not derive from BTable, so it keeps its own accessor to the image table's
        /// DAL.
        /// </summary>
        private static TableDal Dal
        {
            get { return DalFactory.EditorDB.Image; }
        }

        /// <summary>平台 id 为该值的图片；为 0 时返回全部图片。</summary>
        public static List<MImage> GetListById(DBKey aKey, long aID)
        {
            // A null where list for ID 0 means no condition, so every image is returned, newest
            // first.
            var wheres = aID == 0 ? null : new List<SqlWhere> { Dal.GetWhereContain(ESqlConnectionSign.AND, "ID", new[] { aID }) };
            return Dal.Select<MImage>(DalFactory.DBManager.DBConn.GetConn(aKey), wheres, null, "`AddTime` DESC");
        }

        /// <summary>平台 id 为这些值的图片。</summary>
        public static List<MImage> GetListByIdList(DBKey aKey, List<long> aIDs, params SqlColumn[] aColumns)
        {
            // A null or empty id list returns at once without a query.
            if (aIDs == null || aIDs.Count == 0) return new List<MImage>();
            var wheres = new List<SqlWhere> { Dal.GetWhereContain(ESqlConnectionSign.AND, "ID", aIDs) };
            // WithID adds the ID column only when specific columns were asked for.
            return Dal.Select<MImage>(DalFactory.DBManager.DBConn.GetConn(aKey), wheres, WithID(aColumns));
        }

        /// <summary>标签包含任一个词的图片（没给词时返回全部图片）。</summary>
        public static List<MImage> GetListByTags(DBKey aKey, List<string> aTags)
        {
            // Blank tags are dropped after trimming, so [" red ", "", "sale"] becomes ["red",
            // "sale"].
            var words = (aTags ?? new List<string>()).Select(t => t.Trim()).Where(t => t.Length > 0).ToList();
            if (words.Count == 0) return GetListById(aKey, 0);
            // Each word is a contain condition joined by OR inside one group that is joined by
            // AND. An image matches when its TagWord contains any of the words.
            var group = new SqlWhere { Search = ESqlSearchSign.AND, Connection = ESqlConnectionSign.AND, Wheres = words.Select(w => Dal.GetWhereContain(ESqlConnectionSign.OR, "TagWord", w)).ToList() };
            return Dal.Select<MImage>(DalFactory.DBManager.DBConn.GetConn(aKey), new List<SqlWhere> { group }, null, "`AddTime` DESC");
        }

        /// <summary>绑定到这些单元（按单元 UUID）中任一个的图片。</summary>
        public static List<MImage> GetListByGroupUUid(DBKey aKey, List<long> aGroupUuids, params SqlColumn[] aColumns)
        {
            // A group whose ImageIDs deserializes to null contributes nothing. Distinct means an
            // image bound to two groups is loaded once.
            var ids = BGroup.GetList(aKey, aGroupUuids ?? new List<long>())
                .SelectMany(g => MyJson.Deserialize<List<long>>(g.ImageIDs) ?? new List<long>()).Distinct().ToList();
            return GetListByIdList(aKey, ids, aColumns);
        }

        /// <summary>删除符合条件的本地图片（没有条件时全部删除）。</summary>
        public static int Delete(MySqlConnection aConn, List<SqlWhere> aWheres)
        {
            return Dal.Delete(aConn, aWheres);
        }

        /// <summary>上传本地图片文件；平台存下的图片加入图片库（Type 0 电脑，1 手机，2 方图）。</summary>
        public static UploadImageResult AddImages(DBKey aKey, TaskCommand aCommand, List<MImage> aImages, EDeviceType aType)
        {
            var result = new UploadImageResult();
            // A non-numeric DBKey.Key throws here, before any upload.
            long acc = long.Parse(aKey.Key);
            var conn = DalFactory.DBManager.DBConn.GetConn(aKey);
            foreach (MImage img in aImages ?? new List<MImage>())
            {
                // Cancellation stops the loop but still returns what was built so far, unlike the
                // task methods below, which return null.
                if (aCommand != null && aCommand.IsCancel) break;
                // Missing dimensions are read from the file header first, because the upload call
                // sends width and height.
                if (img.Width == 0 || img.Height == 0) ReadSize(img);
                APIResult r = QH360Client.Default.UploadImage(acc, img.URL, img.Width, img.Height);
                // Only a successful call that returns a JObject counts. Anything else is recorded
                // under the file path.
                JObject item = r.Status == ResultStatus.Success ? r.Data as JObject : null;
                if (item == null)
                {
                    result.ErrorItems.Add(Error(img.URL, r));
                    continue;
                }
                // Tags are attached by sending the returned item back as an "image" item. The
                // image is stored locally either way, with TagWord taken from that item by
                // FromPlatform.
                if (!string.IsNullOrEmpty(img.TagWord))
                {
                    item["tags"] = img.TagWord;
                    QH360Client.Default.UploadItems(acc, "image", new List<JObject> { item });
                }
                MImage stored = FromPlatform(aKey, item);
                // URL is set back to the local path while OnlineURL keeps the platform url. Mobile
                // maps to 1, Square to 2, and any other device type to 0.
                stored.URL = img.URL;
                stored.Type = aType == EDeviceType.Mobile ? 1 : aType == EDeviceType.Square ? 2 : 0;
                Dal.Insert(conn, new object[] { stored });
                // Copying back lets the caller's objects carry the platform id, the new UUID and
                // the platform fields.
                img.ID = stored.ID;
                img.UUID = stored.UUID;
                img.OnlineURL = stored.OnlineURL;
                img.Type = stored.Type;
                img.AddTime = stored.AddTime;
                result.SuccessImages.Add(img);
            }
            return result;
        }

        /// <summary>把图片的标签（TagWord）发到平台，并保存在本地。</summary>
        public static List<UploadWorkErrorItem> UpdateTags(TaskCommand aCommand, List<MImage> aImages)
        {
            return EachImage(aCommand, aCommand.Key, (aImages ?? new List<MImage>()).Select(i => i.ID).ToList(), (acc, item, conn) =>
            {
                // The platform item is matched back to the caller's image by id. If two images
                // share an id, the first one's tags are used.
                MImage img = aImages.First(i => i.ID == (long)item["id"]);
                item["tags"] = img.TagWord;
                APIResult r = QH360Client.Default.UploadItems(acc, "image", new List<JObject> { item });
                // The local TagWord is written only when the platform accepted the change, and
                // only for rows with that ID.
                if (r.Status == ResultStatus.Success)
                    Dal.SetValue(conn, "TagWord", img.TagWord, new List<SqlWhere> { Dal.GetWhereEqual(ESqlConnectionSign.AND, "ID", img.ID) });
                return r;
            });
        }

        /// <summary>把（已上传的）图片绑定到单元，平台上和 JW_Group.ImageIDs 中都改。</summary>
        public static List<UploadWorkErrorItem> BindGroupAndPic(TaskCommand aCommand, EDeviceType aType, List<long> aGroupUuids, List<MImage> aImages)
        {
            // Images with ID 0 have no platform id to bind and are left out.
            var ids = (aImages ?? new List<MImage>()).Where(i => i.ID != 0).Select(i => i.ID).ToList();
            // Union keeps the existing ids first, appends new ones and drops duplicates. Bound
            // [3,5,3] with ids [5,7] gives [3,5,7].
            return EachGroup(aCommand, aCommand.Key, aGroupUuids, bound => bound.Union(ids).ToList());
        }

        /// <summary>把图片（平台 id）从单元上解绑，平台上和 JW_Group.ImageIDs 中都改。</summary>
        public static List<UploadWorkErrorItem> UnBindGroupAndPic(TaskCommand aCommand, DBKey aKey, List<long> aGroupUuids, List<long> aImageIds)
        {
            var ids = aImageIds ?? new List<long>();
            // Except also returns distinct values, so bound [3,5,3,7] minus [5] gives [3,7].
            return EachGroup(aCommand, aKey, aGroupUuids, bound => bound.Except(ids).ToList());
        }

        /// <summary>从平台的图片库和本地图片库中删除图片（平台 id）。</summary>
        public static List<UploadWorkErrorItem> DeleteImages(TaskCommand aCommand, DBKey aKey, List<long> aImageIds)
        {
            if (aCommand != null && aCommand.IsCancel) return null;
            // One platform call covers all ids. On failure a single error item named "图片" is
            // returned and nothing is deleted locally.
            APIResult r = QH360Client.Default.DeleteItems(long.Parse(aKey.Key), "image", aImageIds ?? new List<long>());
            if (r.Status != ResultStatus.Success) return new List<UploadWorkErrorItem> { Error("图片", r) };
            Delete(DalFactory.DBManager.DBConn.GetConn(aKey), new List<SqlWhere> { Dal.GetWhereContain(ESqlConnectionSign.AND, "ID", aImageIds) });
            return new List<UploadWorkErrorItem>();
        }

        /// <summary>把平台的图片库下载到本地图片库（本地已有的图片保留）。</summary>
        public static List<UploadWorkErrorItem> GetImages(TaskCommand aCommand, DBKey aKey)
        {
            if (aCommand != null && aCommand.IsCancel) return null;
            var conn = DalFactory.DBManager.DBConn.GetConn(aKey);
            // Platform items whose id is already local are skipped, so existing rows keep their
            // local URL, Type and tags.
            var have = new HashSet<long>(GetListById(aKey, 0).Select(i => i.ID));
            var items = QH360Client.Default.GetItems(long.Parse(aKey.Key), "image").Where(i => !have.Contains((long)i["id"]));
            Dal.Insert(conn, items.Select(i => (object)FromPlatform(aKey, i)).ToList());
            return new List<UploadWorkErrorItem>();
        }

        /// <summary>由平台的图片项（id、url、width、height、addTime、tags）生成图片库的行。</summary>
        internal static MImage FromPlatform(DBKey aKey, JObject aItem)
        {
            DateTime added;
            // When addTime is missing or unparsable, added stays DateTime.MinValue.
            DateTime.TryParse((string)aItem["addTime"], out added);
            // URL and OnlineURL both start as the platform url, and AddImages replaces URL with
            // the local path. A missing width or height becomes 0.
            return new MImage { ID = (long)aItem["id"], UUID = GuidFactory.GetGuid(aKey), OnlineURL = (string)aItem["url"], URL = (string)aItem["url"],
                Width = (int?)aItem["width"] ?? 0, Height = (int?)aItem["height"] ?? 0, AddTime = added, TagWord = (string)aItem["tags"] };
        }

        private static List<UploadWorkErrorItem> EachImage(TaskCommand aCommand, DBKey aKey, List<long> aIds, Func<long, JObject, MySqlConnection, APIResult> aWork)
        {
            long acc = long.Parse(aKey.Key);
            var conn = DalFactory.DBManager.DBConn.GetConn(aKey);
            // The platform list is fetched once and keyed by id, so the per-id lookups below make
            // no further list calls.
            var items = QH360Client.Default.GetItems(acc, "image").ToDictionary(i => (long)i["id"]);
            var errors = new List<UploadWorkErrorItem>();
            foreach (long id in aIds)
            {
                // Cancellation returns null and discards the errors gathered so far.
                if (aCommand != null && aCommand.IsCancel) return null;
                JObject item;
                // An id missing on the platform gets a 404 failure without calling aWork.
                APIResult r = items.TryGetValue(id, out item) ? aWork(acc, item, conn) : APIResult.Fail(404, "平台上没有该图片");
                if (r.Status != ResultStatus.Success) errors.Add(Error(id.ToString(), r));
            }
            return errors;
        }

        /// <summary>修改每个单元绑定的图片 id：单元已上传时先改平台上的，再改本地。</summary>
        private static List<UploadWorkErrorItem> EachGroup(TaskCommand aCommand, DBKey aKey, List<long> aGroupUuids, Func<List<long>, List<long>> aChange)
        {
            long acc = long.Parse(aKey.Key);
            var conn = DalFactory.DBManager.DBConn.GetConn(aKey);
            // Groups are fetched once from the platform and keyed by id, in the same way as
            // images.
            var platform = QH360Client.Default.GetItems(acc, "group").ToDictionary(g => (long)g["id"]);
            var errors = new List<UploadWorkErrorItem>();
            foreach (MGroup g in BGroup.GetList(aKey, aGroupUuids ?? new List<long>()))
            {
                if (aCommand != null && aCommand.IsCancel) return null;
                var ids = aChange(MyJson.Deserialize<List<long>>(g.ImageIDs) ?? new List<long>());
                JObject item;
                // Only groups with a platform id that the platform also lists are changed
                // remotely. The others are changed only in the local table.
                if (g.ID != 0 && platform.TryGetValue(g.ID, out item))
                {
                    item["imageIds"] = new JArray(ids);
                    APIResult r = QH360Client.Default.UploadItems(acc, "group", new List<JObject> { item });
                    // A platform rejection skips the local write, so the two copies of ImageIDs do
                    // not diverge.
                    if (r.Status != ResultStatus.Success)
                    {
                        errors.Add(Error(g.Name, r));
                        continue;
                    }
                }
                g.ImageIDs = MyJson.SerializeObject(ids);
                // Only the ImageIDs column is written.
                DalFactory.EditorDB.Group.Update(conn, new object[] { g }, new[] { "ImageIDs" });
            }
            return errors;
        }

        /// <summary>导入的本地文件（ImageAdd 复制后的无扩展名副本）按文件头读出宽高：PNG、GIF、BMP、JPEG；读不出则不变。</summary>
        private static void ReadSize(MImage aImage)
        {
            try
            {
                byte[] b = File.ReadAllBytes(aImage.URL);
                // Reads a big-endian 16-bit value at offset i.
                Func<int, int> be16 = i => b[i] << 8 | b[i + 1];
                // PNG files start with 0x89 'P'. The IHDR width and height are 32-bit big-endian
                // at offsets 16 and 20, built here from two 16-bit halves.
                if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P')
                {
                    aImage.Width = be16(16) << 16 | be16(18);
                    aImage.Height = be16(20) << 16 | be16(22);
                }
                else if (b.Length >= 10 && b[0] == 'G' && b[1] == 'I')
                {
                    // GIF stores the logical screen width and height as little-endian 16-bit
                    // values at offsets 6 and 8.
                    aImage.Width = b[6] | b[7] << 8;
                    aImage.Height = b[8] | b[9] << 8;
                }
                else if (b.Length >= 26 && b[0] == 'B' && b[1] == 'M')
                {
                    // In a BMP header, width is at 18 and height at 22. A negative height marks
                    // top-down rows, hence Math.Abs.
                    aImage.Width = BitConverter.ToInt32(b, 18);
                    aImage.Height = Math.Abs(BitConverter.ToInt32(b, 22));
                }
                else if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
                    // JPEG：逐段跳过，直到帧头（SOF0–SOF15，C4/C8/CC 除外）
                    for (int i = 2; i + 8 < b.Length && b[i] == 0xFF; i += 2 + be16(i + 2))
                        if (b[i + 1] >= 0xC0 && b[i + 1] <= 0xCF && b[i + 1] != 0xC4 && b[i + 1] != 0xC8 && b[i + 1] != 0xCC)
                        {
                            // In a frame header the 2-byte length and 1-byte precision follow the
                            // marker, so height is at i+5 and width at i+7. Segments advance by 2
                            // plus their length: an APP0 at 2 with length 16 leads to the next
                            // marker at 20.
                            aImage.Height = be16(i + 5);
                            aImage.Width = be16(i + 7);
                            break;
                        }
            }
            catch (Exception ex)
            {
                // Any read or index failure is logged and leaves the sizes as they were, possibly
                // 0.
                LogHelper.Instance.Print.Error(ex);
            }
        }

        private static UploadWorkErrorItem Error(string aName, APIResult aResult)
        {
            // Only the first failure is reported. Without any, a code of -1 is used.
            var f = aResult.Failures != null && aResult.Failures.Count > 0 ? aResult.Failures[0] : new APIFailure { code = -1, message = "未知错误" };
            return new UploadWorkErrorItem { Name = aName, ErrorCode = f.code, Message = f.message };
        }

        private static SqlColumn[] WithID(SqlColumn[] aColumns)
        {
            // Returning null when no named column was given makes Select read every column.
            // Otherwise ID is appended so rows read with a column subset still carry the platform
            // id.
            if (aColumns == null || !aColumns.Any(c => c != null && !string.IsNullOrEmpty(c.ColumnName))) return null;
            return aColumns.Concat(new[] { new SqlColumn { TableName = JW_Image.TableName, ColumnName = "ID" } }).ToArray();
        }
    }
}
