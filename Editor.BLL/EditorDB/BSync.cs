using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Editor.BLL.Factory;
using Editor.Domain.Common;
using Editor.Domain.Common.Upload;
using Editor.Domain.CommEnum;
using Editor.Domain.Config;
using Editor.Domain.EditorDB;
using Editor.Domain.Setting;
using Editor.Domain.SQL.Enum;
using Editor.Domain.SQL.Model;
using MySqlConnector;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pro.Common;
using Pro.QH360API;
using Pro.QH360API.Common;

namespace Editor.BLL.EditorDB
{
    /// <summary>
    /// 账户的行与平台的物料（stubs/Pro.QH360API），逐类处理：下载到空的账户
    /// 数据库，以及按 OnlineConfig.Upload 的批量大小上传本地修改（删除、新增、更新）。
    /// </summary>
    public static class BSync
    {
        /// <summary>
        /// Parent is the JSON field holding the parent's platform id; it is null only for
        /// campaigns.
        /// </summary>
        private class Kind
        {
            public string Name;
            public Type Row;
            public string Parent;
            public string[] Fields;
            public bool FengWu;
            public Func<UploadSetting, int> AddBatch, UpdateBatch, DeleteBatch;
        }

        private static Kind K(string aName, Type aRow, string aParent, Func<UploadSetting, int> aAdd, Func<UploadSetting, int> aUpdate, Func<UploadSetting, int> aDelete, params string[] aFields)
        {
            // A kind with no field pairs is treated as FengWu and travels in "content"; giving
            // such a kind a field pair would stop that.
            return new Kind { Name = aName, Row = aRow, Parent = aParent, Fields = aFields, FengWu = aFields.Length == 0, AddBatch = aAdd, UpdateBatch = aUpdate, DeleteBatch = aDelete };
        }

        /// <summary>平台的各类型，父级在前；Fields 为 "json:Property" 对；凤舞类型带 "content"。</summary>
        private static readonly Kind[] Kinds =
        {
            K("campaign", typeof(MPlan), null, u => u.GroupAddCount, u => u.GroupUpdateCount, u => u.GroupUpdateCount,
                "name:Name", "budget:Budget", "regions:Regions", "schedule:Schedule", "negativeWords:Negative", "exactNegativeWords:ExactNegative", "startDate:StartDate", "endDate:EndDate", "mobilePriceRate:PriceRatio",
                "precise:Precise", "searchIntention:SearchIntention", "deviceType:DeviceType"),
            K("group", typeof(MGroup), "campaignId", u => u.GroupAddCount, u => u.GroupUpdateCount, u => u.GroupUpdateCount,
                "name:Name", "price:Price", "negativeWords:Negative", "exactNegativeWords:ExactNegative", "imageIds:ImageIDs"),
            K("keyword", typeof(MKeyword), "groupId", u => u.KeywordAddCount, u => u.KeywordUpdateCount, u => u.KeywordDeleteCount,
                "word:Word", "price:Price", "matchType:MatchType", "url:VisitUrl", "mobileUrl:MobileVisitUrl"),
            K("creative", typeof(MIdea), "groupId", u => u.IdeaAddCount, u => u.IdeaUpdateCount, u => u.IdeaDeleteCount,
                "title:Title", "description1:Desc1", "description2:Desc2", "displayUrl:ShowUrl", "destinationUrl:VisitUrl", "mobileDisplayUrl:MobileShowUrl", "mobileDestinationUrl:MobileVisitUrl"),
            K("sublink", typeof(MSublink), "groupId", u => u.SublinkAddCount, u => u.SublinkUpdateCount, u => u.SublinkDeleteCount, "text:Desc", "url:DescUrl", "device:DeviceType"),
            K("phone", typeof(MPhone), "groupId", u => u.PhoneAddCount, u => u.PhoneUpdateCount, u => u.PhoneDeleteCount, "number:Num"),
            K("lists", typeof(MLists), "groupId", u => u.FengWuUpdateCount, u => u.FengWuUpdateCount, u => u.FengWuDeleteCount),
            K("shortGuides", typeof(MShortGuides), "groupId", u => u.FengWuUpdateCount, u => u.FengWuUpdateCount, u => u.FengWuDeleteCount),
            K("pcShortSublinks", typeof(MPCShortSublinks), "groupId", u => u.FengWuUpdateCount, u => u.FengWuUpdateCount, u => u.FengWuDeleteCount),
            K("mobileShortSublinks", typeof(MMobileShortSublinks), "groupId", u => u.FengWuUpdateCount, u => u.FengWuUpdateCount, u => u.FengWuDeleteCount),
            K("guides", typeof(MGuides), "groupId", u => u.FengWuUpdateCount, u => u.FengWuUpdateCount, u => u.FengWuDeleteCount),
            K("windows", typeof(MWindows), "groupId", u => u.FengWuUpdateCount, u => u.FengWuUpdateCount, u => u.FengWuDeleteCount),
            K("links", typeof(MLinks), "groupId", u => u.FengWuUpdateCount, u => u.FengWuUpdateCount, u => u.FengWuDeleteCount),
        };

        // ------------------------------------------------------------------ 下载

        /// <summary>把平台上各类型的物料存为没有本地修改、已备份的行，并关联到所属计划和单元；最后是图片库。</summary>
        internal static void Download(DBKey aKey, QH360Client aApi, long aAccount)
        {
            var conn = DalFactory.DBManager.DBConn.GetConn(aKey);
            // Both maps fill as parents are read, so Kinds must list campaign before group and
            // group before its children, or every child is skipped.
            var plans = new Dictionary<long, long>();                        // campaign 的 id -> 计划 UUID
            var groups = new Dictionary<long, Tuple<long, long>>();          // group 的 id -> (单元 UUID, 计划 UUID)
            foreach (Kind k in Kinds)
            {
                var rows = new List<object>();
                foreach (JObject item in aApi.GetItems(aAccount, k.Name))
                {
                    var row = (JW_Base)Activator.CreateInstance(k.Row);
                    row.UUID = GuidFactory.GetGuid(aKey);
                    // A missing id becomes 0, which Upload reads as not yet on the platform.
                    row.ID = (long?)item["id"] ?? 0;
                    row.OnlineStatus = EOnlineStatus.Effective;
                    // A missing parent field gives 0, which matches no downloaded parent, so the
                    // row is skipped below.
                    long parent = k.Parent == null ? 0 : (long?)item[k.Parent] ?? 0;
                    if (k.Name == "group")
                    {
                        long planUuid;
                        if (!plans.TryGetValue(parent, out planUuid)) continue;
                        Set(row, "PlanID", parent);
                        Set(row, "PlanUUID", planUuid);
                        groups[row.ID] = Tuple.Create(row.UUID, planUuid);
                    }
                    else if (k.Parent != null)
                    {
                        Tuple<long, long> g;
                        // Children only carry groupId; the plan UUID comes through their group.
                        if (!groups.TryGetValue(parent, out g)) continue;
                        Set(row, "GroupID", parent);
                        Set(row, "GroupUUID", g.Item1);
                        Set(row, "PlanUUID", g.Item2);
                    }
                    else plans[row.ID] = row.UUID;
                    FromItem(k, row, item);
                    // Backed up after FromItem, so the backup equals the downloaded values.
                    Bak(row);
                    rows.Add(row);
                }
                Dal(k).Insert(conn, rows);
            }
            DalFactory.EditorDB.Image.Insert(conn, aApi.GetItems(aAccount, "image").Select(i => (object)BImage.FromPlatform(aKey, i)).ToList());
        }

        // ------------------------------------------------------------------ 上传

        /// <summary>
        /// 把账户的本地修改逐类发送到平台（计划在前）：先删除，再新增，再
        /// 更新，每批大小按 OnlineConfig.Upload。平台接受的行清除本地修改（新增的
        /// 行得到平台 id；删除的行及其下级从数据库中删除），并重新备份；
        /// 平台拒绝的行保留修改，LocalStatus 记下拒绝的错误码，并作为
        /// UploadWorkErrorItem 返回（所属计划或单元尚未上传到平台的行在这里直接拒绝，不发送）。
        /// 任务在完成前被取消时返回 null。
        /// </summary>
        public static List<UploadWorkErrorItem> Upload(TaskCommand aCommand, DBKey aKey)
        {
            // The key of an account database is the platform account id; a non-numeric key throws
            // FormatException here.
            long acc = long.Parse(aKey.Key);
            var api = QH360Client.Default;
            var conn = DalFactory.DBManager.DBConn.GetConn(aKey);
            var errors = new List<UploadWorkErrorItem>();
            // A null setting falls back to default batch sizes.
            UploadSetting sizes = OnlineConfig.Upload ?? new UploadSetting();
            foreach (Kind k in Kinds)
            {
                TableDal dal = Dal(k);
                // Loaded once per kind, before its deletes. Parents come first, so children
                // removed along with a deleted campaign or group are already gone when their own
                // kind is loaded.
                var changed = Rows(k, conn, new List<SqlWhere> { dal.GetWhereNotEqual(ESqlConnectionSign.AND, "OperateStatus", EOperateStatus.None) });
                // 删除
                foreach (var batch in Batches(changed.Where(r => r.OperateStatus == EOperateStatus.Delete), k.DeleteBatch(sizes)))
                {
                    // Checked before each batch. Batches already sent stay applied, and the errors
                    // collected so far are not returned.
                    if (aCommand != null && aCommand.IsCancel) return null;
                    // A row with ID 0 never reached the platform, so it is only removed locally; a
                    // batch of only such rows makes no call.
                    var online = batch.Where(r => r.ID != 0).ToList();
                    APIResult r = online.Count == 0 ? APIResult.Ok(0) : api.DeleteItems(acc, k.Name, online.Select(x => x.ID).ToList());
                    if (r.Status != ResultStatus.Success)
                    {
                        // The whole batch is refused, including local-only rows.
                        Refuse(k, conn, batch, r, errors);
                        continue;
                    }
                    var uuids = batch.Select(x => x.UUID).ToList();
                    dal.Delete(conn, new List<SqlWhere> { dal.GetWhereContain(ESqlConnectionSign.AND, "UUID", uuids) });
                    // Deleting a campaign also deletes groups and every child kind by PlanUUID;
                    // deleting a group deletes child kinds by GroupUUID.
                    string below = k.Name == "campaign" ? "PlanUUID" : k.Name == "group" ? "GroupUUID" : null;
                    if (below != null)
                        foreach (Kind child in Kinds.Where(c => c.Parent != null && c != k))
                            Dal(child).Delete(conn, new List<SqlWhere> { Dal(child).GetWhereContain(ESqlConnectionSign.AND, below, uuids) });
                }
                // 新增，然后更新
                foreach (EOperateStatus op in new[] { EOperateStatus.Add, EOperateStatus.Update })
                {
                    foreach (var batch in Batches(changed.Where(r => r.OperateStatus == op), op == EOperateStatus.Add ? k.AddBatch(sizes) : k.UpdateBatch(sizes)))
                    {
                        if (aCommand != null && aCommand.IsCancel) return null;
                        var send = new List<JW_Base>();
                        var items = new List<JObject>();
                        foreach (JW_Base row in batch)
                        {
                            JObject item = ToItem(k, row, conn);
                            // A null item means the parent has no platform ID yet. Such a row is
                            // reported with code 0 and left unchanged, so it goes again next run.
                            // A parent added earlier in this run already has its ID, because
                            // parent kinds upload first.
                            if (item == null)
                            {
                                errors.Add(new UploadWorkErrorItem { Name = NameOf(k, row), ErrorCode = 0, Message = "所属计划或单元尚未上传" });
                                continue;
                            }
                            send.Add(row);
                            items.Add(item);
                        }
                        if (send.Count == 0) continue;
                        APIResult r = api.UploadItems(acc, k.Name, items);
                        var ids = r.Data as List<long>;
                        // Returned IDs are matched to sent rows by position, so anything other
                        // than one ID per row refuses the whole batch, even if the platform
                        // applied part of it.
                        if (r.Status != ResultStatus.Success || ids == null || ids.Count != send.Count)
                        {
                            Refuse(k, conn, send, r, errors);
                            continue;
                        }
                        for (int i = 0; i < send.Count; i++)
                        {
                            send[i].ID = ids[i];
                            send[i].OperateStatus = EOperateStatus.None;
                            send[i].LocalStatus = null;
                            // Backed up after the status is cleared, so the row counts as
                            // unchanged from the platform.
                            Bak(send[i]);
                        }
                        dal.Update(conn, send.Cast<object>());
                    }
                }
            }
            return errors;
        }

        private static void Refuse(Kind aKind, MySqlConnection aConn, List<JW_Base> aRows, APIResult aResult, List<UploadWorkErrorItem> aErrors)
        {
            // Every row in the batch gets the first failure's code and message, or -1 and "平台未接受"
            // when none is listed.
            var f = aResult.Failures != null && aResult.Failures.Count > 0 ? aResult.Failures[0] : new APIFailure { code = -1, message = "平台未接受" };
            foreach (JW_Base row in aRows)
            {
                // Replaces any earlier LocalStatus with this single entry.
                row.LocalStatus = MyJson.SerializeObject(new List<LocalStatusModel> { new LocalStatusModel { ErrorCode = f.code } });
                aErrors.Add(new UploadWorkErrorItem { Name = NameOf(aKind, row), ErrorCode = f.code, Message = f.message });
            }
            // Only LocalStatus is written, so OperateStatus stays set and the row is sent again on
            // the next upload.
            Dal(aKind).Update(aConn, aRows.Cast<object>(), new[] { "LocalStatus" });
        }

        private static List<JW_Base> Rows(Kind aKind, MySqlConnection aConn, List<SqlWhere> aWheres)
        {
            MethodInfo select = typeof(TableDal).GetMethod("Select").MakeGenericMethod(aKind.Row);
            return ((IEnumerable)select.Invoke(Dal(aKind), new object[] { aConn, aWheres, null, "`UUID`" })).Cast<JW_Base>().ToList();
        }

        private static IEnumerable<List<JW_Base>> Batches(IEnumerable<JW_Base> aRows, int aSize)
        {
            var list = aRows.ToList();
            // A size of 0 or less would never advance i. For 5 rows and size 2, batches hold 2, 2
            // and 1 rows.
            aSize = Math.Max(1, aSize);
            for (int i = 0; i < list.Count; i += aSize) yield return list.Skip(i).Take(aSize).ToList();
        }

        // ------------------------------------------------------------------ 平台物料 <-> 行

        private static TableDal Dal(Kind aKind)
        {
            return DalFactory.EditorDB.For(aKind.Row);
        }

        private static string NameOf(Kind aKind, JW_Base aRow)
        {
            PropertyInfo p;
            // Falls back to the kind and UUID, e.g. "phone 123", when the name column is missing
            // or empty.
            TableDal.Props(aRow.GetType()).TryGetValue(Dal(aKind).GetName.Name, out p);
            string name = p == null ? null : Convert.ToString(p.GetValue(aRow));
            return string.IsNullOrEmpty(name) ? aKind.Name + " " + aRow.UUID : name;
        }

        /// <summary>
        /// For these fields, a string starting with "[" is sent as a parsed JSON array; any other
        /// string is sent as is.
        /// </summary>
        private static readonly HashSet<string> ArrayFields = new HashSet<string> { "regions", "schedule", "negativeWords", "exactNegativeWords", "imageIds" };

        /// <summary>行对应的平台物料；所属计划或单元还没有平台 id 时为 null。</summary>
        private static JObject ToItem(Kind aKind, JW_Base aRow, MySqlConnection aConn)
        {
            // Every value but Pause, including 未知, is sent as "enable".
            var item = new JObject { ["status"] = aRow.Pause == EPause.Pause ? "pause" : "enable" };
            if (aRow.ID != 0) item["id"] = aRow.ID;
            if (aKind.Parent != null)
            {
                bool group = aKind.Name == "group";
                TableDal parentDal = group ? DalFactory.EditorDB.Plan : DalFactory.EditorDB.Group;
                // Throws if the row type lacks PlanUUID or GroupUUID.
                long parentUuid = (long)TableDal.Props(aRow.GetType())[group ? "PlanUUID" : "GroupUUID"].GetValue(aRow);
                var parent = parentDal.Select<JW_Base>(aConn, new List<SqlWhere> { parentDal.GetWhereEqual(ESqlConnectionSign.AND, "UUID", parentUuid) },
                    new[] { new SqlColumn { ColumnName = "ID" } }).FirstOrDefault();
                if (parent == null || parent.ID == 0) return null;
                item[aKind.Parent] = parent.ID;
                // The row also takes the parent's platform ID, saved with it after a successful
                // upload.
                Set(aRow, group ? "PlanID" : "GroupID", parent.ID);
            }
            var props = TableDal.Props(aRow.GetType());
            foreach (string[] f in aKind.Fields.Select(x => x.Split(':')))
            {
                // Each field pair must name an existing property, or this throws
                // KeyNotFoundException.
                object v = props[f[1]].GetValue(aRow);
                if (v is string && ArrayFields.Contains(f[0]) && ((string)v).StartsWith("[")) item[f[0]] = JToken.Parse((string)v);
                else if (v is EMatchType) item[f[0]] = v.ToString().ToLowerInvariant();
                else if (v is EDeviceType) item[f[0]] = (EDeviceType)v == EDeviceType.Mobile ? "mobile" : "computer";
                else if (v is DateTime) item[f[0]] = (DateTime)v == DateTime.MinValue ? "" : ((DateTime)v).ToString("yyyy-MM-dd");
                else item[f[0]] = v == null ? JValue.CreateNull() : JToken.FromObject(v);
            }
            if (aKind.FengWu) item["content"] = FengWuConvert.ToContent(aRow);
            return item;
        }

        private static void FromItem(Kind aKind, JW_Base aRow, JObject aItem)
        {
            aRow.Pause = (string)aItem["status"] == "pause" ? EPause.Pause : EPause.Unpause;
            var props = TableDal.Props(aRow.GetType());
            foreach (string[] f in aKind.Fields.Select(x => x.Split(':')))
            {
                JToken t = aItem[f[0]];
                PropertyInfo p = props[f[1]];
                // Absent or null values keep the property's default.
                if (t == null || t.Type == JTokenType.Null) continue;
                // Arrays are stored as compact JSON text, e.g. regions [1,2] as "[1,2]", which
                // ToItem parses back.
                if (p.PropertyType == typeof(string)) p.SetValue(aRow, t.Type == JTokenType.String ? (string)t : t.ToString(Formatting.None));
                else if (p.PropertyType == typeof(EMatchType))
                {
                    EMatchType m;
                    // An unknown or missing match type becomes Exact.
                    p.SetValue(aRow, Enum.TryParse((string)t, true, out m) ? m : EMatchType.Exact);
                }
                else if (p.PropertyType == typeof(EDeviceType)) p.SetValue(aRow, (string)t == "mobile" ? EDeviceType.Mobile : EDeviceType.PC);
                else if (p.PropertyType == typeof(DateTime))
                {
                    DateTime d;
                    if (DateTime.TryParse((string)t, out d)) p.SetValue(aRow, d);
                }
                else p.SetValue(aRow, t.ToObject(p.PropertyType));
            }
            // Copied after Regions is filled, so the region backup equals the downloaded regions.
            if (aKind.Name == "campaign") Set(aRow, "RegionsBak", props["Regions"].GetValue(aRow));
            if (aKind.FengWu) FengWuConvert.Fill(aRow, aItem["content"] as JArray ?? new JArray());
        }

        private static void Bak(JW_Base aRow)
        {
            // UpdateBak is static on the generic BTable<T>, so it is bound to the runtime row
            // type.
            typeof(BTable<>).MakeGenericType(aRow.GetType()).GetMethod("UpdateBak").Invoke(null, new object[] { aRow });
        }

        private static void Set(object aRow, string aProperty, object aValue)
        {
            PropertyInfo p;
            // A missing property is skipped silently, so one call serves every kind.
            if (TableDal.Props(aRow.GetType()).TryGetValue(aProperty, out p)) p.SetValue(aRow, aValue);
        }
    }

    /// <summary>
    /// 凤舞内容（FengWuRequest 各类型的 JSON）与其行的编号列：第 i 个元素的 title、
    /// desc、text、url、image 存入 Title{i}、Description{i}、Text{i}、Url{i}、Image{i}；其第 j 个链接存入 Text{i}{j} /
    /// Url{i}{j}。有 Links 列的行把整个列表存在该列（有 Name 列时，还把第一个链接的文字存入 Name）。
    /// </summary>
    internal static class FengWuConvert
    {
        /// <summary>
        /// clickTitle also maps, to ClickTitle{i}.
        /// </summary>
        private static readonly string[][] Names = { new[] { "title", "Title" }, new[] { "desc", "Description" }, new[] { "text", "Text" }, new[] { "url", "Url" }, new[] { "image", "Image" }, new[] { "clickTitle", "ClickTitle" } };

        public static T ToModel<T>(IEnumerable aData) where T : new()
        {
            var m = new T();
            Fill(m, aData == null ? new JArray() : JArray.FromObject(aData));
            return m;
        }

        public static void Fill(object aRow, JArray aContent)
        {
            var props = TableDal.Props(aRow.GetType());
            if (props.ContainsKey("Links"))
            {
                props["Links"].SetValue(aRow, aContent.ToString(Formatting.None));
                // Null for an empty list.
                if (props.ContainsKey("Name")) props["Name"].SetValue(aRow, aContent.Select(e => (string)e["text"]).FirstOrDefault());
                return;
            }
            // Stops at the last element or the first missing Title{i} column. With Title1–Title3
            // and five elements, only three are kept.
            for (int i = 1; i <= aContent.Count && props.ContainsKey("Title" + i); i++)
            {
                var e = aContent[i - 1] as JObject ?? new JObject();
                // Put skips nulls, so keys absent from the element leave the column as it was.
                foreach (string[] n in Names) Put(aRow, props, n[1] + i, (string)e[n[0]]);
                var links = e["links"] as JArray ?? new JArray();
                for (int j = 1; j <= links.Count && props.ContainsKey("Text" + i + j); j++)
                {
                    Put(aRow, props, "Text" + i + j, (string)links[j - 1]["text"]);
                    Put(aRow, props, "Url" + i + j, (string)links[j - 1]["url"]);
                }
            }
        }

        public static JArray ToContent(object aRow)
        {
            var props = TableDal.Props(aRow.GetType());
            if (props.ContainsKey("Links")) return JArray.Parse((string)props["Links"].GetValue(aRow) ?? "[]");
            var result = new JArray();
            for (int i = 1; props.ContainsKey("Title" + i); i++)
            {
                var e = new JObject();
                foreach (string[] n in Names.Where(n => props.ContainsKey(n[1] + i))) e[n[0]] = (string)props[n[1] + i].GetValue(aRow);
                // Every Text{i}{j} column needs a matching Url{i}{j}, or this throws.
                if (props.ContainsKey("Text" + i + "1"))
                {
                    var links = new JArray();
                    for (int j = 1; props.ContainsKey("Text" + i + j); j++)
                    {
                        string text = (string)props["Text" + i + j].GetValue(aRow), url = (string)props["Url" + i + j].GetValue(aRow);
                        // Links with both text and url empty are left out.
                        if (!string.IsNullOrEmpty(text) || !string.IsNullOrEmpty(url)) links.Add(new JObject { ["text"] = text, ["url"] = url });
                    }
                    e["links"] = links;
                }
                // An element with every value empty is not sent. After a download, the remaining
                // elements fill slots from 1 upward.
                if (e.Properties().Any(p => p.Value.Type == JTokenType.Array ? ((JArray)p.Value).Count > 0 : !string.IsNullOrEmpty((string)p.Value))) result.Add(e);
            }
            return result;
        }

        private static void Put(object aRow, Dictionary<string, PropertyInfo> aProps, string aName, string aValue)
        {
            PropertyInfo p;
            if (aValue != null && aProps.TryGetValue(aName, out p)) p.SetValue(aRow, aValue);
        }
    }
}
