// Stand-in for the Dial.Catalogues.PeripheryObserver library: sees whether the lighting-design
// host runs, by the name of its process (the stand-in host in stubs/Host has that name).
using System.Diagnostics;

namespace Dial.Catalogues.PeripheryObserver.PeripheryWatchers
{
    public class DialuxWatcher
    {
        public const string ProcessName = "DIALux";

        public bool IsRunning()
        {
            var processes = Process.GetProcessesByName(ProcessName);
            foreach (var process in processes)
                process.Dispose();
            return processes.Length > 0;
        }
    }
}
