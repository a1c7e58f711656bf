// Stand-in for the catalogue updater, which downloads and installs updates. It updates nothing:
// it appends its command line, and the content of the update XML that -xml names, to the log
// <temp>/CatalogueUpdater.log and exits.
using System;
using System.IO;
using System.Linq;

namespace Updater
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var entry = string.Format("{0:u} {1}{2}", DateTime.Now, string.Join(" ", args.Select(x => "\"" + x + "\"")), Environment.NewLine);
            int xml = Array.IndexOf(args, "-xml");
            if (xml >= 0 && xml + 1 < args.Length)
                entry += File.ReadAllText(args[xml + 1]) + Environment.NewLine;
            File.AppendAllText(Path.Combine(Path.GetTempPath(), "CatalogueUpdater.log"), entry);
        }
    }
}
