// Stand-in for the NewDatabaseSupport library: the search table of a catalogue database, the
// result table, the product details and the light distribution curve.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using PhotometryExport;
using SearchTableWorksEnums;
using Structure;

namespace NewDatabaseSupport
{
    public class NewDbSupporter
    {
        public const string SupportedDatabaseVersion = "1";
        private const string ArticleIdColumnName = "ArticleNodeId";

        private DataTable _searchTable;

        public NewDbSupporter(string databaseFile, string password, string searchProfile)
        {
            Dba = new DBA(databaseFile);
        }

        public DBA Dba { get; private set; }

        public bool CheckDbVersion()
        {
            return Dba.GetDatabaseStatus("DatabaseVersion") == SupportedDatabaseVersion;
        }

        /// <summary>
        /// Builds the search table (ArticleNodeID, ProductPart, Category, Value, NumericValue, Id,
        /// ParentId per language) from the articles, unless it exists and no new one is forced.
        /// False when the database has no articles to search.
        /// </summary>
        public bool CheckAndBuildSearchTable(bool boolReduce, bool forceCheckAndCreate)
        {
            if (_searchTable != null && !forceCheckAndCreate)
                return true;
            var tables = Dba.Data.Tables;
            var table = new DataTable();
            table.Columns.Add("Lcid", typeof(int));
            table.Columns.Add(ArticleIdColumnName, typeof(int));
            table.Columns.Add("ProductPart", typeof(string));
            table.Columns.Add("Category", typeof(string));
            table.Columns.Add("Value", typeof(string));
            table.Columns.Add("NumericValue", typeof(string));
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("ParentId", typeof(int));
            var languages = new[] { 0 }.Concat(tables["Description"].Rows.Cast<DataRow>().Select(x => (int)x["Lcid"])).Distinct();
            foreach (var lcid in languages)
            {
                foreach (DataRow article in tables["Article"].Rows)
                {
                    var id = (int)article["Id"];
                    Action<ProductParts, SearchCategories, object, bool> add = (part, category, value, isNumeric) =>
                        table.Rows.Add(lcid, id, part.ToString(), category.ToString(), value.ToString(), isNumeric ? value.ToString() : null, table.Rows.Count + 1, id);
                    add(ProductParts.Article, SearchCategories.Name, article["Name"], false);
                    add(ProductParts.Article, SearchCategories.Number, article["Number"], false);
                    add(ProductParts.Article, SearchCategories.MountingType, article["MountingType"], false);
                    add(ProductParts.Article, SearchCategories.LDC, article["PhotometryId"], true);
                    add(ProductParts.Group1, SearchCategories.Name, article["Family"], false);
                    add(ProductParts.Group2, SearchCategories.Name, article["Assortment"], false);
                    add(ProductParts.Lamp, SearchCategories.Name, article["LampName"], false);
                    add(ProductParts.Lamp, SearchCategories.Flux, article["LampFlux"], true);
                    foreach (var region in ((string)article["Regions"]).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                        add(ProductParts.Region, SearchCategories.Name, region, false);
                }
            }
            _searchTable = table;
            return table.Rows.Count > 0;
        }

        public bool IsLanguageInSearchTable(int lcid)
        {
            return _searchTable.Rows.Cast<DataRow>().Any(x => (int)x["Lcid"] == lcid);
        }

        public DataTable GetDataBaseSearchTable(int lcid)
        {
            return new DataView(_searchTable, "Lcid = " + lcid, ArticleIdColumnName, DataViewRowState.CurrentRows)
                .ToTable(false, ArticleIdColumnName, "ProductPart", "Category", "Value", "NumericValue", "Id", "ParentId");
        }

        /// <summary>"Article_Name,Lamp_Flux" (with the separator given) as (ProductParts, SearchCategories) pairs.</summary>
        public static List<KeyValuePair<int, int>> ColumnsToEnumList(string columns, string separator)
        {
            return columns.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => x.Trim().Split('_'))
                .Select(x => new KeyValuePair<int, int>((int)Enum.Parse(typeof(ProductParts), x[0], true), (int)Enum.Parse(typeof(SearchCategories), x[1], true)))
                .ToList();
        }

        /// <summary>ArticleNodeId, then one column per field named {ProductPart}_{Category}; all articles when ids is null.</summary>
        public DataTable GetResultTable(int lcid, List<int> ids, List<KeyValuePair<int, int>> fields)
        {
            var names = fields.Select(x => new { Part = ((ProductParts)x.Key).ToString(), Category = ((SearchCategories)x.Value).ToString() }).ToList();
            var result = new DataTable();
            result.Columns.Add(ArticleIdColumnName, typeof(int));
            foreach (var name in names)
                result.Columns.Add(name.Part + "_" + name.Category, typeof(string));
            var articles = GetDataBaseSearchTable(lcid).Rows.Cast<DataRow>().GroupBy(x => (int)x[ArticleIdColumnName]);
            foreach (var article in articles.Where(x => ids == null || ids.Contains(x.Key)))
            {
                var values = names.Select(name => string.Join(", ", article
                    .Where(x => (string)x["ProductPart"] == name.Part && (string)x["Category"] == name.Category)
                    .Select(x => (string)x["Value"])));
                result.Rows.Add(new object[] { article.Key }.Concat(values).ToArray());
            }
            return result;
        }

        public string GetProductDescription(int articleId, int lcid)
        {
            var article = Dba.GetLuminaireUsingFileCache(articleId, lcid);
            return article == null ? string.Empty : article.Description;
        }

        public string GetProductDescriptionById(int descriptionId, int lcid)
        {
            return Dba.GetDescription(descriptionId, lcid);
        }

        public Image GetProductImage(int articleId, int lcid)
        {
            var article = Dba.GetLuminaireUsingFileCache(articleId, lcid);
            return article == null ? null : ToImage(article.Picture);
        }

        public Image GetProductImageById(int pictureId, int lcid)
        {
            return ToImage(Dba.GetPicture(pictureId));
        }

        /// <summary>The light distribution curve of the photometry as a polar diagram, width pixels square; null when there is none.</summary>
        public Image GetProductLdc(int photometryId, int lcid, int width)
        {
            var photometry = Dba.GetPhotometry(photometryId);
            return photometry == null ? null : DrawLdc(photometry, width);
        }

        /// <summary>Writes the article as a luminaire file into the host's project, or else its user database; false when the host does not run.</summary>
        public bool SendSelectedArticleToDialux(int articleId, int lcid, bool toProject = true)
        {
            return ULDEngine.CreateULDAndSendToProject(Dba.GetLuminaireUsingFileCache(articleId, lcid), !toProject);
        }

        private static Image ToImage(byte[] data)
        {
            return data == null ? null : new Bitmap(new MemoryStream(data));
        }

        /// <summary>C0-C180 (solid red) and C90-C270 (dashed blue) in cd/klm, nadir downwards.</summary>
        internal static Image DrawLdc(string eulumdat, int width)
        {
            var photometry = new Eulumdat(eulumdat);
            var planes = new[] { 0.0, 180, 90, 270 }.Select(photometry.GetPlane).ToArray();
            double maximum = Math.Max(1, planes.SelectMany(x => x).Max());
            var bitmap = new Bitmap(width, width);
            float centre = width / 2f, radius = width / 2f - 6;
            using (var graphics = Graphics.FromImage(bitmap))
            using (var gridPen = new Pen(Color.LightGray))
            using (var font = new Font(FontFamily.GenericSansSerif, 8f))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.Clear(Color.White);
                for (int ring = 1; ring <= 4; ring++)
                    graphics.DrawEllipse(gridPen, centre - radius * ring / 4, centre - radius * ring / 4, radius * ring / 2, radius * ring / 2);
                graphics.DrawLine(gridPen, centre, 0, centre, width);
                graphics.DrawLine(gridPen, 0, centre, width, centre);
                for (int pair = 0; pair < 2; pair++)
                {
                    var points = photometry.GammaAngles.Select((g, i) => Point(centre, radius, -g, planes[2 * pair + 1][i] / maximum)).Reverse()
                        .Concat(photometry.GammaAngles.Select((g, i) => Point(centre, radius, g, planes[2 * pair][i] / maximum))).ToArray();
                    using (var pen = new Pen(pair == 0 ? Color.Red : Color.Blue, 2) { DashStyle = pair == 0 ? DashStyle.Solid : DashStyle.Dash })
                        graphics.DrawLines(pen, points);
                }
                graphics.DrawString(string.Format("cd/klm  max {0:0}", maximum), font, Brushes.Black, 2, 2);
            }
            return bitmap;
        }

        private static PointF Point(float centre, float radius, double gamma, double share)
        {
            double angle = gamma * Math.PI / 180;
            return new PointF(centre + (float)(radius * share * Math.Sin(angle)), centre + (float)(radius * share * Math.Cos(angle)));
        }
    }
}
