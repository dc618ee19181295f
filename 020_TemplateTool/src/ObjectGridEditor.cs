/*
 * Shows a sequence of items in a DataGridView whose columns come from T by data binding, and
 * returns the edited items through Data.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;

namespace TemplateTool
{
    public partial class ObjectGridEditor<T> : UserControl
    {
        public ObjectGridEditor(System.Collections.Generic.IEnumerable<T> data)
        {
            InitializeComponent();

            if (data == null)
            {
                data = new System.ComponentModel.BindingList<T>();
            }

            // Copying means grid edits change this BindingList rather than the caller's
            // collection; a null input gives an empty grid.
            var dataSource = new System.ComponentModel.BindingList<T>(data.ToList());
            listGrid.DataSource = dataSource;
        }
        
        public System.Collections.Generic.IEnumerable<T> Data
        {
            get
            {
                return listGrid.DataSource as System.Collections.Generic.IEnumerable<T>;
            }
        }
    }
}
