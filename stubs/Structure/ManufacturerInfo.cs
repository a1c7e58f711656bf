// Stand-in for the Structure library: the manufacturer's data per language.
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Structure
{
    public class ManufacturerInfo
    {
        private readonly List<DataRow> _rows;

        public ManufacturerInfo(List<DataRow> rows)
        {
            _rows = rows;
        }

        public string GetDBVersion(int lcid)
        {
            return GetValue("DBVersion", lcid);
        }

        /// <summary>A column (Name, Address, Mail, Web, DBVersion) in the language; null when the language has none.</summary>
        public string GetValue(string column, int lcid)
        {
            return _rows.Where(x => (int)x["Lcid"] == lcid).Select(x => x[column] as string).FirstOrDefault();
        }
    }
}
