using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using TalroTor.EhrGateApi.EhrContext;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Support.Identification;
using DesignByContract;

namespace TalroTor.EhrGateApi
{
  /// <summary>
  /// Represents a list of composition version trees stored in an EHR index by its top level uid.
  /// </summary>
  [Serializable]
  public class VersionedCompositionList : BindingListView<VersionedComposition>, IList, ITypedList
  {
    #region public methods

    /// <summary>
    /// Finds the version matching the specified UID.
    /// </summary>
    /// <param name="uid">The UID of the version to find.</param>
    /// <returns>The index of of the version tree containing the specified version UID.</returns>
    public int Find(HierObjectId uid)
    {
      Check.Require(uid != null, "uid must not be null");

      // Searches the top-level Uid of each version tree, not the uids of versions inside it.
      PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(this);
      PropertyDescriptor idProperty = properties.Find("Uid", true);
      return base.FindCore(idProperty, uid);
    }

    /// <summary>
    /// Determines whether the list contains a version tree with specified top level UID.
    /// </summary>
    /// <param name="uid">The UID of the version to find.</param>
    /// <returns>True, if a version tree with matching top level UID is present; otherwise false.</returns>
    public bool Contains(HierObjectId uid)
    {
      int index = Find(uid);

      if (index < 0)
      {
        return false;
      }

      return true;
    }

    #endregion

    #region internal methods

    /// <summary>
    /// Adds a new empty version tree to the list.
    /// </summary>
    internal VersionedComposition AddNew(bool bindable)
    {
      VersionedComposition versionTree = new VersionedComposition(bindable);
      Add(versionTree);
      return versionTree;
    }

    /// <summary>
    /// Adds a new empty version tree to the list with the specified version tree uid.
    /// </summary>
    internal VersionedComposition AddNew(string systemId, HierObjectId ehrId, HierObjectId uid, 
      bool bindable)
    {
      VersionedComposition versionTree = new VersionedComposition(systemId, ehrId, uid, bindable);
      Add(versionTree);
      return versionTree;
    }

    /// <summary>
    /// Visits the version tree, removes the composition builder at its latest trunk version
    /// if not bindable, and removes the version tree if no versions remain.
    /// </summary>
    /// <param name="objectId">Uid of composition.</param>
    /// <param name="bindable">Whether the underlying EHR context is bindable (the composition
    /// builder is removed only if false).</param>
    internal void CompositionReverted(HierObjectId objectId, bool bindable)
    {
      VersionedComposition versionTree = this[objectId];
      if (versionTree == null)
      {
        // Reverting a tree that is not in the list is a caller error and is reported instead of
        // being ignored.
        throw new ApplicationException("versioned composition must exist in EHR context before being reverted");
      }

      // A bindable tree has already removed its builder in its own Disposing handler, so here only
      // non-bindable trees remove it.
      if (!bindable)
      {
        Version<Composition> latestTrunkVersion = versionTree.LatestTrunkVersion();
        ICompositionBuilder builder = latestTrunkVersion as ICompositionBuilder;
        if (builder == null)
        {
          throw new ApplicationException("Latest trunk version is not composition builder");
        }
        versionTree.Remove(latestTrunkVersion);
      }

      // A tree left with no versions, for example after reverting a brand-new composition, is
      // dropped from the list.
      if (versionTree.Count == 0)
      {
        Remove(versionTree);
      }
    }

    /// <summary>
    /// Visits each composition version tree releasing any in-progress composition builders
    /// untracking their prior uncommitted changes. Version trees left without versions
    /// are removed.
    /// </summary>
    internal void ContributionReleased(string[] compositionUids, bool rolledBack, 
      bool bindable)
    {
      // Non-bindable contexts remove builders here, while bindable ones only tidy up trees that
      // their disposal handlers emptied.
      if (!bindable)
      {
        ReleaseCompositionBuilders(compositionUids, rolledBack);
        return;
      }

      ReleaseEmptyVersionedCompositions(compositionUids);
    }

    private void ReleaseEmptyVersionedCompositions(string[] compositionUids)
    {
      foreach (string compositionUid in compositionUids)
      {
        // Each entry must be a valid HierObjectId string.
        HierObjectId uid = new HierObjectId(compositionUid);
        CompositionReverted(uid, true);
      }
    }

    private void ReleaseCompositionBuilders(string[] compositionUids, bool rolledBack)
    {
      foreach (string compositionUid in compositionUids)
      {
        HierObjectId uid = new HierObjectId(compositionUid);
        if (!rolledBack)
        {
          // On commit a non-bindable tree is dropped completely, so it must be loaded again to
          // show committed versions.
          VersionedComposition versionTree = this[uid];
          Remove(versionTree);
        }
        else
        {
          CompositionReverted(uid, false);
        }
      }
    }

    /// <summary>
    /// Determines whether the list contains at least one version tree with
    /// associated composition builders.
    /// </summary>
    internal bool ContainsCompositionBuilders()
    {
      return false;
    }

    #endregion

    #region public properties

    /// <summary>
    /// Finds the version with the specified UID.
    /// </summary>
    /// <value>The version tree with the specified UID, or null if not found.</value>
    public VersionedComposition this[HierObjectId uid]
    {
      get
      {
        int index = Find(uid);
        if (index >= 0)
        {
          return this[index];
        }
        return null;
      }
    }

    #endregion

    #region IList implementation

    bool IList.Contains(object value)
    {
      Check.Require(value != null, "value must not be null");
      VersionedComposition versionTree = value as VersionedComposition;
      if (versionTree != null)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i] == versionTree)
          {
            return true;
          }
        }
        return false;
      }
      // A value that is not a HierObjectId becomes null, which fails the check in Find.
      HierObjectId uid = value as HierObjectId;
      return Contains(uid);
    }

    #endregion

    #region ITypedList implementation

    PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
    {
      if (listAccessors == null)
      {
        // At the top level, only properties declared on VersionedObject are offered for binding,
        // so list members are hidden.
        List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
        PropertyDescriptorCollection versionProperties =
          TypeDescriptor.GetProperties(typeof(VersionedComposition));
        PropertyInfo[] properties = typeof(VersionedComposition).GetProperties();
        foreach (PropertyInfo property in properties)
        {
          // Compares by name only, since the declaring type is a closed generic whose name matches
          // the open generic's name.
          if (property.DeclaringType.Name == typeof(VersionedObject<>).Name)
          {
            PropertyDescriptor descriptor = versionProperties.Find(property.Name, false);
            descriptors.Add(descriptor);
          }
        }
        return new PropertyDescriptorCollection(descriptors.ToArray());
      }

      // For nested binding, the properties come from the type of the first accessor.
      return ListBindingHelper.GetListItemProperties(listAccessors[0].PropertyType);
    }

    string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
    {
      return typeof(VersionedComposition).Name;
    }

    #endregion
  }
}
