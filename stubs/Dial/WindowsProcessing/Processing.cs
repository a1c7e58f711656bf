// Stand-in for the Dial.WindowsProcessing library: starts a program.
using System.Diagnostics;

namespace Dial.WindowsProcessing
{
    public static class Processing
    {
        public static void StartProcess(string file, ProcessWindowStyle windowStyle, string arguments, bool waitForExit)
        {
            using (var process = Process.Start(new ProcessStartInfo(file, arguments) { WindowStyle = windowStyle }))
            {
                if (waitForExit)
                    process.WaitForExit();
            }
        }
    }
}
