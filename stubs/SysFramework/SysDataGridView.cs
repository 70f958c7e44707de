// Stand-in for the maker's grid control (SysFramework.Tools.SysDataGridView): a DataGridView
// with the three settings the viewer uses.
using System.Windows.Forms;

namespace SysFramework.Tools.SysDataGridView
{
    public class SysDataGridView : DataGridView
    {
        private bool m_AllowSort;

        /// <summary>
        /// False makes every column, also those added later by data binding, not sortable.
        /// </summary>
        public bool AllowSort
        {
            get { return m_AllowSort; }
            set
            {
                m_AllowSort = value;
                foreach (DataGridViewColumn l_Column in Columns)
                    ApplySortMode(l_Column);
            }
        }

        public bool AllowToolTipText
        {
            get { return ShowCellToolTips; }
            set { ShowCellToolTips = value; }
        }

        public int PagingSize { get; set; }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            ApplySortMode(e.Column);
        }

        private void ApplySortMode(DataGridViewColumn p_Column)
        {
            p_Column.SortMode = m_AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
        }
    }
}
