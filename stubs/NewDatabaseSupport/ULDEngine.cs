// Stand-in for the NewDatabaseSupport library: hands an article to the lighting-design host as a
// luminaire file of the stand-in's own plain format ("Key: value" lines, then the photometry),
// written into the inbox folders that the stand-in host (stubs/Host) watches.
using System;
using System.IO;
using System.Text;
using Dial.Catalogues.PeripheryObserver.PeripheryWatchers;
using Structure;

namespace NewDatabaseSupport
{
    public static class ULDEngine
    {
        /// <summary>The host's inbox for its project.</summary>
        public static readonly string ProjectInbox = Path.Combine(Path.GetTempPath(), DialuxWatcher.ProcessName, "Project");

        /// <summary>The host's inbox for its user database.</summary>
        public static readonly string UserDatabaseInbox = Path.Combine(Path.GetTempPath(), DialuxWatcher.ProcessName, "UserDatabase");

        /// <summary>Writes the luminaire file into the project inbox, or into the user-database inbox; false when the host does not run.</summary>
        public static bool CreateULDAndSendToProject(Article article, bool toUserDatabase)
        {
            if (!new DialuxWatcher().IsRunning())
                return false;
            var text = new StringBuilder();
            text.AppendLine("Number: " + article.Number);
            text.AppendLine("Name: " + article.Name);
            text.AppendLine("Manufacturer: " + article.Manufacturer);
            text.AppendLine(string.Format("Lamps: {0} x {1}, {2} lm, {3}", article.LampCount, article.LampName, article.LampFlux, article.LampColour));
            text.AppendLine("Photometry:");
            text.Append(article.Photometry);
            var folder = toUserDatabase ? UserDatabaseInbox : ProjectInbox;
            Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, string.Format("{0}_{1:yyyyMMddHHmmssfff}.uld", string.Join("_", article.Number.Split(Path.GetInvalidFileNameChars())), DateTime.Now));
            File.WriteAllText(file, text.ToString());
            return true;
        }
    }
}
