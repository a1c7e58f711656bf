using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ModelText.ModelEditControl;

namespace StandardCatalogue
{
    /// <summary>
    /// Reads the settings that the resources hold as strings, and starts documents and addresses.
    /// </summary>
    public static class CUtilities
    {
        public enum WindowStyle
        {
            Norm = ProcessWindowStyle.Normal
        }

        /// <summary>The error log in the temp folder.</summary>
        public static string ErrorLogPath
        {
            get { return Path.Combine(Path.GetTempPath(), CatalogueResource.constManufName, "PlugInErrors.log"); }
        }

        /// <summary>"Search", "Detail", "Update" or "Manuf", in any case.</summary>
        public static Tabs GetStartTabFromString(string value)
        {
            return (Tabs)Enum.Parse(typeof(Tabs), value.Trim(), true);
        }

        /// <summary>Pixels between two tabs; may be negative to let them overlap.</summary>
        public static int GetTabDistanceFromString(string value)
        {
            return int.Parse(value.Trim());
        }

        /// <summary>"true" in any case; everything else is false.</summary>
        public static bool GetBoolFromString(string value)
        {
            bool result;
            return bool.TryParse((value ?? string.Empty).Trim(), out result) && result;
        }

        /// <summary>"R,G,B" with each part from 0 to 255.</summary>
        public static Color GetColorFromString(string value)
        {
            var parts = value.Split(',');
            if (parts.Length != 3)
                throw new FormatException("Colour must be given as R,G,B: " + value);
            return Color.FromArgb(int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()), int.Parse(parts[2].Trim()));
        }

        /// <summary>A size in pixels greater than zero.</summary>
        public static int GetFontSizeFromString(string value)
        {
            int size = int.Parse(value.Trim());
            if (size <= 0)
                throw new FormatException("Font size must be greater than zero: " + value);
            return size;
        }

        /// <summary>Font style names joined by commas ("Bold, Italic"); empty is Regular.</summary>
        public static FontStyle GetFontStyleFromString(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? FontStyle.Regular : (FontStyle)Enum.Parse(typeof(FontStyle), value, true);
        }

        /// <summary>
        /// Puts a new cell in place of the cell of a row. Mono's Windows Forms inserts a cell given to the
        /// indexer of a row's cells instead of replacing the one there: the cell pushed aside is removed.
        /// </summary>
        public static void ReplaceCell(DataGridViewRow row, int index, DataGridViewCell cell)
        {
            row.Cells[index] = cell;
            if (row.Cells.Count > row.DataGridView.ColumnCount)
                row.Cells.RemoveAt(index + 1);
        }

        public static Control FindControl(Control parent, string name)
        {
            return parent.Controls.Find(name, true).FirstOrDefault();
        }

        public static void WritePlugInErrorInformation(string source, string targetSite, string information, string stackTrace)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ErrorLogPath));
            File.AppendAllText(ErrorLogPath, string.Format("{0:u} {1} {2}{3}{4}{3}{5}{3}", DateTime.Now, source, targetSite, Environment.NewLine, information, stackTrace));
        }

        /// <summary>
        /// Opens a file or address with the system's handler; a mail address opens as mailto:.
        /// On Unix the handler is xdg-open, which takes the address alone.
        /// </summary>
        public static void StartApplication(string path, string arguments, WindowStyle windowStyle, bool waitForExit, bool isMailAddress)
        {
            var target = isMailAddress && !path.StartsWith("mailto:") ? "mailto:" + path : path;
            var startInfo = Environment.OSVersion.Platform == PlatformID.Unix
                ? new ProcessStartInfo("xdg-open", "\"" + target + "\"") { UseShellExecute = false }
                : new ProcessStartInfo(target, arguments) { WindowStyle = (ProcessWindowStyle)windowStyle };
            using (var process = Process.Start(startInfo))
            {
                if (waitForExit && process != null)
                    process.WaitForExit();
            }
        }

        /// <summary>Makes every link of an HTML view open its href when clicked.</summary>
        public static void SetHtmlLinkEventListener(IEnumerable<DomElement> elements)
        {
            foreach (var element in elements)
            {
                var href = element.getAttribute("href");
                if (element.tagName == "a" && !string.IsNullOrEmpty(href))
                    element.addEventListener("click", (sender, args) => StartApplication(href, string.Empty, WindowStyle.Norm, false, false));
                SetHtmlLinkEventListener(element.childNodes.elements);
            }
        }
    }
}
