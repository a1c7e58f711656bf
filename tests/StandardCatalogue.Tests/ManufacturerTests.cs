/*
 * Checks the manufacturer, search and update pages of the catalogue window: their texts, links and
 * logo, a picture with a clickable area, and how the tab labels mark the chosen page. Links and
 * mouse events are raised by invoking the controls' protected On methods through reflection. The
 * opened addresses are read back from the file that the recording browser script appends to, and
 * WaitForOpened deletes that file after each read, so every check sees only its own addresses.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Xunit;

namespace StandardCatalogue.Tests
{
    /// <summary>Links open with xdg-open, which hands addresses to the program that $BROWSER names: here a script that records them.</summary>
    public class ManufacturerTests : IDisposable
    {
        /// <summary>
        /// One address per line, appended by the script; deleted in the constructor and after every
        /// read.
        /// </summary>
        private static readonly string Opened = Path.Combine(Path.GetTempPath(), "opened.txt");

        public ManufacturerTests()
        {
            CatalogueWindow.RegisterSample();
            var browser = Path.Combine(Path.GetTempPath(), "record-browser");
            // The script appends its first argument, the address, as a line to the record file; it
            // needs the execute bit, set with chmod, before it can run.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" >> " + Opened + "\n");
            Process.Start("chmod", "+x " + browser).WaitForExit();
            // Child processes started from here inherit the variable, so they hand links to the
            // recording script.
            Environment.SetEnvironmentVariable("BROWSER", browser);
            File.Delete(Opened);
        }

        public void Dispose()
        {
            // Clearing BROWSER stops the script from catching links that later tests in the same
            // process open.
            Environment.SetEnvironmentVariable("BROWSER", null);
        }

        private static string[] WaitForOpened(int count)
        {
            // Opening happens in other processes, so this polls until enough lines exist; if the
            // wait runs out, whatever was recorded is still returned and the assertion shows the
            // mismatch.
            CatalogueWindow.WaitFor(() => File.Exists(Opened) && File.ReadAllLines(Opened).Length >= count);
            var opened = File.Exists(Opened) ? File.ReadAllLines(Opened) : new string[0];
            File.Delete(Opened);
            return opened;
        }

        /// <summary>Raises an event of a control the way its window does.</summary>
        private static void Raise(Control control, string method, EventArgs args)
        {
            // The protected method is found by its name and by the exact runtime type of args, so
            // args must be of the type that the method declares; Pump lets the window handle what
            // the event started.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });
            CatalogueWindow.Pump();
        }

        private static void ClickLinks(LinkLabel label)
        {
            // Every link of the label is clicked in order, so the expected addresses follow the
            // order of the links in the text.
            foreach (LinkLabel.Link link in label.Links)
                Raise(label, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link));
        }

        [Fact]
        public void TheManufacturerPageAndAnXhtmlDescriptionShowTheirTextAndOpenTheirLinks()
        {
            using (var window = new CatalogueWindow())
            {
                window.Click("tabManuf_Click");
                var page = window.Get<ModelText.ModelEditControl.ScrollableControl>("htmlManufText");
                Assert.True(page.Visible);
                Assert.False(window.Get<RichTextBox>("rtbManufText").Visible);
                // The XHTML page replaces the rich text box, and its text must keep the line break
                // between the description and the street.
                Assert.Contains("Luminaires for indoor and outdoor lighting.\r\nExample Street 1", page.editControl.Text.Replace(Environment.NewLine, "\r\n"));
                ClickLinks(page.editControl);
                Assert.Equal(new[] { "mailto:info@samplelight.example", "https://www.samplelight.example" }, WaitForOpened(2));

                // This article has an XHTML description, so its detail page shows the XHTML
                // control.
                window.Select("SL-2001");
                window.Click("tabDetail_Click");
                var description = window.Get<ModelText.ModelEditControl.ScrollableControl>("htmlDetailText");
                Assert.True(description.Visible);
                ClickLinks(description.editControl);
                Assert.Equal(new[] { "https://www.samplelight.example/downlight" }, WaitForOpened(1));
            }
        }

        [Fact]
        public void MailAndWebLinksAndTheLogoOpenTheirAddresses()
        {
            using (var window = new CatalogueWindow())
            {
                foreach (var tab in new[] { "tabManuf_Click", "tabSearch_Click", "tabUpdate_Click" })
                {
                    window.Click(tab);
                    // Link labels on visible panels whose names end in Mail or Web, sorted by name
                    // so that Mail comes before Web on each page; three pages give six addresses,
                    // and the search and update pages open the same two.
                    foreach (var label in window.Form.Controls.Cast<Control>().Where(x => x.Visible && x is Panel).SelectMany(x => x.Controls.OfType<LinkLabel>()).Where(x => x.Name.EndsWith("Mail") || x.Name.EndsWith("Web")).OrderBy(x => x.Name))
                        ClickLinks(label);
                }
                Assert.Equal(new[] { "mailto:info@samplelight.example", "https://www.samplelight.example", "mailto:catalogue@samplelight.example", "https://catalogue.samplelight.example", "mailto:catalogue@samplelight.example", "https://catalogue.samplelight.example" }, WaitForOpened(6));
                // The logo opens only the web address.
                window.Click("pbLogo_Click");
                Assert.Equal(new[] { "https://www.samplelight.example" }, WaitForOpened(1));
            }
        }

        /// <summary>The catalogue's resources with comments in the click area definition.</summary>
        private sealed class CommentedClickAreas : ResourceManager
        {
            /// <summary>
            /// Same base name and assembly as the generated resource class, so every string other
            /// than ClickArea comes through unchanged.
            /// </summary>
            public CommentedClickAreas() : base("StandardCatalogue.CatalogueResource", typeof(Catalogue).Assembly)
            {
            }

            public override string GetString(string name, CultureInfo culture)
            {
                var text = base.GetString(name, culture);
                // XML comments before and inside the contact area, so the area reader must skip
                // comment nodes.
                return name == "ClickArea" ? text.Replace("<Area ID=\"contact\">", "<!-- contact --><Area ID=\"contact\"><!-- position -->") : text;
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AClickAreaShowsTheHandAndOpensItsAddressOnlyInside(bool withComments)
        {
            // The generated resource class caches its ResourceManager in the static resourceMan
            // field; setting it swaps the resources that the window reads, and null makes the
            // class build the normal one again.
            var resources = typeof(Catalogue).Assembly.GetType("StandardCatalogue.CatalogueResource").GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static);
            resources.SetValue(null, withComments ? new CommentedClickAreas() : null);
            using (var window = new CatalogueWindow())
            {
                // The reset comes right after construction, so the click areas must already be
                // read while the window is built; other tests then get the normal resources.
                resources.SetValue(null, null);
                window.Click("tabManuf_Click");
                var picture = window.Get<PictureBox>("pbManufPic");
                // (50, 20) lies inside the contact area and (150, 20) outside it: the cursor is
                // the hand only inside.
                Raise(picture, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 50, 20, 0));
                Assert.Equal(Cursors.Hand, picture.Cursor);
                Raise(picture, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 150, 20, 0));
                Assert.Equal(Cursors.Default, picture.Cursor);
                // A release outside opens nothing and a release inside opens the contact address,
                // so exactly one address is recorded.
                Raise(picture, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 150, 20, 0));
                Raise(picture, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 50, 20, 0));
                Assert.Equal(new[] { "https://www.samplelight.example/contact" }, WaitForOpened(1));
            }
        }

        [Fact]
        public void TheTabsSwitchThePagesAndShowWhichIsChosen()
        {
            using (var window = new CatalogueWindow())
            {
                // Detail shares the search panel, so panSearch appears twice and Distinct turns
                // the check into "exactly the chosen tab's panel is visible".
                var tabs = new[] { "tabSearch", "tabDetail", "tabUpdate", "tabManuf" };
                var pages = new[] { "panSearch", "panSearch", "panUpdate", "panManuf" };
                for (int chosen = 0; chosen < tabs.Length; chosen++)
                {
                    window.Click(tabs[chosen] + "_Click");
                    Assert.Equal(new[] { pages[chosen] }, pages.Distinct().Where(x => window.Get<Panel>(x).Visible));
                    // The search container shows on the search tab only, not on the detail tab
                    // that shares its panel.
                    Assert.Equal(chosen == 0, window.Get<Control>("m_SearchContainer").Visible);
                    for (int tab = 0; tab < tabs.Length; tab++)
                    {
                        var label = window.Get<Label>(tabs[tab]);
                        // The chosen tab is bold in (255, 128, 0) on a white image, the others
                        // regular in (100, 100, 100) on (230, 230, 230), sampled at pixel (5, 5).
                        Assert.Equal(tab == chosen, label.Font.Bold);
                        Assert.Equal(tab == chosen ? Color.FromArgb(255, 128, 0) : Color.FromArgb(100, 100, 100), label.ForeColor);
                        // Colours are compared with ToArgb because a named colour such as White
                        // never equals an unnamed pixel colour of the same value.
                        Assert.Equal(tab == chosen ? Color.White.ToArgb() : Color.FromArgb(230, 230, 230).ToArgb(), ((Bitmap)label.Image).GetPixel(5, 5).ToArgb());
                    }
                }
                window.Click("tabSearch_Click");
                // The new-update picture on the search page switches to the update page.
                Raise(window.Get<PictureBox>("pbNewUpdate"), "OnClick", EventArgs.Empty);
                Assert.True(window.Get<Panel>("panUpdate").Visible);
            }
        }
    }
}
