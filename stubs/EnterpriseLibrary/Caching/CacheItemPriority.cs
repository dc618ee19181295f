// Stand-in for Enterprise Library's Caching (CacheItemPriority), which no package registry serves:
// the priorities the project's callers pass.
namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public enum CacheItemPriority
    {
        Low = 1,
        Normal = 2
    }
}
