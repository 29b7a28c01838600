/*
 * Supplies the shared, static item lists that the editor's combo boxes and search panels bind to.
 * Most of the lists are built by FromEnum, which pairs each enum member with its AttachBinderData
 * label. The others are fixed lists whose values are strings or numbers. Each property is get-only
 * and built once, so every binding shares the same list instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Editor.Domain.CommEnum;
using Editor.Domain.EditorDB;
using Pro.Common;

namespace Editor.Domain.Common
{
    /// <summary>编辑面板、添加窗口和图库绑定的下拉框数据源（DisplayMemberPath "Text"，SelectedValuePath "Value"）。</summary>
    public static partial class CommonDataSource
    {
        /// <summary>每个成员一项，显示该成员的 AttachBinderData 文字。</summary>
        public static List<CommonControlItem> FromEnum<T>(params T[] members) where T : struct
        {
            // A null or empty argument means every member. Enum.GetValues returns the members
            // sorted by their underlying value, not in declaration order.
            IEnumerable<T> list = members != null && members.Length > 0 ? members : Enum.GetValues(typeof(T)).Cast<T>();
            // T is only constrained to struct, so the value is boxed and cast to Enum; a non-enum
            // struct would throw InvalidCastException here.
            return list.Select(m => new CommonControlItem(((Enum)(object)m).GetAttachBinderData(), m)).ToList();
        }

        /// <summary>
        /// Listing the members explicitly fixes both the subset and the order: Unpause is shown
        /// first, whatever the numeric values of the two members.
        /// </summary>
        public static List<CommonControlItem> PauseSource { get; } = FromEnum(EPause.Unpause, EPause.Pause);
        public static List<CommonControlItem> MatchTypeSource { get; } = FromEnum<EMatchType>();
        public static List<CommonControlItem> SearchIntentionSource { get; } = FromEnum<ESearchIntention>();
        public static List<CommonControlItem> PreciseSource { get; } = FromEnum<EPrecise>();
        public static List<CommonControlItem> PlanDeviceTypeSource { get; } = FromEnum<EPlanDeviceType>();
        /// <summary>创意图片的设备：电脑、手机、方图。</summary>
        public static List<CommonControlItem> PicDeviceTypeSource { get; } = FromEnum<EDeviceType>();

        /// <summary>列表项的标题点击：点击标题是否打开该项链接（1 打开，0 不打开）。</summary>
        // 取值是字符串：列表面板按 (string)Value 读它、写入文本列 ClickTitle1–6
        public static List<CommonControlItem> ClickTitleSource { get; } = new List<CommonControlItem>
        {
            new CommonControlItem("不可点击", "0"),
            new CommonControlItem("可点击", "1"),
        };

        /// <summary>高级搜索中关键词移动状态的筛选项。</summary>
        public static List<CommonControlItem> KeywordMobileOnlineStatus { get; } = FromEnum(EOnlineStatus.Effective, EOnlineStatus.NotOnline, EOnlineStatus.Pause_ExceedMaxPrice, EOnlineStatus.Keyword_NotOnline, EOnlineStatus.Local_Opt);
        /// <summary>高级搜索中创意移动状态的筛选项。</summary>
        public static List<CommonControlItem> IdeaMobileOnlineStatus { get; } = FromEnum(EOnlineStatus.Idea_Valid, EOnlineStatus.Idea_Paused, EOnlineStatus.Idea_Rejected, EOnlineStatus.Idea_Reviewing, EOnlineStatus.Idea_Invalid);

        /// <summary>图库的宽高比筛选（PicHouse 类型下拉框的取值）：99 全部，0 为 16:10，1 为 1:1，3 其他；首项即打开时所示的全部。</summary>
        public static List<CommonControlItem> ImageSearchSource { get; } = new List<CommonControlItem>
        {
            new CommonControlItem("全部", 99),
            new CommonControlItem("16:10", 0),
            new CommonControlItem("1:1", 1),
            new CommonControlItem("其他", 3),
        };

        /// <summary>图库的排序：0 最新上传，1 最早上传，2 清晰度由高至低，3 清晰度由低至高（宽×高）。</summary>
        public static List<CommonControlItem> ImageOrderSource { get; } = new List<CommonControlItem>
        {
            new CommonControlItem("最新上传", 0),
            new CommonControlItem("最早上传", 1),
            new CommonControlItem("清晰度由高至低", 2),
            new CommonControlItem("清晰度由低至高", 3),
        };

        /// <summary>当前账户的关键词标签；由加载账户的一方（Editor.BLL）填充。</summary>
        public static ObservableCollection<MTabs> TabsSource { get; } = new ObservableCollection<MTabs>();
    }
}
