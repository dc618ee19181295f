// Stand-in for Enterprise Library's Caching (CacheItem), which no package registry serves: one
// entry of a cache, its value and what makes it expire.
namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public class CacheItem
    {
        private readonly object value;
        private readonly ICacheItemExpiration[] expirations;

        internal CacheItem(object value, ICacheItemExpiration[] expirations)
        {
            this.value = value;
            this.expirations = expirations;
        }

        public object Value
        {
            get { return value; }
        }

        internal bool HasExpired()
        {
            foreach (ICacheItemExpiration expiration in expirations)
            {
                if (expiration.HasExpired())
                    return true;
            }
            return false;
        }

        internal void TouchedByUserAction()
        {
            foreach (ICacheItemExpiration expiration in expirations)
            {
                expiration.Notify();
            }
        }
    }
}
