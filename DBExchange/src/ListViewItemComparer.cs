using System.Collections;
using System.Windows.Forms;

namespace DBExchange
{
    /// <summary>
    /// Orders list rows by the text of one column, as numbers where both cells are numbers; a
    /// column of -1 keeps the rows in the order they were added.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        private readonly int column;
        private readonly SortOrder order;

        public ListViewItemComparer(int column, SortOrder order)
        {
            this.column = column;
            this.order = order;
        }

        public int Compare(object x, object y)
        {
            if (column < 0 || order == SortOrder.None)
                return ((ListViewItem)x).Index.CompareTo(((ListViewItem)y).Index);

            var a = ((ListViewItem)x).SubItems.Count > column ? ((ListViewItem)x).SubItems[column].Text : string.Empty;
            var b = ((ListViewItem)y).SubItems.Count > column ? ((ListViewItem)y).SubItems[column].Text : string.Empty;
            var result = long.TryParse(a, out long na) && long.TryParse(b, out long nb)
                ? na.CompareTo(nb)
                : string.Compare(a, b);

            return order == SortOrder.Descending ? -result : result;
        }
    }
}
