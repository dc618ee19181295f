/*
 * Delegate types for the tool's events, each passing the sender and its own event-args class.
 */
namespace TemplateTool
{
    public delegate void ErrorsToDisplay(object sender, DisplayErrorsEventArgs e);

    public delegate void WindowEdited(object sender, IsDirtyEventArgs e);

    public delegate void OpenFileHandler(object sender, OpenFileEventArgs e);

    public delegate void UpdateProperties(object sender, UpdatePropertiesEventArgs e);
}
