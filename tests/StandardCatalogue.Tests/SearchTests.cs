/*
 * Drives the catalogue's main window through the CatalogueWindow helper over the sample data
 * registered before each test. The tests cover the start-up state, narrowing results with the five
 * search boxes, switching region and database, showing a selected product's details, failing on an
 * unusable database path, and restoring the last database and region from the saved settings. Each
 * test opens its own window in a using block so it is disposed even when an assert fails. After a
 * box or combo is changed, Pump is called before the grid or labels are read. Results are compared
 * as the sorted article numbers of the rows in dgvResult.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NewDatabaseSupport;
using Xunit;

namespace StandardCatalogue.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the sample is registered again before
        /// each one. The failing-database test registers a different default path, so this reset is
        /// needed for the others.
        /// </summary>
        public SearchTests()
        {
            CatalogueWindow.RegisterSample();
        }

        /// <summary>
        /// Sorting makes the checks independent of the grid's row order. The cast requires
        /// Article_Number to hold strings; any other value type would throw.
        /// </summary>
        private static string[] Numbers(CatalogueWindow window)
        {
            return window.Get<DataGridView>("dgvResult").Rows.Cast<DataGridViewRow>().Select(x => (string)x.Cells["Article_Number"].Value).OrderBy(x => x).ToArray();
        }

        /// <summary>
        /// Unlike Numbers, this keeps the box's own order, so asserts also check it. For example,
        /// "900", "1500", "2200" is numeric order, not string order.
        /// </summary>
        private static string[] Choices(CatalogueWindow window, string searchBox)
        {
            return window.Get<SearchBox>(searchBox).Items.Cast<string>().ToArray();
        }

        /// <summary>
        /// The sample holds twelve products in the first database, and the region list always
        /// begins with "All regions".
        /// </summary>
        [Fact]
        public void StartShowsTheSearchTabWithDatabasesRegionsVersionAndCount()
        {
            using (var window = new CatalogueWindow())
            {
                Assert.False(window.Get<SplashScreen>("_splashScreen").Visible);
                Assert.True(window.Get<Panel>("panSearch").Visible);
                Assert.False(window.Get<Panel>("panUpdate").Visible);
                Assert.Equal(new[] { "SampleLight", "Outdoor luminaires" }, window.Get<ComboBox>("cbSelectedDatabase").Items.Cast<DatabaseInfo>().Select(x => x.Name));
                Assert.Equal(new[] { "All regions", "Europe", "Asia", "America" }, window.Get<ComboBox>("cbSelectedRegion").Items.Cast<string>());
                Assert.Equal("Database 2026.1 / Catalogue 1.0.0", window.Get<Label>("lblVersion").Text);
                Assert.Equal("Found 12 of 12", window.Get<Label>("lblFound").Text);
                Assert.Equal("Assortment", window.Get<Label>("label1").Text);
            }
        }

        /// <summary>
        /// After "Recessed" is chosen, searchBox4 narrows to two values, but searchBox2 still lists
        /// all four, so a box is not narrowed by its own choice. Adding "Retail" leaves three of
        /// twelve. Clear search puts all five boxes back to SelectedIndex -1, and searchBox3
        /// returns to its full ten values.
        /// </summary>
        [Fact]
        public void ChoicesNarrowTheResultsAndTheOtherBoxesAndClearSearchResetsThem()
        {
            using (var window = new CatalogueWindow())
            {
                window.Get<SearchBox>("searchBox2").SelectedItem = "Recessed";
                CatalogueWindow.Pump();
                Assert.Equal(new[] { "SL-1001", "SL-1002", "SL-1003", "SL-2001", "SL-2002", "SL-2003" }, Numbers(window));
                Assert.Equal(new[] { "Downlight", "Panel" }, Choices(window, "searchBox4"));
                Assert.Equal(new[] { "Pendant", "Recessed", "Surface", "Track" }, Choices(window, "searchBox2"));

                window.Get<SearchBox>("searchBox1").SelectedItem = "Retail";
                CatalogueWindow.Pump();
                Assert.Equal(new[] { "SL-2001", "SL-2002", "SL-2003" }, Numbers(window));
                Assert.Equal(new[] { "900", "1500", "2200" }, Choices(window, "searchBox3"));
                Assert.Equal("Found 3 of 12", window.Get<Label>("lblFound").Text);

                window.Get<Button>("btnClearSearch").PerformClick();
                CatalogueWindow.Pump();
                Assert.Equal(12, Numbers(window).Length);
                Assert.All(new[] { "searchBox1", "searchBox2", "searchBox3", "searchBox4", "searchBox5" }, x => Assert.Equal(-1, window.Get<SearchBox>(x).SelectedIndex));
                Assert.Equal(new[] { "900", "1200", "1500", "1700", "2200", "2600", "3400", "4200", "5200", "7000" }, Choices(window, "searchBox3"));
            }
        }

        /// <summary>
        /// Asia gives five products, and index 0 ("All regions") brings back all twelve. Switching
        /// to the second database rebuilds the region list without Asia and changes the version
        /// label.
        /// </summary>
        [Fact]
        public void TheOtherDatabaseAndARegionListTheirProducts()
        {
            using (var window = new CatalogueWindow())
            {
                var regions = window.Get<ComboBox>("cbSelectedRegion");
                regions.SelectedItem = "Asia";
                CatalogueWindow.Pump();
                Assert.Equal(new[] { "SL-1001", "SL-1101", "SL-3001", "SL-3002", "SL-3101" }, Numbers(window));
                Assert.Equal(new[] { "Linear", "Panel" }, Choices(window, "searchBox4"));
                regions.SelectedIndex = 0;
                CatalogueWindow.Pump();
                Assert.Equal(12, Numbers(window).Length);

                window.Get<ComboBox>("cbSelectedDatabase").SelectedIndex = 1;
                CatalogueWindow.Pump();
                Assert.Equal(new[] { "SL-5001", "SL-6001", "SL-7001" }, Numbers(window));
                Assert.Equal(new[] { "All regions", "Europe", "America" }, regions.Items.Cast<string>());
                Assert.Equal("Database 2026.2 / Catalogue 1.0.0", window.Get<Label>("lblVersion").Text);
            }
        }

        /// <summary>
        /// A description appears in rtbDetail or in the HTML control, and the other one is hidden.
        /// SL-1001 and SL-1002 use the rich text, while SL-2001 uses the HTML control. Clicking the
        /// detail tab hides the search container and shows the HTML control.
        /// </summary>
        [Fact]
        public void SelectingAResultShowsPictureCurveAndDescription()
        {
            using (var window = new CatalogueWindow())
            {
                var richText = window.Get<RichTextBox>("rtbDetail");
                var html = window.Get<ModelText.ModelEditControl.ScrollableControl>("htmlDetailText");
                window.Select("SL-1001");
                Assert.Equal("Recessed LED panel for offices.\nLow glare, UGR < 19.", richText.Text.Trim());
                Assert.NotNull(window.Get<PictureBox>("pbPicture").Image);
                // The curve image is exactly two pixels wider than its pbLDC box.
                Assert.Equal(window.Get<PictureBox>("pbLDC").Width + 2, window.Get<PictureBox>("pbLDC").Image.Width);

                window.Select("SL-1002");
                Assert.StartsWith("Luminaire for offices with a prismatic diffuser.", richText.Text);
                Assert.False(html.Visible);

                window.Select("SL-2001");
                Assert.Contains("Recessed downlight for shops", html.editControl.Text);
                Assert.False(richText.Visible);

                window.Click("tabDetail_Click");
                Assert.False(window.Get<SearchContainer>("m_SearchContainer").Visible);
                Assert.True(html.Visible);
            }
        }

        /// <summary>
        /// Two bad paths are tried: a folder that does not exist, and a folder whose Catalogue.dxb
        /// holds plain text. In both cases the window must show errorLoadFailMsg, answered with OK
        /// through Answer, and end up disposed or hidden.
        /// </summary>
        [Fact]
        public void ADatabaseThatIsMissingOrNoDatabaseClosesTheCatalogue()
        {
            var notADatabase = Path.Combine(Path.GetTempPath(), "NotADatabase");
            // CreateDirectory does nothing if the folder already exists, so repeated runs reuse
            // it.
            Directory.CreateDirectory(notADatabase);
            File.WriteAllText(Path.Combine(notADatabase, "Catalogue.dxb"), "not a database");
            foreach (var path in new[] { Path.Combine(notADatabase, "missing", "Database"), notADatabase })
            {
                CatalogueWindow.RegisterSample(defaultDatabasePath: path);
                CatalogueWindow window = null;
                var message = CatalogueWindow.Answer(DialogResult.OK, () => window = new CatalogueWindow());
                Assert.Equal(CatalogueWindow.Resource("errorLoadFailMsg"), message);
                Assert.True(window.Form.IsDisposed || !window.Form.Visible);
                // This window is not in a using block, so it is disposed by hand inside the loop.
                window.Dispose();
            }
        }

        /// <summary>
        /// Exit must dispose the form and save the chosen indexes. The next window is built from
        /// LastDatabaseIndex and LastRegionIndex and shows the second database with America,
        /// leaving two products.
        /// </summary>
        [Fact]
        public void ExitClosesAndTheNextStartComesBackWithTheDatabaseAndRegionChosenLast()
        {
            using (var window = new CatalogueWindow())
            {
                window.Get<ComboBox>("cbSelectedDatabase").SelectedIndex = 1;
                window.Get<ComboBox>("cbSelectedRegion").SelectedItem = "America";
                CatalogueWindow.Pump();
                window.Click("lblExit_Click");
                Assert.True(window.Form.IsDisposed);
            }
            using (var window = new CatalogueWindow((int)GetSetting("LastDatabaseIndex"), (int)GetSetting("LastRegionIndex")))
            {
                Assert.Equal("Outdoor luminaires", ((DatabaseInfo)window.Get<ComboBox>("cbSelectedDatabase").SelectedItem).Name);
                Assert.Equal("America", window.Get<ComboBox>("cbSelectedRegion").SelectedItem);
                Assert.Equal(new[] { "SL-6001", "SL-7001" }, Numbers(window));
            }
            // choices saved beyond the databases and regions there are now start with the first of each
            using (var window = new CatalogueWindow(2, 4))
            {
                // Index 2 is past the two databases and index 4 is past that database's regions,
                // so both fall back to index 0.
                Assert.Equal("SampleLight", ((DatabaseInfo)window.Get<ComboBox>("cbSelectedDatabase").SelectedItem).Name);
                Assert.Equal(0, window.Get<ComboBox>("cbSelectedRegion").SelectedIndex);
            }
        }

        /// <summary>
        /// Finds the Settings type by name in the Catalogue assembly, takes its static Default
        /// instance, and reads the named property from it. A wrong type or property name returns
        /// null and ends in a NullReferenceException.
        /// </summary>
        private static object GetSetting(string name)
        {
            var settings = typeof(Catalogue).Assembly.GetType("StandardCatalogue.Properties.Settings").GetProperty("Default").GetValue(null);
            return settings.GetType().GetProperty(name).GetValue(settings);
        }
    }
}
