/*
 * Rows of the account-level tables JW_Account, JW_Tabs and JW_Image, plus the view types built on
 * them. MTabs shows a tab by its name. MImage adds the bitmap, error flag and edited tags that the
 * image windows display. MImage.SetView loads the bitmap inside an InvokeHelper.Invoke call and
 * reads the local URL first, falling back to OnlineURL only when URL is empty. A failed load sets
 * VIsError rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using Editor.Domain.CommEnum;
using Editor.Domain.Common;

namespace Editor.Domain.EditorDB
{
    /// <summary>表 JW_Account 的行：账户自身的数据。</summary>
    public class JW_Account
    {
        public const string TableName = "JW_Account";

        public long ID { get; set; }
        public string Name { get; set; }
        /// <summary>公司名称。</summary>
        public string ComName { get; set; }
        public double Balance { get; set; }
        public double Budget { get; set; }
        /// <summary>排除 IP 的 JSON 列表。</summary>
        public string ExcludeIps { get; set; }
    }

    public class MAccount : JW_Account
    {
    }

    /// <summary>表 JW_Tabs 的行：账户的一个关键词标签。</summary>
    public class JW_Tabs
    {
        public const string TableName = "JW_Tabs";

        public long UUID { get; set; }
        public string Name { get; set; }
    }

    public class MTabs : JW_Tabs
    {
        public override string ToString()
        {
            // The display text is just Name, so a tab with a null Name shows as empty.
            return Name;
        }
    }

    /// <summary>表 JW_Image 的行：账户图库中的一张图片。</summary>
    public class JW_Image
    {
        public const string TableName = "JW_Image";

        /// <summary>平台图片 id。</summary>
        public long ID { get; set; }
        public long UUID { get; set; }
        /// <summary>0 电脑图片，1 移动图片。</summary>
        public int Type { get; set; }
        /// <summary>本地文件路径（新图片）或本地副本。</summary>
        public string URL { get; set; }
        /// <summary>上传后在平台上的地址。</summary>
        public string OnlineURL { get; set; }
        /// <summary>标签，以逗号分隔。</summary>
        public string TagWord { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public DateTime AddTime { get; set; }
    }

    /// <summary>导入窗口和图库窗口中显示的图片。</summary>
    public class MImage : JW_Image
    {
        public BitmapImage VImage { get; set; }
        /// <summary>图片违反规则（尺寸、标签）；以红色显示。</summary>
        public bool VIsError { get; set; }
        /// <summary>编辑时显示的标签（每行一个）。</summary>
        public string VTagWords { get; set; }

        /// <summary>从 URL（或 OnlineURL）加载 VImage；文件无法读取时标记 VIsError。</summary>
        public void SetView()
        {
            // 图片在界面线程上创建：创意面板的图片任务在线程池上刷新图片列表时也调用本方法，
            // 在线程池上创建（网络图片还在下载、无法 Freeze）的 BitmapImage 界面不能显示
            InvokeHelper.Invoke(null, () =>
            {
                try
                {
                    // A local path wins over the online address. When both are empty the method
                    // returns without touching VImage or VIsError.
                    string path = !string.IsNullOrEmpty(URL) ? URL : OnlineURL;
                    if (string.IsNullOrEmpty(path)) return;
                    var bmp = new BitmapImage();
                    bmp.BeginInit();
                    // OnLoad reads the whole image during EndInit, so the file is not kept open
                    // after loading.
                    bmp.CacheOption = BitmapCacheOption.OnLoad;
                    // RelativeOrAbsolute accepts both a plain file path and a full web address. A
                    // string that is not a valid URI throws here and is handled by the catch.
                    bmp.UriSource = new Uri(path, UriKind.RelativeOrAbsolute);
                    bmp.EndInit();
                    VImage = bmp;
                }
                catch (Exception)
                {
                    // Only the flag is set; any VImage loaded earlier is kept.
                    VIsError = true;
                }
            });
        }
    }
}
