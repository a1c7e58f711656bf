// Stand-in for the PdfStandardDocument library: one data sheet page per article, written with
// PDFsharp, then opened with the system's handler.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using NewDatabaseSupport;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using Structure;

namespace PdfStandardDocument
{
    public class StandardPdf
    {
        public StandardPdf(string ignoreLampRule, string ignoreLampRuleLogic, string ignoreGroupName, string excludeGroupName, string ignoreLampDataRuleGroups, string ignoreLampDataRuleExcludeGroups)
        {
            Font = "DejaVu Sans";
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new InstalledFontResolver();
        }

        public Translation Translation { get; set; }

        /// <summary>The family of an installed TrueType font.</summary>
        public string Font { get; set; }

        /// <summary>Writes the data sheets and opens the file; a file that cannot be written is reported with ErrorPdfIsOpen.</summary>
        public void CreatePdf(List<Article> articles, int lcid, DBA dba, string file, ManuInfoFallback fallback)
        {
            var document = new PdfDocument();
            var manufacturer = dba.GetManufacturerInfoList().FirstOrDefault();
            Func<string, string, string> manufacturerValue = (column, fallbackValue) =>
                (manufacturer == null ? null : manufacturer.GetValue(column, lcid)) ?? fallbackValue;
            var header = new[] { manufacturerValue("Address", fallback.Adress), manufacturerValue("Mail", fallback.Mail), manufacturerValue("Web", fallback.Url) };
            var databaseVersion = manufacturerValue("DBVersion", fallback.DbVersion);
            var name = manufacturerValue("Name", fallback.Name);
            foreach (var article in articles)
            {
                var page = document.AddPage();
                using (var graphics = XGraphics.FromPdfPage(page))
                {
                    var text = new XFont(Font, 9);
                    var heading = new XFont(Font, 11, XFontStyleEx.Bold);
                    graphics.DrawString(name, new XFont(Font, 16, XFontStyleEx.Bold), XBrushes.Black, 40, 50);
                    for (int i = 0; i < header.Length; i++)
                        graphics.DrawString(header[i] ?? string.Empty, text, XBrushes.Black, 40, 66 + 12 * i);
                    if (fallback.Logo != null)
                        graphics.DrawImage(ToXImage(fallback.Logo), 415, 35, 140, 35);
                    graphics.DrawLine(XPens.Gray, 40, 100, 555, 100);
                    graphics.DrawString(article.Name, new XFont(Font, 14, XFontStyleEx.Bold), XBrushes.Black, 40, 125);
                    graphics.DrawString(article.Number, text, XBrushes.Black, 40, 140);
                    if (article.Picture != null)
                        graphics.DrawImage(ToXImage(new Bitmap(new MemoryStream(article.Picture))), 40, 155, 180, 180);
                    if (article.Photometry != null)
                    {
                        graphics.DrawString(Translation.NoticeLdcPart, heading, XBrushes.Black, 300, 150);
                        graphics.DrawImage(ToXImage(NewDbSupporter.DrawLdc(article.Photometry, 360)), 300, 155, 180, 180);
                    }
                    var lamps = string.Format("{0} x {1}, {2} lm, {3}", article.LampCount, article.LampName, article.LampFlux, article.LampColour);
                    var sections = new List<string[]>
                    {
                        new[] { Translation.NoticeDescription, PlainText(article.Description) },
                        new[] { Translation.NoticeEquipment, (article.LampCount > 1 ? Translation.PdfEquipmentMultiHeadline : Translation.PdfEquipmentSingleHeadline) + ": " + lamps }
                    };
                    if (article.Length.HasValue)
                        sections.Add(new[] { Translation.Dimension, string.Join(" x ", new[] { article.Length, article.Width, article.Height }.Where(x => x.HasValue)) + " mm" });
                    double top = 360;
                    var formatter = new XTextFormatter(graphics);
                    foreach (var section in sections)
                    {
                        graphics.DrawString(section[0], heading, XBrushes.Black, 40, top);
                        formatter.DrawString(section[1], text, XBrushes.Black, new XRect(40, top + 8, 515, 110));
                        top += section == sections[0] ? 130 : 40;
                    }
                    graphics.DrawLine(XPens.Gray, 40, 770, 555, 770);
                    foreach (var line in new[] { Translation.NoticeDesignSpecification, Translation.NoticeCreatedByDial, databaseVersion }.Select((x, i) => new { Text = x ?? string.Empty, Index = i }))
                        graphics.DrawString(line.Text, new XFont(Font, 7), XBrushes.Gray, 40, 785 + 10 * line.Index);
                }
            }
            try
            {
                document.Save(file);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                MessageBox.Show(Translation.ErrorPdfIsOpen);
                return;
            }
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + file + "\"") { UseShellExecute = false });
            else
                Process.Start(file);
        }

        private static XImage ToXImage(Image image)
        {
            var png = new MemoryStream();
            image.Save(png, ImageFormat.Png);
            png.Position = 0;
            return XImage.FromStream(png);
        }

        /// <summary>The text of a description given as RTF, XHTML or plain text.</summary>
        private static string PlainText(string description)
        {
            if (description.StartsWith(@"{\rtf1"))
            {
                using (var richText = new RichTextBox { Rtf = description })
                    return richText.Text;
            }
            if (description.StartsWith("<!DOCTYPE"))
            {
                var document = new XmlDocument { XmlResolver = null };
                document.Load(XmlReader.Create(new StringReader(description), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }));
                return document.DocumentElement.LastChild.InnerText.Trim();
            }
            return description;
        }

        /// <summary>Finds the TrueType files of the installed fonts by family name ("DejaVu Sans": DejaVuSans.ttf, bold DejaVuSans-Bold.ttf).</summary>
        private class InstalledFontResolver : IFontResolver
        {
            private static readonly string[] Files = new[] { "/usr/share/fonts", "/usr/local/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) }
                .Where(x => !string.IsNullOrEmpty(x) && Directory.Exists(x))
                .SelectMany(x => Directory.GetFiles(x, "*.ttf", SearchOption.AllDirectories)).ToArray();

            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
            {
                var name = familyName.Replace(" ", string.Empty);
                var file = Files.FirstOrDefault(x => string.Equals(Path.GetFileNameWithoutExtension(x), name + (bold ? "-Bold" : string.Empty), StringComparison.OrdinalIgnoreCase))
                    ?? Files.FirstOrDefault(x => string.Equals(Path.GetFileNameWithoutExtension(x), name, StringComparison.OrdinalIgnoreCase));
                if (file == null)
                    throw new InvalidOperationException("The font is not installed: " + familyName);
                return new FontResolverInfo(file);
            }

            public byte[] GetFont(string faceName)
            {
                return File.ReadAllBytes(faceName);
            }
        }
    }
}
