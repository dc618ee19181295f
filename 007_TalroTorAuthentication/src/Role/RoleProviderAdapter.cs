/*
 * Exposes an ASP.NET RoleProvider as an IRoleService. Each member calls the same-named member of
 * the provider that AdapterBase holds and returns its result unchanged, so arguments, exceptions
 * and empty results follow the provider's rules. Unlike the membership adapter, the members are
 * public and can be called on the class directly.
 */
using System.Web.Security;
using TalroTor.Common;
using TalroTor.Security;

namespace TalroTor.Authentication.Role
{
    public class RoleProviderAdapter : AdapterBase<RoleProvider>, IRoleService
    {
        public RoleProviderAdapter(RoleProvider wrappedObject) : base(wrappedObject)
        { }

        #region IEhrRoleProvider Members


        public bool IsUserInRole(string username, string roleName)
        {
            return this.WrappedObject.IsUserInRole(username, roleName);
        }

        public string[] GetRolesForUser(string username)
        {
            return this.WrappedObject.GetRolesForUser(username);
        }

        public void CreateRole(string roleName)
        {
            this.WrappedObject.CreateRole(roleName);
        }

        /// <summary>
        /// With throwOnPopulatedRole true, the provider throws instead of deleting a role that
        /// still has users.
        /// </summary>
        public bool DeleteRole(string roleName, bool throwOnPopulatedRole)
        {
            return this.WrappedObject.DeleteRole(roleName, throwOnPopulatedRole);
        }

        public bool RoleExists(string roleName)
        {
            return this.WrappedObject.RoleExists(roleName);
        }

        /// <summary>
        /// Each listed user is added to each listed role.
        /// </summary>
        public void AddUsersToRoles(string[] usernames, string[] roleNames)
        {
            this.WrappedObject.AddUsersToRoles(usernames, roleNames);
        }

        public void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
        {
            this.WrappedObject.RemoveUsersFromRoles(usernames, roleNames);
        }

        public string[] GetUsersInRole(string roleName)
        {
            return this.WrappedObject.GetUsersInRole(roleName);
        }

        public string[] GetAllRoles()
        {
            return this.WrappedObject.GetAllRoles();
        }

        public string[] FindUsersInRole(string roleName, string usernameToMatch)
        {
            return this.WrappedObject.FindUsersInRole(roleName, usernameToMatch);
        }
        #endregion

        #region IEhrRoleProvider Members
        /// <summary>
        /// Reads and writes the wrapped provider's own ApplicationName, so a change affects every
        /// holder of that provider instance.
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return this.WrappedObject.ApplicationName;
            }
            set
            {
                this.WrappedObject.ApplicationName = value;
            }
        }
        #endregion
    }
}
