/*
 * Renders an idea into a WPF TextBlock as search-result-style inlines. Panels fill an
 * IdeaPreviewModel or a PicIdeaPreviewModel and pass it, with the target block, to PreviewIdea.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Editor.Domain.CommEnum;

namespace Editor.Application
{
    /// <summary>预览中显示的创意文字（由各面板从其文本框填入）。</summary>
    public class IdeaPreviewModel
    {
        public IdeaPreviewPost Post { get; set; }
        public string Title { get; set; }
        public string Desc1 { get; set; }
        public string Desc2 { get; set; }
        public string VisitUrl { get; set; }
        public string ShowUrl { get; set; }
        public string MobileVisitUrl { get; set; }
        public string MobileShowUrl { get; set; }
    }

    /// <summary>带图片的创意（图片预览）。</summary>
    public class PicIdeaPreviewModel : IdeaPreviewModel
    {
        public string OnlineUrl { get; set; }
        public EDeviceType DeviceType { get; set; }
    }

    /// <summary>按搜索结果页的样式显示创意：标题（链接蓝）、描述、显示地址（绿色）；null 时隐藏。</summary>
    public static class PreviewHelper
    {
        public static void PreviewIdea(IdeaPreviewModel aModel, TextBlock aBlock)
        {
            if (aBlock == null) return;
            // Inlines are cleared first, so a null model leaves the block empty as well as
            // collapsed.
            aBlock.Inlines.Clear();
            aBlock.Visibility = aModel == null ? Visibility.Collapsed : Visibility.Visible;
            if (aModel == null) return;
            // Mobile posts drop the second description and show MobileShowUrl instead of ShowUrl.
            // Null texts become empty runs.
            bool mobile = aModel.Post == IdeaPreviewPost.Mobile;
            aBlock.Inlines.Add(new Run(aModel.Title ?? "") { Foreground = Brushes.Blue, TextDecorations = TextDecorations.Underline, FontSize = 14 });
            aBlock.Inlines.Add(new LineBreak());
            aBlock.Inlines.Add(new Run(aModel.Desc1 ?? ""));
            if (!mobile && !string.IsNullOrEmpty(aModel.Desc2))
            {
                aBlock.Inlines.Add(new LineBreak());
                aBlock.Inlines.Add(new Run(aModel.Desc2));
            }
            aBlock.Inlines.Add(new LineBreak());
            aBlock.Inlines.Add(new Run((mobile ? aModel.MobileShowUrl : aModel.ShowUrl) ?? "") { Foreground = Brushes.Green });
            // Right posts get a fixed width of 250. Every other post uses NaN, which is WPF's
            // automatic width.
            aBlock.Width = aModel.Post == IdeaPreviewPost.Right ? 250 : double.NaN;
        }
    }
}
