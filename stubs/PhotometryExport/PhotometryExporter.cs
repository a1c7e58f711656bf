// Stand-in for the PhotometryExport library: writes the photometries of articles into a folder,
// one file per article, named from the manufacturer and the article number.
using System.Collections.Generic;
using System.IO;
using Structure;

namespace PhotometryExport
{
    public class PhotometryExporter
    {
        private readonly DBA _dba;

        public PhotometryExporter(string databaseFile)
        {
            _dba = new DBA(databaseFile);
        }

        /// <summary>Rotation applies to the re-written and converted formats; articles without a photometry are left out.</summary>
        public void ExportPhotometries(List<int> articleIds, int lcid, string folder, string manufacturerName, PhotometryType type, bool rotateBy90)
        {
            foreach (var articleId in articleIds)
            {
                var article = _dba.GetLuminaireUsingFileCache(articleId, lcid);
                if (article == null || article.Photometry == null)
                    continue;
                var name = string.Join("_", (manufacturerName + "_" + article.Number).Split(Path.GetInvalidFileNameChars()));
                var content = type == PhotometryType.Original ? article.Photometry
                    : type == PhotometryType.Ldt ? new Eulumdat(article.Photometry).ToLdt(rotateBy90)
                    : new Eulumdat(article.Photometry).ToIes(manufacturerName, rotateBy90);
                File.WriteAllText(Path.Combine(folder, name + (type == PhotometryType.Ies ? ".ies" : ".ldt")), content);
            }
        }
    }
}
