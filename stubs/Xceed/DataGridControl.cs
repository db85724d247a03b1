// Stand-in for the Xceed WPF toolkit's DataGridControl, written from this repository's callers:
// WPF's DataGrid under the Xceed names (AutoCreateColumns, ReadOnly); SelectedItem is WPF's.
using System.Windows.Controls;

namespace Xceed.Wpf.DataGrid
{
    public class DataGridControl : System.Windows.Controls.DataGrid
    {
        public bool AutoCreateColumns
        {
            get { return AutoGenerateColumns; }
            set { AutoGenerateColumns = value; }
        }

        public bool ReadOnly
        {
            get { return IsReadOnly; }
            set { IsReadOnly = value; }
        }
    }

    /// <summary>A text column that shows the item's FieldName property under its Title.</summary>
    public class Column : DataGridTextColumn
    {
        private string fieldName;

        public string FieldName
        {
            get { return fieldName; }
            set
            {
                fieldName = value;
                Binding = new System.Windows.Data.Binding(value);
            }
        }

        public object Title
        {
            get { return Header; }
            set { Header = value; }
        }
    }
}
