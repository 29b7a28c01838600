// Stand-in for the 360 ad platform API (Pro.QH360API): answers from a JSON data file (accounts, their ad items,
// images, keyword ranks, regions) and writes uploads back to it; report rows are generated from the entities.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pro.PlatformQH360;
using Pro.QH360API.Common;
using Pro.QH360API.Model.Response.ToolResponse;

namespace Pro.QH360API
{
    /// <summary>
    /// The platform service. Items are plain JSON objects of one kind ("campaign", "group", "keyword", "creative",
    /// "sublink", "image" or a FengWu kind such as "lists"), each with a numeric "id"; groups name their "campaignId",
    /// the items below a group their "groupId". Read calls return copies; write calls save the file.
    /// </summary>
    public class QH360Client
    {
        static readonly string[] EntityKinds = { "campaign", "group", "keyword", "creative", "sublink", "image" };
        static readonly object _defaultLock = new object();
        static QH360Client _default;

        /// <summary>Path of the data file; defaults to qh360data.json beside the program.</summary>
        public static string DataFilePath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "qh360data.json");

        /// <summary>The service over DataFilePath (reopened when the path changes).</summary>
        public static QH360Client Default
        {
            get
            {
                lock (_defaultLock)
                {
                    if (_default == null || _default.FilePath != DataFilePath) _default = new QH360Client(DataFilePath);
                    return _default;
                }
            }
        }

        readonly object _lock = new object();
        readonly JObject _root;

        public string FilePath { get; private set; }

        /// <summary>The region list: "全国" (code 0) first, then each province (parent "1000") followed by its cities.</summary>
        public List<MRegionCodeItem> Regions { get; private set; }

        public QH360Client(string path)
        {
            FilePath = path;
            _root = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            if (_root["accounts"] == null) _root["accounts"] = new JArray();
            Regions = new List<MRegionCodeItem> { new MRegionCodeItem { areacode = "0", areaname = "全国", arealevel = "全国", parentareacode = "" } };
            foreach (JObject p in (_root["regions"] as JArray ?? new JArray()).OfType<JObject>())
            {
                string code = (string)p["code"];
                Regions.Add(new MRegionCodeItem { areacode = code, areaname = (string)p["name"], arealevel = "省", parentareacode = "1000" });
                foreach (JObject c in (p["cities"] as JArray ?? new JArray()).OfType<JObject>())
                    Regions.Add(new MRegionCodeItem { areacode = (string)c["code"], areaname = (string)c["name"], arealevel = "市", parentareacode = code });
            }
        }

        #region read

        /// <summary>One account without its items, or null.</summary>
        public JObject GetAccount(long accountId)
        {
            lock (_lock) { JObject a = FindAccount(accountId); return a == null ? null : StripAccount(a); }
        }

        /// <summary>The account's items of one kind (empty when none).</summary>
        public List<JObject> GetItems(long accountId, string kind)
        {
            lock (_lock) return Items(FindAccount(accountId), kind).Select(i => (JObject)i.DeepClone()).ToList();
        }

        /// <summary>Login state: the account's "loginStatus" (a LoginResultType name, default Success); Failure for an unknown account.</summary>
        public CheckLoginResult CheckLogin(long accountId)
        {
            lock (_lock)
            {
                JObject a = FindAccount(accountId);
                LoginResultType t = LoginResultType.Failure;
                if (a != null && !Enum.TryParse((string)a["loginStatus"] ?? "Success", out t)) t = LoginResultType.Failure;
                return new CheckLoginResult { ResultType = t };
            }
        }

        /// <summary>关键词在某地区的排名和价格：账户 "ranks" 中的条目（其 "region" 为空 = 任意地区）；没有条目时为 null（无排名、无价格）。
        /// 形如：keyword、region、rank（0 = 未展示）、leftPrice、leftThreePrice、lowestPrice。</summary>
        public JObject GetRank(long accountId, string keyword, string region)
        {
            lock (_lock)
            {
                JObject a = FindAccount(accountId);
                JObject hit = (a?["ranks"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(r =>
                    (string)r["keyword"] == keyword && (string.IsNullOrEmpty((string)r["region"]) || (string)r["region"] == region));
                if (hit == null) return null;
                JObject r = (JObject)hit.DeepClone(); r["region"] = region; return r;
            }
        }

        /// <summary>The text a sign-in QR code for this customer encodes (data file "weixinCode", {0} = customer id).</summary>
        public string GetWeixinCode(string customerId)
        {
            lock (_lock) return string.Format((string)_root["weixinCode"] ?? "{0}", customerId);
        }

        /// <summary>
        /// Daily report rows, generated the same way for the same input. level: account, campaign, group, keyword, creative,
        /// sublink, fengwu, region, city, invalidClick, queryword. device: "computer", "mobile", or null/"all" for both.
        /// Every row: date (yyyy-MM-dd), device, views, clicks, cost; plus the ids and names of its level
        /// (campaignId/campaignName, groupId/groupName, keywordId/keyword/avgPosition, creativeId/title, sublinkId,
        /// fengwuId/fengwuType, provinceCode/provinceName, cityCode/cityName, invalidClicks/invalidCost, queryword/triggerType).
        /// Days after today have no rows; rows without views are left out.
        /// </summary>
        public List<JObject> GetReport(long accountId, string level, string device, DateTime start, DateTime end)
        {
            lock (_lock)
            {
                List<JObject> rows = new List<JObject>();
                JObject acc = FindAccount(accountId);
                if (acc == null) return rows;
                string[] devices = string.IsNullOrEmpty(device) || device == "all" ? new[] { "computer", "mobile" } : new[] { device };
                Dictionary<long, JObject> camps = Items(acc, "campaign").ToDictionary(c => (long)c["id"]);
                Dictionary<long, JObject> groups = Items(acc, "group").ToDictionary(g => (long)g["id"]);
                for (DateTime d = start.Date; d <= end.Date && d <= DateTime.Today; d = d.AddDays(1))
                    foreach (string dev in devices)
                    {
                        string day = d.ToString("yyyy-MM-dd");
                        List<JObject> kw = Items(acc, "keyword").Select(k => KeywordRow(k, groups, camps, day, dev)).ToList();
                        List<JObject> part;
                        switch (level)
                        {
                            case "keyword": part = kw; break;
                            case "account": part = Sum(kw, r => "", new string[0]); break;
                            case "campaign": part = Sum(kw, r => (string)r["campaignId"], new[] { "campaignId", "campaignName" }); break;
                            case "group": part = Sum(kw, r => (string)r["groupId"], new[] { "campaignId", "campaignName", "groupId", "groupName" }); break;
                            case "invalidClick":
                                part = Sum(kw, r => (string)r["campaignId"], new[] { "campaignId", "campaignName" });
                                foreach (JObject r in part)
                                {
                                    int inv = (int)(Hash("inv", (string)r["campaignId"], day, dev) % ((int)r["clicks"] / 5 + 1));
                                    r["invalidClicks"] = inv;
                                    r["invalidCost"] = (int)r["clicks"] == 0 ? 0m : Math.Round((decimal)r["cost"] * inv / (int)r["clicks"], 2);
                                }
                                break;
                            case "queryword":
                                part = kw.Select(r => { JObject q = (JObject)r.DeepClone(); q["queryword"] = (string)r["keyword"]; q["triggerType"] = (string)r["matchType"]; return q; }).ToList();
                                break;
                            case "creative": case "sublink":
                                part = Items(acc, level).Select(i => ItemRow(i, level, level == "creative" ? "creativeId" : "sublinkId", groups, camps, day, dev)).ToList();
                                break;
                            case "fengwu":
                                part = new List<JObject>();
                                foreach (JProperty kind in ((acc["items"] as JObject) ?? new JObject()).Properties().Where(p => !EntityKinds.Contains(p.Name)))
                                    foreach (JObject i in Items(acc, kind.Name))
                                    {
                                        JObject r = ItemRow(i, kind.Name, "fengwuId", groups, camps, day, dev);
                                        r["fengwuType"] = kind.Name;
                                        part.Add(r);
                                    }
                                break;
                            case "region": case "city":
                                part = Regions.Where(x => x.arealevel == (level == "region" ? "省" : "市")).Select(x =>
                                {
                                    JObject r = Numbers(Hash(accountId.ToString(), x.areacode, day, dev), 1m);
                                    MRegionCodeItem prov = level == "region" ? x : Regions.First(p => p.areacode == x.parentareacode);
                                    r["provinceCode"] = prov.areacode; r["provinceName"] = prov.areaname;
                                    if (level == "city") { r["cityCode"] = x.areacode; r["cityName"] = x.areaname; }
                                    return r;
                                }).ToList();
                                break;
                            default: part = new List<JObject>(); break;
                        }
                        foreach (JObject r in part.Where(r => (int)r["views"] > 0))
                        {
                            r["date"] = day; r["device"] = dev;
                            rows.Add(r);
                        }
                    }
                return rows;
            }
        }

        #endregion

        #region write

        /// <summary>Changes account fields (e.g. budget, excludeIps); Data = the account.</summary>
        public APIResult UpdateAccount(long accountId, JObject fields)
        {
            lock (_lock)
            {
                JObject a = FindAccount(accountId);
                if (a == null) return NoAccount(accountId);
                foreach (JProperty p in fields.Properties().Where(p => p.Name != "id" && p.Name != "items" && p.Name != "ranks"))
                    a[p.Name] = p.Value.DeepClone();
                Save();
                return APIResult.Ok(StripAccount(a));
            }
        }

        /// <summary>Adds (no or unknown "id": a new id is given) or replaces items of one kind; Data = List&lt;long&gt; of their ids in order.</summary>
        public APIResult UploadItems(long accountId, string kind, List<JObject> items)
        {
            lock (_lock)
            {
                JObject a = FindAccount(accountId);
                if (a == null) return NoAccount(accountId);
                JArray list = ItemArray(a, kind);
                List<long> ids = new List<long>();
                foreach (JObject item in items)
                {
                    JObject copy = (JObject)item.DeepClone();
                    long id = copy["id"] == null || copy["id"].Type == JTokenType.Null ? 0 : (long)copy["id"];
                    JObject old = id > 0 ? list.OfType<JObject>().FirstOrDefault(i => (long)i["id"] == id) : null;
                    if (old != null) old.Replace(copy);
                    else { if (id <= 0) copy["id"] = id = NextId(); list.Add(copy); }
                    ids.Add(id);
                }
                Save();
                return APIResult.Ok(ids);
            }
        }

        /// <summary>Deletes items of one kind; deleting campaigns or groups deletes what lies below them. Data = number deleted.</summary>
        public APIResult DeleteItems(long accountId, string kind, List<long> ids)
        {
            lock (_lock)
            {
                JObject a = FindAccount(accountId);
                if (a == null) return NoAccount(accountId);
                HashSet<long> gone = new HashSet<long>(ids);
                int count = Remove(a, kind, i => gone.Contains((long)i["id"]));
                if (kind == "campaign")
                {
                    List<long> gs = Items(a, "group").Where(g => gone.Contains((long)g["campaignId"])).Select(g => (long)g["id"]).ToList();
                    count += Remove(a, "group", g => gone.Contains((long)g["campaignId"]));
                    gone = new HashSet<long>(gs); kind = "group";
                }
                if (kind == "group")
                    foreach (JProperty p in ((a["items"] as JObject) ?? new JObject()).Properties().ToList())
                        count += Remove(a, p.Name, i => i["groupId"] != null && gone.Contains((long)i["groupId"]));
                Save();
                return APIResult.Ok(count);
            }
        }

        /// <summary>Resets the quota to the account's "quotaTotal"; Data = ResetQuota. An account with "quotaResetError" (a code) fails with it.</summary>
        public APIResult ResetQuota(long accountId)
        {
            lock (_lock)
            {
                JObject a = FindAccount(accountId);
                if (a == null) return NoAccount(accountId);
                if (a["quotaResetError"] != null) return APIResult.Fail((long)a["quotaResetError"], "配额重置失败");
                a["quota"] = a["quotaTotal"] ?? a["quota"] ?? 0;
                Save();
                return APIResult.Ok(new ResetQuota { quotaRemain = (long)a["quota"] });
            }
        }

        /// <summary>Stores a picture file in the image folder beside the data file and adds it to the account's "image" items
        /// (id, url, fileName, width, height, addTime); Data = that item.</summary>
        public APIResult UploadImage(long accountId, string filePath, int width, int height)
        {
            lock (_lock)
            {
                JObject a = FindAccount(accountId);
                if (a == null) return NoAccount(accountId);
                if (!File.Exists(filePath)) return APIResult.Fail(2, "图片不存在: " + filePath);
                string dir = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(FilePath)), "qh360images");
                Directory.CreateDirectory(dir);
                long id = NextId();
                string name = id + Path.GetExtension(filePath);
                File.Copy(filePath, Path.Combine(dir, name), true);
                string baseUrl = new Uri(dir + Path.DirectorySeparatorChar).AbsoluteUri;
                JObject img = new JObject { ["id"] = id, ["url"] = baseUrl.TrimEnd('/') + "/" + name, ["fileName"] = Path.GetFileName(filePath),
                    ["width"] = width, ["height"] = height, ["addTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
                ItemArray(a, "image").Add(img);
                Save();
                return APIResult.Ok(img.DeepClone());
            }
        }

        #endregion

        #region helpers

        IEnumerable<JObject> Accounts() { return ((JArray)_root["accounts"]).OfType<JObject>(); }

        JObject FindAccount(long id) { return Accounts().FirstOrDefault(a => (long)a["id"] == id); }

        static JObject StripAccount(JObject a)
        {
            JObject c = (JObject)a.DeepClone();
            c.Remove("items"); c.Remove("ranks");
            return c;
        }

        static List<JObject> Items(JObject account, string kind)
        {
            return ((account?["items"] as JObject)?[kind] as JArray ?? new JArray()).OfType<JObject>().ToList();
        }

        static JArray ItemArray(JObject account, string kind)
        {
            JObject items = account["items"] as JObject;
            if (items == null) account["items"] = items = new JObject();
            JArray list = items[kind] as JArray;
            if (list == null) items[kind] = list = new JArray();
            return list;
        }

        static int Remove(JObject account, string kind, Func<JObject, bool> match)
        {
            List<JObject> hit = Items(account, kind).Where(match).ToList();
            foreach (JObject i in hit) i.Remove();
            return hit.Count;
        }

        /// <summary>A new item id, never given before (counter "nextId" in the file, first set above the highest id).</summary>
        long NextId()
        {
            long next = (long?)_root["nextId"] ?? Accounts().SelectMany(a => ((a["items"] as JObject) ?? new JObject()).Properties())
                .SelectMany(p => (p.Value as JArray ?? new JArray()).OfType<JObject>()).Select(i => (long?)i["id"] ?? 0).DefaultIfEmpty(1000).Max() + 1;
            _root["nextId"] = next + 1;
            return next;
        }

        void Save() { File.WriteAllText(FilePath, _root.ToString(Formatting.Indented)); }

        static APIResult NoAccount(long id) { return APIResult.Fail(1, "账户不存在: " + id); }

        /// <summary>Stable FNV-1a hash of the parts (string.GetHashCode changes per run).</summary>
        static uint Hash(params string[] parts)
        {
            uint h = 2166136261;
            foreach (char ch in string.Join("|", parts)) { h ^= ch; h *= 16777619; }
            return h;
        }

        static JObject Numbers(uint h, decimal price)
        {
            int views = (int)(h % 300);
            int clicks = views * (int)(1 + (h >> 9) % 8) / 100;
            return new JObject { ["views"] = views, ["clicks"] = clicks, ["cost"] = Math.Round(clicks * price * (50 + (h >> 13) % 50) / 100m, 2) };
        }

        static JObject Parents(JObject row, long groupId, Dictionary<long, JObject> groups, Dictionary<long, JObject> camps)
        {
            JObject g; JObject c = null;
            groups.TryGetValue(groupId, out g);
            if (g != null) camps.TryGetValue((long)g["campaignId"], out c);
            row["campaignId"] = c?["id"]; row["campaignName"] = c?["name"];
            row["groupId"] = groupId; row["groupName"] = g?["name"];
            return row;
        }

        static JObject KeywordRow(JObject k, Dictionary<long, JObject> groups, Dictionary<long, JObject> camps, string day, string dev)
        {
            uint h = Hash("keyword", (string)k["id"], day, dev);
            JObject r = Parents(Numbers(h, (decimal?)k["price"] ?? 1m), (long?)k["groupId"] ?? 0, groups, camps);
            r["keywordId"] = k["id"]; r["keyword"] = k["word"]; r["matchType"] = k["matchType"];
            r["avgPosition"] = 1 + (h >> 17) % 40 / 10m;
            return r;
        }

        static JObject ItemRow(JObject i, string kind, string idName, Dictionary<long, JObject> groups, Dictionary<long, JObject> camps, string day, string dev)
        {
            JObject r = Parents(Numbers(Hash(kind, (string)i["id"], day, dev), 1m), (long?)i["groupId"] ?? 0, groups, camps);
            r[idName] = i["id"];
            if (i["title"] != null) r["title"] = i["title"];
            return r;
        }

        /// <summary>Sums views, clicks and cost of rows with the same key, keeping the named fields of the first row.</summary>
        static List<JObject> Sum(List<JObject> rows, Func<JObject, string> key, string[] keep)
        {
            return rows.GroupBy(key).Select(g =>
            {
                JObject r = new JObject();
                foreach (string f in keep) r[f] = g.First()[f];
                r["views"] = g.Sum(x => (int)x["views"]); r["clicks"] = g.Sum(x => (int)x["clicks"]); r["cost"] = g.Sum(x => (decimal)x["cost"]);
                return r;
            }).ToList();
        }

        #endregion
    }
}
