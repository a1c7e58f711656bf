using System;
using System.Windows.Forms;

namespace StandardCatalogue
{
    internal static class Program
    {
        /// <summary>
        /// Starts the catalogue: StandardCatalogue.exe [databaseLcid guiLcid], the two ids given
        /// as two arguments or as one "databaseLcid guiLcid" pair (as the updater passes them).
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            var languageIds = string.Join(" ", args).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int databaseLcid = languageIds.Length > 0 ? int.Parse(languageIds[0]) : 2057;
            int guiLcid = languageIds.Length > 1 ? int.Parse(languageIds[1]) : 2057;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Catalogue(databaseLcid, guiLcid));
        }
    }
}
