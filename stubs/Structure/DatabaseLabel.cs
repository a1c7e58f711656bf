// Stand-in for the Structure library: the label of a database, with its name per language.
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Structure
{
    public class DatabaseLabel
    {
        private readonly List<DataRow> _rows;

        public DatabaseLabel(List<DataRow> rows)
        {
            _rows = rows;
            InternalName = (string)rows[0]["InternalName"];
        }

        public string InternalName { get; private set; }

        /// <summary>The name shown in the language; null when the label has none for it.</summary>
        public string GetDisplayName(int lcid)
        {
            return _rows.Where(x => (int)x["Lcid"] == lcid).Select(x => x["DisplayName"] as string).FirstOrDefault();
        }
    }
}
