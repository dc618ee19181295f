// Stand-in for Enterprise Library's Caching.Expirations (SlidingTime), which no package registry
// serves: an item expires once it has not been read for the given time.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Caching.Expirations
{
    public class SlidingTime : ICacheItemExpiration
    {
        private readonly TimeSpan itemSlidingExpiration;
        private DateTime lastUsedTime;

        public SlidingTime(TimeSpan slidingExpiration)
        {
            itemSlidingExpiration = slidingExpiration;
            lastUsedTime = DateTime.Now;
        }

        public bool HasExpired()
        {
            return DateTime.Now - lastUsedTime >= itemSlidingExpiration;
        }

        public void Notify()
        {
            lastUsedTime = DateTime.Now;
        }
    }
}
