// Stand-in for the Dial.Catalogues.PeripheryObserver library: the change that a notifyer reports.
namespace Dial.Catalogues.PeripheryObserver.EventArgs
{
    public class PeripheryNotificationEventArgs : System.EventArgs
    {
        public PeripheryNotificationEventArgs(PeripheryState peripheryState)
        {
            PeripheryState = peripheryState;
        }

        public PeripheryState PeripheryState { get; private set; }
    }
}
