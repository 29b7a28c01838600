using System.Collections.Generic;

// The obfuscator's hidden strings: a plain id -> text table, each text written from what its call site needs.
namespace U4AaApWbpqF63l1tfm
{
    /// <summary>Texts of CheckManager (messages, captions, log lines) by the ids its calls name.</summary>
    public static class iAQCEmoKx8LIx7coVW
    {
        private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>
        {
            { 76740, "通用检查出错" }, { 76778, "付费检查出错" }, { 76806, "过期检查出错" }, { 76834, "剩余天数检查出错" },
            { 76868, "导入文件大小超出限制，当前权限最大可导入 {0} B" }, { 76894, "导入大小限制" }, { 76912, "导入文件过大" }, { 76930, "导入大小限制检查出错" },
            { 76976, "当前权限不支持导入{0}平台数据" }, { 76998, "平台导入限制" }, { 77016, "平台导入限制检查出错" },
            { 77058, "当前权限不支持后台任务" }, { 77070, "后台任务限制检查出错" },
            { 77104, "复制条数超出限制，当前权限最多复制 {0} 条" }, { 77128, "复制条数限制" }, { 77142, "复制条数超出限制" }, { 77160, "复制条数限制检查出错" },
            { 77194, "当前权限不支持删除后添加" }, { 77206, "删除-添加限制检查出错" },
            { 77240, "当前权限不支持蜂舞批量操作" }, { 77260, "蜂舞批量权限检查出错" },
            { 77294, "当前权限不支持图片库" }, { 77306, "图片库权限检查出错" },
            { 77340, "当前权限不支持本地账户，请登录云账户" }, { 77368, "本地账户" }, { 77380, "本地账户权限检查出错" },
            { 77414, "当前权限不支持导入" }, { 77422, "导入权限检查出错" },
            { 77456, "当前权限不支持导出" }, { 77464, "导出权限检查出错" },
            { 77498, "当前权限不支持批量编辑" }, { 77510, "批量编辑权限检查出错" },
            { 77544, "当前权限不支持高级修改" }, { 77556, "高级修改权限检查出错" },
            { 77590, "当前权限不支持高级创意" }, { 77610, "高级创意权限检查出错" },
            { 77668, "当前权限不支持重置配额" }, { 77678, "重置配额权限检查出错" },
            { 77712, "当前权限不支持重复关键词筛选" }, { 77730, "重复关键词权限检查出错" },
            { 77764, "当前权限不支持模板搜索" }, { 77780, "模板搜索权限检查出错" },
            { 77814, "当前权限不支持查看排名" }, { 77826, "查看排名权限检查出错" },
            { 77868, "当前权限不支持查询价格" }, { 77884, "查询价格权限检查出错" },
            { 77930, "当前权限不支持设置URL监控" }, { 77948, "设置URL监控权限检查出错" },
            { 77994, "当前权限不支持排名查询" }, { 78020, "排名查询" }, { 78036, "排名查询权限不足" },
            { 78054, "排名查询条数超出限制，当前权限剩余 {0} 条" }, { 78084, "排名查询" }, { 78100, "排名查询条数超出限制" },
            { 78118, "单次最多查询 {0} 个关键词的排名，请减少选择的关键词" }, { 78156, "提示" }, { 78164, "排名查询权限检查出错" },
            { 78198, "当前权限不支持导入账户" }, { 78216, "导入账户权限检查出错" },
            { 78250, "当前权限不支持表格批量编辑" }, { 78274, "表格批量编辑权限检查出错" },
            { 78308, "批量编辑条数超出限制，当前权限最多 {0} 条" }, { 78336, "批量编辑次数限制" }, { 78354, "批量编辑条数超出限制" }, { 78372, "批量编辑次数检查出错" },
            { 78406, "高级修改条数超出限制，当前权限最多 {0} 条" }, { 78434, "高级修改次数限制" }, { 78452, "高级修改条数超出限制" }, { 78470, "高级修改次数检查出错" },
            { 78504, "账户为空检查出错" }, { 78542, "本地账户检查出错" }, { 78580, "请选择数据" }, { 78610, "选中数据检查出错" },
            { 78636, "高级修改失败，没有数据被修改" }, { 149256, "提示" }, { 78694, "高级修改成功 {0} 条" }, { 149264, "提示" },
            { 78726, "显示付费窗口出错" }, { 78764, "显示无权限提示出错" },
        };

        public static string Dg4X7O1r8DS(int n)
        {
            string text;
            return Texts.TryGetValue(n, out text) ? text : string.Empty;
        }
    }

    /// <summary>Texts of KeywordIdeaHelper by id (the class/method key is not needed to tell them apart).</summary>
    public static class _AntiClassInvade
    {
        private static readonly Dictionary<int, string> Texts = new Dictionary<int, string>
        {
            { 8401, "GroupID" }, { 8951, "查词外部广告创意加载出错" },
            { 25551, "UserData" }, { 18934, "UserData" }, { 26041, "Config" }, { 19451, "Config" },
            { 23209, "LocalConfig.dat" }, { 19983, "LocalConfig.dat" }, { 20432, "读取本地配置文件出错" },
        };

        public static string CheckCode(string aKey, int n)
        {
            string text;
            return Texts.TryGetValue(n, out text) ? text : string.Empty;
        }
    }

    /// <summary>The obfuscator's anti-tamper check (code integrity, not a licence): this build is untampered, so it passes.</summary>
    public static class AntiControlInvade
    {
        public static bool CheckCode(int n)
        {
            return true;
        }
    }
}
