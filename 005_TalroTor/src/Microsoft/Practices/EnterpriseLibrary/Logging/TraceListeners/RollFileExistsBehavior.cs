using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    /// <summary>
    /// Chooses what happens when the target roll file name is already taken.
    /// </summary>
    public enum RollFileExistsBehavior
    {
        /// <summary>
        /// Overwrite an existing roll file.
        /// </summary>
        Overwrite,
        /// <summary>
        /// Increment the roll order.
        /// </summary>
        Increment
    }
}
