/*
 * Extends Contribution by tracking which versions belong to one EHR: the EHR status builder, the
 * directory builder and any composition builders. Every add and remove funnels into the inherited
 * three-argument AddVersion or RemoveVersion with the item's uid, this EHR id and an RM type name.
 * Subclasses supply the composition ids and builder arrays.
 */
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Support.Assumed;
using DesignByContract;

namespace TalroTor.EhrGate.ArchetypedBuilder
{
    /// The context of a contribution builder instance
    public abstract class ContributionContext : Contribution
    {
        /// <summary>
        /// Passed with every version added or removed, so every reference recorded here points into
        /// this one EHR.
        /// </summary>
        protected readonly HierObjectId ehrId;
        private ObjectRef objectRef;
        private IEhrStatusBuilder ehrStatusContext;
        private IDirectoryBuilder directoryContext;

        /// Construct a contribution context
        /// systemId - system identifier of registrant system
        /// ehrId - Id of EHR
        public ContributionContext(HierObjectId systemId, HierObjectId ehrId)
        {
            Check.Require(systemId != null, "systemId must not be null");
            Check.Require(ehrId != null, "ehrId must not be null");

            // Uid is read from the Contribution base, already constructed at this point, and the
            // reference uses the system id value and the RM type name of Contribution.
            objectRef = new ObjectRef(Uid, systemId.Value, OpenEhrV1.OpenEhrFactory.GetRmTypeName(typeof(Contribution)));
            this.ehrId = ehrId;
        }

        /// The object reference to this contribution.
        public ObjectRef ObjectRef { get { return objectRef; } }

        public abstract List<HierObjectId> CompositionObjectIds { get; }
        /// List of all composition builders aggregated in the contribution builder.
        public abstract ICompositionBuilder[] CompositionBuilders { get; }

        public IEhrStatusBuilder EhrStatusContext
        {
            get
            {
                return ehrStatusContext;
            }
            // Each assignment also registers the builder's uid as an EHR status version, so value
            // must be non-null.
            internal set
            {
                ehrStatusContext = value;
                AddVersion(value.Uid, ehrId, OpenEhrV1.RmType.GetRmTypeName(typeof(TalroTor.OpenEhrV1.Ehr.EhrStatus)));

            }
        }

        public IDirectoryBuilder DirectoryContext
        {
            get
            {
                return directoryContext;
            }
            internal set
            {
                this.directoryContext = value;
                // The type name is derived from the builder's Data instance, not from a fixed type
                // as in the other setters.
                AddVersion(value.Uid, ehrId, OpenEhrV1.OpenEhrFactory.GetRmTypeName(value.Data));

            }
        }
        internal void AddVersion<T>(IVersion<T> version) where T : OpenEhrV1.IRmType
        {
            // The type name comes from the generic argument T, not from the version's runtime
            // content.
            AddVersion(version.Uid, ehrId, OpenEhrV1.OpenEhrFactory.GetRmTypeName(typeof(T)));
        }

        internal void RemoveVersion<T>(IVersion<T> version) where T : OpenEhrV1.IRmType
        {
            RemoveVersion(version.Uid, ehrId, OpenEhrV1.OpenEhrFactory.GetRmTypeName(typeof(T)));
        }

        internal void AddVersion(ICompositionBuilder builder)
        {
            // Composition builders are always registered under the Composition type name, using
            // the uid of the builder's version.
            AddVersion(builder.Version.Uid, ehrId, OpenEhrV1.OpenEhrFactory.GetRmTypeName(typeof(Composition)));
        }

        internal void RemoveVersion(ICompositionBuilder builder)
        {
            // Both checks run before builder.Version.Uid is read for the removal.
            Check.Require(builder != null, "builder must not be null");
            Check.Require(builder.Version != null, "builder version must not be null");

            RemoveVersion(builder.Version.Uid, ehrId, OpenEhrV1.OpenEhrFactory.GetRmTypeName(typeof(Composition)));
        }
    }
}
