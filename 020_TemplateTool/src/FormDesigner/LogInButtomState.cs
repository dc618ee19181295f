/*
 * Two states for the login button, logged in and logged out.
 */
namespace TemplateTool.FormDesigner
{
    public enum LogInButtomState
    {
        loggedIn,
        loggedOut
    }
}
