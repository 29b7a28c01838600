/*
 * Lists every column the advanced search can filter on, and the comparisons each column allows.
 * Each EAdSearchAll member carries a SearchColumnAttribute with a column name, a JW_* table, a
 * value type and a title. AttachSearchColumnData reads that attribute back through reflection.
 * DicAdWheres calls it once per member to map each member to the operators its value type permits.
 * The SearchItems* collections then choose which members each object level's panel offers, and
 * each collection draws on a single table. Many members name the same column and table and differ
 * only in member name and title.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Pro.Common;
using Editor.Domain.SQL.Enum;

namespace Editor.Domain.Common.Filter
{
    /// <summary>高级搜索的列：各自指明其 JW_* 列、表、值类型和标题。</summary>
    public enum EAdSearchAll
    {
        /// <summary>
        /// Members 0 to 12 are the Pause column of each table, typed Collection, so DicAdWheres
        /// gives each of them only the IN operator. The table, not the column name, tells
        /// CampaignPause and AdgroupPause apart.
        /// </summary>
        [SearchColumn("Pause", "JW_Plan", SearchColumnValueType.Collection, "CampaignPause")] CampaignPause = 0,
        [SearchColumn("Pause", "JW_Group", SearchColumnValueType.Collection, "AdgroupPause")] AdgroupPause = 1,
        [SearchColumn("Pause", "JW_Keyword", SearchColumnValueType.Collection, "KeywordPause")] KeywordPause = 2,
        [SearchColumn("Pause", "JW_Idea", SearchColumnValueType.Collection, "IdeaPause")] IdeaPause = 3,
        /// <summary>
        /// The pauses of sublinks and mobile sublinks live in different tables, JW_Sublink and
        /// JW_Phone, although both columns are named Pause.
        /// </summary>
        [SearchColumn("Pause", "JW_Sublink", SearchColumnValueType.Collection, "SublinkPause")] SublinkPause = 4,
        [SearchColumn("Pause", "JW_Phone", SearchColumnValueType.Collection, "MobileSublinkPause")] MobileSublinkPause = 5,
        /// <summary>
        /// Unlike its neighbours, this member reads a column named ImagePause rather than Pause.
        /// Image_Pause (101) reads Pause on the same JW_Image table, so the two do not compare the
        /// same data.
        /// </summary>
        [SearchColumn("ImagePause", "JW_Image", SearchColumnValueType.Collection, "ImagePause")] ImagePause = 6,
        [SearchColumn("Pause", "JW_Windows", SearchColumnValueType.Collection, "WindowsPause")] WindowsPause = 7,
        [SearchColumn("Pause", "JW_Guides", SearchColumnValueType.Collection, "GuidePause")] GuidePause = 8,
        [SearchColumn("Pause", "JW_Links", SearchColumnValueType.Collection, "LinkPause")] LinkPause = 9,
        [SearchColumn("Pause", "JW_Lists", SearchColumnValueType.Collection, "ListPause")] ListPause = 10,
        /// <summary>
        /// ShortSublinkPause targets JW_PCShortSublinks, the table that the YiDongZi_ members also
        /// use. The mobile short sublinks have their own three members on JW_MobileShortSublinks at
        /// the end of the enum.
        /// </summary>
        [SearchColumn("Pause", "JW_PCShortSublinks", SearchColumnValueType.Collection, "ShortSublinkPause")] ShortSublinkPause = 11,
        [SearchColumn("Pause", "JW_ShortGuides", SearchColumnValueType.Collection, "ShortGuidePause")] ShortGuidePause = 12,
        /// <summary>
        /// Members 13 to 25 cover the same tables in the same order, this time for the OnlineStatus
        /// column, again typed Collection and limited to IN.
        /// </summary>
        [SearchColumn("OnlineStatus", "JW_Plan", SearchColumnValueType.Collection, "CampaignStatus")] CampaignStatus = 13,
        [SearchColumn("OnlineStatus", "JW_Group", SearchColumnValueType.Collection, "AdgroupStatus")] AdgroupStatus = 14,
        /// <summary>
        /// The keyword status reads OnlineStatus on JW_Keyword; the mobile status of keywords is a
        /// separate column, MobileOnlineStatus (26).
        /// </summary>
        [SearchColumn("OnlineStatus", "JW_Keyword", SearchColumnValueType.Collection, "KeywordStatus")] KeywordStatus = 15,
        [SearchColumn("OnlineStatus", "JW_Idea", SearchColumnValueType.Collection, "IdeaStatus")] IdeaStatus = 16,
        [SearchColumn("OnlineStatus", "JW_Sublink", SearchColumnValueType.Collection, "SublinkStatus")] SublinkStatus = 17,
        [SearchColumn("OnlineStatus", "JW_Phone", SearchColumnValueType.Collection, "MobileSublinkStatus")] MobileSublinkStatus = 18,
        /// <summary>
        /// As with the pause, the image table uses its own column name, ImageStatus, while
        /// Image_OnlineStatus (85) reads OnlineStatus on JW_Image.
        /// </summary>
        [SearchColumn("ImageStatus", "JW_Image", SearchColumnValueType.Collection, "ImageStatus")] ImageStatus = 19,
        /// <summary>
        /// The status columns of the windows, guides, links, lists and both short-item tables all
        /// share the name OnlineStatus; only DType differs among these members.
        /// </summary>
        [SearchColumn("OnlineStatus", "JW_Windows", SearchColumnValueType.Collection, "WindowsStatus")] WindowsStatus = 20,
        [SearchColumn("OnlineStatus", "JW_Guides", SearchColumnValueType.Collection, "GuideStatus")] GuideStatus = 21,
        [SearchColumn("OnlineStatus", "JW_Links", SearchColumnValueType.Collection, "LinkStatus")] LinkStatus = 22,
        [SearchColumn("OnlineStatus", "JW_Lists", SearchColumnValueType.Collection, "ListStatus")] ListStatus = 23,
        [SearchColumn("OnlineStatus", "JW_PCShortSublinks", SearchColumnValueType.Collection, "ShortSublinkStatus")] ShortSublinkStatus = 24,
        [SearchColumn("OnlineStatus", "JW_ShortGuides", SearchColumnValueType.Collection, "ShortGuideStatus")] ShortGuideStatus = 25,
        /// <summary>
        /// Among these members, only the keyword and idea tables have a MobileOnlineStatus column;
        /// Keyword_MobileOnlineStatus (92) and Idea_MobileOnlineStatus (93) point to the same two
        /// columns.
        /// </summary>
        [SearchColumn("MobileOnlineStatus", "JW_Keyword", SearchColumnValueType.Collection, "KeywordMobileStatus")] KeywordMobileStatus = 26,
        [SearchColumn("MobileOnlineStatus", "JW_Idea", SearchColumnValueType.Collection, "IdeaMobileStatus")] IdeaMobileStatus = 27,
        /// <summary>
        /// Device filters use different column names per table: sublinks read DeviceType and images
        /// read Type. Both are Collection values, so only IN is offered.
        /// </summary>
        [SearchColumn("DeviceType", "JW_Sublink", SearchColumnValueType.Collection, "SublinkDevice")] SublinkDevice = 28,
        [SearchColumn("Type", "JW_Image", SearchColumnValueType.Collection, "ImageDevice")] ImageDevice = 29,
        /// <summary>
        /// The match type is a Collection value on JW_Keyword; Keyword_MatchType (108) repeats the
        /// same column.
        /// </summary>
        [SearchColumn("MatchType", "JW_Keyword", SearchColumnValueType.Collection, "MatchType")] MatchType = 30,
        /// <summary>
        /// This member and Keyword (43) both map to Word on JW_Keyword as String values. Each
        /// offers Like, NotLike, Equal and NotEqual, and a filter on either compares the same
        /// column.
        /// </summary>
        [SearchColumn("Word", "JW_Keyword", SearchColumnValueType.String, "关键词")] 关键词 = 31,
        /// <summary>
        /// Digital members fall to the default branch of DicAdWheres.Signs and get six comparisons:
        /// Equal, NotEqual, GreaterThan, GreaterThanOrEqual, LessThan and LessThanOrEqual.
        /// </summary>
        [SearchColumn("AccountID", "JW_Plan", SearchColumnValueType.Digital, "AccountID")] AccountID = 32,
        /// <summary>
        /// The column name ID appears on many tables: CampaignId here, then AdgroupId, KeywordId,
        /// IdeaId, SublinkId, WindowsId, GuideId, ImageId and ListId. Only DType tells them apart.
        /// </summary>
        [SearchColumn("ID", "JW_Plan", SearchColumnValueType.Digital, "CampaignId")] CampaignId = 33,
        [SearchColumn("UserId", "JW_Plan", SearchColumnValueType.Digital, "UserId")] UserId = 34,
        /// <summary>
        /// UserId and VideoId are Digital, so they accept ordering comparisons as well as equality.
        /// </summary>
        [SearchColumn("VideoID", "JW_Plan", SearchColumnValueType.Digital, "VideoId")] VideoId = 35,
        /// <summary>
        /// Status here is a String column, separate from the Collection-typed OnlineStatus on the
        /// same table, so it takes text comparisons instead of IN.
        /// </summary>
        [SearchColumn("Status", "JW_Plan", SearchColumnValueType.String, "Status")] Status = 36,
        [SearchColumn("DataStatus", "JW_Plan", SearchColumnValueType.String, "DataStatus")] DataStatus = 37,
        [SearchColumn("BaseType", "JW_Group", SearchColumnValueType.String, "BaseType")] BaseType = 38,
        [SearchColumn("ID", "JW_Group", SearchColumnValueType.Digital, "AdgroupId")] AdgroupId = 39,
        [SearchColumn("FacilityCategory", "JW_Group", SearchColumnValueType.String, "FacilityCategory")] FacilityCategory = 40,
        /// <summary>
        /// ModifyTime is the only DateTime member. Signs has no DateTime case, so it gets the same
        /// six comparisons as a Digital column.
        /// </summary>
        [SearchColumn("ModifyTime", "JW_Group", SearchColumnValueType.DateTime, "ModifyTime")] ModifyTime = 41,
        /// <summary>
        /// BaseWord and Word are separate String columns of JW_Keyword, each searched with Like,
        /// NotLike, Equal or NotEqual.
        /// </summary>
        [SearchColumn("BaseWord", "JW_Keyword", SearchColumnValueType.String, "BaseWord")] BaseWord = 42,
        [SearchColumn("Word", "JW_Keyword", SearchColumnValueType.String, "Keyword")] Keyword = 43,
        /// <summary>
        /// The keyword price columns Price, DisPrice, MobilePrice, MobileDisPrice and OfflinePrice
        /// are all Digital, so each one allows range filters such as GreaterThanOrEqual.
        /// </summary>
        [SearchColumn("Price", "JW_Keyword", SearchColumnValueType.Digital, "Price")] Price = 44,
        [SearchColumn("DisPrice", "JW_Keyword", SearchColumnValueType.Digital, "DisPrice")] DisPrice = 45,
        [SearchColumn("MobilePrice", "JW_Keyword", SearchColumnValueType.Digital, "MobilePrice")] MobilePrice = 46,
        [SearchColumn("MobileDisPrice", "JW_Keyword", SearchColumnValueType.Digital, "MobileDisPrice")] MobileDisPrice = 47,
        [SearchColumn("OfflinePrice", "JW_Keyword", SearchColumnValueType.Digital, "OfflinePrice")] OfflinePrice = 48,
        /// <summary>
        /// Quality is typed Digital, so it can be filtered by range like the prices.
        /// </summary>
        [SearchColumn("ID", "JW_Keyword", SearchColumnValueType.Digital, "KeywordId")] KeywordId = 49,
        [SearchColumn("Quality", "JW_Keyword", SearchColumnValueType.Digital, "Quality")] Quality = 50,
        [SearchColumn("Title", "JW_Idea", SearchColumnValueType.String, "Title")] Title = 51,
        [SearchColumn("SubTitle", "JW_Idea", SearchColumnValueType.String, "SubTitle")] SubTitle = 52,
        /// <summary>
        /// Member names and stored columns differ here: Url reads VisitUrl and MobileUrl reads
        /// MobileVisitUrl on JW_Idea.
        /// </summary>
        [SearchColumn("VisitUrl", "JW_Idea", SearchColumnValueType.String, "Url")] Url = 53,
        [SearchColumn("MobileVisitUrl", "JW_Idea", SearchColumnValueType.String, "MobileUrl")] MobileUrl = 54,
        [SearchColumn("IdeaTag", "JW_Idea", SearchColumnValueType.String, "IdeaTag")] IdeaTag = 55,
        [SearchColumn("ID", "JW_Idea", SearchColumnValueType.Digital, "IdeaId")] IdeaId = 56,
        /// <summary>
        /// Description1 and Description2 read Desc1 and Desc2. DescriptionOne and DescriptionTwo
        /// (118, 119) read the same two columns under other titles.
        /// </summary>
        [SearchColumn("Desc1", "JW_Idea", SearchColumnValueType.String, "Description1")] Description1 = 57,
        [SearchColumn("Desc2", "JW_Idea", SearchColumnValueType.String, "Description2")] Description2 = 58,
        [SearchColumn("UserName", "JW_Idea", SearchColumnValueType.String, "UserName")] UserName = 59,
        /// <summary>
        /// The sublink ID is Digital; the sublink's text and extra URL are the String columns Desc
        /// and DescUrl.
        /// </summary>
        [SearchColumn("ID", "JW_Sublink", SearchColumnValueType.Digital, "SublinkId")] SublinkId = 60,
        [SearchColumn("DescUrl", "JW_Sublink", SearchColumnValueType.String, "ExtraUrl")] ExtraUrl = 61,
        [SearchColumn("Desc", "JW_Sublink", SearchColumnValueType.String, "SublinkName")] SublinkName = 62,
        /// <summary>
        /// ShortUrl and ShortName both read the single Links column of JW_PCShortSublinks, so a
        /// filter chosen under either title compares the same text.
        /// </summary>
        [SearchColumn("Links", "JW_PCShortSublinks", SearchColumnValueType.String, "ShortUrl")] ShortUrl = 63,
        [SearchColumn("Links", "JW_PCShortSublinks", SearchColumnValueType.String, "ShortName")] ShortName = 64,
        /// <summary>
        /// The windows and guides tables each have a Digital ID plus a name column typed String
        /// (WindowsName, GuideName).
        /// </summary>
        [SearchColumn("ID", "JW_Windows", SearchColumnValueType.Digital, "WindowsId")] WindowsId = 65,
        [SearchColumn("WindowsName", "JW_Windows", SearchColumnValueType.String, "WindowsName")] WindowsName = 66,
        /// <summary>
        /// GuideUrl, EquipType and HighlightWord are also String columns on JW_Guides, so each is
        /// searched by text.
        /// </summary>
        [SearchColumn("ID", "JW_Guides", SearchColumnValueType.Digital, "GuideId")] GuideId = 67,
        [SearchColumn("GuideName", "JW_Guides", SearchColumnValueType.String, "GuideName")] GuideName = 68,
        [SearchColumn("GuideUrl", "JW_Guides", SearchColumnValueType.String, "GuideUrl")] GuideUrl = 69,
        [SearchColumn("EquipType", "JW_Guides", SearchColumnValueType.String, "EquipType")] EquipType = 70,
        [SearchColumn("HighlightWord", "JW_Guides", SearchColumnValueType.String, "HighlightWord")] HighlightWord = 71,
        /// <summary>
        /// The image ID is Digital and the image's URL column is named URL in upper case.
        /// </summary>
        [SearchColumn("ID", "JW_Image", SearchColumnValueType.Digital, "ImageId")] ImageId = 72,
        [SearchColumn("URL", "JW_Image", SearchColumnValueType.String, "ImageUrl")] ImageUrl = 73,
        /// <summary>
        /// The list ID is Digital, while ListName, ListTitle and ProvideStyle are String columns on
        /// JW_Lists.
        /// </summary>
        [SearchColumn("ID", "JW_Lists", SearchColumnValueType.Digital, "ListId")] ListId = 74,
        [SearchColumn("ListName", "JW_Lists", SearchColumnValueType.String, "ListName")] ListName = 75,
        [SearchColumn("ListTitle", "JW_Lists", SearchColumnValueType.String, "ListTitle")] ListTitle = 76,
        [SearchColumn("ProvideStyle", "JW_Lists", SearchColumnValueType.String, "ProvideStyle")] ProvideStyle = 77,
        /// <summary>
        /// Column name, title and member name are the same Chinese text, on JW_Keyword. The
        /// attribute carries its own string, so renaming the member would not change the column.
        /// </summary>
        [SearchColumn("导航名称", "JW_Keyword", SearchColumnValueType.String, "导航名称")] 导航名称 = 78,
        /// <summary>
        /// Members 79 to 95 restate the OnlineStatus, MobileOnlineStatus and device columns already
        /// covered by 13 to 29. For example, Panl_OnlineStatus and CampaignStatus both resolve to
        /// OnlineStatus on JW_Plan, and Sublinks_DeviceType repeats SublinkDevice.
        /// </summary>
        [SearchColumn("OnlineStatus", "JW_Plan", SearchColumnValueType.Collection, "Panl_OnlineStatus")] Panl_OnlineStatus = 79,
        [SearchColumn("OnlineStatus", "JW_Group", SearchColumnValueType.Collection, "Group_OnlineStatus")] Group_OnlineStatus = 80,
        [SearchColumn("OnlineStatus", "JW_Keyword", SearchColumnValueType.Collection, "Keywords_OnlineStatus")] Keywords_OnlineStatus = 81,
        [SearchColumn("OnlineStatus", "JW_Idea", SearchColumnValueType.Collection, "Idea_OnlineStatus")] Idea_OnlineStatus = 82,
        [SearchColumn("OnlineStatus", "JW_Sublink", SearchColumnValueType.Collection, "Sublinks_OnlineStatus")] Sublinks_OnlineStatus = 83,
        [SearchColumn("OnlineStatus", "JW_Phone", SearchColumnValueType.Collection, "Phone_OnlineStatus")] Phone_OnlineStatus = 84,
        /// <summary>
        /// Image_OnlineStatus reads OnlineStatus on JW_Image, which is not the ImageStatus column
        /// (19) on that table.
        /// </summary>
        [SearchColumn("OnlineStatus", "JW_Image", SearchColumnValueType.Collection, "Image_OnlineStatus")] Image_OnlineStatus = 85,
        [SearchColumn("OnlineStatus", "JW_Windows", SearchColumnValueType.Collection, "Windows_OnlineStatus")] Windows_OnlineStatus = 86,
        [SearchColumn("OnlineStatus", "JW_Guides", SearchColumnValueType.Collection, "Guides_OnlineStatus")] Guides_OnlineStatus = 87,
        /// <summary>
        /// The Platform_ members target JW_Links, the same table as LinkPause and LinkStatus.
        /// </summary>
        [SearchColumn("OnlineStatus", "JW_Links", SearchColumnValueType.Collection, "Platform_OnlineStatus")] Platform_OnlineStatus = 88,
        [SearchColumn("OnlineStatus", "JW_Lists", SearchColumnValueType.Collection, "ListPages_OnlineStatus")] ListPages_OnlineStatus = 89,
        /// <summary>
        /// The YiDongZi_ members target JW_PCShortSublinks, the same table as ShortSublinkPause and
        /// ShortSublinkStatus.
        /// </summary>
        [SearchColumn("OnlineStatus", "JW_PCShortSublinks", SearchColumnValueType.Collection, "YiDongZi_OnlineStatus")] YiDongZi_OnlineStatus = 90,
        [SearchColumn("OnlineStatus", "JW_ShortGuides", SearchColumnValueType.Collection, "ShortGuides_OnlineStatus")] ShortGuides_OnlineStatus = 91,
        [SearchColumn("MobileOnlineStatus", "JW_Keyword", SearchColumnValueType.Collection, "Keyword_MobileOnlineStatus")] Keyword_MobileOnlineStatus = 92,
        [SearchColumn("MobileOnlineStatus", "JW_Idea", SearchColumnValueType.Collection, "Idea_MobileOnlineStatus")] Idea_MobileOnlineStatus = 93,
        [SearchColumn("DeviceType", "JW_Sublink", SearchColumnValueType.Collection, "Sublinks_DeviceType")] Sublinks_DeviceType = 94,
        [SearchColumn("Type", "JW_Image", SearchColumnValueType.Collection, "Image_DeviceType")] Image_DeviceType = 95,
        /// <summary>
        /// Members 96 to 108 restate the Pause and MatchType columns of members 0 to 12 and 30
        /// under new titles. For example, PanlPause and CampaignPause both resolve to Pause on
        /// JW_Plan.
        /// </summary>
        [SearchColumn("Pause", "JW_Plan", SearchColumnValueType.Collection, "PanlPause")] PanlPause = 96,
        [SearchColumn("Pause", "JW_Group", SearchColumnValueType.Collection, "GroupPause")] GroupPause = 97,
        [SearchColumn("Pause", "JW_Keyword", SearchColumnValueType.Collection, "Keyword_Pause")] Keyword_Pause = 98,
        [SearchColumn("Pause", "JW_Sublink", SearchColumnValueType.Collection, "Sublinks_Pause")] Sublinks_Pause = 99,
        [SearchColumn("Pause", "JW_Phone", SearchColumnValueType.Collection, "Phone_Pause")] Phone_Pause = 100,
        /// <summary>
        /// Image_Pause reads Pause on JW_Image, whereas ImagePause (6) reads the ImagePause column.
        /// </summary>
        [SearchColumn("Pause", "JW_Image", SearchColumnValueType.Collection, "Image_Pause")] Image_Pause = 101,
        [SearchColumn("Pause", "JW_Windows", SearchColumnValueType.Collection, "Windows_Pause")] Windows_Pause = 102,
        [SearchColumn("Pause", "JW_Guides", SearchColumnValueType.Collection, "Guides_Pause")] Guides_Pause = 103,
        [SearchColumn("Pause", "JW_Links", SearchColumnValueType.Collection, "Platform_Pause")] Platform_Pause = 104,
        [SearchColumn("Pause", "JW_Lists", SearchColumnValueType.Collection, "ListPages_Pause")] ListPages_Pause = 105,
        [SearchColumn("Pause", "JW_PCShortSublinks", SearchColumnValueType.Collection, "YiDongZi_Pause")] YiDongZi_Pause = 106,
        [SearchColumn("Pause", "JW_ShortGuides", SearchColumnValueType.Collection, "ShortGuides_Pause")] ShortGuides_Pause = 107,
        /// <summary>
        /// Keyword_MatchType repeats MatchType (30): same column, same table, same Collection type.
        /// </summary>
        [SearchColumn("MatchType", "JW_Keyword", SearchColumnValueType.Collection, "Keyword_MatchType")] Keyword_MatchType = 108,
        /// <summary>
        /// Pv and Ctr on JW_Plan are Digital, so they allow the six ordering comparisons.
        /// </summary>
        [SearchColumn("Pv", "JW_Plan", SearchColumnValueType.Digital, "Pv")] Pv = 109,
        [SearchColumn("Ctr", "JW_Plan", SearchColumnValueType.Digital, "Ctr")] Ctr = 110,
        [SearchColumn("Name", "JW_Plan", SearchColumnValueType.String, "PanlName")] PanlName = 111,
        /// <summary>
        /// ECapping is Digital on JW_Plan; PanlName reads the Name column of that table as text.
        /// </summary>
        [SearchColumn("ECapping", "JW_Plan", SearchColumnValueType.Digital, "ECapping")] ECapping = 112,
        /// <summary>
        /// The column name is spelled Anotation in the attribute, and Group_Anotation reads the
        /// same spelling on JW_Group.
        /// </summary>
        [SearchColumn("Anotation", "JW_Plan", SearchColumnValueType.String, "Anotation")] Anotation = 113,
        [SearchColumn("Name", "JW_Group", SearchColumnValueType.String, "GroupName")] GroupName = 114,
        [SearchColumn("Price", "JW_Group", SearchColumnValueType.Digital, "Group_Price")] Group_Price = 115,
        [SearchColumn("Anotation", "JW_Group", SearchColumnValueType.String, "Group_Anotation")] Group_Anotation = 116,
        /// <summary>
        /// A Ctr column exists on the plan, idea and keyword tables (110, 117, 124), and each one
        /// has its own Digital member.
        /// </summary>
        [SearchColumn("Ctr", "JW_Idea", SearchColumnValueType.Digital, "Idea_Ctr")] Idea_Ctr = 117,
        [SearchColumn("Desc1", "JW_Idea", SearchColumnValueType.String, "DescriptionOne")] DescriptionOne = 118,
        [SearchColumn("Desc2", "JW_Idea", SearchColumnValueType.String, "DescriptionTwo")] DescriptionTwo = 119,
        /// <summary>
        /// Idea_Keyword reads a column named Keyword on JW_Idea, unlike the keyword-level members,
        /// which read Word on JW_Keyword.
        /// </summary>
        [SearchColumn("Keyword", "JW_Idea", SearchColumnValueType.String, "Idea_Keyword")] Idea_Keyword = 120,
        [SearchColumn("MaxPrice", "JW_Idea", SearchColumnValueType.Digital, "Idea_MaxPrice")] Idea_MaxPrice = 121,
        /// <summary>
        /// Column, title and member all use the spelling Destiination. AttachSearchColumnData
        /// returns the attribute string as Name, not the member name, so the two change
        /// independently.
        /// </summary>
        [SearchColumn("Destiination", "JW_Idea", SearchColumnValueType.String, "Destiination")] Destiination = 122,
        [SearchColumn("InitialBatch", "JW_Idea", SearchColumnValueType.String, "InitialBatch")] InitialBatch = 123,
        /// <summary>
        /// Keyword_Ctr, Cpc, Cost and Keyword_MaxPrice are Digital columns on JW_Keyword and allow
        /// range filters.
        /// </summary>
        [SearchColumn("Ctr", "JW_Keyword", SearchColumnValueType.Digital, "Keyword_Ctr")] Keyword_Ctr = 124,
        [SearchColumn("Cpc", "JW_Keyword", SearchColumnValueType.Digital, "Cpc")] Cpc = 125,
        [SearchColumn("Cost", "JW_Keyword", SearchColumnValueType.Digital, "Cost")] Cost = 126,
        [SearchColumn("MaxPrice", "JW_Keyword", SearchColumnValueType.Digital, "Keyword_MaxPrice")] Keyword_MaxPrice = 127,
        /// <summary>
        /// Subling_SublinkName reads Desc on JW_Sublink, the same column as SublinkName (62).
        /// </summary>
        [SearchColumn("Desc", "JW_Sublink", SearchColumnValueType.String, "Subling_SublinkName")] Subling_SublinkName = 128,
        [SearchColumn("Visited", "JW_Sublink", SearchColumnValueType.String, "Subling_Visited")] Subling_Visited = 129,
        /// <summary>
        /// Pic_Size is typed String, so it gets only the text comparisons Like, NotLike, Equal and
        /// NotEqual and no ordering.
        /// </summary>
        [SearchColumn("Pic_Size", "JW_Image", SearchColumnValueType.String, "Pic_Size")] Pic_Size = 130,
        [SearchColumn("Picture_Name", "JW_Image", SearchColumnValueType.String, "Picture_Name")] Picture_Name = 131,
        /// <summary>
        /// Phone_Name reads the Num column of JW_Phone, and Phone_Area reads its Area column.
        /// </summary>
        [SearchColumn("Num", "JW_Phone", SearchColumnValueType.String, "Phone_Name")] Phone_Name = 132,
        [SearchColumn("Area", "JW_Phone", SearchColumnValueType.String, "Phone_Area")] Phone_Area = 133,
        /// <summary>
        /// Members 134 to 147 cover JW_Windows. They are OperateStatus and Status as text, then
        /// four slots of TitleN, DescriptionN and UrlN, matching the one to four items that
        /// WindowsValidate accepts. Members titled Content map to the DescriptionN columns.
        /// </summary>
        [SearchColumn("OperateStatus", "JW_Windows", SearchColumnValueType.String, "Windows_OperateStatus")] Windows_OperateStatus = 134,
        [SearchColumn("Status", "JW_Windows", SearchColumnValueType.String, "Windows_Status")] Windows_Status = 135,
        [SearchColumn("Title1", "JW_Windows", SearchColumnValueType.String, "Windows_Title1")] Windows_Title1 = 136,
        [SearchColumn("Description1", "JW_Windows", SearchColumnValueType.String, "Windows_Content1")] Windows_Content1 = 137,
        [SearchColumn("Url1", "JW_Windows", SearchColumnValueType.String, "Windows_Url1")] Windows_Url1 = 138,
        [SearchColumn("Title2", "JW_Windows", SearchColumnValueType.String, "Windows_Title2")] Windows_Title2 = 139,
        [SearchColumn("Description2", "JW_Windows", SearchColumnValueType.String, "Windows_Content2")] Windows_Content2 = 140,
        [SearchColumn("Url2", "JW_Windows", SearchColumnValueType.String, "Windows_Url2")] Windows_Url2 = 141,
        [SearchColumn("Title3", "JW_Windows", SearchColumnValueType.String, "Windows_Title3")] Windows_Title3 = 142,
        [SearchColumn("Description3", "JW_Windows", SearchColumnValueType.String, "Windows_Content3")] Windows_Content3 = 143,
        [SearchColumn("Url3", "JW_Windows", SearchColumnValueType.String, "Windows_Url3")] Windows_Url3 = 144,
        [SearchColumn("Title4", "JW_Windows", SearchColumnValueType.String, "Windows_Title4")] Windows_Title4 = 145,
        [SearchColumn("Description4", "JW_Windows", SearchColumnValueType.String, "Windows_Content4")] Windows_Content4 = 146,
        [SearchColumn("Url4", "JW_Windows", SearchColumnValueType.String, "Windows_Url4")] Windows_Url4 = 147,
        /// <summary>
        /// Members 148 to 212 cover JW_Guides: OperateStatus and Status, then three headings. Each
        /// heading has TitleN, DescribeN, LinkN, MobileLinkN, eight sub-link pairs and ImageN.
        /// Columns put the heading number first and members put the slot first, so Text23 becomes
        /// Guides_Sub3Title2 and Url23 becomes Guides_Sub3Link2.
        /// </summary>
        [SearchColumn("OperateStatus", "JW_Guides", SearchColumnValueType.String, "Guides_OperateStatus")] Guides_OperateStatus = 148,
        [SearchColumn("Status", "JW_Guides", SearchColumnValueType.String, "Guides_Status")] Guides_Status = 149,
        [SearchColumn("Title1", "JW_Guides", SearchColumnValueType.String, "Guides_Title1")] Guides_Title1 = 150,
        [SearchColumn("Describe1", "JW_Guides", SearchColumnValueType.String, "Guides_Describe1")] Guides_Describe1 = 151,
        [SearchColumn("Link1", "JW_Guides", SearchColumnValueType.String, "Guides_Link1")] Guides_Link1 = 152,
        [SearchColumn("MobileLink1", "JW_Guides", SearchColumnValueType.String, "Guides_MobileLink1")] Guides_MobileLink1 = 153,
        /// <summary>
        /// For heading 1 the sub-link pairs run from Text11/Url11 to Text18/Url18, all String
        /// columns.
        /// </summary>
        [SearchColumn("Text11", "JW_Guides", SearchColumnValueType.String, "Guides_Sub1Title1")] Guides_Sub1Title1 = 154,
        [SearchColumn("Url11", "JW_Guides", SearchColumnValueType.String, "Guides_Sub1Link1")] Guides_Sub1Link1 = 155,
        [SearchColumn("Text12", "JW_Guides", SearchColumnValueType.String, "Guides_Sub2Title1")] Guides_Sub2Title1 = 156,
        [SearchColumn("Url12", "JW_Guides", SearchColumnValueType.String, "Guides_Sub2Link1")] Guides_Sub2Link1 = 157,
        [SearchColumn("Text13", "JW_Guides", SearchColumnValueType.String, "Guides_Sub3Title1")] Guides_Sub3Title1 = 158,
        [SearchColumn("Url13", "JW_Guides", SearchColumnValueType.String, "Guides_Sub3Link1")] Guides_Sub3Link1 = 159,
        [SearchColumn("Text14", "JW_Guides", SearchColumnValueType.String, "Guides_Sub4Title1")] Guides_Sub4Title1 = 160,
        [SearchColumn("Url14", "JW_Guides", SearchColumnValueType.String, "Guides_Sub4Link1")] Guides_Sub4Link1 = 161,
        [SearchColumn("Text15", "JW_Guides", SearchColumnValueType.String, "Guides_Sub5Title1")] Guides_Sub5Title1 = 162,
        [SearchColumn("Url15", "JW_Guides", SearchColumnValueType.String, "Guides_Sub5Link1")] Guides_Sub5Link1 = 163,
        [SearchColumn("Text16", "JW_Guides", SearchColumnValueType.String, "Guides_Sub6Title1")] Guides_Sub6Title1 = 164,
        [SearchColumn("Url16", "JW_Guides", SearchColumnValueType.String, "Guides_Sub6Link1")] Guides_Sub6Link1 = 165,
        [SearchColumn("Text17", "JW_Guides", SearchColumnValueType.String, "Guides_Sub7Title1")] Guides_Sub7Title1 = 166,
        [SearchColumn("Url17", "JW_Guides", SearchColumnValueType.String, "Guides_Sub7Link1")] Guides_Sub7Link1 = 167,
        [SearchColumn("Text18", "JW_Guides", SearchColumnValueType.String, "Guides_Sub8Title1")] Guides_Sub8Title1 = 168,
        [SearchColumn("Url18", "JW_Guides", SearchColumnValueType.String, "Guides_Sub8Link1")] Guides_Sub8Link1 = 169,
        /// <summary>
        /// Each heading ends with its ImageN column; heading 2 then starts again at Title2 with the
        /// value 171.
        /// </summary>
        [SearchColumn("Image1", "JW_Guides", SearchColumnValueType.String, "Guides_Image1")] Guides_Image1 = 170,
        /// <summary>
        /// Heading 2 repeats the layout of heading 1 with the numbers shifted: Describe2, Link2,
        /// MobileLink2, then Text21/Url21 to Text28/Url28.
        /// </summary>
        [SearchColumn("Title2", "JW_Guides", SearchColumnValueType.String, "Guides_Title2")] Guides_Title2 = 171,
        [SearchColumn("Describe2", "JW_Guides", SearchColumnValueType.String, "Guides_Describe2")] Guides_Describe2 = 172,
        [SearchColumn("Link2", "JW_Guides", SearchColumnValueType.String, "Guides_Link2")] Guides_Link2 = 173,
        [SearchColumn("MobileLink2", "JW_Guides", SearchColumnValueType.String, "Guides_MobileLink2")] Guides_MobileLink2 = 174,
        [SearchColumn("Text21", "JW_Guides", SearchColumnValueType.String, "Guides_Sub1Title2")] Guides_Sub1Title2 = 175,
        [SearchColumn("Url21", "JW_Guides", SearchColumnValueType.String, "Guides_Sub1Link2")] Guides_Sub1Link2 = 176,
        [SearchColumn("Text22", "JW_Guides", SearchColumnValueType.String, "Guides_Sub2Title2")] Guides_Sub2Title2 = 177,
        [SearchColumn("Url22", "JW_Guides", SearchColumnValueType.String, "Guides_Sub2Link2")] Guides_Sub2Link2 = 178,
        [SearchColumn("Text23", "JW_Guides", SearchColumnValueType.String, "Guides_Sub3Title2")] Guides_Sub3Title2 = 179,
        [SearchColumn("Url23", "JW_Guides", SearchColumnValueType.String, "Guides_Sub3Link2")] Guides_Sub3Link2 = 180,
        [SearchColumn("Text24", "JW_Guides", SearchColumnValueType.String, "Guides_Sub4Title2")] Guides_Sub4Title2 = 181,
        [SearchColumn("Url24", "JW_Guides", SearchColumnValueType.String, "Guides_Sub4Link2")] Guides_Sub4Link2 = 182,
        [SearchColumn("Text25", "JW_Guides", SearchColumnValueType.String, "Guides_Sub5Title2")] Guides_Sub5Title2 = 183,
        [SearchColumn("Url25", "JW_Guides", SearchColumnValueType.String, "Guides_Sub5Link2")] Guides_Sub5Link2 = 184,
        [SearchColumn("Text26", "JW_Guides", SearchColumnValueType.String, "Guides_Sub6Title2")] Guides_Sub6Title2 = 185,
        [SearchColumn("Url26", "JW_Guides", SearchColumnValueType.String, "Guides_Sub6Link2")] Guides_Sub6Link2 = 186,
        [SearchColumn("Text27", "JW_Guides", SearchColumnValueType.String, "Guides_Sub7Title2")] Guides_Sub7Title2 = 187,
        [SearchColumn("Url27", "JW_Guides", SearchColumnValueType.String, "Guides_Sub7Link2")] Guides_Sub7Link2 = 188,
        [SearchColumn("Text28", "JW_Guides", SearchColumnValueType.String, "Guides_Sub8Title2")] Guides_Sub8Title2 = 189,
        [SearchColumn("Url28", "JW_Guides", SearchColumnValueType.String, "Guides_Sub8Link2")] Guides_Sub8Link2 = 190,
        [SearchColumn("Image2", "JW_Guides", SearchColumnValueType.String, "Guides_Image2")] Guides_Image2 = 191,
        /// <summary>
        /// Heading 3 follows the same pattern with Title3 and Text31/Url31 to Text38/Url38, then
        /// Image3 (212) as the last guides member.
        /// </summary>
        [SearchColumn("Title3", "JW_Guides", SearchColumnValueType.String, "Guides_Title3")] Guides_Title3 = 192,
        [SearchColumn("Describe3", "JW_Guides", SearchColumnValueType.String, "Guides_Describe3")] Guides_Describe3 = 193,
        [SearchColumn("Link3", "JW_Guides", SearchColumnValueType.String, "Guides_Link3")] Guides_Link3 = 194,
        [SearchColumn("MobileLink3", "JW_Guides", SearchColumnValueType.String, "Guides_MobileLink3")] Guides_MobileLink3 = 195,
        [SearchColumn("Text31", "JW_Guides", SearchColumnValueType.String, "Guides_Sub1Title3")] Guides_Sub1Title3 = 196,
        [SearchColumn("Url31", "JW_Guides", SearchColumnValueType.String, "Guides_Sub1Link3")] Guides_Sub1Link3 = 197,
        [SearchColumn("Text32", "JW_Guides", SearchColumnValueType.String, "Guides_Sub2Title3")] Guides_Sub2Title3 = 198,
        [SearchColumn("Url32", "JW_Guides", SearchColumnValueType.String, "Guides_Sub2Link3")] Guides_Sub2Link3 = 199,
        [SearchColumn("Text33", "JW_Guides", SearchColumnValueType.String, "Guides_Sub3Title3")] Guides_Sub3Title3 = 200,
        [SearchColumn("Url33", "JW_Guides", SearchColumnValueType.String, "Guides_Sub3Link3")] Guides_Sub3Link3 = 201,
        [SearchColumn("Text34", "JW_Guides", SearchColumnValueType.String, "Guides_Sub4Title3")] Guides_Sub4Title3 = 202,
        [SearchColumn("Url34", "JW_Guides", SearchColumnValueType.String, "Guides_Sub4Link3")] Guides_Sub4Link3 = 203,
        [SearchColumn("Text35", "JW_Guides", SearchColumnValueType.String, "Guides_Sub5Title3")] Guides_Sub5Title3 = 204,
        [SearchColumn("Url35", "JW_Guides", SearchColumnValueType.String, "Guides_Sub5Link3")] Guides_Sub5Link3 = 205,
        [SearchColumn("Text36", "JW_Guides", SearchColumnValueType.String, "Guides_Sub6Title3")] Guides_Sub6Title3 = 206,
        [SearchColumn("Url36", "JW_Guides", SearchColumnValueType.String, "Guides_Sub6Link3")] Guides_Sub6Link3 = 207,
        [SearchColumn("Text37", "JW_Guides", SearchColumnValueType.String, "Guides_Sub7Title3")] Guides_Sub7Title3 = 208,
        [SearchColumn("Url37", "JW_Guides", SearchColumnValueType.String, "Guides_Sub7Link3")] Guides_Sub7Link3 = 209,
        [SearchColumn("Text38", "JW_Guides", SearchColumnValueType.String, "Guides_Sub8Title3")] Guides_Sub8Title3 = 210,
        [SearchColumn("Url38", "JW_Guides", SearchColumnValueType.String, "Guides_Sub8Link3")] Guides_Sub8Link3 = 211,
        [SearchColumn("Image3", "JW_Guides", SearchColumnValueType.String, "Guides_Image3")] Guides_Image3 = 212,
        /// <summary>
        /// Members 213 to 244 cover JW_Links. They are OperateStatus and Status, then nine groups
        /// of ProductN, NameN and UrlN, then Logo, Describe and Remark, all typed String.
        /// </summary>
        [SearchColumn("OperateStatus", "JW_Links", SearchColumnValueType.String, "Platform_OperateStatus")] Platform_OperateStatus = 213,
        [SearchColumn("Status", "JW_Links", SearchColumnValueType.String, "Platform_Status")] Platform_Status = 214,
        [SearchColumn("Product1", "JW_Links", SearchColumnValueType.String, "Platform_Product1")] Platform_Product1 = 215,
        [SearchColumn("Name1", "JW_Links", SearchColumnValueType.String, "Platform_Name1")] Platform_Name1 = 216,
        [SearchColumn("Url1", "JW_Links", SearchColumnValueType.String, "Platform_Url1")] Platform_Url1 = 217,
        [SearchColumn("Product2", "JW_Links", SearchColumnValueType.String, "Platform_Product2")] Platform_Product2 = 218,
        [SearchColumn("Name2", "JW_Links", SearchColumnValueType.String, "Platform_Name2")] Platform_Name2 = 219,
        [SearchColumn("Url2", "JW_Links", SearchColumnValueType.String, "Platform_Url2")] Platform_Url2 = 220,
        [SearchColumn("Product3", "JW_Links", SearchColumnValueType.String, "Platform_Product3")] Platform_Product3 = 221,
        [SearchColumn("Name3", "JW_Links", SearchColumnValueType.String, "Platform_Name3")] Platform_Name3 = 222,
        [SearchColumn("Url3", "JW_Links", SearchColumnValueType.String, "Platform_Url3")] Platform_Url3 = 223,
        [SearchColumn("Product4", "JW_Links", SearchColumnValueType.String, "Platform_Product4")] Platform_Product4 = 224,
        [SearchColumn("Name4", "JW_Links", SearchColumnValueType.String, "Platform_Name4")] Platform_Name4 = 225,
        [SearchColumn("Url4", "JW_Links", SearchColumnValueType.String, "Platform_Url4")] Platform_Url4 = 226,
        [SearchColumn("Product5", "JW_Links", SearchColumnValueType.String, "Platform_Product5")] Platform_Product5 = 227,
        [SearchColumn("Name5", "JW_Links", SearchColumnValueType.String, "Platform_Name5")] Platform_Name5 = 228,
        [SearchColumn("Url5", "JW_Links", SearchColumnValueType.String, "Platform_Url5")] Platform_Url5 = 229,
        [SearchColumn("Product6", "JW_Links", SearchColumnValueType.String, "Platform_Product6")] Platform_Product6 = 230,
        [SearchColumn("Name6", "JW_Links", SearchColumnValueType.String, "Platform_Name6")] Platform_Name6 = 231,
        [SearchColumn("Url6", "JW_Links", SearchColumnValueType.String, "Platform_Url6")] Platform_Url6 = 232,
        [SearchColumn("Product7", "JW_Links", SearchColumnValueType.String, "Platform_Product7")] Platform_Product7 = 233,
        [SearchColumn("Name7", "JW_Links", SearchColumnValueType.String, "Platform_Name7")] Platform_Name7 = 234,
        [SearchColumn("Url7", "JW_Links", SearchColumnValueType.String, "Platform_Url7")] Platform_Url7 = 235,
        [SearchColumn("Product8", "JW_Links", SearchColumnValueType.String, "Platform_Product8")] Platform_Product8 = 236,
        [SearchColumn("Name8", "JW_Links", SearchColumnValueType.String, "Platform_Name8")] Platform_Name8 = 237,
        [SearchColumn("Url8", "JW_Links", SearchColumnValueType.String, "Platform_Url8")] Platform_Url8 = 238,
        [SearchColumn("Product9", "JW_Links", SearchColumnValueType.String, "Platform_Product9")] Platform_Product9 = 239,
        [SearchColumn("Name9", "JW_Links", SearchColumnValueType.String, "Platform_Name9")] Platform_Name9 = 240,
        [SearchColumn("Url9", "JW_Links", SearchColumnValueType.String, "Platform_Url9")] Platform_Url9 = 241,
        /// <summary>
        /// Logo, Describe and Remark are single columns on JW_Links with no numbered slot.
        /// </summary>
        [SearchColumn("Logo", "JW_Links", SearchColumnValueType.String, "Platform_Logo")] Platform_Logo = 242,
        [SearchColumn("Describe", "JW_Links", SearchColumnValueType.String, "Platform_Describe")] Platform_Describe = 243,
        [SearchColumn("Remark", "JW_Links", SearchColumnValueType.String, "Platform_Remark")] Platform_Remark = 244,
        /// <summary>
        /// Members 245 to 276 cover JW_Lists: OperateStatus and Status, then six items. Each item
        /// has TitleN, DescriptionN (titled Content), TextN (titled Name), ClickTitleN (titled
        /// Label) and UrlN. Six items match the one to six entries that ListsValidate accepts.
        /// </summary>
        [SearchColumn("OperateStatus", "JW_Lists", SearchColumnValueType.String, "ListPages_OperateStatus")] ListPages_OperateStatus = 245,
        [SearchColumn("Status", "JW_Lists", SearchColumnValueType.String, "ListPages_Status")] ListPages_Status = 246,
        [SearchColumn("Title1", "JW_Lists", SearchColumnValueType.String, "ListPages_Title1")] ListPages_Title1 = 247,
        [SearchColumn("Description1", "JW_Lists", SearchColumnValueType.String, "ListPages_Content1")] ListPages_Content1 = 248,
        [SearchColumn("Text1", "JW_Lists", SearchColumnValueType.String, "ListPages_Name1")] ListPages_Name1 = 249,
        /// <summary>
        /// ClickTitleN is a String column, and ClickTitleSource stores the strings "0" or "1" in
        /// it, so a search on a Label member compares against those texts.
        /// </summary>
        [SearchColumn("ClickTitle1", "JW_Lists", SearchColumnValueType.String, "ListPages_Label1")] ListPages_Label1 = 250,
        [SearchColumn("Url1", "JW_Lists", SearchColumnValueType.String, "ListPages_Url1")] ListPages_Url1 = 251,
        [SearchColumn("Title2", "JW_Lists", SearchColumnValueType.String, "ListPages_Title2")] ListPages_Title2 = 252,
        [SearchColumn("Description2", "JW_Lists", SearchColumnValueType.String, "ListPages_Content2")] ListPages_Content2 = 253,
        [SearchColumn("Text2", "JW_Lists", SearchColumnValueType.String, "ListPages_Name2")] ListPages_Name2 = 254,
        [SearchColumn("ClickTitle2", "JW_Lists", SearchColumnValueType.String, "ListPages_Label2")] ListPages_Label2 = 255,
        [SearchColumn("Url2", "JW_Lists", SearchColumnValueType.String, "ListPages_Url2")] ListPages_Url2 = 256,
        [SearchColumn("Title3", "JW_Lists", SearchColumnValueType.String, "ListPages_Title3")] ListPages_Title3 = 257,
        /// <summary>
        /// From item 3 onward the Text member is declared before the Description member. The
        /// numeric values still rise in declaration order, so the swap changes only the listing
        /// order.
        /// </summary>
        [SearchColumn("Text3", "JW_Lists", SearchColumnValueType.String, "ListPages_Name3")] ListPages_Name3 = 258,
        [SearchColumn("Description3", "JW_Lists", SearchColumnValueType.String, "ListPages_Content3")] ListPages_Content3 = 259,
        [SearchColumn("ClickTitle3", "JW_Lists", SearchColumnValueType.String, "ListPages_Label3")] ListPages_Label3 = 260,
        [SearchColumn("Url3", "JW_Lists", SearchColumnValueType.String, "ListPages_Url3")] ListPages_Url3 = 261,
        [SearchColumn("Title4", "JW_Lists", SearchColumnValueType.String, "ListPages_Title4")] ListPages_Title4 = 262,
        [SearchColumn("Text4", "JW_Lists", SearchColumnValueType.String, "ListPages_Name4")] ListPages_Name4 = 263,
        [SearchColumn("Description4", "JW_Lists", SearchColumnValueType.String, "ListPages_Content4")] ListPages_Content4 = 264,
        [SearchColumn("ClickTitle4", "JW_Lists", SearchColumnValueType.String, "ListPages_Label4")] ListPages_Label4 = 265,
        [SearchColumn("Url4", "JW_Lists", SearchColumnValueType.String, "ListPages_Url4")] ListPages_Url4 = 266,
        [SearchColumn("Title5", "JW_Lists", SearchColumnValueType.String, "ListPages_Title5")] ListPages_Title5 = 267,
        [SearchColumn("Text5", "JW_Lists", SearchColumnValueType.String, "ListPages_Name5")] ListPages_Name5 = 268,
        [SearchColumn("Description5", "JW_Lists", SearchColumnValueType.String, "ListPages_Content5")] ListPages_Content5 = 269,
        [SearchColumn("ClickTitle5", "JW_Lists", SearchColumnValueType.String, "ListPages_Label5")] ListPages_Label5 = 270,
        [SearchColumn("Url5", "JW_Lists", SearchColumnValueType.String, "ListPages_Url5")] ListPages_Url5 = 271,
        [SearchColumn("Title6", "JW_Lists", SearchColumnValueType.String, "ListPages_Title6")] ListPages_Title6 = 272,
        [SearchColumn("Text6", "JW_Lists", SearchColumnValueType.String, "ListPages_Name6")] ListPages_Name6 = 273,
        [SearchColumn("Description6", "JW_Lists", SearchColumnValueType.String, "ListPages_Content6")] ListPages_Content6 = 274,
        [SearchColumn("ClickTitle6", "JW_Lists", SearchColumnValueType.String, "ListPages_Label6")] ListPages_Label6 = 275,
        [SearchColumn("Url6", "JW_Lists", SearchColumnValueType.String, "ListPages_Url6")] ListPages_Url6 = 276,
        /// <summary>
        /// Members 277 to 298 cover JW_PCShortSublinks: OperateStatus and Status, nine pairs of
        /// NameN and UrlN, then Describe and Remark, all String.
        /// </summary>
        [SearchColumn("OperateStatus", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_OperateStatus")] YiDongZi_OperateStatus = 277,
        [SearchColumn("Status", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Status")] YiDongZi_Status = 278,
        [SearchColumn("Name1", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Name1")] YiDongZi_Name1 = 279,
        [SearchColumn("Url1", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Url1")] YiDongZi_Url1 = 280,
        [SearchColumn("Name2", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Name2")] YiDongZi_Name2 = 281,
        [SearchColumn("Url2", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Url2")] YiDongZi_Url2 = 282,
        [SearchColumn("Name3", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Name3")] YiDongZi_Name3 = 283,
        [SearchColumn("Url3", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Url3")] YiDongZi_Url3 = 284,
        [SearchColumn("Name4", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Name4")] YiDongZi_Name4 = 285,
        [SearchColumn("Url4", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Url4")] YiDongZi_Url4 = 286,
        [SearchColumn("Name5", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Name5")] YiDongZi_Name5 = 287,
        /// <summary>
        /// The numbered pairs continue in step, NameN always just before UrlN, with values rising
        /// by two for each pair.
        /// </summary>
        [SearchColumn("Url5", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Url5")] YiDongZi_Url5 = 288,
        [SearchColumn("Name6", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Name6")] YiDongZi_Name6 = 289,
        [SearchColumn("Url6", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Url6")] YiDongZi_Url6 = 290,
        [SearchColumn("Name7", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Name7")] YiDongZi_Name7 = 291,
        [SearchColumn("Url7", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Url7")] YiDongZi_Url7 = 292,
        [SearchColumn("Name8", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Name8")] YiDongZi_Name8 = 293,
        [SearchColumn("Url8", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Url8")] YiDongZi_Url8 = 294,
        [SearchColumn("Name9", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Name9")] YiDongZi_Name9 = 295,
        [SearchColumn("Url9", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Url9")] YiDongZi_Url9 = 296,
        [SearchColumn("Describe", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Describe")] YiDongZi_Describe = 297,
        [SearchColumn("Remark", "JW_PCShortSublinks", SearchColumnValueType.String, "YiDongZi_Remark")] YiDongZi_Remark = 298,
        /// <summary>
        /// Members 299 to 336 cover JW_ShortGuides: OperateStatus and Status, then four headings,
        /// matching the two to four that ShortGuidesValidate accepts. Each heading has TitleN,
        /// DescribeN, LinkN and MobileLinkN, then TextN1, UrlN1, TextN2, UrlN2 and TextN3. That
        /// gives three text columns and two URL columns per heading.
        /// </summary>
        [SearchColumn("OperateStatus", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_OperateStatus")] ShortGuides_OperateStatus = 299,
        [SearchColumn("Status", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Status")] ShortGuides_Status = 300,
        [SearchColumn("Title1", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Title1")] ShortGuides_Title1 = 301,
        [SearchColumn("Describe1", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Describe1")] ShortGuides_Describe1 = 302,
        [SearchColumn("Link1", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Link1")] ShortGuides_Link1 = 303,
        [SearchColumn("MobileLink1", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_MobileLink1")] ShortGuides_MobileLink1 = 304,
        /// <summary>
        /// The naming follows the guides: Text12 becomes ShortGuides_Sub2Title1 and Url12 becomes
        /// ShortGuides_Sub2Link1.
        /// </summary>
        [SearchColumn("Text11", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub1Title1")] ShortGuides_Sub1Title1 = 305,
        [SearchColumn("Url11", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub1Link1")] ShortGuides_Sub1Link1 = 306,
        [SearchColumn("Text12", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub2Title1")] ShortGuides_Sub2Title1 = 307,
        [SearchColumn("Url12", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub2Link1")] ShortGuides_Sub2Link1 = 308,
        [SearchColumn("Text13", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub3Title1")] ShortGuides_Sub3Title1 = 309,
        /// <summary>
        /// Heading 2 starts at Title2 (310) and ends at Text23 (318) with no Url23 member.
        /// </summary>
        [SearchColumn("Title2", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Title2")] ShortGuides_Title2 = 310,
        [SearchColumn("Describe2", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Describe2")] ShortGuides_Describe2 = 311,
        [SearchColumn("Link2", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Link2")] ShortGuides_Link2 = 312,
        [SearchColumn("MobileLink2", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_MobileLink2")] ShortGuides_MobileLink2 = 313,
        [SearchColumn("Text21", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub1Title2")] ShortGuides_Sub1Title2 = 314,
        [SearchColumn("Url21", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub1Link2")] ShortGuides_Sub1Link2 = 315,
        [SearchColumn("Text22", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub2Title2")] ShortGuides_Sub2Title2 = 316,
        [SearchColumn("Url22", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub2Link2")] ShortGuides_Sub2Link2 = 317,
        [SearchColumn("Text23", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub3Title2")] ShortGuides_Sub3Title2 = 318,
        /// <summary>
        /// Heading 3 has the same nine columns, from Title3 (319) to Text33 (327).
        /// </summary>
        [SearchColumn("Title3", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Title3")] ShortGuides_Title3 = 319,
        [SearchColumn("Describe3", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Describe3")] ShortGuides_Describe3 = 320,
        [SearchColumn("Link3", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Link3")] ShortGuides_Link3 = 321,
        [SearchColumn("MobileLink3", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_MobileLink3")] ShortGuides_MobileLink3 = 322,
        [SearchColumn("Text31", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub1Title3")] ShortGuides_Sub1Title3 = 323,
        [SearchColumn("Url31", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub1Link3")] ShortGuides_Sub1Link3 = 324,
        [SearchColumn("Text32", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub2Title3")] ShortGuides_Sub2Title3 = 325,
        [SearchColumn("Url32", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub2Link3")] ShortGuides_Sub2Link3 = 326,
        [SearchColumn("Text33", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub3Title3")] ShortGuides_Sub3Title3 = 327,
        /// <summary>
        /// Heading 4 is the last: from Title4 (328) to Text43 (336).
        /// </summary>
        [SearchColumn("Title4", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Title4")] ShortGuides_Title4 = 328,
        [SearchColumn("Describe4", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Describe4")] ShortGuides_Describe4 = 329,
        [SearchColumn("Link4", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Link4")] ShortGuides_Link4 = 330,
        [SearchColumn("MobileLink4", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_MobileLink4")] ShortGuides_MobileLink4 = 331,
        [SearchColumn("Text41", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub1Title4")] ShortGuides_Sub1Title4 = 332,
        [SearchColumn("Url41", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub1Link4")] ShortGuides_Sub1Link4 = 333,
        [SearchColumn("Text42", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub2Title4")] ShortGuides_Sub2Title4 = 334,
        [SearchColumn("Url42", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub2Link4")] ShortGuides_Sub2Link4 = 335,
        [SearchColumn("Text43", "JW_ShortGuides", SearchColumnValueType.String, "ShortGuides_Sub3Title4")] ShortGuides_Sub3Title4 = 336,
        // 移动短子链（JW_MobileShortSublinks）的列
        [SearchColumn("Pause", "JW_MobileShortSublinks", SearchColumnValueType.Collection, "启用/暂停")] MobileShortSublinks_Pause = 337,
        /// <summary>
        /// These three members carry Chinese titles instead of repeating the member name; their
        /// columns Pause, OnlineStatus and Links follow the names used on the other tables.
        /// </summary>
        [SearchColumn("OnlineStatus", "JW_MobileShortSublinks", SearchColumnValueType.Collection, "状态")] MobileShortSublinks_OnlineStatus = 338,
        /// <summary>
        /// Links is a single String column, so the mobile short sublinks are searched as one text,
        /// just as ShortUrl and ShortName are on JW_PCShortSublinks.
        /// </summary>
        [SearchColumn("Links", "JW_MobileShortSublinks", SearchColumnValueType.String, "链接")] MobileShortSublinks_Links = 339,
    }

    /// <summary>高级搜索列的定义：列名 Name、表 DType（JW_*）、值类型 ValueType、标题 Description。</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SearchColumnAttribute : Attribute
    {
        /// <summary>
        /// The arguments are stored exactly as given; nothing is checked or normalised, so a
        /// misspelled table or column only shows up where the attribute is read.
        /// </summary>
        public SearchColumnAttribute(string name, string dType, SearchColumnValueType valueType, string description)
        {
            Name = name;
            DType = dType;
            ValueType = valueType;
            Description = description;
        }

        /// <summary>
        /// Name is the column, DType the table and Description the title. The properties are
        /// get-only, so an instance returned by reflection cannot be changed.
        /// </summary>
        public string Name { get; }
        public string DType { get; }
        public SearchColumnValueType ValueType { get; }
        public string Description { get; }
    }

    /// <summary>每个高级搜索列按其值类型提供的比较方式。</summary>
    public static class DicAdWheres
    {
        /// <summary>
        /// Built once, when the type is first used, from every declared member. Examples:
        /// CampaignPause (Collection) gets [IN], Keyword (String) gets [Like, NotLike, Equal,
        /// NotEqual], and Price (Digital) gets the six ordering signs. Each member gets its own new
        /// list, so changing one member's list affects no other member.
        /// </summary>
        public static Dictionary<EAdSearchAll, List<ESqlSearchSign>> Value { get; } = Enum.GetValues(typeof(EAdSearchAll)).Cast<EAdSearchAll>()
            .ToDictionary(c => c, c => Signs(((Enum)c).AttachSearchColumnData().ValueType));

        /// <summary>
        /// Only Collection and String have their own cases; Digital, DateTime and any other value
        /// type share the default list of six comparisons.
        /// </summary>
        private static List<ESqlSearchSign> Signs(SearchColumnValueType type)
        {
            switch (type)
            {
                case SearchColumnValueType.Collection: return new List<ESqlSearchSign> { ESqlSearchSign.IN };
                case SearchColumnValueType.String: return new List<ESqlSearchSign> { ESqlSearchSign.Like, ESqlSearchSign.NotLike, ESqlSearchSign.Equal, ESqlSearchSign.NotEqual };
                default: return new List<ESqlSearchSign> { ESqlSearchSign.Equal, ESqlSearchSign.NotEqual, ESqlSearchSign.GreaterThan, ESqlSearchSign.GreaterThanOrEqual, ESqlSearchSign.LessThan, ESqlSearchSign.LessThanOrEqual };
            }
        }
    }
}

namespace Editor.Domain.Common
{
    using Editor.Domain.Common.Filter;

    /// <summary>
    /// Holds the reflection helper that reads a member's search-column attribute.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>列（EAdSearchAll）的高级搜索数据；未标注的成员返回以自身名称为列名、JW_Keyword 上的文本列。</summary>
        public static SearchColumnAttribute AttachSearchColumnData(this Enum value)
        {
            // For a defined member, ToString gives its name and GetField finds the field. For a
            // value outside the enum, such as (EAdSearchAll)400, ToString gives "400", GetField
            // returns null, and the fallback is a String column named "400" on JW_Keyword.
            FieldInfo field = value.GetType().GetField(value.ToString());
            // Any enum member without the attribute, from any enum type, gets this fallback. A new
            // attribute instance is created on each such call.
            return (field == null ? null : field.GetCustomAttribute<SearchColumnAttribute>())
                ?? new SearchColumnAttribute(value.ToString(), "JW_Keyword", SearchColumnValueType.String, value.ToString());
        }
    }

    public static partial class CommonDataSource
    {
        /// <summary>
        /// Each SearchItems list names the members one object level's panel offers, and each list
        /// draws on a single table; all six here resolve to JW_Plan. The lists are shared static
        /// instances with no setter, so a change made through one binding appears in every panel
        /// bound to that list.
        /// </summary>
        public static ObservableCollection<EAdSearchAll> SearchItemsPanl { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.CampaignPause, EAdSearchAll.CampaignStatus, EAdSearchAll.CampaignId, EAdSearchAll.Panl_OnlineStatus, EAdSearchAll.PanlPause, EAdSearchAll.PanlName };
        /// <summary>
        /// The group list adds Group_Price, a Digital column, so it is the one group filter here
        /// that allows range comparisons.
        /// </summary>
        public static ObservableCollection<EAdSearchAll> SearchItemsGroup { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.AdgroupPause, EAdSearchAll.AdgroupStatus, EAdSearchAll.AdgroupId, EAdSearchAll.Group_OnlineStatus, EAdSearchAll.GroupPause, EAdSearchAll.GroupName, EAdSearchAll.Group_Price };
        /// <summary>
        /// The keyword list contains both 关键词 and Keyword, which compare the same Word column. It
        /// also holds both the early status, pause and match-type members and their later
        /// counterparts, which read the same columns.
        /// </summary>
        public static ObservableCollection<EAdSearchAll> SearchItemsKeyWord { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.KeywordPause, EAdSearchAll.KeywordStatus, EAdSearchAll.KeywordMobileStatus, EAdSearchAll.MatchType, EAdSearchAll.关键词, EAdSearchAll.Keyword, EAdSearchAll.Price, EAdSearchAll.KeywordId, EAdSearchAll.Keywords_OnlineStatus, EAdSearchAll.Keyword_MobileOnlineStatus, EAdSearchAll.Keyword_Pause, EAdSearchAll.Keyword_MatchType };
        /// <summary>
        /// The idea list pairs Description1/Description2 with DescriptionOne/DescriptionTwo, which
        /// are two titles for the same Desc1 and Desc2 columns.
        /// </summary>
        public static ObservableCollection<EAdSearchAll> SearchItemsIdea { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.IdeaPause, EAdSearchAll.IdeaStatus, EAdSearchAll.IdeaMobileStatus, EAdSearchAll.Title, EAdSearchAll.Url, EAdSearchAll.MobileUrl, EAdSearchAll.IdeaId, EAdSearchAll.Description1, EAdSearchAll.Description2, EAdSearchAll.Idea_OnlineStatus, EAdSearchAll.Idea_MobileOnlineStatus, EAdSearchAll.DescriptionOne, EAdSearchAll.DescriptionTwo };
        public static ObservableCollection<EAdSearchAll> SearchItemsSublink { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.SublinkPause, EAdSearchAll.SublinkStatus, EAdSearchAll.SublinkDevice, EAdSearchAll.SublinkId, EAdSearchAll.ExtraUrl, EAdSearchAll.SublinkName, EAdSearchAll.Sublinks_OnlineStatus, EAdSearchAll.Sublinks_DeviceType, EAdSearchAll.Sublinks_Pause, EAdSearchAll.Subling_SublinkName };
        public static ObservableCollection<EAdSearchAll> SearchItemsPhone { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.MobileSublinkPause, EAdSearchAll.MobileSublinkStatus, EAdSearchAll.Phone_OnlineStatus, EAdSearchAll.Phone_Pause, EAdSearchAll.Phone_Name };
        /// <summary>
        /// The image list offers only device and text filters, and ImageDevice and Image_DeviceType
        /// both read the Type column; no pause or status member is included.
        /// </summary>
        public static ObservableCollection<EAdSearchAll> SearchItemsImage { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.ImageDevice, EAdSearchAll.ImageId, EAdSearchAll.ImageUrl, EAdSearchAll.Image_DeviceType };
        public static ObservableCollection<EAdSearchAll> SearchItemsWindows { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.WindowsPause, EAdSearchAll.WindowsStatus, EAdSearchAll.WindowsId, EAdSearchAll.Windows_OnlineStatus, EAdSearchAll.Windows_Pause, EAdSearchAll.Windows_OperateStatus, EAdSearchAll.Windows_Title1, EAdSearchAll.Windows_Content1, EAdSearchAll.Windows_Url1, EAdSearchAll.Windows_Title2, EAdSearchAll.Windows_Content2, EAdSearchAll.Windows_Url2, EAdSearchAll.Windows_Title3, EAdSearchAll.Windows_Content3, EAdSearchAll.Windows_Url3, EAdSearchAll.Windows_Title4, EAdSearchAll.Windows_Content4, EAdSearchAll.Windows_Url4 };
        /// <summary>
        /// From JW_Guides this list offers the titles and sub-link text/URL pairs of all three
        /// headings, but not DescribeN, LinkN, MobileLinkN or ImageN.
        /// </summary>
        public static ObservableCollection<EAdSearchAll> SearchItemsGuides { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.GuidePause, EAdSearchAll.GuideStatus, EAdSearchAll.GuideId, EAdSearchAll.Guides_OnlineStatus, EAdSearchAll.Guides_Pause, EAdSearchAll.Guides_OperateStatus, EAdSearchAll.Guides_Title1, EAdSearchAll.Guides_Sub1Title1, EAdSearchAll.Guides_Sub1Link1, EAdSearchAll.Guides_Sub2Title1, EAdSearchAll.Guides_Sub2Link1, EAdSearchAll.Guides_Sub3Title1, EAdSearchAll.Guides_Sub3Link1, EAdSearchAll.Guides_Sub4Title1, EAdSearchAll.Guides_Sub4Link1, EAdSearchAll.Guides_Sub5Title1, EAdSearchAll.Guides_Sub5Link1, EAdSearchAll.Guides_Sub6Title1, EAdSearchAll.Guides_Sub6Link1, EAdSearchAll.Guides_Sub7Title1, EAdSearchAll.Guides_Sub7Link1, EAdSearchAll.Guides_Sub8Title1, EAdSearchAll.Guides_Sub8Link1, EAdSearchAll.Guides_Title2, EAdSearchAll.Guides_Sub1Title2, EAdSearchAll.Guides_Sub1Link2, EAdSearchAll.Guides_Sub2Title2, EAdSearchAll.Guides_Sub2Link2, EAdSearchAll.Guides_Sub3Title2, EAdSearchAll.Guides_Sub3Link2, EAdSearchAll.Guides_Sub4Title2, EAdSearchAll.Guides_Sub4Link2, EAdSearchAll.Guides_Sub5Title2, EAdSearchAll.Guides_Sub5Link2, EAdSearchAll.Guides_Sub6Title2, EAdSearchAll.Guides_Sub6Link2, EAdSearchAll.Guides_Sub7Title2, EAdSearchAll.Guides_Sub7Link2, EAdSearchAll.Guides_Sub8Title2, EAdSearchAll.Guides_Sub8Link2, EAdSearchAll.Guides_Title3, EAdSearchAll.Guides_Sub1Title3, EAdSearchAll.Guides_Sub1Link3, EAdSearchAll.Guides_Sub2Title3, EAdSearchAll.Guides_Sub2Link3, EAdSearchAll.Guides_Sub3Title3, EAdSearchAll.Guides_Sub3Link3, EAdSearchAll.Guides_Sub4Title3, EAdSearchAll.Guides_Sub4Link3, EAdSearchAll.Guides_Sub5Title3, EAdSearchAll.Guides_Sub5Link3, EAdSearchAll.Guides_Sub6Title3, EAdSearchAll.Guides_Sub6Link3, EAdSearchAll.Guides_Sub7Title3, EAdSearchAll.Guides_Sub7Link3, EAdSearchAll.Guides_Sub8Title3, EAdSearchAll.Guides_Sub8Link3 };
        /// <summary>
        /// The link list offers pause, status and operate status only, and none of the Platform_
        /// product, name or URL columns.
        /// </summary>
        public static ObservableCollection<EAdSearchAll> SearchItemsLinks { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.LinkPause, EAdSearchAll.LinkStatus, EAdSearchAll.Platform_OnlineStatus, EAdSearchAll.Platform_Pause, EAdSearchAll.Platform_OperateStatus };
        /// <summary>
        /// The list offers all six items with all five of their columns, along with pause, status
        /// and operate status.
        /// </summary>
        public static ObservableCollection<EAdSearchAll> SearchItemsLists { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.ListPause, EAdSearchAll.ListStatus, EAdSearchAll.ListId, EAdSearchAll.ListPages_OnlineStatus, EAdSearchAll.ListPages_Pause, EAdSearchAll.ListPages_OperateStatus, EAdSearchAll.ListPages_Title1, EAdSearchAll.ListPages_Content1, EAdSearchAll.ListPages_Name1, EAdSearchAll.ListPages_Label1, EAdSearchAll.ListPages_Url1, EAdSearchAll.ListPages_Title2, EAdSearchAll.ListPages_Content2, EAdSearchAll.ListPages_Name2, EAdSearchAll.ListPages_Label2, EAdSearchAll.ListPages_Url2, EAdSearchAll.ListPages_Title3, EAdSearchAll.ListPages_Name3, EAdSearchAll.ListPages_Content3, EAdSearchAll.ListPages_Label3, EAdSearchAll.ListPages_Url3, EAdSearchAll.ListPages_Title4, EAdSearchAll.ListPages_Name4, EAdSearchAll.ListPages_Content4, EAdSearchAll.ListPages_Label4, EAdSearchAll.ListPages_Url4, EAdSearchAll.ListPages_Title5, EAdSearchAll.ListPages_Name5, EAdSearchAll.ListPages_Content5, EAdSearchAll.ListPages_Label5, EAdSearchAll.ListPages_Url5, EAdSearchAll.ListPages_Title6, EAdSearchAll.ListPages_Name6, EAdSearchAll.ListPages_Content6, EAdSearchAll.ListPages_Label6, EAdSearchAll.ListPages_Url6 };
        /// <summary>
        /// Short sublinks are filtered through ShortUrl and ShortName on the Links column; the
        /// numbered YiDongZi_NameN and UrlN members are not offered here.
        /// </summary>
        public static ObservableCollection<EAdSearchAll> SearchItemsPCShortSublinks { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.ShortSublinkPause, EAdSearchAll.ShortSublinkStatus, EAdSearchAll.ShortUrl, EAdSearchAll.ShortName, EAdSearchAll.YiDongZi_OnlineStatus, EAdSearchAll.YiDongZi_Pause, EAdSearchAll.YiDongZi_OperateStatus };
        /// <summary>
        /// From JW_ShortGuides this list offers the four titles and their sub-link columns, but not
        /// DescribeN, LinkN or MobileLinkN.
        /// </summary>
        public static ObservableCollection<EAdSearchAll> SearchItemsShortGuides { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.ShortGuidePause, EAdSearchAll.ShortGuideStatus, EAdSearchAll.ShortGuides_OnlineStatus, EAdSearchAll.ShortGuides_Pause, EAdSearchAll.ShortGuides_OperateStatus, EAdSearchAll.ShortGuides_Title1, EAdSearchAll.ShortGuides_Sub1Title1, EAdSearchAll.ShortGuides_Sub1Link1, EAdSearchAll.ShortGuides_Sub2Title1, EAdSearchAll.ShortGuides_Sub2Link1, EAdSearchAll.ShortGuides_Sub3Title1, EAdSearchAll.ShortGuides_Title2, EAdSearchAll.ShortGuides_Sub1Title2, EAdSearchAll.ShortGuides_Sub1Link2, EAdSearchAll.ShortGuides_Sub2Title2, EAdSearchAll.ShortGuides_Sub2Link2, EAdSearchAll.ShortGuides_Sub3Title2, EAdSearchAll.ShortGuides_Title3, EAdSearchAll.ShortGuides_Sub1Title3, EAdSearchAll.ShortGuides_Sub1Link3, EAdSearchAll.ShortGuides_Sub2Title3, EAdSearchAll.ShortGuides_Sub2Link3, EAdSearchAll.ShortGuides_Sub3Title3, EAdSearchAll.ShortGuides_Title4, EAdSearchAll.ShortGuides_Sub1Title4, EAdSearchAll.ShortGuides_Sub1Link4, EAdSearchAll.ShortGuides_Sub2Title4, EAdSearchAll.ShortGuides_Sub2Link4, EAdSearchAll.ShortGuides_Sub3Title4 };
        /// <summary>
        /// The mobile short sublinks panel offers exactly the three members defined for
        /// JW_MobileShortSublinks.
        /// </summary>
        public static ObservableCollection<EAdSearchAll> SearchItemsMobileShortSublinks { get; } = new ObservableCollection<EAdSearchAll> { EAdSearchAll.MobileShortSublinks_Pause, EAdSearchAll.MobileShortSublinks_OnlineStatus, EAdSearchAll.MobileShortSublinks_Links };
    }
}
