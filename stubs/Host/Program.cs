// Stand-in for the lighting-design host program that the catalogue hands luminaires to. Its
// process has the name that DialuxWatcher looks for. It creates its project and user-database
// inbox folders and prints each luminaire file that arrives there, until it is stopped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NewDatabaseSupport;

namespace Host
{
    internal static class Program
    {
        private static void Main()
        {
            var inboxes = new Dictionary<string, string> { { ULDEngine.ProjectInbox, "project" }, { ULDEngine.UserDatabaseInbox, "user database" } };
            foreach (var inbox in inboxes.Keys)
                Directory.CreateDirectory(inbox);
            var seen = new HashSet<string>(inboxes.Keys.SelectMany(Directory.GetFiles));
            Console.WriteLine("Waiting for luminaires in {0}", string.Join(" and ", inboxes.Keys));
            while (true)
            {
                foreach (var inbox in inboxes)
                {
                    foreach (var file in Directory.GetFiles(inbox.Key).OrderBy(x => x).Where(seen.Add))
                        Console.WriteLine("Luminaire for the {0}: {1}{2}{3}", inbox.Value, Path.GetFileName(file), Environment.NewLine, File.ReadAllText(file));
                }
                Thread.Sleep(500);
            }
        }
    }
}
