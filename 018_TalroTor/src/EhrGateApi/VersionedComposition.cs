using System;
using Convert = System.Convert;
using System.ComponentModel;
using System.Windows.Forms;
using TalroTor.EhrGateApi.EhrContext;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.EhrBank.VirtualEhrApi;
using DesignByContract;

namespace TalroTor.EhrGateApi
{
  /// <summary>
  /// Represents a composition version tree stored in an EHR.
  /// </summary>
  [Serializable]
  public class VersionedComposition : VersionedObject<Composition>
  {
    #region constants

    // Lifecycle state code of a deleted version
    private const string deletedLifecycleStateCode = "523";

    #endregion

    #region fields

    /// <summary>
    /// Set once at construction, and decides whether builder events are hooked so bound Windows
    /// Forms controls get list changes.
    /// </summary>
    private bool bindable = false;
    /// <summary>
    /// Handlers are cached in fields so the exact same delegates can later be unsubscribed in
    /// CompositionBuilder_Disposing.
    /// </summary>
    private PropertyChangedEventHandler onCompositionBuilderPropertyChanged;
    private CompositionBuilderDisposingEventHandler onCompositionBuilderDisposing;

    #endregion

    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="VersionedComposition"/> class.
    /// </summary>
    /// <param name="bindable">Whether to propagate builder changed events.</param>
    /// <remarks>The purpose of the specified <paramref name="bindable"/> argument is to
    /// ensure that the correct state is maintained replacing a composition builder with
    /// a version built by the Ehr Bank upon committing its associated contribution.
    /// Furthermore, this ensures that the hosting EhrContext properly remains the owner of
    /// its underlying composition builders.</remarks>
    internal VersionedComposition(bool bindable)
    {
      this.bindable = bindable;

      // A new tree starts with a fresh creation time, which is replaced by the committed value in
      // CompositionBuilder_Disposing.
      TimeCreated = new TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime.DvDateTime();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VersionedComposition"/> class.
    /// </summary>
    /// <param name="systemId">Id of extract originating system.</param>
    /// <param name="ehrId">Id of EHR containing composition.</param>
    /// <param name="uid">Id of composition.</param>
    /// <param name="bindable">Whether to propagate builder changed events.</param>
    internal VersionedComposition(string systemId, HierObjectId ehrId, HierObjectId uid, 
      bool bindable)
      : this(bindable)
    {
      Check.Require(!String.IsNullOrEmpty(systemId), "systemId must not be null or empty");
      Check.Require(ehrId != null, "ehrId must not be null");
      Check.Require(uid != null, "uid must not be null");

      Uid = uid;
      // The owner reference points at the EHR, typed with the reference model name of the EHR
      // class.
      OwnerId = new ObjectRef(ehrId, systemId, OpenEhrFactory.GetRmTypeName(typeof(OpenEhrV1.Ehr.EHR)));
    }

    #endregion

    #region internal methods

    /// <summary>
    /// Finds the index of the version with the specified uid.
    /// </summary>
    /// <param name="uid">The uid of the version to find.</param>
    /// <returns>The index of the version, or a negative value if not found.</returns>
    internal int Find(ObjectVersionId uid)
    {
      Check.Require(uid != null, "uid must not be null");

      // Searches by the list item's Uid property through the binding list's search support, and
      // returns a negative value when nothing is found.
      PropertyDescriptorCollection pdc = ListBindingHelper.GetListItemProperties(this);
      PropertyDescriptor pd = pdc.Find("Uid", true);
      return base.FindCore(pd, uid);
    }

    /// <summary>
    /// Adds the supplied version to the composition version tree.
    /// </summary>
    /// <param name="version">The version to add.</param>
    internal void AddVersion(IVersion version)
    {
      Check.Require(version != null, "version must not be null");

      OriginalVersion<Composition> originalVersion = new OriginalVersion<Composition>(version);
      Add(originalVersion);
    }

    /// <summary>
    /// Inserts a version at the specified index.
    /// </summary>
    /// <param name="index">Index of version.</param>
    /// <param name="version">Version to insert.</param>
    private void InsertVersion(int index, IVersion version)
    {
      Check.Require(version != null, "version must not be null");

      OriginalVersion<Composition> originalVersion = new OriginalVersion<Composition>(version);
      Insert(index, originalVersion);
    }

    /// <summary>
    /// Inserts the specified version into its general position in the version tree based
    /// on the versions existing version tree Id.
    /// </summary>
    /// <param name="insertVersion">Version to insert.</param>
    internal void InsertVersion(IVersion insertVersion)
    {
      Check.Require(insertVersion != null, "insert version must not be null");

      // An empty tree has nothing to compare against, so the version is simply appended.
      if (Items.Count == 0)
      {
        AddVersion(insertVersion);
        return;
      }

      int i = 0;
      // Trunk versions are parsed as integers, so a trunk version that is not numeric throws
      // FormatException.
      int insertVersionTrunkVersion = Convert.ToInt32(insertVersion.Uid.VersionTreeId.TrunkVersion);
      int testTrunkVersion = Convert.ToInt32(Items[i].Uid.VersionTreeId.TrunkVersion);
      // Walks forward while the new trunk version is larger, stopping at the last item, so i never
      // goes past Count - 1.
      while (insertVersionTrunkVersion > testTrunkVersion && i + 1 < Items.Count)
      {
        i++;
        testTrunkVersion = Convert.ToInt32(Items[i].Uid.VersionTreeId.TrunkVersion);
      }

      // A smaller trunk version goes in front of the first item that is larger, for example 2 goes
      // before 3 in [1, 3].
      if (insertVersionTrunkVersion < testTrunkVersion)
      {
        InsertVersion(i, insertVersion);
        return;
      }

      if (insertVersionTrunkVersion == testTrunkVersion)
      {
        // The same trunk version from a different contribution replaces the existing version; from
        // the same contribution it is kept as is.
        if (this[i].Contribution.Id != insertVersion.Contribution.Id)
        {
          RemoveAt(i);
          InsertVersion(i, insertVersion);
        }

        return;
      }

      // insert at end of tree
      if (i == Items.Count)
      {
        AddVersion(insertVersion);
        return;
      }

      // Because the loop stopped early only on a larger item, a larger next item at this point
      // means the list is not sorted.
      if (i < Items.Count - 1)
      {
        int failSafeTrunkVersion = Convert.ToInt32(Items[i + 1].Uid.VersionTreeId.TrunkVersion);
        if (insertVersionTrunkVersion > failSafeTrunkVersion)
        {
          throw new ApplicationException("Versions inside VersionedObject appear to be out of order. Cannot automatically insert specified version.");
        }
      }

      // Here the new version is larger than item i and i is the last item, so it is appended at
      // the end; for example 4 in [1, 3] goes to index 2.
      InsertVersion(i + 1, insertVersion);
    }

    /// <summary>
    /// Gets the composition builder associated with this composition version tree.
    /// </summary>
    /// <value>The composition builder or null if no associated composition builder.</value>
    internal ICompositionBuilder CompositionBuilder
    {
      get
      {
        // A builder always sits at the end of the list, so the latest trunk version is checked for
        // it and null means there is none.
        return LatestTrunkVersion() as ICompositionBuilder;
      }
    }

    /// <summary>
    /// Gets this version tree's latest composition. Note that a latest Composition Builder being
    /// considered the latest Composition.
    /// </summary>
    /// <returns>This version tree's latest trunk version.</returns>
    internal IComposition LatestComposition()
    {
      Version<Composition> version = LatestTrunkVersion();

      // A builder counts as the latest composition itself, because it holds the in-progress data
      // rather than Data.
      ICompositionBuilder compositionBuilder = version as ICompositionBuilder;
      if (compositionBuilder != null)
      {
        return compositionBuilder;
      }

      if (version != null)
      {
        return version.Data;
      }

      return null;
    }

    /// <summary>
    /// Gets whether this version tree has a composition builder associated with it.
    /// </summary>
    internal bool HasCompositionBuilder
    {
      get 
      {
        return CompositionBuilder != null;
      }
    }

    /// <summary>
    /// Adds the specified version to the composition builder tree.
    /// </summary>
    /// <param name="compositionBuilder">Composition builder to add.</param>
    internal void AddCompositionBuilder(ICompositionBuilder compositionBuilder)
    {
      Check.Require(compositionBuilder != null, "composition builder must not be null");

      // Events are hooked before the version is added, so a non-notifying builder on a bindable
      // tree fails its check before the list changes.
      OnCompositionBuilderAdded(compositionBuilder);

      Version<Composition> version = compositionBuilder as Version<Composition>;
      if (version == null)
      {
        // A builder that is not a Version is wrapped; the cast yields null when it is not an
        // INotifyingCompositionBuilder.
        version = new CompositionBuilderBridge(compositionBuilder as INotifyingCompositionBuilder);
      }

      Add(version);
    }

    /// <summary>
    /// Occurs after a composition builder has been added.
    /// </summary>
    /// <param name="compositionBuilder">The composition builder.</param>
    protected void OnCompositionBuilderAdded(ICompositionBuilder compositionBuilder)
    {
      if (bindable)
      {
        INotifyingCompositionBuilder notifyingCompositionBuilder = compositionBuilder as INotifyingCompositionBuilder;
        Check.Require(notifyingCompositionBuilder != null, "compositionBuilder must implement INotifyingCompositionBuilder");

        if (onCompositionBuilderPropertyChanged == null)
        {
          onCompositionBuilderPropertyChanged = new PropertyChangedEventHandler(CompositionBuilder_PropertyChanged);
        }

        // Subscribed once per added builder, and the matching unsubscribe happens on disposal.
        notifyingCompositionBuilder.PropertyChanged += onCompositionBuilderPropertyChanged;

        if (onCompositionBuilderDisposing == null)
        {
          onCompositionBuilderDisposing = new CompositionBuilderDisposingEventHandler(CompositionBuilder_Disposing);
        }

        notifyingCompositionBuilder.Disposing += onCompositionBuilderDisposing;
      }
    }

    /// <summary>
    /// Occurs when a composition builder associated withthis version tree changes a property.
    /// </summary>
    /// <param name="sender">The event sender which is the composition builder.</param>
    /// <param name="e">The property changed event argument.</param>
    /// <remarks>This method is hooked-up to receive composition builder events only in the case
    /// of bindable version trees and in such cases it is used to propagate composition builder
    /// changes to any Windows Forms bound controls.</remarks>
    private void CompositionBuilder_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Index -1 tells bound controls that some item changed without naming which, so they refresh
      // as a whole.
      OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, -1));
    }

    /// <summary>
    /// Occurs when a composition builder associated withthis version tree is disposed.
    /// </summary>
    /// <param name="sender">The event sender which is the composition builder.</param>
    /// <param name="e">The disposing event argument.</param>
    /// <remarks>This method is hooked-up to receive composition builder events only in the case
    /// of bindable version trees and in such cases it is used to replace any in-progress
    /// composition builder with an underlying concrete version built by the Ehr Bank.</remarks>
    private void CompositionBuilder_Disposing(object sender, CompositionBuilderDisposingEventArgs e)
    {
      // The builder being disposed is taken to be the latest trunk version, and the handlers are
      // detached from it before the list is changed.
      Version<Composition> originalVersion = LatestTrunkVersion();
      INotifyingCompositionBuilder notifyingBuilder = originalVersion as INotifyingCompositionBuilder;
      notifyingBuilder.PropertyChanged -= onCompositionBuilderPropertyChanged;
      notifyingBuilder.Disposing -= onCompositionBuilderDisposing;

      if (e.RolledBack)
      {
        // On rollback the in-progress builder is removed and no committed version takes its place.
        Remove(originalVersion);
        return;
      }

      // A deleted lifecycle state empties the whole tree instead of putting a committed version in
      // place.
      if (originalVersion.LifecycleState.DefiningCode.CodeString == deletedLifecycleStateCode)
      {
        ClearItems();
        return;
      }

      string changeType = originalVersion.CommitAudit.ChangeType.DefiningCode.CodeString;

      // The committed version is fetched from the contribution context under the builder's uid,
      // and its first version replaces the builder.
      XVersionedObject<Composition> changeSet = e.ContributionContext.GetComposition(originalVersion.Uid, false);

      Version<Composition> builderLikeVersion = changeSet.Versions[0];
      // The builder must be removed before searching for the preceding version, so the index stays
      // right and the builder is not found again.
      Remove(originalVersion);

      if (builderLikeVersion.PrecedingVersionUid != null)
      {
        // The committed version goes straight after its predecessor; if that predecessor is
        // absent, Find returns a negative value and the insert index may be 0.
        int index = Find(builderLikeVersion.PrecedingVersionUid);
        InsertVersion(index + 1, builderLikeVersion);
      }
      else
      {
        AddVersion(builderLikeVersion);
      }

      // push up all the changes
      VersionCount = changeSet.TotalVersionCount;
      OwnerId = changeSet.OwnerId;
      TimeCreated = changeSet.TimeCreated;
    }

    #endregion
  }
}
