/*
 * Writes the optimisation report as an Excel workbook, a PowerPoint deck or a PDF. Each format's
 * CreateReportWork hands its extension and its private Write method to OptimizeReportWriter.Run.
 * Run builds the sections once, names the file after the task and turns any exception into a
 * failed ActionResult. The PowerPoint writer assembles raw PresentationML strings and feeds them
 * into parts it creates itself. The PDF writer draws text line by line and needs
 * ReportFontResolver registered before any XFont is made.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using Report.Bll.BCommons;
using Report.Bll.BReportFactory.DataFactory;
using Report.Model.Common.CreateReport;
using Report.Model.Log;
using Report.Model.MReportClient;

namespace Report.Bll.BReportFactory.OptimizeReport
{
    /// <summary>用 OptimizeReportData 的数据在 BGlobalConfig.ReportFileFolder 中写出报告文件，以任务的 uuid 命名。</summary>
    internal static class OptimizeReportWriter
    {
        public static ActionResult Run(TaskMate aTask, OptimizeReportConfig aConfig, ref string aPath, string aExtension, Action<string, List<ReportSection>> aWrite)
        {
            try
            {
                // The file goes straight into the shared report folder, so a second run for the
                // same task uuid and extension targets the same path.
                string path = Path.Combine(BGlobalConfig.ReportFileFolder, aTask.TaskUuid + "." + aExtension);
                aWrite(path, OptimizeReportData.Build(aConfig));
                // aPath is set only after Write returns, so on failure the caller's value is left
                // as it was.
                aPath = path;
                return new ActionResult { Status = ResultStatus.Success, ErrorMessage = "" };
            }
            catch (Exception ex)
            {
                // Errors from building the data, from the font lookup and from writing all land
                // here, and the message goes back in ErrorMessage.
                MyLog.Log.Print.Error("CreateReportWork " + aExtension, ex);
                return new ActionResult { Status = ResultStatus.Failure, ErrorMessage = "生成报表文件失败:" + ex.Message };
            }
        }
    }

    /// <summary>Excel 工作簿形式的报告：一个工作表，各部分自上而下依次排列。</summary>
    public static class OptimizeReportExcel
    {
        public static ActionResult CreateReportWork(TaskMate aTask, OptimizeReportConfig aConfig, ref string aPath)
        {
            return OptimizeReportWriter.Run(aTask, aConfig, ref aPath, "xlsx", Write);
        }

        private static void Write(string aPath, List<ReportSection> aSections)
        {
            using (var doc = SpreadsheetDocument.Create(aPath, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart book = doc.AddWorkbookPart();
                book.Workbook = new Workbook();
                WorksheetPart sheet = book.AddNewPart<WorksheetPart>();
                var data = new SheetData();
                sheet.Worksheet = new Worksheet(data);
                book.Workbook.AppendChild(new Sheets(new Sheet { Id = book.GetIdOfPart(sheet), SheetId = 1, Name = "优化报告" }));
                // Each section takes a title row, a header row, its data rows and an empty spacer
                // row, all in the one sheet.
                foreach (ReportSection s in aSections)
                {
                    data.Append(Row(false, s.Title));
                    data.Append(Row(false, s.Headers));
                    // Only data rows ask for number cells, so titles and headers stay text even
                    // when they look numeric.
                    foreach (string[] r in s.Rows) data.Append(Row(true, r));
                    data.Append(new Row());
                }
            }
        }

        private static Row Row(bool aFigures, params string[] aCells)
        {
            return new Row(aCells.Select(c =>
            {
                double d;
                // A cell becomes a Number only when it parses as an invariant-culture float, as
                // Num output does. "-", dates and names stay inline strings, and a null cell is
                // written as empty text.
                return aFigures && double.TryParse(c, NumberStyles.Float, CultureInfo.InvariantCulture, out d)
                    ? new Cell { DataType = CellValues.Number, CellValue = new CellValue(c) }
                    : new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text(c ?? "")) };
            }));
        }
    }

    /// <summary>PowerPoint 文件形式的报告：每部分一张幻灯片（较长的部分分为多张），每张为一个标题和一个表格。</summary>
    public static class OptimizeReportPPT
    {
        /// <summary>
        /// Body rows per slide; the header row is added again on every slide of a section.
        /// </summary>
        private const int RowsPerSlide = 12;
        private const string Ns = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";
        private const string EmptyTree = "<p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>";
        private const string Theme = "<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" name=\"Office\"><a:themeElements><a:clrScheme name=\"Office\">"
            + "<a:dk1><a:srgbClr val=\"000000\"/></a:dk1><a:lt1><a:srgbClr val=\"FFFFFF\"/></a:lt1><a:dk2><a:srgbClr val=\"1F497D\"/></a:dk2><a:lt2><a:srgbClr val=\"EEECE1\"/></a:lt2>"
            + "<a:accent1><a:srgbClr val=\"4F81BD\"/></a:accent1><a:accent2><a:srgbClr val=\"C0504D\"/></a:accent2><a:accent3><a:srgbClr val=\"9BBB59\"/></a:accent3>"
            + "<a:accent4><a:srgbClr val=\"8064A2\"/></a:accent4><a:accent5><a:srgbClr val=\"4BACC6\"/></a:accent5><a:accent6><a:srgbClr val=\"F79646\"/></a:accent6>"
            + "<a:hlink><a:srgbClr val=\"0000FF\"/></a:hlink><a:folHlink><a:srgbClr val=\"800080\"/></a:folHlink></a:clrScheme>"
            + "<a:fontScheme name=\"Office\"><a:majorFont><a:latin typeface=\"Calibri\"/><a:ea typeface=\"微软雅黑\"/><a:cs typeface=\"\"/></a:majorFont>"
            + "<a:minorFont><a:latin typeface=\"Calibri\"/><a:ea typeface=\"微软雅黑\"/><a:cs typeface=\"\"/></a:minorFont></a:fontScheme><a:fmtScheme name=\"Office\">"
            + "<a:fillStyleLst>{F}{F}{F}</a:fillStyleLst><a:lnStyleLst>{L}{L}{L}</a:lnStyleLst><a:effectStyleLst>{E}{E}{E}</a:effectStyleLst><a:bgFillStyleLst>{F}{F}{F}</a:bgFillStyleLst>"
            + "</a:fmtScheme></a:themeElements></a:theme>";

        public static ActionResult CreateReportWork(TaskMate aTask, OptimizeReportConfig aConfig, ref string aPath)
        {
            return OptimizeReportWriter.Run(aTask, aConfig, ref aPath, "pptx", Write);
        }

        /// <summary>
        /// Replaces the part's content with the given XML, encoded as UTF-8.
        /// </summary>
        private static void Feed(OpenXmlPart aPart, string aXml)
        {
            using (var s = new MemoryStream(Encoding.UTF8.GetBytes(aXml))) aPart.FeedData(s);
        }

        private static void Write(string aPath, List<ReportSection> aSections)
        {
            using (var doc = PresentationDocument.Create(aPath, PresentationDocumentType.Presentation))
            {
                PresentationPart pres = doc.AddPresentationPart();
                // Relationship ids are fixed strings here because the XML fed below refers to
                // rIdM, rIdL and the rIdS numbers, so both sides must match.
                SlideMasterPart master = pres.AddNewPart<SlideMasterPart>("rIdM");
                SlideLayoutPart layout = master.AddNewPart<SlideLayoutPart>("rIdL");
                ThemePart theme = master.AddNewPart<ThemePart>("rIdT");
                // The one theme part is shared: it is linked from the master and from the
                // presentation under the same id.
                pres.AddPart(theme, "rIdT");
                layout.AddPart(master, "rIdM");
                string fill = "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>";
                // The {F}, {L} and {E} markers in the theme become three copies each of a solid
                // fill, a line and an empty effect style.
                Feed(theme, Theme.Replace("{F}", fill).Replace("{L}", "<a:ln w=\"9525\">" + fill + "</a:ln>").Replace("{E}", "<a:effectStyle><a:effectLst/></a:effectStyle>"));
                Feed(layout, "<p:sldLayout " + Ns + "><p:cSld><p:spTree>" + EmptyTree + "</p:spTree></p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sldLayout>");
                Feed(master, "<p:sldMaster " + Ns + "><p:cSld><p:spTree>" + EmptyTree + "</p:spTree></p:cSld>"
                    + "<p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>"
                    + "<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"rIdL\"/></p:sldLayoutIdLst></p:sldMaster>");
                // Collects one slide id entry per slide. The presentation part is fed last because
                // its slide list needs all of them.
                var ids = new StringBuilder();
                int n = 0;
                // The i == 0 test gives a section with no rows one slide holding just its header,
                // and 25 rows give slides of 12, 12 and 1 rows.
                foreach (ReportSection s in aSections)
                    for (int i = 0; i == 0 || i < s.Rows.Count; i += RowsPerSlide)
                    {
                        SlidePart slide = pres.AddNewPart<SlidePart>("rIdS" + (++n));
                        slide.AddPart(layout, "rIdL");
                        Feed(slide, Slide(s.Title, s.Headers, s.Rows.Skip(i).Take(RowsPerSlide).ToList()));
                        // Slide ids run upward from 256, since the first slide gets 255 + 1.
                        ids.Append("<p:sldId id=\"" + (255 + n) + "\" r:id=\"rIdS" + n + "\"/>");
                    }
                Feed(pres, "<p:presentation " + Ns + "><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"rIdM\"/></p:sldMasterIdLst>"
                    + "<p:sldIdLst>" + ids + "</p:sldIdLst><p:sldSz cx=\"9144000\" cy=\"6858000\"/><p:notesSz cx=\"6858000\" cy=\"9144000\"/></p:presentation>");
            }
        }

        private static string Text(string aText, int aSize)
        {
            // Text is XML-escaped and a null becomes empty. sz is in hundredths of a point, so
            // 1200 is 12 pt and 2800 is 28 pt.
            return "<a:p><a:r><a:rPr lang=\"zh-CN\" sz=\"" + aSize + "\"/><a:t>" + SecurityElement.Escape(aText ?? "") + "</a:t></a:r></a:p>";
        }

        private static string Slide(string aTitle, string[] aHeaders, List<string[]> aRows)
        {
            const long width = 8229600, rowHeight = 370840;
            var tbl = new StringBuilder("<a:tbl><a:tblPr firstRow=\"1\" bandRow=\"1\"/><a:tblGrid>");
            // Each column gets an equal share by integer division: four headers give 8229600 / 4 =
            // 2057400 each.
            foreach (string h in aHeaders) tbl.Append("<a:gridCol w=\"" + width / aHeaders.Length + "\"/>");
            tbl.Append("</a:tblGrid>");
            // The header array is emitted as the table's first row, the one marked by firstRow in
            // tblPr.
            foreach (string[] r in new[] { aHeaders }.Concat(aRows))
                tbl.Append("<a:tr h=\"" + rowHeight + "\">" + string.Concat(r.Select(c => "<a:tc><a:txBody><a:bodyPr/><a:lstStyle/>" + Text(c, 1200) + "</a:txBody><a:tcPr/></a:tc>")) + "</a:tr>");
            tbl.Append("</a:tbl>");
            // The frame height grows with the rows: a full slide of 12 rows plus the header is 13
            // × 370840 = 4820920.
            return "<p:sld " + Ns + "><p:cSld><p:spTree>" + EmptyTree
                + "<p:sp><p:nvSpPr><p:cNvPr id=\"2\" name=\"Title\"/><p:cNvSpPr txBox=\"1\"/><p:nvPr/></p:nvSpPr><p:spPr><a:xfrm><a:off x=\"457200\" y=\"228600\"/><a:ext cx=\"" + width + "\" cy=\"685800\"/></a:xfrm>"
                + "<a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></p:spPr><p:txBody><a:bodyPr/><a:lstStyle/>" + Text(aTitle, 2800) + "</p:txBody></p:sp>"
                + "<p:graphicFrame><p:nvGraphicFramePr><p:cNvPr id=\"3\" name=\"Table\"/><p:cNvGraphicFramePr><a:graphicFrameLocks noGrp=\"1\"/></p:cNvGraphicFramePr><p:nvPr/></p:nvGraphicFramePr>"
                + "<p:xfrm><a:off x=\"457200\" y=\"1143000\"/><a:ext cx=\"" + width + "\" cy=\"" + rowHeight * (aRows.Count + 1) + "\"/></p:xfrm>"
                + "<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/table\">" + tbl + "</a:graphicData></a:graphic></p:graphicFrame>"
                + "</p:spTree></p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sld>";
        }
    }

    /// <summary>PDF 形式的报告（PDFsharp）：A4 页面，每部分为一个标题和一个表格。</summary>
    public static class OptimizeReportPDF
    {
        public static ActionResult CreateReportWork(TaskMate aTask, OptimizeReportConfig aConfig, ref string aPath)
        {
            return OptimizeReportWriter.Run(aTask, aConfig, ref aPath, "pdf", Write);
        }

        private static void Write(string aPath, List<ReportSection> aSections)
        {
            // Must run before the first XFont is created, because fonts resolve through the global
            // resolver.
            ReportFontResolver.Register();
            const double margin = 40, line = 18;
            var font = new XFont(ReportFontResolver.Family, 10, XFontStyleEx.Regular);
            // Titles use the same regular face at 13 points, so only the size differs from body
            // text.
            var bold = new XFont(ReportFontResolver.Family, 13, XFontStyleEx.Regular);
            using (var doc = new PdfDocument())
            {
                XGraphics g = null;
                double y = 0, width = 0;
                // Closes the previous page's graphics, starts a fresh A4 page and resets y to the
                // top margin. g, y and width are shared with the loop below through the closure.
                Action newPage = () =>
                {
                    if (g != null) g.Dispose();
                    PdfPage page = doc.AddPage();
                    page.Size = PdfSharp.PageSize.A4;
                    g = XGraphics.FromPdfPage(page);
                    width = page.Width.Point - 2 * margin;
                    y = margin;
                };
                newPage();
                foreach (ReportSection s in aSections)
                {
                    // Breaks before a title unless it and two more lines fit above 842 − 40 = 802
                    // points. At y = 760, 760 + 54 = 814, so the title moves to a new page.
                    if (y + 3 * line > 842 - margin) newPage();
                    g.DrawString(s.Title, bold, XBrushes.Black, new XRect(margin, y, width, line), XStringFormats.TopLeft);
                    y += line + 4;
                    double col = width / s.Headers.Length;
                    foreach (string[] r in new[] { s.Headers }.Concat(s.Rows))
                    {
                        // A row that would pass 802 points continues on a new page.
                        if (y + line > 842 - margin) newPage();
                        // Reference equality picks out the header row, which alone gets a grey
                        // background.
                        if (r == s.Headers) g.DrawRectangle(XBrushes.LightGray, margin, y, width, line);
                        // Each cell is inset 3 points inside its equal-width column.
                        for (int i = 0; i < r.Length; i++)
                            g.DrawString(r[i] ?? "", font, XBrushes.Black, new XRect(margin + i * col + 3, y + 3, col - 6, line), XStringFormats.TopLeft);
                        g.DrawLine(XPens.Gray, margin, y + line, margin + width, y + line);
                        y += line;
                    }
                    y += line;
                }
                // Disposes the last page's graphics before saving, as newPage does for earlier
                // pages.
                g.Dispose();
                doc.Save(aPath);
            }
        }
    }

    /// <summary>
    /// PDFsharp 的字体来源：依次查找 SimHei（中文，Windows）、Arial、DejaVu Sans（Linux），用找到的第一个字体文件
    /// 作为报告唯一字体族的所有字形。
    /// </summary>
    internal class ReportFontResolver : IFontResolver
    {
        public const string Family = "ReportFont";
        private static readonly object Lock = new object();
        private static byte[] sFont;

        public static void Register()
        {
            lock (Lock)
            {
                // Registration happens once per process. A later call sees the resolver already
                // installed and returns without reading a file again.
                if (GlobalFontSettings.FontResolver is ReportFontResolver) return;
                string fonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
                string file = new[] { Path.Combine(fonts, "simhei.ttf"), Path.Combine(fonts, "arial.ttf"), @"C:\Windows\Fonts\simhei.ttf",
                    "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf" }.FirstOrDefault(f => f != null && File.Exists(f));
                // This exception reaches OptimizeReportWriter.Run and becomes a failed result.
                if (file == null) throw new FileNotFoundException("No font file for the PDF report.");
                // The font bytes stay in a static field that every resolver call reads.
                sFont = File.ReadAllBytes(file);
                GlobalFontSettings.FontResolver = new ReportFontResolver();
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            // Every family, bold and italic request maps to the same face name, so bold and italic
            // use the same file.
            return new FontResolverInfo(Family);
        }

        public byte[] GetFont(string faceName)
        {
            // Returns the same bytes for whatever face name is asked for.
            return sFont;
        }
    }
}
