/*
 * Delegate types for click, double-click and resize events that carry a TermListStatus, and for a
 * key-down event that carries the standard KeyEventArgs.
 */
using System.Windows.Forms;

namespace TalroTor.ComposEhr.WinControls
{
    internal delegate void TermListPaged_Click_EventHandler(object sender, TermListStatus e);

    internal delegate void TermListPaged_DoubleClick_EventHandler(object sender, TermListStatus e);

    internal delegate void TermListPaged_Resize_EventHandler(object sender, TermListStatus e);

    internal delegate void TermListPaged_KeyDown_EventHandler(object sender, KeyEventArgs e);
}
