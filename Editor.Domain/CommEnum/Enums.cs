using Pro.Common;

namespace Editor.Domain.CommEnum
{
    /// <summary>DBKey 所指数据库的类型：每个账户一个。</summary>
    public enum EDBType
    {
        UserDB = 0,
    }

    /// <summary>数据行/树节点的层级类型。树形选择器以 Account、Plan、Group 为三级。</summary>
    public enum EDataType
    {
        [AttachBinderData("账户")] Account = 0,
        [AttachBinderData("计划")] Plan = 1,
        [AttachBinderData("单元")] Group = 2,
        [AttachBinderData("关键词")] Keyword = 3,
        [AttachBinderData("创意")] Idea = 4,
        [AttachBinderData("图片")] Image = 5,
        [AttachBinderData("子链")] Sublink = 6,
        [AttachBinderData("电话")] Phone = 7,
        [AttachBinderData("子域")] Windows = 8,
        [AttachBinderData("指南")] Guides = 9,
        [AttachBinderData("链接")] Links = 10,
        [AttachBinderData("列表")] Lists = 11,
        [AttachBinderData("短指南")] ShortGuides = 12,
        [AttachBinderData("PC短子链")] PCShortSublinks = 13,
        [AttachBinderData("移动短子链")] MobileShortSublinks = 14,
        /// <summary>按“行业”打开的批量编辑（BatchCommand.OpenBatchWindowByIndustry）。</summary>
        [AttachBinderData("行业")] Industry = 15,
    }

    /// <summary>暂停或启用。</summary>
    public enum EPause
    {
        /// <summary>
        /// -1 keeps 未知 apart from the default 0 (Unpause); BSync uploads anything but Pause as
        /// "enable".
        /// </summary>
        [AttachBinderData("未知")] 未知 = -1,
        [AttachBinderData("启用")] Unpause = 0,
        [AttachBinderData("暂停")] Pause = 1,
    }

    /// <summary>账户、计划、单元、关键词、创意等在平台上的状态。</summary>
    public enum EOnlineStatus
    {
        /// <summary>
        /// BSync gives every downloaded row this status.
        /// </summary>
        [AttachBinderData("有效")] Effective = 0,
        [AttachBinderData("未上线")] NotOnline = 1,
        [AttachBinderData("登录中")] 登陆中 = 2,
        [AttachBinderData("指数Top5")] 指数Top5 = 3,
        [AttachBinderData("在线")] 在线 = 4,
        [AttachBinderData("账号异常")] 账号异常 = 5,
        [AttachBinderData("投放中")] Running = 10,
        [AttachBinderData("暂停推广(超出最高价)")] Pause_ExceedMaxPrice = 11,
        [AttachBinderData("暂时问题")] Temporary_Issue = 12,
        [AttachBinderData("本地操作")] Local_Opt = 13,
        [AttachBinderData("临时创意")] Temporary_Idea = 14,
        [AttachBinderData("关键词未上线")] Keyword_NotOnline = 15,
        [AttachBinderData("电话未上线")] Phone_NotOnline = 16,
        [AttachBinderData("资源投放")] Resource_Delivery = 20,
        [AttachBinderData("资源推广")] Resource_Spread = 21,
        [AttachBinderData("资源创意")] Resource_Idea = 22,
        [AttachBinderData("资源创意投放")] Resource_IdeaDelivery = 23,
        [AttachBinderData("资源创意推广")] Resource_IdeaSpread = 24,
        [AttachBinderData("创意推广")] Idea_Spread = 25,
        [AttachBinderData("同项创意推广")] Same_Item_Idea_Spread = 26,
        [AttachBinderData("服务Cookie")] Serve_Cookie = 27,
        [AttachBinderData("创意有效")] Idea_Valid = 30,
        [AttachBinderData("创意暂停")] Idea_Paused = 31,
        [AttachBinderData("创意被拒")] Idea_Rejected = 32,
        [AttachBinderData("创意审核中")] Idea_Reviewing = 33,
        [AttachBinderData("创意无效")] Idea_Invalid = 34,
        [AttachBinderData("子链有效")] Sublink_Valid = 40,
        [AttachBinderData("子链暂停")] Sublink_Paused = 41,
        [AttachBinderData("子链被拒")] Sublink_Rejected = 42,
        [AttachBinderData("子链审核中")] Sublink_Reviewing = 43,
        [AttachBinderData("子链无效")] Sublink_Invalid = 44,
        [AttachBinderData("Impala")] Impala = 50,
        [AttachBinderData("KitePlane")] KitePlane = 51,
        [AttachBinderData("VariCell")] VariCell = 52,
        [AttachBinderData("图片有效")] Picture_Valid = 60,
        [AttachBinderData("图片审核中")] Picture_Reviewing = 61,
        [AttachBinderData("图片被拒")] Picture_Rejected = 62,
        [AttachBinderData("图片无效")] Picture_Invalid = 63,
        [AttachBinderData("推广有效")] Extension_Valid = 70,
        [AttachBinderData("推广审核中")] Extension_Reviewing = 71,
        [AttachBinderData("推广被拒")] Extension_Rejected = 72,
        [AttachBinderData("推广暂停")] Extension_Paused = 73,
        [AttachBinderData("推广无效")] Extension_Invalid = 74,
    }

    public enum EDeviceType
    {
        [AttachBinderData("电脑")] PC = 0,
        [AttachBinderData("手机")] Mobile = 1,
        /// <summary>
        /// BSync has no platform value for Square: it uploads as "computer" and downloads as PC.
        /// </summary>
        [AttachBinderData("方图")] Square = 2,
    }

    public enum EPlanDeviceType
    {
        /// <summary>
        /// Values don't follow display order: Mobile is 1 and PC is 2, so stored numbers must be
        /// mapped by name, not position.
        /// </summary>
        [AttachBinderData("全部设备")] All = 0,   // 0：库中计划的默认值
        [AttachBinderData("电脑")] PC = 2,
        [AttachBinderData("手机")] Mobile = 1,
    }

    public enum EMatchType
    {
        /// <summary>
        /// BSync uploads the lowercased name ("exact", "phrase", "broad"), so renaming a member
        /// changes what is sent; unknown names download as Exact.
        /// </summary>
        [AttachBinderData("精确")] Exact = 1,
        [AttachBinderData("短语")] Phrase = 2,
        [AttachBinderData("广泛")] Broad = 3,
    }

    public enum EPrecise
    {
        [AttachBinderData("关闭")] Off = 0,
        [AttachBinderData("开启")] On = 1,
    }

    public enum ESearchIntention
    {
        [AttachBinderData("关闭")] Off = 0,
        [AttachBinderData("开启")] On = 1,
    }

    /// <summary>行的来源：用户自己的词、系统（平台）的词、设备标签。</summary>
    // 关键词面板只在 Tag == System 时让关键词文字可改，而下载、添加、粘贴都不填 Tag：System 取 0，即每行的默认值
    public enum ETagType
    {
        [AttachBinderData("系统")] System = 0,
        [AttachBinderData("关键词")] Word = 1,
        [AttachBinderData("设备标签")] DeviceTag = 2,
    }

    public enum ETaskType
    {
        [AttachBinderData("普通任务")] Normal = 0,
        [AttachBinderData("任务命令")] GeneralTask = 1,
        [AttachBinderData("素材操作")] ModelOperate = 2,
        [AttachBinderData("查询排名")] QueryRankWord = 3,
    }

    public enum ETaskStatus
    {
        Executing = 0,
        Completed = 1,
    }

    public enum ERepeatStatus
    {
        NoRepeat = 0,
        /// <summary>由 Editor.BLL 的 UpdateRepeat 标在重复行上。</summary>
        Repeat = 2,
    }

    public enum EConflictsStatus
    {
        NoConflict = 0,
        /// <summary>本地行与平台上的行都被修改过。</summary>
        Conflict = 1,
    }

    public enum EPlatformType
    {
        [AttachBinderData("360搜索")] QH360 = 0,
        [AttachBinderData("百度搜索")] BaiduSearch = 1,
        [AttachBinderData("搜狗")] Sogou_1 = 2,
        [AttachBinderData("搜狗2")] Sogou_2 = 3,
    }

    public enum EQueryType
    {
        [AttachBinderData("关注")] Heed = 0,
        [AttachBinderData("价格")] Price = 1,
        [AttachBinderData("排名")] Rank = 2,
    }

    /// <summary>树搜索任务的键（添加窗口的目标树）。</summary>
    public enum TreeViewSearchType
    {
        Text = 0,
        Exist = 1,
        OnlineStatus = 2,
        Pause = 3,
    }

    /// <summary>创意预览中创意的展示位置。</summary>
    public enum IdeaPreviewPost
    {
        Left = 0,
        Right = 2,
        Mobile = 3,
    }
}
