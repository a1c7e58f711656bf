// Stand-in for the Dial.PlugInComponents.RegistryManager library: reads what the installer
// registered for a catalogue under HKEY_CURRENT_USER\Software\<setup GUID>: the value
// CatalogueUpdateInfo (URI) and one subkey per database (its name is the label) with the
// values DatabasePath (folder of Catalogue.dxb) and DatabaseUpdateIndex (URI).
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Dial.PlugInComponents.RegistryManager
{
    public class RegistryManager
    {
        private readonly string _keyName;

        public RegistryManager(string setupGuid)
        {
            _keyName = @"Software\" + setupGuid;
        }

        public RegistryCatalogueInfo GetCatalogueInfo()
        {
            var info = new RegistryCatalogueInfo();
            using (var key = Registry.CurrentUser.OpenSubKey(_keyName))
            {
                if (key == null)
                    return info;
                info.CatalogueUpdateInfo = key.GetValue("CatalogueUpdateInfo") as string;
                foreach (var label in key.GetSubKeyNames().OrderBy(x => x))
                {
                    using (var databaseKey = key.OpenSubKey(label))
                    {
                        info.Databases.Add(new RegistryDatabaseInfo
                        {
                            Label = label,
                            DatabasePath = databaseKey.GetValue("DatabasePath") as string,
                            DatabaseUpdateIndex = databaseKey.GetValue("DatabaseUpdateIndex") as string
                        });
                    }
                }
            }
            return info;
        }
    }

    public class RegistryCatalogueInfo
    {
        public RegistryCatalogueInfo()
        {
            Databases = new List<RegistryDatabaseInfo>();
        }

        public string CatalogueUpdateInfo { get; set; }
        public List<RegistryDatabaseInfo> Databases { get; private set; }
    }

    public class RegistryDatabaseInfo
    {
        public string Label { get; set; }
        public string DatabasePath { get; set; }
        public string DatabaseUpdateIndex { get; set; }
    }
}
