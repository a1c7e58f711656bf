// Stand-in for the Dial.Catalogues.UpdateDetection library: looks for updates in the background.
using System;

namespace Dial.Catalogues.UpdateDetection
{
    public interface IUpdateDetector
    {
        /// <summary>True when an update was found, false when none, null when the update information cannot be read.</summary>
        event Action<bool?> UpdateCheckFinished;

        void StartUpdateCheck();

        /// <summary>The check goes on, but reports nothing.</summary>
        void AbortUpdateCheck();
    }
}
