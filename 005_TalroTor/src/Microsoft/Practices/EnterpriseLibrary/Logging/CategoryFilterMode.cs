/*
 * Two category filter modes: allow all except denied, or deny all except allowed.
 */
namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public enum CategoryFilterMode
    {
        AllowAllExceptDenied,
        DenyAllExceptAllowed
    }
}
