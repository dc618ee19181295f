/*
 * Signature for handlers receiving LogEntryEventArgs with a message and entry type.
 */
namespace TalroTor.Logging
{
    public delegate void LogEntryEventHandler(object sender, LogEntryEventArgs e);
}
