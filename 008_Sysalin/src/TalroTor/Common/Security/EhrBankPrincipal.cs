using System;
using System.Collections.Generic;
using System.Security.Principal;
using DesignByContract;

namespace TalroTor.Common.Security
{
  /// <summary>
  /// Maps each role name to the facilities where that role applies. The dictionary keys alone
  /// decide role membership.
  /// </summary>
  [Serializable]
  public class EhrBankPrincipal : IPrincipal
  {
    private readonly Dictionary<string, List<string>> roleFacilityDictionary;
    private IIdentity identity;

    /// <summary>
    /// Initializes a new instance of the <see cref="EhrBankPrincipal"/> class.
    /// </summary>
    /// <param name="identity">The identity.</param>
    /// <param name="roleFacilityDictionary">The role facility dictionary.</param>
    public EhrBankPrincipal(IIdentity identity, Dictionary<string, List<string>> roleFacilityDictionary)
    {
      Check.Require(identity != null, "identity must not be null.");
      Check.Require(roleFacilityDictionary != null, "roleFacilityDictionary must not be null");
      // The caller's dictionary is kept by reference, so later changes to it show up in this
      // principal.
      this.roleFacilityDictionary = roleFacilityDictionary;
      this.identity = identity;
    }

    #region IPrincipal Members

    /// <summary>
    /// Gets the identity.
    /// </summary>
    /// <value>The identity.</value>
    public IIdentity Identity
    {
      get { return identity; }
    }

    /// <summary>
    /// Determines whether the specified role is role.
    /// </summary>
    /// <param name="role">The role.</param>
    /// <returns>
    /// 	<c>true</c> if the specified role is role; otherwise, <c>false</c>.
    /// </returns>
    /// <exception cref="ArgumentNullException"> 
    ///	role must not be null or empty.
    /// </exception>
    public bool IsInRole(string role)
    {
      Check.Require(!string.IsNullOrEmpty(role), "role must not be null or empty.");
      // The string == test is ordinal and case-sensitive, whatever comparer the dictionary was
      // built with.
      foreach (string key in roleFacilityDictionary.Keys)
      {
        if (key == role)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Gets all the roles.
    /// </summary>
    /// <value>The roles.</value>
    public string[] roles
    {
      get
      {
        // ReSharper disable UseArrayCreationExpression
        string[] roleArray = new string[roleFacilityDictionary.Keys.Count];
        // ReSharper restore UseArrayCreationExpression
        roleFacilityDictionary.Keys.CopyTo(roleArray, 0);
        return roleArray;
      }
    }

    /// <summary>
    /// Returns the role facilities assosicated with this role.
    /// </summary>
    /// <param name="role">The role.</param>
    /// <returns>
    /// returns empty array if the role is not supplied
    /// </returns>
    /// <exception cref="ArgumentNullException"> 
    ///	role must not be null or empty.
    /// </exception>
    public string[] facilities(string role)
    {
      Check.Require(!string.IsNullOrEmpty(role), "role must not be null or empty.");
      // An unknown role gives an empty array, never null. A known role gives a new array, so
      // callers cannot change the stored list through it.
      return roleFacilityDictionary.ContainsKey(role)
               ? roleFacilityDictionary[role].ToArray()
               : new string[0];
    }

    #endregion
  }
}
