// Stand-in for the Structure library: access to a catalogue database. The stand-in's database
// file (Catalogue.dxb) is an ADO.NET DataSet XML file with an inline schema and the tables
// Status (Name, Value), Label (InternalName, Lcid, DisplayName), Manufacturer (Lcid, DBVersion,
// Name, Address, Mail, Web), Article, Description (Id, Lcid, Text), Picture (Id, Data) and
// Photometry (Id, Data: EULUMDAT text); see stubs/sample.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dial.Exceptions;

namespace Structure
{
    public class DBA
    {
        private readonly Dictionary<int, Article> _articleCache = new Dictionary<int, Article>();
        private DataSet _data;

        public DBA(string pathToDatabaseFile)
        {
            PathToDatabaseFile = pathToDatabaseFile;
        }

        public string PathToDatabaseFile { get; private set; }

        /// <summary>The tables of the database; read from the file when the connection is not open.</summary>
        public DataSet Data
        {
            get
            {
                if (_data == null)
                    OpenDBConnection();
                return _data;
            }
        }

        public void OpenDBConnection()
        {
            if (_data != null)
                return;
            var data = new DataSet();
            try
            {
                data.ReadXml(PathToDatabaseFile, XmlReadMode.ReadSchema);
            }
            catch (Exception e)
            {
                throw new OleDatabaseException("Cannot open the database " + PathToDatabaseFile + ": " + e.Message, e);
            }
            if (!data.Tables.Contains("Status") || !data.Tables.Contains("Article"))
                throw new OleDatabaseException("The file is no catalogue database: " + PathToDatabaseFile, null);
            _data = data;
        }

        public void CloseDBConnection()
        {
            _data = null;
        }

        public string GetDatabaseStatus(string name)
        {
            return Data.Tables["Status"].Rows.Cast<DataRow>().Where(x => (string)x["Name"] == name).Select(x => (string)x["Value"]).FirstOrDefault();
        }

        /// <summary>The database's label, or null when it has none.</summary>
        public DatabaseLabel GetDatabaseLabel()
        {
            var table = Data.Tables["Label"];
            return table == null || table.Rows.Count == 0 ? null : new DatabaseLabel(table.Rows.Cast<DataRow>().ToList());
        }

        public List<ManufacturerInfo> GetManufacturerInfoList()
        {
            var table = Data.Tables["Manufacturer"];
            return table == null || table.Rows.Count == 0 ? new List<ManufacturerInfo>() : new List<ManufacturerInfo> { new ManufacturerInfo(table.Rows.Cast<DataRow>().ToList()) };
        }

        /// <summary>The text of a description in the language, else in the neutral language (0), else in any.</summary>
        public string GetDescription(int descriptionId, int lcid)
        {
            var texts = Data.Tables["Description"].Rows.Cast<DataRow>().Where(x => (int)x["Id"] == descriptionId).ToList();
            var text = texts.FirstOrDefault(x => (int)x["Lcid"] == lcid) ?? texts.FirstOrDefault(x => (int)x["Lcid"] == 0) ?? texts.FirstOrDefault();
            return text == null ? string.Empty : (string)text["Text"];
        }

        public byte[] GetPicture(int pictureId)
        {
            return Data.Tables["Picture"].Rows.Cast<DataRow>().Where(x => (int)x["Id"] == pictureId).Select(x => (byte[])x["Data"]).FirstOrDefault();
        }

        public string GetPhotometry(int photometryId)
        {
            return Data.Tables["Photometry"].Rows.Cast<DataRow>().Where(x => (int)x["Id"] == photometryId).Select(x => (string)x["Data"]).FirstOrDefault();
        }

        /// <summary>The article with its texts in the language; read once, then kept.</summary>
        public Article GetLuminaireUsingFileCache(int articleId, int lcid = 0)
        {
            Article article;
            if (_articleCache.TryGetValue(articleId, out article) && article.Lcid == lcid)
                return article;
            var row = Data.Tables["Article"].Rows.Cast<DataRow>().FirstOrDefault(x => (int)x["Id"] == articleId);
            if (row == null)
                return null;
            var manufacturer = GetManufacturerInfoList().FirstOrDefault();
            article = new Article(row, lcid)
            {
                Manufacturer = manufacturer == null ? string.Empty : manufacturer.GetValue("Name", lcid) ?? manufacturer.GetValue("Name", 0),
                Description = GetDescription((int)row["DescriptionId"], lcid),
                Picture = GetPicture((int)row["PictureId"]),
                Photometry = GetPhotometry((int)row["PhotometryId"])
            };
            _articleCache[articleId] = article;
            return article;
        }
    }
}
