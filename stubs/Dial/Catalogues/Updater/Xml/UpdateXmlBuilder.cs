// Stand-in for the Dial.Catalogues.Updater.Xml library: the XML file that tells the updater
// what to update ("update all").
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Dial.Catalogues.Updater.Xml
{
    public class UpdateInformation
    {
        public string CatalogueExecutablePath { get; set; }
        public string CatalogueStartupArguments { get; set; }
        public string CatalogueUpdateInformationUrl { get; set; }
        public IEnumerable<DatabaseUpdateInformation> DatabaseUpdateInformation { get; set; }
        public string ErrorLogPath { get; set; }
    }

    public class DatabaseUpdateInformation
    {
        public string CatalogueDatabaseUpdateIndexUrl { get; set; }
        public string DatabasePath { get; set; }
        public string UpdateLabel { get; set; }
        public string UpdateFolderPath { get; set; }
    }

    public class UpdateXmlBuilder
    {
        private readonly UpdateInformation _information;

        public UpdateXmlBuilder(UpdateInformation information)
        {
            _information = information;
        }

        public void Create(string file)
        {
            var root = new XElement("UpdateInformation", TextElements(_information),
                new XElement("Databases", _information.DatabaseUpdateInformation.Select(x => new XElement("Database", TextElements(x)))));
            root.Save(file);
        }

        private static IEnumerable<XElement> TextElements(object item)
        {
            return item.GetType().GetProperties().Where(x => x.PropertyType == typeof(string)).Select(x => new XElement(x.Name, x.GetValue(item)));
        }
    }
}
