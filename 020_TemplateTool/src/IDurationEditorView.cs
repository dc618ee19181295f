/*
 * Contract for a view that exposes a duration string and receives a Windows Forms editor service.
 */
using System.Windows.Forms.Design;

namespace TemplateTool
{
    public interface IDurationEditorView
    {
        string IsoDuration { get; set; }
        IWindowsFormsEditorService EditorService { set; }
    }
}
