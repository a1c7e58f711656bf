// Stand-in for the Dial.Catalogues.Update library: the updates published for a database.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dial.Catalogues.Update
{
    public class CatalogueDatabaseUpdateIndex
    {
        public List<CatalogueDatabaseUpdateInformation> Updates { get; set; }

        /// <summary>The newest update for this catalogue version that is newer than the database, or null.</summary>
        public CatalogueDatabaseUpdateInformation RelevantUpdates(string catalogueVersion, long databaseTicks)
        {
            return Updates
                .Where(x => new Version(x.MinimumCatalogueVersion) <= new Version(catalogueVersion) && x.DatabaseTimeStamp > databaseTicks)
                .OrderByDescending(x => x.DatabaseTimeStamp)
                .FirstOrDefault();
        }
    }

    public class CatalogueDatabaseUpdateInformation
    {
        public string MinimumCatalogueVersion { get; set; }
        /// <summary>The database's time stamp after the update, in ticks.</summary>
        public long DatabaseTimeStamp { get; set; }
        public UpdateFile[] UpdateFiles { get; set; }
    }

    public class UpdateFile
    {
        public string Url { get; set; }
        /// <summary>Bytes to download.</summary>
        public long OriginFileSize { get; set; }
    }
}
