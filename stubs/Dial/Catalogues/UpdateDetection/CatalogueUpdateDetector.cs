// Stand-in for the Dial.Catalogues.UpdateDetection library: checks the registered catalogue
// release and the registered update index of each database.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Dial.Catalogues.Update;
using Dial.IO;
using Dial.PlugInComponents.RegistryManager;
using Structure;

namespace Dial.Catalogues.UpdateDetection
{
    public class CatalogueUpdateDetector : IUpdateDetector
    {
        private readonly RegistryCatalogueInfo _catalogueInfo;
        private readonly IDictionary<string, DBA> _databases;
        private readonly string _catalogueVersion;
        private volatile bool _aborted;

        /// <param name="databases">The open databases by their registered label.</param>
        public CatalogueUpdateDetector(RegistryCatalogueInfo catalogueInfo, IDictionary<string, DBA> databases, string catalogueVersion)
        {
            _catalogueInfo = catalogueInfo;
            _databases = databases;
            _catalogueVersion = catalogueVersion;
        }

        public event Action<bool?> UpdateCheckFinished;

        public void StartUpdateCheck()
        {
            Task.Run(() =>
            {
                var result = IsUpdateAvailable();
                var handler = UpdateCheckFinished;
                if (!_aborted && handler != null)
                    handler(result);
            });
        }

        public void AbortUpdateCheck()
        {
            _aborted = true;
        }

        private bool? IsUpdateAvailable()
        {
            try
            {
                var release = Download<CatalogueUpdateReleaseInformation>(_catalogueInfo.CatalogueUpdateInfo);
                if (new Version(release.Version) > new Version(_catalogueVersion))
                    return true;
                foreach (var database in _catalogueInfo.Databases)
                {
                    var index = Download<CatalogueDatabaseUpdateIndex>(database.DatabaseUpdateIndex);
                    var databaseTicks = Convert.ToInt64(_databases[database.Label].GetDatabaseStatus("DBTimeStamp"));
                    if (index.RelevantUpdates(_catalogueVersion, databaseTicks) != null)
                        return true;
                }
                return false;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static T Download<T>(string uri)
        {
            using (var client = new WebClient())
                return (T)DataStreamUtilities.Deserialize(client.DownloadData(uri));
        }
    }
}
