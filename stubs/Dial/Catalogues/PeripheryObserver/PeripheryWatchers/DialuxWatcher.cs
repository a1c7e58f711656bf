// Stand-in for the Dial.Catalogues.PeripheryObserver library: sees whether the lighting-design
// host runs, by the name of its process (the stand-in host, stubs/host, runs under that name).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Dial.Catalogues.PeripheryObserver.PeripheryWatchers
{
    public class DialuxWatcher
    {
        public const string ProcessName = "DIALux";

        public bool IsRunning()
        {
            var processes = Process.GetProcesses();
            bool isRunning = processes.Any(x => string.Equals(NameOf(x), ProcessName, StringComparison.OrdinalIgnoreCase));
            foreach (var process in processes)
                process.Dispose();
            return isRunning;
        }

        private static string NameOf(Process process)
        {
            try
            {
                // Mono names some processes by the full path of their program
                return Path.GetFileName(process.ProcessName);
            }
            catch (InvalidOperationException)
            {
                // the process has ended meanwhile
                return null;
            }
        }
    }
}
