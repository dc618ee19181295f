/*
 * Declares an empty class with no members in this namespace.
 */
using System.Windows.Forms;

namespace TalroTor.ComposEhr.WinControls
{
	class NamespaceDoc
	{
	}
}
