/*
 * Checks the data-sheet PDF export: files go into a folder under the temp directory, every export
 * in a session writes a new numbered file, and the text of each page is read back with pdftotext.
 * The constructor deletes that folder, so the first file name carries no number. The tests cover
 * one and several products, the question asked for many rows, failures, and the deletion of old
 * files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace StandardCatalogue.Tests
{
    public class PdfTests
    {
        /// <summary>
        /// The folder name is read from the catalogue's own resources, so the tests follow whatever
        /// name the application uses.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), CatalogueWindow.Resource("constNamePdfOutputDirectory"));

        public PdfTests()
        {
            CatalogueWindow.RegisterSample();
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
        }

        /// <summary>The text of each page, read with pdftotext.</summary>
        private static string[] Pages(string file)
        {
            // With "-" pdftotext writes to standard output and separates pages with form feeds;
            // blank pieces, such as the one after the last feed, are dropped.
            using (var process = Process.Start(new ProcessStartInfo("pdftotext", "\"" + file + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }))
                return process.StandardOutput.ReadToEnd().Split('\f').Where(x => x.Trim().Length > 0).ToArray();
        }

        [Fact]
        public void EachSelectedProductGetsADataSheetPageInANewFile()
        {
            using (var window = new CatalogueWindow())
            {
                var grid = window.Get<DataGridView>("dgvResult");
                var button = window.Get<Button>("btnPdfCreator");
                window.SelectFirst(1);
                button.PerformClick();
                // The first export of a session gets the plain manufacturer name, the later ones
                // get (2), (3) and so on.
                var text = Pages(Path.Combine(Folder, "SampleLight.pdf")).Single();
                foreach (var expected in new[] { "SampleLight", "Example Street 1", "Office panel 600", "SL-1001", "Recessed LED panel for offices.", "Lamp: 1 x LED, 3400 lm, 4000 K", "597 x 597 x 40 mm", "Light distribution", "2026.1" })
                    Assert.Contains(expected, text);

                window.SelectFirst(3);
                window.Click("CreatePdfDocument");
                var pages = Pages(Path.Combine(Folder, "SampleLight (2).pdf"));
                Assert.Equal(new[] { "SL-1001", "SL-1002", "SL-1003" }, pages.Select(x => Regex.Match(x, @"SL-\d+").Value).OrderBy(x => x));

                grid.SelectAll();
                // Selecting all ten rows asks first; Yes writes one page per row.
                Assert.Equal(CatalogueWindow.Resource("PdfExportToManyMessage"), CatalogueWindow.Answer(DialogResult.Yes, button.PerformClick));
                Assert.Equal(10, Pages(Path.Combine(Folder, "SampleLight (3).pdf")).Length);
                // Choosing a region filters the grid, and Pump lets the change be handled before
                // the rows are counted; five of the ten remain.
                window.Get<ComboBox>("cbSelectedRegion").SelectedItem = "Asia";
                CatalogueWindow.Pump();
                Assert.Equal(5, grid.Rows.Count);
            }
        }

        [Fact]
        public void WithoutSelectionNothingIsWrittenAndAFailureIsShownAndLogged()
        {
            // Works on a copy of the default database so that it can be deleted to make the export
            // fail without touching the shared sample.
            var database = Path.Combine(Path.GetTempPath(), "PdfTests");
            Directory.CreateDirectory(database);
            File.Copy(Path.Combine(CatalogueWindow.Sample, "Default", "Catalogue.dxb"), Path.Combine(database, "Catalogue.dxb"), true);
            CatalogueWindow.RegisterSample(database);
            using (var window = new CatalogueWindow())
            {
                var grid = window.Get<DataGridView>("dgvResult");
                grid.ClearSelection();
                window.Click("CreatePdfDocument");
                // With no selection, clicking writes no file.
                Assert.Empty(Directory.GetFiles(Folder));

                window.SelectFirst(1);
                // A directory occupying the target file's path makes the file unwritable, which
                // must bring up the message for an open PDF.
                var unwritable = Directory.CreateDirectory(Path.Combine(Folder, "SampleLight.pdf"));
                Assert.Equal(CatalogueWindow.Resource("ErrorPdfIsOpen"), CatalogueWindow.Answer(DialogResult.OK, () => window.Click("CreatePdfDocument")));
                unwritable.Delete();
                // After the directory is removed the export succeeds, and this is the one file
                // counted below.
                window.Click("CreatePdfDocument");
                // Without the database the next export fails: the failure is shown, appended to
                // the error log, and no further file is written.
                File.Delete(Path.Combine(database, "Catalogue.dxb"));
                Assert.Equal(CatalogueWindow.Resource("ExceptionCreatePDFFile"), CatalogueWindow.Answer(DialogResult.OK, () => window.Click("CreatePdfDocument")));
                Assert.Single(Directory.GetFiles(Folder));
                Assert.Contains("Failed to create PDF file Cannot open the database", File.ReadAllText(CUtilities.ErrorLogPath));
            }
        }

        [Fact]
        public void OldDataSheetsAreDeletedAtTheStartAndThoseOfTheSessionAtTheEnd()
        {
            Directory.CreateDirectory(Folder);
            // A numbered file from an earlier session and an unrelated PDF: opening the window
            // deletes only the former.
            File.WriteAllText(Path.Combine(Folder, "SampleLight (7).pdf"), string.Empty);
            File.WriteAllText(Path.Combine(Folder, "Other.pdf"), string.Empty);
            using (var window = new CatalogueWindow())
            {
                Assert.Equal(new[] { "Other.pdf" }, Directory.GetFiles(Folder).Select(Path.GetFileName));
                window.Click("CreatePdfDocument");
                // The session's file is added, and closing the window deletes it again, leaving
                // only the unrelated file.
                Assert.Equal(2, Directory.GetFiles(Folder).Length);
            }
            Assert.Equal(new[] { "Other.pdf" }, Directory.GetFiles(Folder).Select(Path.GetFileName));
        }
    }
}
