// Stand-in for the NewDatabaseSupport library: a panel whose search boxes filter the articles of
// a search table. Each box offers the values of its (ProductPart, Category) among the articles
// that the other boxes leave; a choice narrows the articles and raises SelectionChanged.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace NewDatabaseSupport
{
    public class SearchContainer : Panel
    {
        private bool _filling;

        public DataTable SearchTable { get; set; }

        public event EventHandler<SelectionChangedArgs> SelectionChanged;

        private IEnumerable<SearchBox> SearchBoxes
        {
            get { return Controls.OfType<SearchBox>(); }
        }

        /// <summary>Fills every box from the search table, choices cleared first when asked.</summary>
        public void FillSearchBoxes(bool clearSelection)
        {
            if (clearSelection)
            {
                foreach (var box in SearchBoxes)
                    box.IsSelected = false;
            }
            _filling = true;
            foreach (var box in SearchBoxes)
            {
                var chosen = box.IsSelected ? box.SelectedItem : null;
                var values = Rows(RemainingIds(box)).Where(box.Holds).Select(x => (string)x["Value"]).Distinct()
                    .OrderBy(x => Number(x)).ThenBy(x => x, StringComparer.CurrentCulture).ToArray();
                box.Items.Clear();
                box.Items.AddRange(values.Cast<object>().ToArray());
                box.SelectedItem = chosen;
            }
            _filling = false;
        }

        /// <summary>Clears every choice; SelectionChanged then reports no remaining ids (all articles).</summary>
        public void Reset()
        {
            FillSearchBoxes(true);
            OnSelectionChanged(null);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            var box = e.Control as SearchBox;
            if (box != null)
                box.SelectedIndexChanged += SearchBox_SelectedIndexChanged;
        }

        private void SearchBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_filling)
                return;
            var box = (SearchBox)sender;
            box.IsSelected = box.SelectedIndex >= 0;
            FillSearchBoxes(false);
            OnSelectionChanged(RemainingIds(null));
        }

        private void OnSelectionChanged(List<int> remainingIds)
        {
            var handler = SelectionChanged;
            if (handler != null)
                handler(this, new SelectionChangedArgs(remainingIds));
        }

        /// <summary>The articles that fit the choices of all boxes but the one given.</summary>
        private List<int> RemainingIds(SearchBox except)
        {
            var ids = Rows(null).Select(x => Convert.ToInt32(x["ArticleNodeId"]));
            foreach (var box in SearchBoxes.Where(x => x != except && x.IsSelected))
            {
                var value = (string)box.SelectedItem;
                var fitting = new HashSet<int>(Rows(null).Where(x => box.Holds(x) && (string)x["Value"] == value).Select(x => Convert.ToInt32(x["ArticleNodeId"])));
                ids = ids.Where(fitting.Contains);
            }
            return ids.Distinct().ToList();
        }

        private IEnumerable<DataRow> Rows(List<int> ids)
        {
            var rows = SearchTable == null ? Enumerable.Empty<DataRow>() : SearchTable.Rows.Cast<DataRow>();
            return ids == null ? rows : rows.Where(x => ids.Contains(Convert.ToInt32(x["ArticleNodeId"])));
        }

        private static double Number(string value)
        {
            double number;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : double.MaxValue;
        }

        public class SelectionChangedArgs : EventArgs
        {
            public SelectionChangedArgs(List<int> remainingIds)
            {
                RemainingIds = remainingIds;
            }

            /// <summary>The articles that fit the choices; null after a reset.</summary>
            public List<int> RemainingIds { get; private set; }
        }
    }
}
