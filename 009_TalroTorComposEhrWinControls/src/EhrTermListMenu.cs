/*
 * A user control whose constructor does nothing beyond InitializeComponent, which builds its
 * layout.
 */
using System.Windows.Forms;

namespace TalroTor.ComposEhr.WinControls
{
    public partial class EhrTermListMenu : UserControl
    {
        public EhrTermListMenu()
        {
            InitializeComponent();
        }
    }
}
