using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    public enum RollInterval
    {
        /// <summary>
        /// No time-based rolling.
        /// </summary>
        None,
        /// <devdoc>
        /// Roll every minute
        /// </devdoc>
        Minute,
        /// <devdoc>
        /// Roll every hour
        /// </devdoc>
        Hour,
        /// <devdoc>
        /// Roll every day.
        /// </devdoc>
        Day,
        /// <devdoc>
        /// Roll every week.
        /// </devdoc>
        Week,
        /// <devdoc>
        /// Roll every month.
        /// </devdoc>
        Month,
        /// <devdoc>
        /// Roll every year
        /// </devdoc>
        Year
    }
}
