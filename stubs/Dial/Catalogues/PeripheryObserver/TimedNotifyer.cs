// Stand-in for the Dial.Catalogues.PeripheryObserver library: polls a periphery watcher on a
// background timer and reports when the watched program becomes available, opens or closes.
using System;
using System.Threading;
using Dial.Catalogues.PeripheryObserver.EventArgs;
using Dial.Catalogues.PeripheryObserver.PeripheryWatchers;

namespace Dial.Catalogues.PeripheryObserver
{
    public class TimedNotifyer
    {
        private DialuxWatcher _watcher;
        private Timer _timer;
        private bool? _wasRunning;

        public int IntervalMilliSeconds { get; set; }

        public event EventHandler<PeripheryNotificationEventArgs> PeripheryChanged;

        public void SetPeripheryWatcher(DialuxWatcher watcher)
        {
            _watcher = watcher;
        }

        public void Start()
        {
            _timer = new Timer(Poll, null, IntervalMilliSeconds, IntervalMilliSeconds);
        }

        private void Poll(object state)
        {
            bool isRunning = _watcher.IsRunning();
            PeripheryState? change = null;
            if (_wasRunning == null)
                change = isRunning ? PeripheryState.Available : (PeripheryState?)null;
            else if (isRunning != _wasRunning)
                change = isRunning ? PeripheryState.Opened : PeripheryState.Closed;
            _wasRunning = isRunning;
            var handler = PeripheryChanged;
            if (change == null || handler == null)
                return;
            try
            {
                handler(this, new PeripheryNotificationEventArgs(change.Value));
            }
            catch (Exception e) when (e is ObjectDisposedException || e is InvalidOperationException)
            {
                // the listening window is gone: nobody is left to notify
                _timer.Dispose();
            }
        }
    }
}
