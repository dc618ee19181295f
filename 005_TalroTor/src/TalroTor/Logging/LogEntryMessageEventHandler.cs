/*
 * Signature for handlers receiving a queued entry together with its sent time.
 */
namespace TalroTor.Logging
{
    public delegate void LogEntryMessageEventHandler(object sender, LogEntryMessageEventArgs e);
}
