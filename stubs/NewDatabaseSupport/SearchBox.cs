// Stand-in for the NewDatabaseSupport library: a search box of a SearchContainer, for the values
// of one ProductPart and Category of the search table.
using System.Data;
using System.Windows.Forms;
using SearchTableWorksEnums;

namespace NewDatabaseSupport
{
    public class SearchBox : ComboBox
    {
        public SearchBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public SearchCategories Category { get; set; }
        public CategoryType CategoryType { get; set; }
        public ProductParts ProductPart { get; set; }
        public bool IsSelected { get; set; }

        internal bool Holds(DataRow row)
        {
            return (string)row["ProductPart"] == ProductPart.ToString() && (string)row["Category"] == Category.ToString();
        }
    }
}
