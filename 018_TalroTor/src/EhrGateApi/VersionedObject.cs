using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TalroTor.EhrGateApi.EhrContext;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.EhrGateApi
{
  /// <summary>
  /// Represents a versioned object tree.
  /// </summary>
  /// <typeparam name="T">Type of versioned object. Must be a class.</typeparam>
  [Serializable]
  public class VersionedObject<T> : BindingListView<Version<T>>, IVersionedObject<T> where T:class
  {
    #region fields

    private HierObjectId uid;
    private ObjectRef ownerId;
    private DvDateTime timeCreated;
    private int versionCount;
    private List<IVersion<T>> allVersions;

    #endregion

    #region IVersionedObject<T> members

    /// <summary>
    /// Returns the collection of all Versions available for this versioned object.
    /// </summary>
    /// <returns>List of Versions of type <c>Version</c>.</returns>
    public IList<Version<T>> AllVersions()
    {
      // The live backing list is returned, so callers' changes go straight into this object
      // without raising list events.
      return Items;
    }

    /// <summary>
    /// Returns the Version with the given Id.
    /// </summary>
    /// <param name="uid">Unique identifier of the Version.</param>
    /// <returns>Version with the given Id.</returns>
    public Version<T> VersionWithId(ObjectVersionId uid)
    {
      PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(this);
      PropertyDescriptor idProperty = properties.Find("Uid", true);
      // When the uid is absent the index is negative and the indexer throws, not returning null.
      int listIndex = base.FindCore(idProperty, uid);
      return this[listIndex];
    }

    /// <summary>
    /// Returns the Version at the given time.
    /// </summary>
    /// <param name="time">A time.</param>
    /// <returns>Version at the specified time.</returns>
    public Version<T> VersionAtTime(DvDateTime time)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    /// <summary>
    /// Returns the latest Version.
    /// </summary>
    /// <returns>The latest Version.</returns>
    public Version<T> LatestVersion()
    {
      return LatestTrunkVersion();
    }

    /// <summary>
    /// Returns the latest trunk Version. This may or may not be the same as the 
    /// latest Version returned by 'LatestVersion()'.
    /// </summary>
    /// <returns>The latest trunk Version.</returns>
    public Version<T> LatestTrunkVersion()
    {
      Version<T> trunkVersion = null;

      if (Count > 0)
      {
        // Assumes versions are kept in trunk order, so the last item is the latest; an empty tree
        // gives null.
        trunkVersion = this[Count - 1];
      }

      return trunkVersion;
    }
    
   ///<summary>
   ///Checks if a particular version specfied by VersionUid is contained in the Versioned Object
   ///</summary>
   ///<param name="testVersionUid">the version unique Id of the version to test whether it is contained in the Versioned Object</param>
   ///<returns><c>true</c> if the specified version is part of the versioned object, <c>false</c> otherwise.</returns>
    public bool ContainsVersionWithUid(ObjectVersionId testVersionUid)
    {
      foreach (var version in Items)
      {
        // Compares uid strings, so the test uid must not be null.
        if ((testVersionUid.Value == version.Uid.Value))
          return true;
      }

      return false;
    }
    #endregion
    #region public properties

    /// <summary>
    /// Gets and sets the Unique identification of this Versioned Object.
    /// </summary>
    /// <value>Uid of this Versioned Object.</value>
    public HierObjectId Uid
    {
      get { return uid; }
      internal set { uid = value; }
    }

    /// <summary>
    /// Gets and sets the owner of this Versioned Object.
    /// </summary>
    /// <value>Owner of this Versioned Object.</value>
    public ObjectRef OwnerId
    {
      get { return ownerId; }
      internal set { ownerId = value; }
    }

    /// <summary>
    /// Gets and sets the date/time this Versioned Object was created.
    /// </summary>
    /// <value>Date/time when this Versioned Object was created.</value>
    public DvDateTime TimeCreated
    {
      get { return timeCreated; }
      internal set { timeCreated = value; }
    }

    /// <summary>
    /// Gets the number of versions of this versioned object. Note that since pagination is supported
    /// the total version count may be larger than only those versions of this versioned object.
    /// To retrieve all versions compare their total count with those of the versions versioned object. 
    /// If less retrieve another page until all versions retrieved.
    /// </summary>
    /// <value>The version count.</value>
    [System.ComponentModel.Browsable(false)]
    public int VersionCount
    {
      get { return versionCount; }
      internal set { versionCount = value; }
    }

    #endregion

    #region VersionedObject<T> members that are not implemented yet

    public List<ObjectVersionId> AllVersionIds()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    List<IVersion<T>> IVersionedObject<T>.AllVersions()
    {
      // Filled once and cached, so versions added or removed later are not reflected here.
      if (allVersions == null)
      {
        allVersions = new List<IVersion<T>>();
        foreach (Version<T> version in Items)
        {
          allVersions.Add(version);
        }
      }

      return allVersions;
    }
    
    public bool HasVersionAtTime(DvDateTime time)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public bool HasVersionId(ObjectVersionId Id)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    IVersion<T> IVersionedObject<T>.VersionWithId(ObjectVersionId Id)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    IVersion<T> IVersionedObject<T>.VersionAtTime(DvDateTime time)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    IVersion<T> IVersionedObject<T>.LatestVersion()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    IVersion<T> IVersionedObject<T>.LatestTrunkVersion()
    {
      throw new Exception("The method or operation is not implemented.");
    }
    
    public DvCodedText TrunkLifecycleState
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    #endregion
  }
}
