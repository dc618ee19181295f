// Stand-in for Enterprise Library's Caching (ICacheItemExpiration, ICacheItemRefreshAction), which
// no package registry serves.
namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    /// <summary>
    /// Decides when a cached item has expired.
    /// </summary>
    public interface ICacheItemExpiration
    {
        bool HasExpired();

        /// <summary>
        /// Told each time the item is read.
        /// </summary>
        void Notify();
    }

    /// <summary>
    /// The project's callers pass none (null).
    /// </summary>
    public interface ICacheItemRefreshAction
    {
    }
}
