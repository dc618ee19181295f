/*
 * Declares role management with the same members and signatures as the ASP.NET RoleProvider.
 * RoleProviderAdapter implements it by plain forwarding, so callers need no reference to a
 * provider type.
 */
using System.Web.Security;

namespace TalroTor.Security
{
    public interface IRoleService
    {
        bool IsUserInRole(string username, string roleName);

        string[] GetRolesForUser(string username);

        void CreateRole(string roleName);

        bool DeleteRole(string roleName, bool throwOnPopulatedRole);

        bool RoleExists(string roleName);

        void AddUsersToRoles(string[] usernames, string[] roleNames);

        void RemoveUsersFromRoles(string[] usernames, string[] roleNames);

        string[] GetUsersInRole(string roleName);

        string[] GetAllRoles();

        string[] FindUsersInRole(string roleName, string usernameToMatch);

        string ApplicationName { get; set; }
    }
}
