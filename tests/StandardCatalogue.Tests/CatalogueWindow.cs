using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StandardCatalogue.Tests
{
    /// <summary>The catalogue started on the sample as Program starts it, with access to its parts.</summary>
    internal sealed class CatalogueWindow : IDisposable
    {
        public static readonly string Sample = FindSample();
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        private static Exception _windowError;

        static CatalogueWindow()
        {
            // an exception in an event handler of the window fails the test that caused it
            Application.ThreadException += (sender, args) => _windowError = args.Exception;
        }

        public CatalogueWindow(int databaseIndex = 0, int regionIndex = 0)
        {
            var settings = typeof(Catalogue).Assembly.GetType("StandardCatalogue.Properties.Settings").GetProperty("Default").GetValue(null);
            settings.GetType().GetProperty("LastDatabaseIndex").SetValue(settings, databaseIndex);
            settings.GetType().GetProperty("LastRegionIndex").SetValue(settings, regionIndex);
            settings.GetType().GetMethod("Save").Invoke(settings, null);
            Form = new Catalogue(2057, 2057);
            Form.Show();
            Pump();
        }

        public Catalogue Form { get; private set; }

        /// <summary>Registers the sample as stubs/start does; a database path or release file may be replaced.</summary>
        public static void RegisterSample(string defaultDatabasePath = null, string releaseFile = null)
        {
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\" + Resource("constSetupGuid"), false);
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\" + Resource("constSetupGuid")))
            {
                key.SetValue("CatalogueUpdateInfo", "file://" + (releaseFile ?? Path.Combine(Sample, "CatalogueRelease.xml")));
                foreach (var database in new[] { "default", "outdoor" })
                {
                    using (var databaseKey = key.CreateSubKey(database))
                    {
                        databaseKey.SetValue("DatabasePath", database == "default" ? defaultDatabasePath ?? Path.Combine(Sample, "Default", "Database") : Path.Combine(Sample, "Outdoor"));
                        databaseKey.SetValue("DatabaseUpdateIndex", "file://" + Path.Combine(Sample, "DatabaseUpdateIndex.xml"));
                    }
                }
            }
        }

        /// <summary>A string of the catalogue's resources.</summary>
        public static string Resource(string name)
        {
            return new ResourceManager("StandardCatalogue.CatalogueResource", typeof(Catalogue).Assembly).GetString(name);
        }

        public T Get<T>(string field)
        {
            return Field<T>(Form, field);
        }

        public object Call(string method, params object[] arguments)
        {
            return typeof(Catalogue).GetMethod(method, Private).Invoke(Form, arguments);
        }

        public void Click(string handler)
        {
            Call(handler, Form, EventArgs.Empty);
            Pump();
        }

        /// <summary>Selects the result rows of the article numbers given.</summary>
        public void Select(params string[] numbers)
        {
            SelectRows(rows => rows.Where(x => numbers.Contains((string)x.Cells["Article_Number"].Value)));
        }

        /// <summary>Selects the first result rows; the results are sorted by article number.</summary>
        public void SelectFirst(int count)
        {
            SelectRows(rows => rows.Take(count));
        }

        /// <summary>Double-clicks the first selected result row, with the keys held that are held.</summary>
        public void DoubleClickSelectedRow()
        {
            var grid = Get<DataGridView>("dgvResult");
            var row = grid.GetRowDisplayRectangle(grid.SelectedRows.Cast<DataGridViewRow>().Min(x => x.Index), false);
            Call("dgvResult_MouseDoubleClick", grid, new MouseEventArgs(MouseButtons.Left, 2, row.X + 5, row.Y + 5, 0));
        }

        private void SelectRows(Func<IEnumerable<DataGridViewRow>, IEnumerable<DataGridViewRow>> which)
        {
            var grid = Get<DataGridView>("dgvResult");
            grid.ClearSelection();
            foreach (var row in which(grid.Rows.Cast<DataGridViewRow>()))
                row.Selected = true;
            Pump(100);
        }

        /// <summary>Lets the window handle its messages for a while.</summary>
        public static void Pump(int milliseconds = 300)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            while (DateTime.Now < end);
            var error = _windowError;
            _windowError = null;
            if (error != null)
                throw new InvalidOperationException("The window failed: " + error.Message, error);
        }

        /// <summary>Waits, handling messages, until the condition holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
                Pump(100);
            return condition();
        }

        /// <summary>Runs the action; a form of the type named that it shows meanwhile is handed to respond.</summary>
        public static void Respond(string formType, Action<Form> respond, Action action)
        {
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, args) =>
                {
                    var form = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == formType && x.Visible);
                    if (form == null)
                        return;
                    timer.Stop();
                    respond(form);
                };
                timer.Start();
                action();
            }
        }

        /// <summary>Runs the action, answers the message box that it shows, and returns the box's text (null when none came).</summary>
        public static string Answer(DialogResult answer, Action action)
        {
            string text = null;
            Respond("MessageBoxForm", box =>
            {
                text = Field<string>(box, "msgbox_text");
                box.DialogResult = answer;
            }, action);
            return text;
        }

        public static T Field<T>(object item, string name)
        {
            return (T)item.GetType().GetField(name, Private).GetValue(item);
        }

        /// <summary>Runs the action with the Ctrl key held, as the X11 driver of Windows Forms sees it.</summary>
        public static void WithCtrl(Action action)
        {
            var keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", Private).GetValue(null);
            var keys = Field<byte[]>(keyboard, "key_state_table");
            keys[(int)Keys.ControlKey] = 0x80;
            try
            {
                action();
            }
            finally
            {
                keys[(int)Keys.ControlKey] = 0;
            }
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
                Form.Close();
            Form.Dispose();
            Pump(100);
        }

        private static string FindSample()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "stubs", "sample")))
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            return Path.Combine(folder, "stubs", "sample");
        }
    }
}
