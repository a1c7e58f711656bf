// Stand-in for the Dial.Catalogues.PeripheryObserver library: the states a watched program reports.
namespace Dial.Catalogues.PeripheryObserver
{
    public enum PeripheryState
    {
        Opened,
        Available,
        Closed
    }
}
