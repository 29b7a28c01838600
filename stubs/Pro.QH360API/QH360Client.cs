// 替身：代替 360 推广平台接口（Pro.QH360API）：按 JSON 数据文件（账户及其推广物料、图片、关键词排名、地区）作答，
// 上传写回该文件。报告行：关键词、创意、子链、凤舞每个物料一行，数值由哈希生成；账户、计划、单元、无效点击由关键词行
// 汇总（无效点击数另由哈希取）；搜索词逐条取自关键词行（搜索词即关键词）；地区、城市按地区列表每项一行，数值由哈希生成。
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
    /// 平台服务。物料是某一类的普通 JSON 对象（"campaign"、"group"、"keyword"、"creative"、
    /// "sublink"、"image" 或凤舞类如 "lists"），各有数字 "id"；单元记所属计划的 "campaignId"，
    /// 单元下的物料记所属单元的 "groupId"。读操作返回副本；写操作保存文件。
    /// </summary>
    public class QH360Client
    {
        static readonly string[] EntityKinds = { "campaign", "group", "keyword", "creative", "sublink", "image" };
        static readonly object _defaultLock = new object();
        static QH360Client _default;

        /// <summary>数据文件的路径；默认为程序旁的 qh360data.json。</summary>
        public static string DataFilePath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "qh360data.json");

        /// <summary>基于 DataFilePath 的服务（路径改变时重新打开）。</summary>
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

        /// <summary>地区列表：先是 "全国"（代码 0），然后每个省份（上级 "1000"）后跟它的城市。</summary>
        public List<MRegionCodeItem> Regions { get; private set; }

        private QH360Client(string path)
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

        /// <summary>一个账户（不含其物料），没有时为 null。</summary>
        public JObject GetAccount(long accountId)
        {
            lock (_lock)
            {
                JObject a = FindAccount(accountId);
                return a == null ? null : StripAccount(a);
            }
        }

        /// <summary>账户某一类的物料（没有时为空）。</summary>
        public List<JObject> GetItems(long accountId, string kind)
        {
            lock (_lock) return Items(FindAccount(accountId), kind).Select(i => (JObject)i.DeepClone()).ToList();
        }

        /// <summary>登录状态：账户的 "loginStatus"（LoginResultType 的名称，默认 Success）；未知账户为 Failure。</summary>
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
                JObject r = (JObject)hit.DeepClone();
                r["region"] = region;
                return r;
            }
        }

        /// <summary>此客户的登录二维码所编码的文字（数据文件的 "weixinCode"，{0} = 客户 ID）。</summary>
        public string GetWeixinCode(string customerId)
        {
            lock (_lock) return string.Format((string)_root["weixinCode"] ?? "{0}", customerId);
        }

        /// <summary>
        /// 按天的报告行，相同输入总得到相同的行。level：account、campaign、group、keyword、creative、
        /// sublink、fengwu、region、city、invalidClick、queryword。device："computer"、"mobile"，null 或 "all" 表示两者。
        /// 每行：date（yyyy-MM-dd）、device、views、clicks、cost；另加所在层级的 ID 和名称（计划 campaignId/campaignName、
        /// 单元 groupId/groupName、关键词 keywordId/keyword/avgPosition、创意 creativeId/title、子链 sublinkId、凤舞 fengwuId/fengwuType、
        /// 省份 provinceCode/provinceName、城市 cityCode/cityName、无效点击 invalidClicks/invalidCost、搜索词 queryword/triggerType）。
        /// 今天以后的日期没有行；没有展示（views）的行不返回。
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
                                part = kw.Select(r =>
                                {
                                    JObject q = (JObject)r.DeepClone();
                                    q["queryword"] = (string)r["keyword"];
                                    q["triggerType"] = (string)r["matchType"];
                                    return q;
                                }).ToList();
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
                                    r["provinceCode"] = prov.areacode;
                                    r["provinceName"] = prov.areaname;
                                    if (level == "city")
                                    {
                                        r["cityCode"] = x.areacode;
                                        r["cityName"] = x.areaname;
                                    }
                                    return r;
                                }).ToList();
                                break;
                            default: part = new List<JObject>(); break;
                        }
                        foreach (JObject r in part.Where(r => (int)r["views"] > 0))
                        {
                            r["date"] = day;
                            r["device"] = dev;
                            rows.Add(r);
                        }
                    }
                return rows;
            }
        }

        #endregion

        #region write

        /// <summary>修改账户字段（如 budget、excludeIps）；Data = 该账户。</summary>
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

        /// <summary>添加或替换某一类的物料（"id" 已有的替换，其余添加，没有 "id" 的分配新 id）；Data = 按顺序的 id（List&lt;long&gt;）。</summary>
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
                    else
                    {
                        if (id <= 0) copy["id"] = id = NextId();
                        list.Add(copy);
                    }
                    ids.Add(id);
                }
                Save();
                return APIResult.Ok(ids);
            }
        }

        /// <summary>删除某一类的物料；删除计划或单元时一并删除其下的物料。Data = 删除的个数。</summary>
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
                    gone = new HashSet<long>(gs);
                    kind = "group";
                }
                if (kind == "group")
                    foreach (JProperty p in ((a["items"] as JObject) ?? new JObject()).Properties().ToList())
                        count += Remove(a, p.Name, i => i["groupId"] != null && gone.Contains((long)i["groupId"]));
                Save();
                return APIResult.Ok(count);
            }
        }

        /// <summary>把配额重置为账户的 "quotaTotal"；Data = ResetQuota。带 "quotaResetError"（错误代码）的账户以该代码失败。</summary>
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

        /// <summary>把图片文件存入数据文件旁的图片文件夹，并加入账户的 "image" 物料
        /// （id、url、fileName、width、height、addTime）；Data = 该物料。</summary>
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

        IEnumerable<JObject> Accounts()
        {
            return ((JArray)_root["accounts"]).OfType<JObject>();
        }

        JObject FindAccount(long id)
        {
            return Accounts().FirstOrDefault(a => (long)a["id"] == id);
        }

        static JObject StripAccount(JObject a)
        {
            JObject c = (JObject)a.DeepClone();
            c.Remove("items");
            c.Remove("ranks");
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

        /// <summary>新的物料 id，从未分配过（文件中的计数器 "nextId"，初值取最大 id 之上）。</summary>
        long NextId()
        {
            long next = (long?)_root["nextId"] ?? Accounts().SelectMany(a => ((a["items"] as JObject) ?? new JObject()).Properties())
                .SelectMany(p => (p.Value as JArray ?? new JArray()).OfType<JObject>()).Select(i => (long?)i["id"] ?? 0).DefaultIfEmpty(1000).Max() + 1;
            _root["nextId"] = next + 1;
            return next;
        }

        void Save()
        {
            File.WriteAllText(FilePath, _root.ToString(Formatting.Indented));
        }

        static APIResult NoAccount(long id)
        {
            return APIResult.Fail(1, "账户不存在: " + id);
        }

        /// <summary>各部分的稳定 FNV-1a 哈希（string.GetHashCode 每次运行都不同）。</summary>
        static uint Hash(params string[] parts)
        {
            uint h = 2166136261;
            foreach (char ch in string.Join("|", parts))
            {
                h ^= ch;
                h *= 16777619;
            }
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
            JObject g;
            JObject c = null;
            groups.TryGetValue(groupId, out g);
            if (g != null) camps.TryGetValue((long)g["campaignId"], out c);
            row["campaignId"] = c?["id"];
            row["campaignName"] = c?["name"];
            row["groupId"] = groupId;
            row["groupName"] = g?["name"];
            return row;
        }

        static JObject KeywordRow(JObject k, Dictionary<long, JObject> groups, Dictionary<long, JObject> camps, string day, string dev)
        {
            uint h = Hash("keyword", (string)k["id"], day, dev);
            JObject r = Parents(Numbers(h, (decimal?)k["price"] ?? 1m), (long?)k["groupId"] ?? 0, groups, camps);
            r["keywordId"] = k["id"];
            r["keyword"] = k["word"];
            r["matchType"] = k["matchType"];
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

        /// <summary>把键相同的行的 views、clicks、cost 相加，指定字段取第一行的值。</summary>
        static List<JObject> Sum(List<JObject> rows, Func<JObject, string> key, string[] keep)
        {
            return rows.GroupBy(key).Select(g =>
            {
                JObject r = new JObject();
                foreach (string f in keep) r[f] = g.First()[f];
                r["views"] = g.Sum(x => (int)x["views"]);
                r["clicks"] = g.Sum(x => (int)x["clicks"]);
                r["cost"] = g.Sum(x => (decimal)x["cost"]);
                return r;
            }).ToList();
        }

        #endregion
    }
}
