/*
 * Declares DateTimeColumnStyle, a class with no members.
 */
using System.Windows.Forms;

namespace TemplateTool.FormDesigner
{
	class DateTimeColumnStyle
	{

	}
}
