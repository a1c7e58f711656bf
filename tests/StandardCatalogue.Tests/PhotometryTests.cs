/*
 * Checks exporting photometries through the folder dialog: the stored text as it is, LDT, IES and
 * a copy turned by 90°, for one and for several products, together with the warning for many rows
 * and cancelling. Export registers a responder for the dialog before running the action that opens
 * it, fills the dialog's private controls by field name and presses a button. It returns the
 * folder that the dialog showed first, so a test can see which folder is offered again.
 * Intensities reads the numbers at the end of an exported file so that planes can be compared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PhotometryExport;
using Structure;
using Xunit;

namespace StandardCatalogue.Tests
{
    public class PhotometryTests
    {
        /// <summary>
        /// Deleted in the constructor, so the checks that a folder does not exist start from
        /// nothing.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "PhotometryTests");

        public PhotometryTests()
        {
            CatalogueWindow.RegisterSample();
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        /// <summary>Starts an export and fills the folder dialog: folder, format field, rotation, then OK or Cancel.</summary>
        private static string Export(Action start, string folder, string format = "_original", bool rotate = false, string button = "_ok")
        {
            // Captured inside the responder before the folder box is overwritten.
            string shownFolder = null;
            CatalogueWindow.Respond("PhotometricFolderBrowser", dialog =>
            {
                var folderBox = CatalogueWindow.Field<TextBox>(dialog, "_folder");
                shownFolder = folderBox.Text;
                folderBox.Text = folder;
                // format names one of the radio button fields: _original, _ldt or _ies.
                CatalogueWindow.Field<RadioButton>(dialog, format).Checked = true;
                CatalogueWindow.Field<CheckBox>(dialog, "_rotate").Checked = rotate;
                CatalogueWindow.Field<Button>(dialog, button).PerformClick();
            }, start);
            return shownFolder;
        }

        /// <summary>The last count numbers of a photometry file: its intensities.</summary>
        private static double[] Intensities(string file, int count)
        {
            // Null separators split on any whitespace; the last count numbers are parsed with the
            // invariant culture, so a decimal point parses in any locale.
            var numbers = File.ReadAllText(file).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            return numbers.Skip(numbers.Length - count).Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray();
        }

        [Fact]
        public void SelectedPhotometriesAreExportedAsTheyAreAsLdtOrAsIesAndTurned()
        {
            using (var window = new CatalogueWindow())
            {
                var button = window.Get<Button>("btnExportLdt");
                window.Select("SL-3001");
                Export(button.PerformClick, Path.Combine(_folder, "original"));
                Export(() => window.Click("btnExportLdt_Click"), Path.Combine(_folder, "ldt"), "_ldt");
                // Ctrl with a double-click on the row starts the export too.
                Export(() => CatalogueWindow.WithCtrl(window.DoubleClickSelectedRow), Path.Combine(_folder, "ies"), "_ies");
                Export(button.PerformClick, Path.Combine(_folder, "turned"), "_ldt", true);

                var stored = new DBA(Path.Combine(CatalogueWindow.Sample, "Default", "Catalogue.dxb")).GetPhotometry(3);
                // The original format writes the stored text unchanged.
                Assert.Equal(stored, File.ReadAllText(Path.Combine(_folder, "original", "SampleLight_SL-3001.ldt")));
                // 4 C-planes of 19 intensities; the IES file repeats C0 as C360
                var ldt = Intensities(Path.Combine(_folder, "ldt", "SampleLight_SL-3001.ldt"), 76);
                // The IES file holds 5 × 19 = 95 values, and its first 76 must match the 4 × 19
                // values of the LDT file.
                Assert.Equal(ldt, Intensities(Path.Combine(_folder, "ies", "SampleLight_SL-3001.ies"), 95).Take(76));
                var turned = Intensities(Path.Combine(_folder, "turned", "SampleLight_SL-3001.ldt"), 76);
                // Turning shifts the planes by one: values 19 to 37 of the turned file (C90) equal
                // the original C0, and its first 19 values equal the original C270 (values 57 to
                // 75).
                Assert.Equal(ldt.Take(19), turned.Skip(19).Take(19));
                Assert.Equal(ldt.Skip(57), turned.Take(19));

                window.Select("SL-1001", "SL-2001", "SL-3001");
                Export(() => window.Click("btnExportLdt_Click"), Path.Combine(_folder, "three"), "_ies");
                // Three selected products give one file each, named manufacturer, underscore,
                // number, with the chosen extension.
                Assert.Equal(new[] { "SampleLight_SL-1001.ies", "SampleLight_SL-2001.ies", "SampleLight_SL-3001.ies" }, Directory.GetFiles(Path.Combine(_folder, "three")).Select(Path.GetFileName).OrderBy(x => x));
            }
        }

        [Fact]
        public void SymmetricPhotometriesAreWrittenWithAllTheirPlanes()
        {
            // Calls the exporter directly on the outdoor database for ids 101 and 102, without
            // turning.
            new PhotometryExporter(Path.Combine(CatalogueWindow.Sample, "Outdoor", "Catalogue.dxb")).ExportPhotometries(new List<int> { 101, 102 }, 0, Directory.CreateDirectory(_folder).FullName, "SampleLight", PhotometryType.Ldt, false);
            // quarter symmetry: C0 and C90 are stored, C180 mirrors C0 and C270 mirrors C90
            var planes = Intensities(Path.Combine(_folder, "SampleLight_SL-5001.ldt"), 76);
            Assert.NotEqual(planes.Take(19), planes.Skip(19).Take(19));
            Assert.Equal(planes.Take(19), planes.Skip(38).Take(19));
            Assert.Equal(planes.Skip(19).Take(19), planes.Skip(57));
            // rotational symmetry keeps its one plane
            Assert.Equal("1", File.ReadAllLines(Path.Combine(_folder, "SampleLight_SL-6001.ldt"))[2]);
        }

        [Fact]
        public void ManyRowsAskFirstAndCancelWritesNothingButTheLastFolderIsOfferedAgain()
        {
            using (var window = new CatalogueWindow())
            {
                var grid = window.Get<DataGridView>("dgvResult");
                var button = window.Get<Button>("btnExportLdt");
                grid.SelectAll();
                // With all rows selected the export asks first; answering No opens no dialog and
                // creates no folder.
                Assert.Equal(CatalogueWindow.Resource("WarningExportLdc"), CatalogueWindow.Answer(DialogResult.No, button.PerformClick));
                Assert.False(Directory.Exists(_folder));

                window.Select("SL-1001");
                var used = Path.Combine(_folder, "used");
                // After a successful export, the next dialog offers this folder.
                Export(button.PerformClick, used);
                // Cancel writes nothing and creates no folder, and the folder offered next is
                // still the last one used, not the cancelled one.
                Assert.Equal(used, Export(button.PerformClick, Path.Combine(_folder, "cancelled"), button: "_cancel"));
                Assert.False(Directory.Exists(Path.Combine(_folder, "cancelled")));
                Assert.Equal(used, Export(button.PerformClick, used, button: "_cancel"));
            }
        }
    }
}
