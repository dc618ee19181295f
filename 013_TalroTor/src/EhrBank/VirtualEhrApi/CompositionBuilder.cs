/*
 * Builds and edits one openEHR composition version held as an EhrClasses ORIGINAL_VERSION whose
 * data is a prototype tree made from an archetype or template by the contribution context's
 * reader. Callers first start a version with CreateVersion, ModifyVersion, ModifyComposition,
 * BuildComposition or DeleteComposition, because most members dereference compositionVersion. They
 * then fill it through path-addressed Add, Set and Remove calls that resolve nodes with
 * ComposerItemAtPath and write into the live tree. Each change clears the cached IVersion, so the
 * next read of Version serialises the tree to XML and deserialises it into the TalroTor
 * Composition model. The IComposition and ILocatable members read from that deserialised copy,
 * while the setters, validation and XML writing use the live tree.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

using DesignByContract;

using EhrClasses;
using EhrClasses.openEHR;
using EhrClasses.openEHR.Common;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Data_types.Constraints;
using EhrClasses.openEHR.ChangeControl;
using EhrClasses.openEHR.WorkFlow;

using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Composition.Content;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.Composition.Content.Navigation;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.DataTypes.Uri;

using TalroTor.OpenEhrV1.Exceptions;
using TalroTor.OpenEhrV1.Support.Assumed;
using TalroTor.OpenEhrV1.Support.Identification;


using TalroTor.Logging;

namespace TalroTor.EhrBank.VirtualEhrApi
{
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using TalroTor.OpenEhrV1.Common.Archetyped;

    using Link = TalroTor.OpenEhrV1.Common.Archetyped.Link;
    using ProportionKind = TalroTor.OpenEhrV1.DataTypes.Quantity.ProportionKind;

    /// <summary>
    /// Builds the composition from the flat ehr data format to the composition component data format.
    /// </summary>
    public class CompositionBuilder : INotifyingCompositionBuilder, ICompositionBuilder, IComposition, ILocatable,
        IXmlSerializable, INotifyPropertyChanged
    {
        #region fields
        /// <summary>
        /// Stamped as RmVersion on compositions built from a template; SetArchetypeDetails refuses
        /// an existing composition whose RmVersion is set to anything else.
        /// </summary>
        public const string rmVersion = "1.0.1";
        /// <summary>
        /// Supplies the system id, contribution id, setting, territory, EhrReader and serialiser
        /// used throughout; the constructor refuses null, so later uses need no null checks.
        /// </summary>
        ContributionContext contributionContext;
        /// <summary>
        /// Both setters are created on first use through the DataValueSetter and ElementSetter
        /// properties, so a builder that never writes a value does not allocate them.
        /// </summary>
        DataValueSetter dataValueSetter = null;
        ElementSetter elementSetter = null;
        /// <summary>
        /// Captures a bracketed predicate up to a comma and a quoted name that closes the bracket,
        /// so ExpandNameValueShortCut can turn the comma form into an explicit name/value test.
        /// </summary>
        Regex nameValueShortcutRegex = new Regex( @"(\[.+),(\s*'.+'\])" );
        #endregion

        #region ctor

        /// <summary>
        /// Intializes a new instance of the CompositionBuilder class.
        /// </summary>
        /// <param name="contributionContext"></param>
        internal CompositionBuilder( ContributionContext contributionContext )
        {
            // Enforces the non-null context that every later member relies on.
            Check.Require( contributionContext != null, "contributionContext must not be null" );
            this.contributionContext = contributionContext;
        }
        #endregion

        #region ctor and properties

        /// <summary>
        /// Creates one DataValueSetter on the first read and returns the same instance afterwards;
        /// it writes directly into data values such as DV_DATE_TIME and DV_CODED_TEXT.
        /// </summary>
        DataValueSetter DataValueSetter
        {
            get
            {
                if( dataValueSetter == null )
                {
                    dataValueSetter = new DataValueSetter();
                }
                return dataValueSetter;
            }
        }

        /// <summary>
        /// Same lazy pattern as DataValueSetter; this setter writes values into ELEMENT nodes and
        /// dispatches on the kind of value passed.
        /// </summary>
        ElementSetter ElementSetter
        {
            get
            {
                if( elementSetter == null )
                {
                    elementSetter = new ElementSetter();
                }
                return elementSetter;
            }
        }

        /// <summary>
        /// Empties anything.
        /// </summary>
        void Dispose()
        {
            // Drops only the version reference; the cached IVersion in version survives unless
            // Dispose(bool) cleared it for a rollback, so Version still returns the last built
            // copy.
            if( compositionVersion != null )
            {
                compositionVersion = null;
            }
        }
        #endregion

        #region disposingEvent

        /// <summary>
        /// Backing delegate for Disposing; the add and remove accessors below update it without a
        /// lock.
        /// </summary>
        CompositionBuilderDisposingEventHandler disposingEvent;
        /// <summary>
        /// Event raised when this composition builder is about to be disposed
        /// </summary>
        public event CompositionBuilderDisposingEventHandler Disposing
        {
            add
            {
                CompositionBuilderDisposingEventHandler originalHandler;
                CompositionBuilderDisposingEventHandler combinedHandler;

                // Reads the current delegate, builds the combined one, and retries when
                // CompareExchange finds that another thread replaced the field between the read
                // and the write, so no concurrent subscription is lost.
                do
                {
                    originalHandler = this.disposingEvent;
                    combinedHandler =
                        (CompositionBuilderDisposingEventHandler)Delegate.Combine( originalHandler, value );
                }
                while( Interlocked.CompareExchange( ref this.disposingEvent, combinedHandler, originalHandler ) !=
                       originalHandler );
            }
            // Mirrors the add accessor with Delegate.Remove; removing a handler that was never
            // added leaves the delegate unchanged.
            remove
            {
                CompositionBuilderDisposingEventHandler originalHandler;
                CompositionBuilderDisposingEventHandler newHandler;

                do
                {
                    originalHandler = this.disposingEvent;
                    newHandler =
                        (CompositionBuilderDisposingEventHandler)Delegate.Remove( originalHandler, value );
                }
                while( Interlocked.CompareExchange( ref this.disposingEvent, newHandler, originalHandler ) !=
                       originalHandler );
            }
        }

        /// <summary>
        /// OnDispose raises event.
        /// </summary>
        public void Dispose( bool rolledBack )
        {
            // Handlers run while compositionVersion is still set and receive the contribution
            // context and the rollback flag, so they can still inspect the version before it is
            // dropped.
            if( disposingEvent != null )
            {
                disposingEvent( this,
                    new CompositionBuilderDisposingEventArgs( contributionContext, rolledBack ) );
            }
            // On rollback the cached IVersion is cleared as well, so Version returns null after
            // disposal; without rollback the last built copy stays readable.
            if( rolledBack )
            {
                version = null;
            }
            Dispose();
        }
        #endregion

        #region add-composition
        /// <summary>
        /// Starts a new version for a template or composition archetype id, makes its prototype
        /// tree, and gives the composition the new version's UID.
        /// </summary>
        internal void CreateVersion( string templateId )
        {
            Check.Require( !String.IsNullOrEmpty( templateId ), "templateId must not be null or empty" );

            using( RaldaRo tracer = new RaldaRo( "CreateComposition" ) )
            {
                // The parameterless CreateVersion requires compositionVersion to be null, so
                // calling this twice on one builder fails there.
                CreateVersion();

                COMPOSITION composition = null;
                TEMPLATE_ID tid = null;
                // The prefix test is case-insensitive: an id such as
                // openEHR-EHR-COMPOSITION.encounter.v1 is made as an archetype and must yield a
                // COMPOSITION, while any other string is treated as a template id.
                if( templateId.ToLower().StartsWith( "openehr-ehr" ) )
                {
                    ARCHETYPE_ID aid = new ARCHETYPE_ID( templateId );
                    composition = GetEhrObject( aid ) as COMPOSITION;
                    if( composition == null )
                    {
                        throw new ApplicationException( "template id must be composition archetype" );
                    }
                }
                else
                {
                    tid = new TEMPLATE_ID( templateId );
                    composition = BuildCompositionPrototype( tid ) as COMPOSITION;
                }

                // Only template-built compositions get the template id and RM version written
                // here; archetype-built ones keep whatever their prototype carries.
                if( tid != null )
                {
                    composition.TemplateId = tid;
                    composition.RmVersion = CompositionBuilder.rmVersion;
                }
                composition.Uid = CompositionVersion.UID;

                CompositionVersion.Data = composition;
            }
        }

        /// <summary>
        /// Creates the prototype first, then copies the supplied composition's content into it
        /// through EhrClassesBuilder, which writes through this builder.
        /// </summary>
        internal void CreateVersion( string templateId, Composition composition )
        {
            Check.Require( !String.IsNullOrEmpty( templateId ), "templateId must not be null or empty" );

            CreateVersion( templateId );
            EhrClassesBuilder.ToEhrClassesComposition( this, composition );

            // If the copied data ends up with a null Uid, creation is aborted with an
            // ApplicationException.
            if( CompositionVersion.Data.Uid == null )
            {
                throw new ApplicationException( "Composition UID already set" );
            }
        }
        #endregion

        /// <summary>
        /// Parses the preceding version uid text, builds a fresh prototype with an incremented
        /// trunk version, then copies the supplied composition into it.
        /// </summary>
        internal void ModifyVersion( string templateId, string precedingVersionUid, Composition composition )
        {
            Check.Require( !String.IsNullOrEmpty( templateId ), "templateId must not be null or empty" );

            ObjectVersionId uid = new ObjectVersionId( precedingVersionUid );
            ModifyComposition( uid, templateId );
            EhrClassesBuilder.ToEhrClassesComposition( this, composition );
        }

        #region private methods

        /// <summary>
        /// Reconciles the composition's template id with the requested one: a missing id is
        /// created, an empty value is filled in, and a different non-empty value is refused; the RM
        /// version is checked the same way against rmVersion.
        /// </summary>
        void SetArchetypeDetails( string templateId )
        {
            COMPOSITION composition = CompositionVersion.Data as COMPOSITION;
            if( composition.TemplateId == null )
            {
                composition.TemplateId = new TEMPLATE_ID( templateId );
            }
            else if( string.IsNullOrEmpty( composition.TemplateId.Value ) )
            {
                composition.TemplateId.Value = templateId;
            }
            else if( composition.TemplateId.Value != templateId )
            {
                throw new ApplicationException(
                    "Existing composition template ID does not match template ID provided to composition builder" );
            }
            if( string.IsNullOrEmpty( composition.RmVersion ) )
            {
                composition.RmVersion = CompositionBuilder.rmVersion;
            }
            else if( composition.RmVersion != CompositionBuilder.rmVersion )
            {
                throw new ApplicationException( "Existing RM Version does not match 1.0.1" );
            }
        }

        /// <summary>
        /// Creates a brand-new version: a fresh UID from the system id, a creation change type, and
        /// a CONTRIBUTION reference to the context's contribution id in the system's namespace.
        /// </summary>
        void CreateVersion()
        {
            Check.Require( compositionVersion == null, "composition version must not already be created" );

            compositionVersion = new ORIGINAL_VERSION();

            compositionVersion.UID = new OBJECT_VERSION_ID( contributionContext.SystemId );
            compositionVersion.CommitAudit.SetChangeType( ChangeType.Creation );
            compositionVersion.CommitAudit.SystemID = contributionContext.SystemId;
            compositionVersion.Contribution = new OBJECT_REF();
            compositionVersion.Contribution.Id = new HIER_OBJECT_ID( contributionContext.ContibutionId );
            compositionVersion.Contribution.NameSpace = contributionContext.SystemId;
            compositionVersion.Contribution.Type = "CONTRIBUTION";
        }

        /// <summary>
        /// Turns the version whose UID currently holds the preceding id into its successor, so
        /// callers must set UID.Value before calling.
        /// </summary>
        void ModifyComposition( ChangeType changeType )
        {
            Check.Require( compositionVersion != null, "compositionVersion must not be null" );

            compositionVersion.PrecedingVersionUID = new OBJECT_VERSION_ID();
            compositionVersion.PrecedingVersionUID.Value = compositionVersion.UID.Value;
            // The UID is split on "::" and its third part is taken as the trunk number. For
            // example "abc::sys::2" keeps "abc::sys::2" as the preceding id and sets the trunk to
            // 3; fewer than three parts or a non-numeric third part throws.
            string[] values = compositionVersion.UID.Value.Split( new string[] { "::" }, StringSplitOptions.None );
            compositionVersion.UID.VersionTreeId.TrunkVersion = System.Convert.ToInt32( values[2] ) + 1;
            compositionVersion.CommitAudit.SetChangeType( changeType );
            compositionVersion.CommitAudit.SystemID = contributionContext.SystemId;
            // The contribution reference is rebuilt for the current context, so the new version
            // belongs to this contribution rather than to the preceding one.
            compositionVersion.Contribution = new OBJECT_REF();
            compositionVersion.Contribution.Id = new HIER_OBJECT_ID( contributionContext.ContibutionId );
            compositionVersion.Contribution.NameSpace = contributionContext.SystemId;
            compositionVersion.Contribution.Type = "CONTRIBUTION";
        }

        /// <summary>
        /// Rebuilds a modification from a stored version: the prototype is made from the stored
        /// composition's archetype node id, not from a template, and the stored content is copied
        /// into it.
        /// </summary>
        internal void ModifyComposition( IVersion version )
        {
            Check.Require( version != null, "version must not be null" );

            compositionVersion = new ORIGINAL_VERSION();
            compositionVersion.UID = new OBJECT_VERSION_ID();
            compositionVersion.UID.Value = version.Uid.Value;
            // The stored UID must be in place before this call, because ModifyComposition copies
            // it to PrecedingVersionUID and increments the trunk.
            ModifyComposition( ChangeType.Modification );

            Composition composition = version.Data as Composition;
            COMPOSITION ehrComposition =
                GetEhrObject( new ARCHETYPE_ID( composition.ArchetypeNodeId ) ) as COMPOSITION;
            compositionVersion.Data = ehrComposition;
            EhrClassesBuilder.ToEhrClassesComposition( this, composition );
            // The copy may bring the old composition Uid; its value is overwritten so that the
            // composition carries the incremented version id.
            if( compositionVersion.Data.Uid != null )
            {
                compositionVersion.Data.Uid.Value = compositionVersion.UID.Value;
            }
            else
            {
                compositionVersion.Data.Uid = compositionVersion.UID;
            }
        }

        /// <summary>
        /// Uses the stored version's Uid as the preceding id and the given template for the
        /// prototype, then copies the stored content into it.
        /// </summary>
        internal void ModifyComposition( IVersion version, string templateId )
        {
            ModifyComposition( version.Uid, templateId );
            Composition composition = version.Data as Composition;
            EhrClassesBuilder.ToEhrClassesComposition( this, composition );
        }

        /// <summary>
        /// Reloads a stored version into the builder without creating a successor: UID, change
        /// type, committer system and contribution are all taken from the stored version unchanged.
        /// </summary>
        internal void BuildComposition( IVersion version )
        {
            Check.Require( version != null, "version must not be null" );
            Check.Require( compositionVersion == null, "composition version must not already be created" );

            // The template id comes from the stored composition's archetype details when it has
            // one; otherwise the archetype node id is used below, which requires version.Data to
            // be a Composition.
            string tid = null;
            Composition composition = version.Data as Composition;
            if( composition != null && composition.ArchetypeDetails != null &&
                composition.ArchetypeDetails.TemplateId != null )
            {
                tid = composition.ArchetypeDetails.TemplateId.Value;
            }
            COMPOSITION ehrComposition = null;
            TEMPLATE_ID ehrTemplateId = null;
            if( tid != null )
            {
                if( tid.ToLower().StartsWith( "openehr-ehr" ) )
                {
                    ARCHETYPE_ID aid = new ARCHETYPE_ID( tid );
                    ehrComposition = GetEhrObject( aid ) as COMPOSITION;
                    if( ehrComposition == null )
                    {
                        throw new ApplicationException( "template id must be a composition archetype." );
                    }
                }
                else
                {
                    ehrTemplateId = new TEMPLATE_ID( tid );
                    ehrComposition = BuildCompositionPrototype( ehrTemplateId ) as COMPOSITION;
                }
            }
            else
            {
                ehrComposition = GetEhrObject( new ARCHETYPE_ID( composition.ArchetypeNodeId ) ) as COMPOSITION;
            }
            if( ehrTemplateId != null )
            {
                ehrComposition.TemplateId = ehrTemplateId;
                ehrComposition.RmVersion = CompositionBuilder.rmVersion;
            }

            compositionVersion = new ORIGINAL_VERSION();

            compositionVersion.Data = ehrComposition;
            compositionVersion.UID = new OBJECT_VERSION_ID();
            compositionVersion.UID.Value = version.Uid.Value;
            // The change type's code string is parsed and cast straight to the enum, so the enum's
            // underlying values must equal the terminology codes; a non-numeric code throws
            // FormatException.
            int changeTypeCode = Int32.Parse( version.CommitAudit.ChangeType.DefiningCode.CodeString );
            EhrClasses.openEHR.ChangeControl.ChangeType changeType = (EhrClasses.openEHR.ChangeControl.ChangeType)changeTypeCode;
            compositionVersion.CommitAudit.SetChangeType( changeType );
            compositionVersion.CommitAudit.SystemID = version.CommitAudit.SystemId;
            compositionVersion.Contribution = new OBJECT_REF();
            compositionVersion.Contribution.Id = new HIER_OBJECT_ID( version.Contribution.Id.Value );
            compositionVersion.Contribution.NameSpace = version.Contribution.Namespace;
            compositionVersion.Contribution.Type = version.Contribution.Type;
            // Unlike the modify paths, the composition keeps exactly the stored UID, because no
            // trunk increment happens here.
            compositionVersion.Data.Uid = compositionVersion.UID;
            EhrClassesBuilder.ToEhrClassesComposition( this, composition );
        }

        /// <summary>
        /// Starts a modification for the given template or composition archetype id; the prototype
        /// is chosen exactly as in CreateVersion(string).
        /// </summary>
        internal void ModifyComposition( ObjectVersionId precedingVersionUid, string templateId )
        {
            Check.Require( precedingVersionUid != null, "precedingVersionUid must not be null" );
            Check.Require( compositionVersion == null, "composition version must not already be created" );
            Check.Require( !String.IsNullOrEmpty( templateId ), "templateId must not be null or empty" );

            COMPOSITION composition = null;
            TEMPLATE_ID tid = null;
            if( templateId.ToLower().StartsWith( "openehr-ehr" ) )
            {
                ARCHETYPE_ID aid = new ARCHETYPE_ID( templateId );
                composition = GetEhrObject( aid ) as COMPOSITION;
                if( composition == null )
                {
                    throw new ApplicationException( "template id must be a composition archetype." );
                }
            }
            else
            {
                tid = new TEMPLATE_ID( templateId );
                composition = BuildCompositionPrototype( tid ) as COMPOSITION;
            }

            if( tid != null )
            {
                composition.TemplateId = tid;
                composition.RmVersion = CompositionBuilder.rmVersion;
            }

            compositionVersion = new ORIGINAL_VERSION();

            compositionVersion.Data = composition;
            compositionVersion.UID = new OBJECT_VERSION_ID();
            // Seeding UID with the preceding id before ModifyComposition is required: that call
            // copies it to PrecedingVersionUID and derives the new trunk version from it.
            compositionVersion.UID.Value = precedingVersionUid.Value;
            ModifyComposition( ChangeType.Modification );
            // Assigned after the increment so the composition carries the new version id, not the
            // preceding one.
            compositionVersion.Data.Uid = compositionVersion.UID;
        }

        /// <summary>
        /// Builds a deletion version: no composition data is attached, the trunk is incremented
        /// from the preceding id, and the lifecycle state is set to the "deleted" code 523. Unlike
        /// the other starters, this one replaces any existing version instead of requiring none.
        /// </summary>
        internal void DeleteComposition( ObjectVersionId precedingVersionUid )
        {
            Check.Require( precedingVersionUid != null, "precedingVersionUid must not be null" );

            compositionVersion = new ORIGINAL_VERSION();
            compositionVersion.UID = new OBJECT_VERSION_ID();
            compositionVersion.UID.Value = precedingVersionUid.Value;
            ModifyComposition( ChangeType.Deleted );
            DvCodedText deletedState = new DvCodedText( "deleted", "523", "openehr" );
            DataValueSetter.SetCodedValue( compositionVersion.LifeCycleState, deletedState );
        }

        EhrClasses.openEHR.ChangeControl.ORIGINAL_VERSION CompositionVersion
        {
            get { return compositionVersion; }
        }

        /// <summary>
        /// Gets version of composition
        /// </summary>
        public IVersion Version
        {
            // Returns the cached deserialised version, rebuilding it without schema validation
            // when a change cleared it; it returns null while no version has been started.
            get
            {
                if( version == null && compositionVersion != null )
                {
                    GetVersion( false );
                }
                return version;
            }
        }

        /// <summary>
        /// The composition is empty until Version is called
        /// This method can be called without validation when
        /// the composition is called from a query.
        /// </summary>
        /// <param name="validate"></param>
        /// <returns></returns>
        public IVersion GetVersion( bool validate )
        {
            // Serialises the live EhrClasses version to XML and reads it back as a TalroTor
            // Composition version; the result replaces the cache, including when validation was
            // requested.
            Check.Require( compositionVersion != null, "compositionVersion must not be null" );

            string xml = contributionContext.EhrClassesSerialiser.SerialiseVersionToXML( compositionVersion, 0 );
            XmlReader xmlReader;
            // With validation on, the reader checks the XML against the version schema while
            // deserialising, so a tree that breaks the schema fails here instead of being
            // returned.
            if( validate )
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.Schemas.Add( OpenEhr.V1.Its.Xml.XmlSerializer.VersionSchema );
                xmlReader = XmlReader.Create( new StringReader( xml ), settings );
            }
            else
            {
                xmlReader = XmlReader.Create( new StringReader( xml ) );
            }

            version = TalroTor.OpenEhrV1.XmlSerializer.DeserializeVersion<Composition>( xmlReader );
            xmlReader.Close();
            return version;
        }

        /// <summary>
        /// The live tree that every setter writes into; it is null when the version's data is not a
        /// COMPOSITION.
        /// </summary>
        internal COMPOSITION EhrClassesComposition
        {
            get
            {
                COMPOSITION composition = CompositionVersion.Data as COMPOSITION;
                return composition;
            }
        }

        /// <summary>
        /// Reads from the deserialised copy, so an access after any change costs one serialise and
        /// deserialise round trip.
        /// </summary>
        Composition Composition
        {
            get
            {
                Composition composition = Version.Data as Composition;
                return composition;
            }
        }

        /// <summary>
        /// Gets the PartyProxy who create this composition.
        /// 
        /// The PartyProxy is either PartyIdentified or PartySelf, etc.
        /// </summary>
        public PartyProxy CompositionComposer
        {
            // Taken from the deserialised copy, so it reflects every change made since the cache
            // was last cleared.
            get
            {
                return Composition.Composer;
            }
        }

        /// <summary>
        /// Gets an array of paths of the composition data values for an archetype with the given archetype Id.
        /// </summary>
        /// <param name="archetypeId"></param>
        /// <returns></returns>
        public string[] ArchetypePaths( string archetypeId )
        {
            // Answered by the live tree's archetype index, so no serialisation happens.
            return EhrClassesComposition.IndexOfArchetypes.PathsForArchetypeId( archetypeId );
        }

        /// <summary>
        /// Gets constraint at the given path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public CONSTRAINT ConstraintAtPath( string path )
        {
            // Queries the live tree directly without expanding the comma name shortcut, so the
            // path must use the full predicate form and must address an ELEMENT.
            object obj = EhrClassesComposition.ItemAtPath( path );
            ELEMENT element = obj as ELEMENT;
            CONSTRAINT constraint = element.DataValue.DataConstraint as CONSTRAINT;
            return constraint;
        }

        /// <summary>
        /// The same object as CompositionVersion, typed as the VERSION base so that callers reach
        /// CommitAudit.
        /// </summary>
        internal EhrClasses.openEHR.ChangeControl.VERSION ComposerVersion
        {
            get { return compositionVersion; }
        }

        bool ICompositionBuilder.Validate()
        {
            // A version without COMPOSITION data counts as valid; otherwise the live tree
            // validates itself.
            EhrClasses.COMPOSITION composition = CompositionVersion.Data as EhrClasses.COMPOSITION;

            if( composition == null )
            {
                return true;
            }
            bool validateResult = composition.Validate();

            return validateResult;
        }

        string ICompositionBuilder.ValidationMessage
        {
            get
            {
                // Assumes the data is a COMPOSITION, so it is meant to be read after Validate has
                // reported a failure on real composition data.
                EhrClasses.COMPOSITION composition = CompositionVersion.Data as EhrClasses.COMPOSITION;
                string message = composition.ValidationMessage();
                return message;
            }
        }

        string ExpandNameValueShortCut( string path )
        {
            // For example "/items[at0004,'Heart rate']/value" becomes "/items[at0004 and
            // name/value ='Heart rate']/value".
            string newPath = nameValueShortcutRegex.Replace( path, "$1 and name/value =$2" );
            return newPath;
        }

        internal object ComposerItemAtPath( string path )
        {
            // Every path-based setter resolves its node here, so they all accept the comma name
            // shortcut; the result is whatever the live tree holds at that path, including
            // prototypes.
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty" );

            string newPath = ExpandNameValueShortCut( path );

            object obj = EhrClassesComposition.ItemAtPath( newPath );
            return obj;
        }

        /// <summary>
        /// Reports whether a path holds a materialised node, not merely one that exists: a
        /// prototype does not count.
        /// </summary>
        private bool HasItemAtPath( string path )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty" );

            if( EhrClassesComposition.PathExists( path ) )
            {
                object obj = EhrClassesComposition.ItemAtPath( path );
                EHR_OBJECT ehrObj = obj as EHR_OBJECT;
                if( ehrObj != null )
                {
                    if( ehrObj.Status != EHR_OBJECT.ObjectStatus.Prototype )
                    {
                        return true;
                    }
                }
                else if( obj != null )
                {
                    // A non-locatable result such as a data value is judged by its parent node, so
                    // "/…/element[at1]/value" counts only once that element stops being a
                    // prototype.
                    string parentPath = GetParentPath( path );
                    ehrObj = EhrClassesComposition.ItemAtPath( parentPath ) as EHR_OBJECT;
                    Check.Require( ehrObj != null, "parent path must return Locatable object" );
                    if( ehrObj.Status != EHR_OBJECT.ObjectStatus.Prototype )
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Instantiates the prototype at a path under the given name and returns the new node's
        /// actual path, which can differ from the request because the tree assigns it.
        /// </summary>
        string ComposerAddAtPath( string path, DvText name )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty" );

            path = ExpandNameValueShortCut( path );

            EHR_OBJECT obj;
            if( name != null )
            {
                DvCodedText codedText = name as DvCodedText;
                // Plain text names and coded names from non-local terminologies are passed by
                // their text; local coded names are passed by their defining code, and a null name
                // is passed as an empty string.
                if( codedText == null || (codedText != null && codedText.DefiningCode.TerminologyId.Value.ToLower() != "local") )
                {
                    obj = EhrClassesComposition.GetPrototypeAtPath( path, name.ToString() ) as EHR_OBJECT;
                }
                else
                {
                    obj = EhrClassesComposition.GetPrototypeAtPath( path, codedText.DefiningCode.ToString() ) as EHR_OBJECT;
                }
            }
            else
            {
                obj = EhrClassesComposition.GetPrototypeAtPath( path, "" ) as EHR_OBJECT;
            }

            if( obj == null )
            {
                throw new ApplicationException( "Prototype could not be added at " + path );
            }

            // The cache is cleared before EventAdded fires, so a handler that reads Version sees
            // the newly added node.
            OnCompositionChanged();
            OnLocatableAdded( obj );

            return obj.Path;
        }
        #endregion

        #region ICompositionBuilder
        /// <summary>
        /// Explicit interface members can only be called through an interface-typed reference; this
        /// property lets one explicit implementation delegate to another.
        /// </summary>
        private ICompositionBuilder ICompositionBuilder
        {
            get { return this; }
        }

        private void SetPartyIdentified( PARTY_IDENTIFIED identifiedComposer,
            string partyName )
        {
            identifiedComposer.Name = partyName;
        }

        /// <summary>
        /// Writes into the composer's existing ExternalRef and its Id instead of replacing them, so
        /// both must already be allocated.
        /// </summary>
        private void SetPartyIdentified( PARTY_IDENTIFIED identifiedComposer,
            string partyName, string externalRefId, string externalRefNamespace, string externalRefType )
        {
            identifiedComposer.Name = partyName;
            identifiedComposer.ExternalRef.Id.Value = externalRefId;
            identifiedComposer.ExternalRef.NameSpace = externalRefNamespace;
            identifiedComposer.ExternalRef.Type = externalRefType;
        }

        /// <summary>
        /// Copies the name and external reference fields one by one from the TalroTor party into
        /// the EhrClasses one, with the same precondition on ExternalRef.
        /// </summary>
        private void SetPartyIdentified( PARTY_IDENTIFIED identifiedComposer, PartyIdentified party )
        {
            identifiedComposer.Name = party.Name;
            identifiedComposer.ExternalRef.Id.Value = party.ExternalRef.Id.Value;
            identifiedComposer.ExternalRef.NameSpace = party.ExternalRef.Namespace;
            identifiedComposer.ExternalRef.Type = party.ExternalRef.Type;
        }

        /// <summary>
        /// Creates a PARTY_IDENTIFIED composer when there is none; otherwise renames the existing
        /// composer, which is expected to be a PARTY_IDENTIFIED.
        /// </summary>
        private void SetComposer( string composerName )
        {
            Check.Require( !String.IsNullOrEmpty( composerName ), "composer name must not be null or empty" );

            if( EhrClassesComposition.Composer == null )
            {
                EhrClassesComposition.Composer = new PARTY_IDENTIFIED( composerName );
            }
            else
            {
                PARTY_IDENTIFIED identifiedComposer = EhrClassesComposition.Composer as PARTY_IDENTIFIED;
                identifiedComposer.Name = composerName;
            }
        }

        /// <summary>
        /// The composer is set before the name, and the name is edited in place as plain text.
        /// </summary>
        void ICompositionBuilder.SetComposition( string compositionName, string composerName )
        {
            Check.Require( !String.IsNullOrEmpty( compositionName ), "composition name must not be null or empty" );

            SetComposer( composerName );

            EhrClassesComposition.Name.Text = compositionName;

            OnCompositionChanged();
        }

        /// <summary>
        /// Creates the composer when it is missing, renames it, and replaces its external reference
        /// with one converted from the TalroTor PartyRef, using the existing reference as the
        /// target.
        /// </summary>
        private void SetComposer( string composerName, PartyRef externalRef )
        {
            if( EhrClassesComposition.Composer == null )
            {
                EhrClassesComposition.Composer = new PARTY_IDENTIFIED( composerName );
            }
            PARTY_IDENTIFIED identifiedComposer = EhrClassesComposition.Composer as PARTY_IDENTIFIED;
            identifiedComposer.Name = composerName;
            identifiedComposer.ExternalRef =
                EhrClassesBuilder.BuildEhrClassesObject( identifiedComposer.ExternalRef, externalRef ) as PARTY_REF;
        }

        /// <summary>
        /// Replaces the name with a new DV_CODED_TEXT, so any plain-text name object previously
        /// held is discarded.
        /// </summary>
        private void SetCompositionName( string compositionNameCodeString, string compositionNameValue,
            string compositionNameTerminologyId )
        {
            EhrClassesComposition.Name = new DV_CODED_TEXT( compositionNameValue,
                                                            new CODE_PHRASE( compositionNameCodeString,
                                                                             compositionNameTerminologyId ) );
        }

        /// <summary>
        /// The territory must be complete, while the language is optional part by part: an empty
        /// code string or terminology keeps the prototype's value. Only PartyIdentified composers
        /// are supported.
        /// </summary>
        void ICompositionBuilder.SetComposition( CodePhrase language, CodePhrase territory,
            PartyProxy composer )
        {
            Check.Require( language != null, "language must not be null" );
            Check.Require( language.TerminologyId != null, "language terminology ID must not be null" );
            Check.Require( territory != null, "territory must not be null" );
            Check.Require( !string.IsNullOrEmpty( territory.CodeString ),
                           "territory code string must not be null or empty" );
            Check.Require( territory.TerminologyId != null, "territory terminology ID must not be null" );
            Check.Require( !string.IsNullOrEmpty( territory.TerminologyId.Value ),
                           "territory terminology ID value must not be null or empty" );
            Check.Require( composer != null, "composer must not be null" );

            // (1)
            CODE_PHRASE codePhrase = EhrClassesComposition.Language;
            // Language and territory are written in place into the prototype's existing
            // CODE_PHRASE objects rather than replaced.
            if( !String.IsNullOrEmpty( language.CodeString ) )
            {
                codePhrase.CodeString = language.CodeString;
            }
            if( !String.IsNullOrEmpty( language.TerminologyId.Value ) )
            {
                codePhrase.TerminologyID.Value = language.TerminologyId.Value;
            }

            // (2)
            CODE_PHRASE codePhrase2 = EhrClassesComposition.Territory;
            codePhrase2.CodeString = territory.CodeString;
            codePhrase2.TerminologyID.Value = territory.TerminologyId.Value;

            // (4)
            PartyIdentified identifiedComposer = composer as PartyIdentified;
            // A composer with an external reference goes through the conversion overload; one
            // without gets only its name set. Other PartyProxy types, such as PartySelf, throw
            // NotImplementedException.
            if( identifiedComposer != null )
            {
                if( identifiedComposer.ExternalRef != null )
                {
                    SetComposer( identifiedComposer.Name, identifiedComposer.ExternalRef );
                }
                else
                {
                    SetComposer( identifiedComposer.Name );
                }
            }
            else
            {
                throw new NotImplementedException( composer.GetType() + " type of composer not yet implemented" );
            }

            OnCompositionChanged();
        }

        /// <summary>
        /// A plain name is edited in place; a coded name replaces the name object. Because the name
        /// is written first, it stays changed even when the language, territory or composer checks
        /// that follow throw.
        /// </summary>
        void ICompositionBuilder.SetComposition( DvText name, CodePhrase language,
                                                CodePhrase territory, PartyProxy composer )
        {
            Check.Require( name != null, "name must not be null" );
            // (3)
            if( !( name is DvCodedText ) )
            {
                EhrClassesComposition.Name.Text = name.Value;
            }
            else
            {
                DvCodedText codedName = (DvCodedText)name;
                SetCompositionName( codedName.DefiningCode.CodeString, name.Value,
                                    codedName.DefiningCode.TerminologyId.Value );
            }
            ICompositionBuilder.SetComposition( language, territory, composer );
        }

        /// <summary>
        /// Sets the committer on the version's commit audit, not on the composition; PartyRelated,
        /// PartyIdentified and PartySelf are told apart by type.
        /// </summary>
        void ICompositionBuilder.SetCommitAudit( PartyProxy committer )
        {
            AUDIT_DETAILS auditComposer = ComposerVersion.CommitAudit;
            // Tested first so that a PartyRelated committer is refused before the PartyIdentified
            // test is reached.
            if( committer is PartyRelated )
            {
                throw new NotImplementedException( "committer of type PARTY_RELATED not implemented" );
            }
            if( committer is PartyIdentified )
            {
                PartyIdentified commitComposer = committer as PartyIdentified;
                if( commitComposer.Name != null )
                {
                    auditComposer.Committer = new PARTY_IDENTIFIED( commitComposer.Name );
                }
                else
                {
                    auditComposer.Committer = new PARTY_IDENTIFIED();
                }

                // Committers with identifiers are refused only after the new committer has already
                // been assigned to the audit.
                if( commitComposer.Identifiers != null && commitComposer.Identifiers.Count > 0 )
                {
                    throw new NotImplementedException();
                }
            }
            else if( committer is PartySelf )
            {
                auditComposer.Committer = new PARTY_SELF();
            }
            else
            {
                throw new InvalidOperationException( "Unexpected type" );
            }

            // The external reference of either committer kind is converted into the audit
            // committer's own PARTY_REF.
            PartyRef ref1 = committer.ExternalRef;
            if( ref1 != null )
            {
                PARTY_REF ref2 = auditComposer.Committer.ExternalRef;
                ref2 = EhrClassesBuilder.BuildEhrClassesObject( ref2, ref1 ) as PARTY_REF;
                auditComposer.Committer.ExternalRef = ref2;
            }

            OnCompositionChanged();
        }

        /// <summary>
        /// Accepts only the code strings 532, 553 and 523 and writes text, code and terminology in
        /// place into the version's lifecycle state.
        /// </summary>
        void ICompositionBuilder.SetVersion( DvCodedText lifecycleState )
        {
            Check.Require( lifecycleState != null, "lifecycleState must not be null." );
            Check.Require(
                lifecycleState.DefiningCode.CodeString == "532" || lifecycleState.DefiningCode.CodeString == "553" ||
                lifecycleState.DefiningCode.CodeString == "523",
                "lifecycle state code string must be 553, 532 or 523" );

            // (1)
            DV_CODED_TEXT dvCodedText = CompositionVersion.LifeCycleState;
            dvCodedText.Text = lifecycleState.Value;
            dvCodedText.DefiningCode.CodeString = lifecycleState.DefiningCode.CodeString;
            dvCodedText.DefiningCode.TerminologyID.Value = lifecycleState.DefiningCode.TerminologyId.Value;
        }

        void ICompositionBuilder.SetContext( DvDateTime startTime )
        {
            // The short overloads all funnel into the four-argument SetContext with the missing
            // parts as null, so those parts are left untouched.
            ICompositionBuilder.SetContext( startTime, null, null, null );
        }

        [Obsolete( "Use SetContext(DvDateTime, PartyIdentifed)" )]
        void ICompositionBuilder.SetContext( DvDateTime startTime, string healthCareFacilityName )
        {
            // Wraps the facility name in a PartyIdentified with no identifiers or external ref,
            // which is what the four-argument overload accepts.
            ICompositionBuilder.SetContext( startTime, null, null, new PartyIdentified( healthCareFacilityName ) );
        }

        void ICompositionBuilder.SetContext( DvDateTime startTime, PartyIdentified healthCareFacility )
        {
            ICompositionBuilder.SetContext( startTime, null, null, healthCareFacility );
        }

        /// <summary>
        /// Writes the event context of a composition that is not yet persistent: the start time is
        /// required, and each of the facility, setting and end time is written only when supplied.
        /// </summary>
        void ICompositionBuilder.SetContext( DvDateTime startTime, DvDateTime endTime,
            DvCodedText setting, PartyIdentified healthCareFacility )
        {
            Check.Require( !EhrClassesComposition.IsPersistent, "Cannot set context for a persistent composition" );
            Check.Require( startTime != null, "start time must not be null" );

            // (1)
            DataValueSetter.SetDateTimeValue( EhrClassesComposition.Context.StartTime, startTime );

            // (2)
            if( healthCareFacility != null )
            {
                // Only a named facility is supported; a facility carrying identifiers or an
                // external ref is refused before anything is written to it.
                Check.Require( !String.IsNullOrEmpty( healthCareFacility.Name ),
                               "healthcare facility name must not be null or empty" );
                Check.Require( healthCareFacility.Identifiers == null,
                               "healthcare facility identifers not yet implemented" );
                Check.Require( healthCareFacility.ExternalRef == null,
                               "healthcare facility external_ref not yet implemented" );
                SetContextHealthCareFacility( healthCareFacility.Name );
            }

            // (3)
            if( setting != null )
            {
                DV_CODED_TEXT dvSetting = EhrClassesComposition.Context.Setting;
                dvSetting.Text = setting.Value;
                dvSetting.DefiningCode.CodeString = setting.DefiningCode.CodeString;
                dvSetting.DefiningCode.TerminologyID.Value = setting.DefiningCode.TerminologyId.Value;
            }

            // (4)
            if( endTime != null )
            {
                // The end time is optional in the prototype, so its DV_DATE_TIME is created on
                // demand before the value is copied into it.
                if( EhrClassesComposition.Context.EndTime == null )
                {
                    EhrClassesComposition.Context.EndTime = new DV_DATE_TIME();
                }
                // The constructed object is discarded; only what its constructor does with
                // endTime.Value matters here, before the value is copied.
                new Iso8601DateTime( endTime.Value );
                DataValueSetter.SetDateTimeValue( EhrClassesComposition.Context.EndTime, endTime );
            }

            OnCompositionChanged();
        }

        private void SetContextHealthCareFacility( string name )
        {
            // Creates the facility party on first use and otherwise renames the existing one.
            if( EhrClassesComposition.Context.HealthCareFacility == null )
            {
                EhrClassesComposition.Context.HealthCareFacility = new PARTY_IDENTIFIED( name );
            }
            else
            {
                EhrClassesComposition.Context.HealthCareFacility.Name = name;
            }
        }

        /// <summary>
        /// Sets one attribute addressed by a path that ends in an attribute name, never in a
        /// predicate; "value", "name" and "null_flavo(u)r" get dedicated handling, and anything
        /// else is set by reflection on the parent node.
        /// </summary>
        void ICompositionBuilder.SetAttribute( string path, object value )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( !path.EndsWith( "]" ),
                           "path must not end with ']' because it requires the path pointing to an attribute: " + path );

            // (1)
            global::TalroTor.OpenEhrV1.Path ehrPath = new global::TalroTor.OpenEhrV1.Path( path );
            // The last step's attribute is lower-cased, so the matching below and the reflection
            // lookup are case-insensitive.
            ehrPath.MoveLast();
            string attribute = ehrPath.CurrentAttribute.ToLower();

            // (2)
            string parentPath = GetParentPath( path );
            switch( attribute )
            {
                case "value":
                    object obj = ComposerItemAtPath( parentPath );
                    if( obj == null )
                    {
                        throw new ApplicationException( "object must not be null." );
                    }

                    ELEMENT composerElem = obj as ELEMENT;
                    if( composerElem == null )
                    {
                        throw new ApplicationException( "Only support setting value for element: " + path );
                    }

                    DataValue dataValue = value as DataValue;
                    if( dataValue == null )
                    {
                        throw new ApplicationException( "dataValue must not be null." );
                    }
                    // ElementSetter decides how the DataValue maps onto the element's constraint;
                    // the switch only ensures that the parent is an ELEMENT and the value is a
                    // DataValue.
                    ElementSetter.SetValue( composerElem, dataValue );
                    OnCompositionChanged();
                    return;

                case "name":
                    object obj2 = ComposerItemAtPath( parentPath );
                    if( obj2 == null )
                    {
                        throw new ApplicationException( "object must not be null." );
                    }
                    EHR_OBJECT composerLocatable = obj2 as EHR_OBJECT;
                    if( composerLocatable == null )
                    {
                        throw new ApplicationException( "Only support setting name for locatable: " + path );
                    }

                    DvText nameVal = value as DvText;
                    if( nameVal == null )
                    {
                        throw new ApplicationException( "value must be type of DvText when the attribute is name: " +
                                                        value.GetType().Name );
                    }
                    // SetName applies the coded or plain text rules and clears the cache itself.
                    composerLocatable = SetName( composerLocatable, nameVal );
                    return;

                case "null_flavor":
                case "null_flavour":
                    object parentObj = ComposerItemAtPath( parentPath );
                    if( parentObj == null )
                    {
                        throw new ApplicationException( "object must not be null." );
                    }
                    ELEMENT element = parentObj as ELEMENT;
                    if( element == null )
                    {
                        throw new ApplicationException(
                            "ParentObj must be type of ELEMENT if the path attribute is null_flavour." );
                    }

                    // A null value clears the null flavour; any other value must be a DvCodedText.
                    if( value != null )
                    {
                        DvCodedText nullFlavour = value as DvCodedText;
                        if( nullFlavour == null )
                        {
                            throw new ApplicationException(
                                "when attribute is null_flavour, value type must be DvCodedText." );
                        }
                        ElementSetter.SetNullFlavour( element, value as DvCodedText );
                    }
                    else
                    {
                        element.NullFlavor = null;
                    }
                    OnCompositionChanged();
                    return;
            }

            // (3)
            int index = path.LastIndexOf( '/' );
            if( index < 0 )
            {
                throw new ApplicationException( "invalid path: " + path );
            }

            PathedObject pathable = null;
            // A path of the form "/uid" has an empty parent, so the attribute is set on the
            // composition root.
            if( !String.IsNullOrEmpty( parentPath ) )
            {
                pathable = ComposerItemAtPath( parentPath ) as PathedObject;
            }
            else
            {
                pathable = EhrClassesComposition;
            }

            if( pathable == null )
            {
                throw new ApplicationException( "pathable must not be null" );
            }

            // Underscores are removed so that RM attribute names match C# property names, e.g.
            // "start_time" becomes "starttime" and then matches StartTime case-insensitively.
            if( attribute.IndexOf( "_" ) >= 0 )
            {
                attribute = attribute.Replace( "_", "" );
            }
            object dataObj = null;
            // The exact ISM_TRANSITION type is required; the state's code string is parsed and
            // cast to InstructionState, and a non-numeric code throws FormatException.
            if( attribute == "currentstate" && pathable.GetType() == typeof( ISM_TRANSITION ) )
            {
                DvCodedText currentState = value as DvCodedText;
                if( currentState == null )
                {
                    throw new InvalidCastException( "value must be type of DvCodedText." );
                }
                dataObj = (InstructionState)Int32.Parse( currentState.DefiningCode.CodeString );
            }
            else
            {
                System.Reflection.PropertyInfo propInfo = pathable.GetType().GetProperty( attribute,
                                                                                          System.Reflection.
                                                                                              BindingFlags.
                                                                                              IgnoreCase |
                                                                                          System.Reflection.
                                                                                              BindingFlags.
                                                                                              Instance |
                                                                                          System.Reflection.
                                                                                              BindingFlags.
                                                                                              Public );
                if( propInfo != null )
                {
                    // The current value, when the property exists, is handed to
                    // BuildEhrClassesObject as the target the incoming value is converted into.
                    dataObj = propInfo.GetValue( pathable, null );
                }

                dataObj = EhrClassesBuilder.BuildEhrClassesObject( dataObj, value );
            }
            SetAttributeValue( pathable, attribute, dataObj );
        }

        /// <summary>
        /// Returns everything before the last '/', e.g. "/context/setting/value" gives
        /// "/context/setting"; a path without '/' throws.
        /// </summary>
        string GetParentPath( string path )
        {
            int index = path.LastIndexOf( "/" );
            if( index < 0 )
            {
                throw new ApplicationException( "invalid path: " + path );
            }

            return path.Substring( 0, index );
        }

        void ICompositionBuilder.SetValue( string path, DataValue dataValue )
        {
            // Generic setter: ElementSetter chooses the concrete conversion from the runtime type
            // of dataValue.
            Check.Require( dataValue != null, "datavalue must not be null" );

            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetValue( element, dataValue );
            OnCompositionChanged();
        }

        void ICompositionBuilder.SetValue( string path, string name, DataValue value )
        {
            DvText dvText = null;
            // An empty name becomes null, and SetName ignores a null name, so only the value
            // changes.
            if( !string.IsNullOrEmpty( name ) )
            {
                dvText = new DvText( name );
            }
            ICompositionBuilder.SetValue( path, dvText, value );
        }

        void ICompositionBuilder.SetValue( string path, DvText name, DataValue value )
        {
            // The name is applied before the value; the path must resolve to a locatable with a
            // Name.
            ELEMENT element = SetNameAtPath( path, name ) as ELEMENT;
            ElementSetter.SetValue( element, value );
            OnCompositionChanged();
        }

        private EHR_OBJECT SetNameAtPath( string path, string name )
        {
            // Wraps the string as plain text, so the coded-text constraint check in SetName
            // refuses it where the name must be coded.
            Check.Require( !string.IsNullOrEmpty( name ), "name must not be null or empty." );
            DvText dvText = new DvText( name );
            return SetNameAtPath( path, dvText );
        }

        private EHR_OBJECT SetNameAtPath( string path, DvText name )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );
            // The path goes through ComposerItemAtPath, so the comma name shortcut works here too.
            EHR_OBJECT locatable = ComposerItemAtPath( path ) as EHR_OBJECT;
            if( locatable == null )
            {
                throw new ApplicationException( "locatable must not be null. Path not existing: " + path );
            }
            if( locatable.Name == null )
            {
                throw new ApplicationException( "locatable.Name must not be null." );
            }
            return SetName( locatable, name );
        }

        /// <summary>
        /// Writes a name while respecting the node's name constraint, and returns the same node so
        /// that callers can chain a value setter.
        /// </summary>
        private EHR_OBJECT SetName( EHR_OBJECT ehrObject, DvText name )
        {
            Check.Require( ehrObject != null, "ehrObject must not be null." );

            if( name != null )
            {
                DvCodedText codedText = name as DvCodedText;
                if( codedText != null )
                {
                    // A name currently constrained as DV_TEXT is replaced with a DV_CODED_TEXT
                    // built from that constraint before the code is written.
                    if( ehrObject.Name.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.DV_TEXT )
                    {
                        ehrObject.Name = new DV_CODED_TEXT(ehrObject.Name.DataConstraint);
                    }
                    DataValueSetter.SetCodedValue( ehrObject.Name as DV_CODED_TEXT, codedText );
                }
                else
                {
                    // Plain text cannot satisfy a name that must be coded, so the call is refused
                    // instead of writing free text.
                    if( ehrObject.Name.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.DV_CODED_TEXT )
                    {
                        throw new ApplicationException( "dvText is not allowed by a coded_text constraint: " +
                                                        name.ToString() );
                    }
                    DataValueSetter.SetTextValue( ehrObject.Name, name );
                }
                // The cache is cleared only when a name was given; a null name leaves both the
                // node and the cache untouched.
                OnCompositionChanged();
            }
            return ehrObject;
        }

        [Obsolete( "Use AddAtPath and SetAtPath" )]
        string ICompositionBuilder.BuildPath( string pathString )
        {
            string rv = null;
            // Refuses a path that already holds a materialised node; otherwise every missing step
            // on the way is created.
            if( !HasItemAtPath( pathString ) )
            {
                global::TalroTor.OpenEhrV1.Path path = new global::TalroTor.OpenEhrV1.Path( pathString );
                path.MoveLast();
                rv = BuildPath( path.Current );
            }
            else
            {
                throw new ApplicationException( "Path already exists: " + pathString );
            }
            OnCompositionChanged();
            return rv;
        }

        /// <summary>
        /// Builds a path from the root down: each missing identified step is instantiated under the
        /// actual path returned for its preceding step, so tree-assigned predicates carry through
        /// to deeper steps.
        /// </summary>
        private string BuildPath( PathStep pathStep )
        {
            string addedPath;
            if( !HasItemAtPath( pathStep.Path ) )
            {
                string aPath = "";
                PathStep preStep = pathStep.PrecedingStep;
                if( preStep != null )
                {
                    aPath = BuildPath( preStep );
                }
                // For "/content[at1]/items[at2]", when both are missing, "/content[at1]" is added
                // first, and the "/items[at2]" step is then appended to the path the tree returned
                // for it.
                aPath += "/" + pathStep.Attribute;
                if( pathStep.IsIdentified )
                {
                    aPath += "[" + pathStep.ArchetypeNodeId + "]";
                    if( pathStep.HasName )
                    {
                        // A name value in the step becomes a plain DvText, and a name code becomes
                        // a DvCodedText, which ComposerAddAtPath then passes as text or as its
                        // code.
                        if( pathStep.HasNameValue )
                        {
                            addedPath = ComposerAddAtPath( aPath, new DvText( pathStep.NameValue ) );
                        }
                        else
                        {
                            addedPath = ComposerAddAtPath( aPath, new DvCodedText( pathStep.NameCode ) );
                        }
                    }
                    else
                    {
                        addedPath = ComposerAddAtPath( aPath, null );
                    }
                }
                else
                {
                    // A step without a node id, such as a bare attribute, is not instantiated; its
                    // text is returned so the next step can extend it.
                    return aPath;
                }
            }
            else
            {
                addedPath = pathStep.Path;
            }

            // Re-resolving the added node yields its canonical path, which callers then use for
            // later calls.
            object obj = ComposerItemAtPath( addedPath );
            PathedObject o = obj as PathedObject;
            return o.Path;
        }

        [Obsolete( "Use SetAtPath" )]
        void ICompositionBuilder.SetName( string path, string name )
        {
            SetNameAtPath( path, name );
            OnCompositionChanged();
        }

        [Obsolete( "Use SetAtPath" )]
        void ICompositionBuilder.SetName( string path, DvText name )
        {
            SetNameAtPath( path, name );
            OnCompositionChanged();
        }

        /// <summary>
        /// Assigns a public instance property found case-insensitively by name; a missing property
        /// throws ApplicationException, and a value of the wrong type fails inside
        /// PropertyInfo.SetValue.
        /// </summary>
        private void SetAttributeValue( PathedObject pathable, string attributeName, object value )
        {
            Check.Require( pathable != null, "pathable must not be null" );
            Check.Require( !String.IsNullOrEmpty( attributeName ), "attributeName must not be null or empty" );

            Type type = pathable.GetType();
            System.Reflection.PropertyInfo propInfo = type.GetProperty( attributeName,
                                                                        System.Reflection.BindingFlags.IgnoreCase |
                                                                        System.Reflection.BindingFlags.Instance |
                                                                        System.Reflection.BindingFlags.Public );
            if( propInfo == null )
            {
                throw new ApplicationException( attributeName + " attribute not found in " + type.Name );
            }
            propInfo.SetValue( pathable, value, null );
            OnCompositionChanged();
        }

        void ICompositionBuilder.SetTextValue( string path, string value )
        {
            DvText dvText = new DvText( value );
            SetTextValue( path, dvText );
        }

        /// <summary>
        /// Sets the name and then the text value in one call; the path must reach a locatable
        /// ELEMENT.
        /// </summary>
        void ICompositionBuilder.SetTextValue( string path, string name, string value )
        {
            ELEMENT element = SetNameAtPath( path, name ) as ELEMENT;
            DvText text = new DvText( value );
            ElementSetter.SetTextValue( element, text );
        }

        /// <summary>
        /// Sets the ELEMENT value
        /// </summary>
        /// <param name="path"></param>
        /// <param name="value"></param>
        public void SetTextValue( string path, DvText value )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( value != null, "value must not be null." );

            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetTextValue( element, value );
            OnCompositionChanged();
            // The change notice uses the element's own path, which can differ from the argument
            // when the argument used the comma name shortcut.
            OnPropertyChanged( element.Path + "/value" );
        }

        void ICompositionBuilder.SetCodedValue( string path, string value, string codeString,
                                               string terminologyId )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );
            SetCodedValue( path, new DvCodedText( value, codeString, terminologyId ) );
        }

        void ICompositionBuilder.SetCodedValue( string path, string codeString )
        {
            // Builds a coded value in the "local" terminology with empty text, so only the code
            // string is supplied.
            SetCodedValue( path, new DvCodedText("", codeString, "local"));
        }

        /// <summary>
        /// Sets the ELEMENT conded value
        /// </summary>
        /// <param name="path"></param>
        /// <param name="value"></param>
        public void SetCodedValue( string path, DvCodedText value )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( value != null, "value must not be null." );

            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetCodedTextValue( element, value );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "/value" );
        }

        void ICompositionBuilder.SetOrdinalValue( string path, int value, string symbolValue,
                                                 string symbolCode, string symbolTerminology )
        {
            // The ordinal's symbol is built as a coded text from the three symbol parts; the two
            // trailing arguments are passed as null.
            DvOrdinal ordinalVal = new DvOrdinal( value, new DvCodedText( symbolValue, symbolCode, symbolTerminology ),
                                                null, null );
            SetOrdinalValue( path, ordinalVal );
        }

        /// <summary>
        /// Sets the ELEMENT ordinal value
        /// </summary>
        /// <param name="path"></param>
        /// <param name="value"></param>
        public void SetOrdinalValue( string path, DvOrdinal value )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( value != null, "value must not be null." );

            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetOrdinalValue( element, value );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "/value" );
        }

        void ICompositionBuilder.SetQuantityValue( string path, double magnitude, string units )
        {
            DvQuantity value = new DvQuantity( magnitude, units );
            SetQuantityValue( path, value );
        }

        void ICompositionBuilder.SetQuantityValue( string path, double magnitude, string units,
                                                  DvInterval<DvQuantity> normalRange, int precision )
        {
            DvQuantity value = new DvQuantity( magnitude, units, precision, normalRange );
            SetQuantityValue( path, value );
        }

        void ICompositionBuilder.SetQuantityValue( string path, double magnitude, string units,
                                                  DvInterval<DvQuantity> normalRange,
                                                  ReferenceRange<DvQuantity>[] otherReferenceRanges,
                                                  int precision )
        {
            // The array is turned into the RM list type; a null array stays null, so the quantity
            // then has no other reference ranges.
            TalroTor.OpenEhrV1.Support.Assumed.List<ReferenceRange<DvQuantity>> referenceRangeList = GetReferenceRangeList( otherReferenceRanges );
            DvQuantity value = new DvQuantity( magnitude, units, precision, normalRange, referenceRangeList );
            SetQuantityValue( path, value );
        }

        void ICompositionBuilder.SetQuantityValue( string path, double magnitude, string units, int precision,
                                                  DvInterval<DvQuantity> normalRange,
                                                  ReferenceRange<DvQuantity>[] otherReferenceRanges,
                                                  CodePhrase normalStatus, string magnitudeStatus )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );

            TalroTor.OpenEhrV1.Support.Assumed.List<ReferenceRange<DvQuantity>> referenceRangeList = GetReferenceRangeList( otherReferenceRanges );
            // The full overload also forwards magnitudeStatus; units, precision and both kinds of
            // range go into the same DvQuantity.
            DvQuantity value = new DvQuantity( magnitude, units, precision, normalRange, referenceRangeList,
                                               magnitudeStatus );
            SetQuantityValue( path, value );
        }

        /// <summary>
        /// Sets the ELEMENT quantity value
        /// </summary>
        /// <param name="path"></param>
        /// <param name="value"></param>
        public void SetQuantityValue( string path, DvQuantity value )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( value != null, "value must not be null." );

            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetQuantityValue( element, value );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "/value" );
        }

        /// <summary>
        /// A null array gives null rather than an empty list, so callers can tell "no ranges" apart
        /// from "an empty range list".
        /// </summary>
        private TalroTor.OpenEhrV1.Support.Assumed.List<ReferenceRange<T>> GetReferenceRangeList<T>( ReferenceRange<T>[] referenceRangeArray )
            where T : DvOrdered<T>
        {
            TalroTor.OpenEhrV1.Support.Assumed.List<ReferenceRange<T>> referenceRangeList = null;
            if( referenceRangeArray != null )
            {
                referenceRangeList = new TalroTor.OpenEhrV1.Support.Assumed.List<ReferenceRange<T>>( referenceRangeArray );
            }
            return referenceRangeList;
        }

        void ICompositionBuilder.SetCountValue( string path, long magnitude )
        {
            DvCount countVal = new DvCount( magnitude );
            SetCountValue( path, countVal );
        }

        void ICompositionBuilder.SetCountValue( string path, long magnitude, DvInterval<DvCount> normalRange )
        {
            DvCount countVal = new DvCount( magnitude, normalRange );
            SetCountValue( path, countVal );
        }


        /// <summary>
        /// The trailing arguments 0, false and null are passed to DvCount as they stand, next to
        /// the normal range and the reference range list.
        /// </summary>
        void ICompositionBuilder.SetCountValue( string path, long magnitude, DvInterval<DvCount> normalRange,
                                               ReferenceRange<DvCount>[] otherReferenceRanges )
        {
            TalroTor.OpenEhrV1.Support.Assumed.List<ReferenceRange<DvCount>> referenceRangeList = GetReferenceRangeList( otherReferenceRanges );
            DvCount countVal = new DvCount( magnitude, normalRange, referenceRangeList, 0, false, null );
            SetCountValue( path, countVal );
        }

        /// <summary>
        /// Sets the ELEMENT count value
        /// </summary>
        /// <param name="path"></param>
        /// <param name="value"></param>
        public void SetCountValue( string path, DvCount value )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( value != null, "count value must not be null." );

            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetCountValue( element, value );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "/value" );
        }

        void ICompositionBuilder.SetProportionValue( string path, float numerator, float denominator,
                                                    ProportionKind type )
        {
            Check.Require( !string.IsNullOrEmpty( path ) );
            // The overloads differ only in which DvProportion constructor they use; all of them
            // write through the DvProportion overload.
            DvProportion proportionVal = new DvProportion( numerator, denominator, type );
            ICompositionBuilder.SetProportionValue( path, proportionVal );
        }

        void ICompositionBuilder.SetProportionValue( string path, float numerator, float denominator,
                                                    ProportionKind type, bool isIntegral, int precision )
        {
            Check.Require( !string.IsNullOrEmpty( path ) );
            DvProportion proportionVal = new DvProportion( numerator, denominator, type, isIntegral, precision );
            ICompositionBuilder.SetProportionValue( path, proportionVal );
        }

        void ICompositionBuilder.SetProportionValue( string path, float numerator, float denominator,
                                                    ProportionKind type, bool isIntegral, int precision,
                                                    DvInterval<DvProportion> normalRange )
        {
            Check.Require( !string.IsNullOrEmpty( path ) );
            DvProportion proportionVal = new DvProportion( numerator, denominator, type, isIntegral, precision,
                                                         normalRange, null );
            ICompositionBuilder.SetProportionValue( path, proportionVal );
        }

        /// <summary>
        /// Sets the ELEMENT proportion value
        /// </summary>
        /// <param name="path"></param>
        /// <param name="proportionValue"></param>
        void ICompositionBuilder.SetProportionValue( string path, DvProportion proportionValue )
        {
            Check.Require( !string.IsNullOrEmpty( path ) );
            Check.Require( proportionValue != null, "proportionValue must not be null." );

            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetProportionValue( element, proportionValue );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "/value" );
        }

        //
        // Interval values
        //

        void ICompositionBuilder.SetIntervalValue( string path, double magnitude, string units, bool included,
                                                  bool lowerUnbounded, bool upperUnbounded )
        {
            Check.Require( !string.IsNullOrEmpty( path ) );
            DvQuantity dvValue = new DvQuantity( magnitude, units );
            DvInterval<DvQuantity> interval = new DvInterval<DvQuantity>( dvValue, included, lowerUnbounded,
                                                                         upperUnbounded );
            ICompositionBuilder.SetIntervalValue( path, interval );
        }

        /// <summary>
        /// The magnitude of an unbounded side is ignored and that bound stays null; e.g.
        /// lowerUnbounded true with upperMagnitude 10 gives an interval with only an upper bound of
        /// 10 in the given units.
        /// </summary>
        void ICompositionBuilder.SetIntervalValue( string path, double lowerMagnitude, bool lowerIncluded,
                                                  bool lowerUnbounded,
                                                  double upperMagnitude, bool upperIncluded,
                                                  bool upperUnbounded, string units )
        {
            Check.Require( !String.IsNullOrEmpty( path ) );
            DvQuantity lowerRangeVal = null;
            if( !lowerUnbounded )
            {
                lowerRangeVal = new DvQuantity( lowerMagnitude, units );
            }

            DvQuantity upperRangeVal = null;
            if( !upperUnbounded )
            {
                upperRangeVal = new DvQuantity( upperMagnitude, units );
            }
            DvInterval<DvQuantity> interval = new DvInterval<DvQuantity>( lowerRangeVal, lowerIncluded, lowerUnbounded,
                                                                         upperRangeVal, upperIncluded, upperUnbounded );
            ICompositionBuilder.SetIntervalValue( path, interval );
        }

        void ICompositionBuilder.SetIntervalValue( string path, int magnitude, bool included, bool lowerUnbounded,
                                                  bool upperUnbounded )
        {
            Check.Require( !string.IsNullOrEmpty( path ) );
            // Exactly one side must be unbounded; the single magnitude becomes one DvCount, and
            // the flags passed along tell the interval which side it bounds.
            Check.Require( lowerUnbounded ^ upperUnbounded, "lowerUnbounded xor upperUnbounded." );
            DvCount dvValue = null;
            if( !lowerUnbounded )
            {
                dvValue = new DvCount( magnitude );
            }
            else if( !upperUnbounded )
            {
                dvValue = new DvCount( magnitude );
            }
            if( dvValue == null )
            {
                throw new ApplicationException( "dvCount must not be null." );
            }
            DvInterval<DvCount> interval = new DvInterval<DvCount>( dvValue, included, lowerUnbounded, upperUnbounded );
            ICompositionBuilder.SetIntervalValue( path, interval );
        }

        void ICompositionBuilder.SetIntervalValue( string path, int lowerMagnitude, bool lowerIncluded,
                                                  bool lowerUnbounded,
                                                  int upperMagnitude, bool upperIncluded, bool upperUnbounded )
        {
            Check.Require( !string.IsNullOrEmpty( path ) );
            DvCount lowerRangeVal = null;
            if( !lowerUnbounded )
            {
                lowerRangeVal = new DvCount( lowerMagnitude );
            }
            DvCount upperRangeVal = null;
            if( !upperUnbounded )
            {
                upperRangeVal = new DvCount( upperMagnitude );
            }
            DvInterval<DvCount> interval = new DvInterval<DvCount>( lowerRangeVal, lowerIncluded, lowerUnbounded,
                                                                   upperRangeVal, upperIncluded, upperUnbounded );
            ICompositionBuilder.SetIntervalValue( path, interval );
        }

        void ICompositionBuilder.SetIntervalValue( string path,
                                                  float numerator, float denominator, ProportionKind type,
                                                  int precision, bool isIntegral, bool included,
                                                  bool lowerUnbounded, bool upperUnbounded )
        {
            Check.Require( !string.IsNullOrEmpty( path ) );
            DvProportion dvValue = new DvProportion( numerator, denominator, type, isIntegral, precision );
            DvInterval<DvProportion> interval = new DvInterval<DvProportion>( dvValue, included, lowerUnbounded,
                                                                             upperUnbounded );
            ICompositionBuilder.SetIntervalValue( path, interval );
        }

        void ICompositionBuilder.SetIntervalValue( string path,
                                                  float lowerNumerator, float lowerDenominator,
                                                  bool lowerIncluded, bool lowerUnbounded,
                                                  float upperNumerator, float upperDenominator,
                                                  bool upperIncluded, bool upperUnbounded,
                                                  ProportionKind type, int precision, bool isIntegral )
        {
            Check.Require( !string.IsNullOrEmpty( path ) );
            DvProportion lowerRangeVal = null;
            if( !lowerUnbounded )
            {
                // The same proportion kind, precision and integral flag apply to both bounds, so
                // both bounds share one kind.
                lowerRangeVal = new DvProportion( lowerNumerator, lowerDenominator,
                                                   type, isIntegral, precision );
            }
            DvProportion upperRangeVal = null;
            if( !upperUnbounded )
            {
                upperRangeVal = new DvProportion( upperNumerator, upperDenominator,
                                                   type, isIntegral, precision );
            }
            DvInterval<DvProportion> interval = new DvInterval<DvProportion>( lowerRangeVal, lowerIncluded,
                                                                             lowerUnbounded, upperRangeVal,
                                                                             upperIncluded, upperUnbounded );
            ICompositionBuilder.SetIntervalValue( path, interval );
        }

        void ICompositionBuilder.SetIntervalValue<T>( string path, DvInterval<T> value )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( value != null, "value not be null or empty." );
            // Generic over the bound type; ElementSetter receives the interval unchanged, and the
            // change notice uses the argument path rather than the element's path.
            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new NullReferenceException( "element must not be null." );
            }
            ElementSetter.SetIntervalValue<T>( element, value );
            OnCompositionChanged();
            OnPropertyChanged( path );
        }

        void ICompositionBuilder.SetDateTimeValue( string path, DvDateTime value )
        {
            // The path may reach either an ELEMENT or a bare DV_DATE_TIME such as the context's
            // start time; the notice path is then the element's value path or the argument itself.
            object obj = ComposerItemAtPath( path );
            if( obj == null )
            {
                throw new NullReferenceException( "item must not be null" );
            }
            ELEMENT element = obj as ELEMENT;
            if( element != null )
            {
                ElementSetter.SetDateTimeValue( element, value );
                path = element.Path + "/value";
            }
            else
            {
                DV_DATE_TIME dvVal = obj as DV_DATE_TIME;
                if( dvVal != null )
                {
                    DataValueSetter.SetDateTimeValue( dvVal, value );
                }
                else
                {
                    throw new ApplicationException( "item is not type of ELEMENT or DV_DATE_TIME" );
                }
            }
            OnCompositionChanged();
            OnPropertyChanged( path );
        }

        [Obsolete( "Use SetDateTimeValue(string, TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime.DvDateTime)" )]
        void ICompositionBuilder.SetDateTimeValue( string path, string value )
        {
            DvDateTime dateTimeVal = new DvDateTime( value );
            ICompositionBuilder.SetDateTimeValue( path, dateTimeVal );
        }

        void ICompositionBuilder.SetDateValue( string path, string value )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( !string.IsNullOrEmpty( value ), "value must not be null or empty." );
            // The date string is checked as ISO 8601 before conversion, so a malformed date is
            // refused at this point rather than inside DvDate.
            Check.Require( Iso8601Date.ValidIso8601Date( value ), value + " must be a valid ISO 8601 Date string" );

            DvDate dvDate = new DvDate( value );
            ICompositionBuilder.SetDateValue( path, dvDate );
        }

        void ICompositionBuilder.SetDateValue( string path, Iso8601Date value )
        {
            // The Iso8601 value is turned back into its string form and wrapped, so it takes the
            // same path as a DvDate.
            ICompositionBuilder.SetDateValue( path, new DvDate(value.ToString()));
        }

        void ICompositionBuilder.SetDateValue( string path, DvDate value )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );

            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new NullReferenceException( "Element must not be null." );
            }

            ElementSetter.SetDateValue( element, value );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "/value" );
        }

        void ICompositionBuilder.SetTimeValue( string path, string value )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( !string.IsNullOrEmpty( value ), "value must not be null or empty." );
            // The same ISO 8601 check as for dates, applied to time strings.
            Check.Require( Iso8601Time.ValidIso8601Time( value ), value + " must be a valid ISO 8601 Time string" );

            DvTime dvTime = new DvTime( value );
            ICompositionBuilder.SetTimeValue( path, dvTime );
        }

        void ICompositionBuilder.SetTimeValue( string path, Iso8601Time value )
        {
            ICompositionBuilder.SetTimeValue( path, new DvTime(value.ToString() ));
        }

        void ICompositionBuilder.SetTimeValue( string path, DvTime value )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( value != null, "value must not be null." );

            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new NullReferenceException( "Element must not be null." );
            }

            ElementSetter.SetTimeValue( element, value );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "/value" );
        }

        void ICompositionBuilder.SetDurationValue( string path, Iso8601Duration value )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( value != null, "value must not be null." );

           // The duration's string form is wrapped in a DvDuration and passed to the DvDuration
           // overload.
           DvDuration dvDuration = new DvDuration(value.ToString());
            ICompositionBuilder.SetDurationValue( path, dvDuration );
        }

        void ICompositionBuilder.SetDurationValue( string path, string value )
        {
            ICompositionBuilder.SetDurationValue( path, new DvDuration( value ));

        }

        void ICompositionBuilder.SetDurationValue( string path, DvDuration value )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( value != null, "value must not be null." );

            // Like the other typed setters, the path must reach an ELEMENT, and ElementSetter
            // writes the duration into it.
            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetDurationValue( element, value );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "value" );
        }

        void ICompositionBuilder.SetBooleanValue( string path, bool value )
        {
            Check.Require( !String.IsNullOrEmpty( path ) );
            DvBoolean dvValue = new DvBoolean( value );
            SetBooleanValue( path, dvValue );
        }

        /// <summary>
        /// Sets the ELMENT boolean value
        /// </summary>
        /// <param name="path"></param>
        /// <param name="value"></param>
        public void SetBooleanValue( string path, DvBoolean value )
        {
            Check.Require( !String.IsNullOrEmpty( path ) );

            // The path must reach an ELEMENT; the DvBoolean is written by ElementSetter.
            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetBooleanValue( element, value );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "value" );
        }

        void ICompositionBuilder.SetIdentifierValue( string path, string issuer, string assigner, string id,
                                                    string type )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty." );
            // All four identifier parts are required to be non-empty before the DvIdentifier is
            // built.
            Check.Require( !String.IsNullOrEmpty( issuer ), "issuer must not be null or empty." );
            Check.Require( !String.IsNullOrEmpty( assigner ), "assigner must not be null or empty." );
            Check.Require( !String.IsNullOrEmpty( id ), "id must not be null or empty." );
            Check.Require( !String.IsNullOrEmpty( type ), "type must not be null or empty." );

            DvIdentifier dvIdentifier = new DvIdentifier( issuer, assigner, id, type );
            SetIdentifierValue( path, dvIdentifier );
        }

        /// <summary>
        /// Sets the ELEMENT identifier value
        /// </summary>
        /// <param name="path"></param>
        /// <param name="value"></param>
        public void SetIdentifierValue( string path, DvIdentifier value )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( value != null, "value must not be null." );

            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetIdentifierValue( element, value );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "value" );
        }

        void ICompositionBuilder.SetMultimediaValue( string path, string mimeType, string data )
        {
            Check.Require( !String.IsNullOrEmpty( mimeType ), "mimeType must not be null or empty." );

            byte[] dataBinary = null;
            // Without data the content stays null and the size is 0; with data, the decoded byte
            // count becomes the size, e.g. "AQID" decodes to 3 bytes and size 3. Text that is not
            // valid base64 throws FormatException.
            if( !String.IsNullOrEmpty( data ) )
            {
                // data is the base64 text of the content, as the other composition builder reads it.
                dataBinary = System.Convert.FromBase64String( data );
            }

            // The MIME type is coded in the IANA media-types terminology for both the inline and
            // the URI variants.
            string codeStringOpenEhr = "IANA_media-types";
            DvMultimedia dvMmedia = new DvMultimedia( null, null, null, null, dataBinary,
                                                     new CodePhrase( mimeType, codeStringOpenEhr ), null, null, null
                                                     , dataBinary == null ? 0 : dataBinary.Length, null );

            SetMultimediaValue( path, dvMmedia );
        }

        void ICompositionBuilder.SetMultimediaValue( string path, string mimeType, string alternateText,
                                                    string uri )
        {
            Check.Require( !String.IsNullOrEmpty( mimeType ), "mimeType must not be null or empty." );

            DvUri dvUri = null;
            if( !String.IsNullOrEmpty( uri ) )
            {
                dvUri = new DvUri( uri );
            }

            string codeStringOpenEhr = "IANA_media-types";
            // The URI variant carries no inline data and records a size of 0; an empty uri leaves
            // the reference null.
            DvMultimedia dvValue = new DvMultimedia( null, null, alternateText, dvUri, null,
                                                    new CodePhrase( mimeType, codeStringOpenEhr ), null, null, null,
                                                    0, null );
            SetMultimediaValue( path, dvValue );
        }

        /// <summary>
        /// Sets the ELEMENT multimedia value
        /// </summary>
        /// <param name="path"></param>
        /// <param name="value"></param>
        public void SetMultimediaValue( string path, DvMultimedia value )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );

            Check.Require( value != null, "value must not be null." );

            // Shared by both convenience overloads; the path must reach an ELEMENT.
            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetMultimediaValue( element, value );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "value" );
        }

        void ICompositionBuilder.SetParsableValue( string path, DvParsable value )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );

            Check.Require( value != null, "value must not be null." );

            // The parsable value is written as given; its formalism is passed along unchanged.
            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetParsableValue( element, value );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "/value" );
        }

        void ICompositionBuilder.SetUriValue( string path, DvUri uri )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );

            Check.Require( uri != null, "uri must not be null." );

            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new NullReferenceException( "element must not be null." );
            }
            // Refuses before writing unless the element's value constraint allows DV_URI.
            if( !element.DataValue.isAllowedDataType( EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT.ConstraintType.DV_URI ) )
            {
                throw new InvalidOperationException( "element data value constraint type must be URI" );
            }
            ElementSetter.SetUriValue( element, uri );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "/value" );
        }

        void ICompositionBuilder.SetUriValue( string path, DvEhrUri uri )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );

            // Unlike the plain URI overload, no constraint check happens before ElementSetter
            // writes the EHR URI.
            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            if( element == null )
            {
                throw new ApplicationException( "element must not be null." );
            }
            ElementSetter.SetEhrUriValue( element, uri );
            OnCompositionChanged();
            OnPropertyChanged( element.Path + "/value" );
        }

        string ICompositionBuilder.AddSection( string basePath, string archetypeId, string name )
        {
            // Sections, observations, evaluations and admin entries all go through AddContentItem
            // and differ only in how the name arrives.
            return AddContentItem( basePath, archetypeId, new DvText( name ) );
        }

        string ICompositionBuilder.AddObservation( string path, string archetypeId, string nameValue )
        {
            DvText name = new DvText( nameValue );
            return AddContentItem( path, archetypeId, name );
        }

        string ICompositionBuilder.AddObservation( string path, string archetypeId, DvText name )
        {
            return AddContentItem( path, archetypeId, name );
        }

        string ICompositionBuilder.AddEvaluation( string basePath, string archetypeId, string name )
        {
            return AddContentItem( basePath, archetypeId, new DvText( name ) );
        }

        /// <summary>
        /// Reuses the action prototype in the content list only when its description is not
        /// archetyped or uses the requested structure archetype; otherwise a new action is made
        /// from the archetype.
        /// </summary>
        private string AddActionContentItem( string basePath, string archetypeId, DvText name, string structureArchetypeId )
        {
            Check.Require( basePath != null && basePath.Length > 0, "basePath must not be null or empty." );
            Check.Require( archetypeId != null && archetypeId.Length > 0, "archetypeId must not be null or empty." );
            Check.Require( structureArchetypeId != null && structureArchetypeId.Length > 0, "archetypeId must not be null or empty." );

            // (1)
            object obj = ComposerItemAtPath( basePath );
            EhrList<CONTENT_ITEM> list = obj as EhrList<CONTENT_ITEM>;
            if( list.HasPrototype( archetypeId ) )
            {
                string path = basePath + "[" + archetypeId + "]";
                ACTION action = ComposerItemAtPath( path ) as ACTION;
                // A prototype whose description already uses another structure archetype cannot
                // take this one, so a separate action node is added instead.
                if( action.Description != null && action.Description.ArchetypeID != null && action.Description.ArchetypeID.Value != structureArchetypeId)
                {
                    return AddNewContentItem( list, archetypeId, name );
                }
                return ComposerAddAtPath( path, name );
            }
            return AddNewContentItem( list, archetypeId, name );
        }

        /// <summary>
        /// Makes a node from the archetype, renames it, appends it to the slot, and then relaxes
        /// its occurrences to 0..unbounded so that it stays optional and repeatable.
        /// </summary>
        private string AddNewContentItem( EhrList<CONTENT_ITEM> slot, string archetypeId, DvText name )
        {
            Check.Require( slot != null, "slot must not be null" );
            // (2) SECTION
            ARCHETYPE_ID ehrArchetypeId = new ARCHETYPE_ID( archetypeId );
            CONTENT_ITEM contentItem = GetEhrObject( ehrArchetypeId ) as CONTENT_ITEM;

            if( name != null )
            {
                contentItem.Name = DV_TEXT.ConvertText( contentItem.Name, name.ToString() );
            }
            slot.AddItem( contentItem );
            contentItem.Occurrences.HasMaxVal = false;
            contentItem.Occurrences.MinVal = 0;
            OnCompositionChanged();
            return contentItem.Path;
        }

        /// <summary>
        /// Adds a content item under a content list: a prototype for the archetype is instantiated
        /// when one exists, otherwise a new node is made from the archetype and appended.
        /// </summary>
        private string AddContentItem( string basePath, string archetypeId, DvText name )
        {
            Check.Require( basePath != null && basePath.Length > 0, "basePath must not be null or empty." );
            Check.Require( archetypeId != null && archetypeId.Length > 0, "archetypeId must not be null or empty." );

            // (1)
            object obj = ComposerItemAtPath( basePath );
            EhrList<CONTENT_ITEM> list = obj as EhrList<CONTENT_ITEM>;
            if( list.HasPrototype( archetypeId ) )
            {
                string path = basePath + "[" + archetypeId + "]";
                return ComposerAddAtPath( path, name );
            }


            return AddNewContentItem( list, archetypeId, name );
        }

        /// <summary>
        /// The ITEM counterpart of AddContentItem, used for clusters in item lists.
        /// </summary>
        private string AddItem( string basePath, string archetypeId, DvText name )
        {
            Check.Require( basePath != null && basePath.Length > 0, "basePath must not be null or empty." );
            Check.Require( archetypeId != null && archetypeId.Length > 0, "archetypeId must not be null or empty." );

            // (1)
            object obj = ComposerItemAtPath( basePath );
            EhrList<ITEM> list = obj as EhrList<ITEM>;
            if( list.HasPrototype( archetypeId ) )
            {
                string path = basePath + "[" + archetypeId + "]";
                return ComposerAddAtPath( path, name );
            }

            // (2)
            return AddNewItem( list, archetypeId, name );
        }

        private string AddNewItem( EhrList<ITEM> slot, string archetypeId, DvText name )
        {
            Check.Require( slot != null, "slot must not be null" );
            ARCHETYPE_ID id = new ARCHETYPE_ID( archetypeId );
            ITEM item = GetEhrObject( id ) as ITEM;

            // Here the item is added before it is renamed, while AddNewContentItem renames before
            // adding.
            slot.AddItem( item );

            if( name != null )
            {
                item.Name = DV_TEXT.ConvertText( item.Name, name.ToString() );
            }

            item.Occurrences.HasMaxVal = false;
            item.Occurrences.MinVal = 0;
            OnCompositionChanged();
            return item.Path;
        }

        /// <summary>
        /// Handlers are invoked by OnLocatableAdded only when ComposerAddAtPath instantiates an
        /// EVENT.
        /// </summary>
        event CompositionBuilderEventHandler ICompositionBuilder.EventAdded
        {
            add { eventAdded += value; }
            remove { eventAdded -= value; }
        }


        /// <summary>
        /// Adds an action, sets its time and ISM current state, and attaches a description
        /// structure from the given archetype when the action's description is not archetyped yet.
        /// </summary>
        string ICompositionBuilder.AddAction( string basePath, string actionArchetypeId, string structureArchetypeId,
            string name, DvDateTime time, DvCodedText currentState )
        {
            Check.Require( !string.IsNullOrEmpty( name ), "name must not be null or empty." );
            Check.Require( time != null, "time must not be null or empty." );
            Check.Require( currentState != null, "currentState must not be null." );

            string actionPath =
                AddActionContentItem( basePath, actionArchetypeId, new DvText( name ), structureArchetypeId );

            object obj = ComposerItemAtPath( actionPath );
            ACTION action = obj as ACTION;
            DataValueSetter.SetDateTimeValue( action.DateTime, time );
            // The state's code string is converted straight to InstructionState, so a non-numeric
            // code throws FormatException.
            action.IsmTransition.CurrentState = (InstructionState)System.Convert.ToInt32( currentState.DefiningCode.CodeString );
            
            if (action.Description == null || action.Description.ArchetypeID == null)
            {
                // An existing unarchetyped description is a slot, and the structure archetype must
                // be allowed there; with no description at all, the structure is attached without
                // that check.
                if (action.Description != null)
                {
                    StructureSlot structSlot = ComposerItemAtPath(actionPath + "/description") as StructureSlot;
                    if(!structSlot.AllowedArchetype(structureArchetypeId))
                    {
                        throw new InvalidOperationException("structureArchetypeId (" + structureArchetypeId + ") is not allowed in the action (" + actionArchetypeId + ")");
                    }
                }
                // The structure is parented to the action before it is assigned, so that paths
                // under the description resolve through the action.
                ITEM_STRUCTURE structure = GetEhrObject(new ARCHETYPE_ID(structureArchetypeId)) as ITEM_STRUCTURE;
                structure.Parent = action;
                action.Description = structure;
            }

            return actionPath;
        }

        /// <summary>
        /// Adds an action without a structure archetype; the action prototype must already have a
        /// description, and the ISM transition and instruction details are then copied in.
        /// </summary>
        string ICompositionBuilder.AddAction( string basePath, string actionArchetypeId,
            DvText name, DvDateTime time, IsmTransition ismTransition, InstructionDetails instructionDetails )
        {
            Check.Require( ismTransition != null, "ismTransition must not be null." );
            Check.Require( name != null, "name must not be null." );
            Check.Require( !string.IsNullOrEmpty( basePath ), "basePath must not be null or empty." );
            Check.Require( !string.IsNullOrEmpty( actionArchetypeId ), "actionArchetypeId must not be null or empty." );
            Check.Require( time != null, "time must not be null or empty." );

            // (1)
            string actionPath = null;

            object obj = ComposerItemAtPath( basePath );
            EhrList<CONTENT_ITEM> list = obj as EhrList<CONTENT_ITEM>;
            if( list.HasPrototype( actionArchetypeId ) )
            {
                string path = basePath + "[" + actionArchetypeId + "]";
                actionPath = ComposerAddAtPath( path, name );
            }
            else
            {
                actionPath = AddNewContentItem( list, actionArchetypeId, name );
            }

            // (2)
            ACTION action = ComposerItemAtPath( actionPath ) as ACTION;
            DataValueSetter.SetDateTimeValue( action.DateTime, time );

            // There is no structure archetype to attach here, so a missing description is refused.
            if (action.Description == null)
            {
                throw new ApplicationException("action.Description must not be null because it is not archetyped.");
            }

            // (3)
            SetActionProperties( action, ismTransition, instructionDetails );
            return actionPath;
        }

        /// <summary>
        /// Combines the structure handling of the first AddAction with the full ISM transition and
        /// instruction details of the second.
        /// </summary>
        string ICompositionBuilder.AddAction( string basePath, string actionArchetypeId, string structureArchetypeId,
            DvText name, DvDateTime time, IsmTransition ismTransition, InstructionDetails instructionDetails )
        {
            Check.Require( ismTransition != null, "ismTransition must not be null." );
            Check.Require( name != null, "name must not be null." );
            Check.Require( time != null, "time must not be null or empty." );

            string actionPath =
                AddActionContentItem( basePath, actionArchetypeId, name, structureArchetypeId );

            object obj = ComposerItemAtPath( actionPath );
            ACTION action = obj as ACTION;
            DataValueSetter.SetDateTimeValue( action.DateTime, time );

            if (action.Description == null || action.Description.ArchetypeID == null)
            {
                if (action.Description != null)
                {
                    StructureSlot structSlot = ComposerItemAtPath(actionPath + "/description") as StructureSlot;
                    if (!structSlot.AllowedArchetype(structureArchetypeId))
                    {
                        throw new InvalidOperationException("structureArchetypeId (" + structureArchetypeId + ") is not allowed in the action (" + actionArchetypeId + ")");
                    }
                }
                ITEM_STRUCTURE structure = GetEhrObject(new ARCHETYPE_ID(structureArchetypeId)) as ITEM_STRUCTURE;
                structure.Parent = action;
                action.Description = structure;
            }

            SetActionProperties( action, ismTransition, instructionDetails );
            return actionPath;
        }

        /// <summary>
        /// Converts the ISM transition into the action's existing ISM_TRANSITION in place, and
        /// creates INSTRUCTION_DETAILS only when details are given.
        /// </summary>
        private void SetActionProperties( ACTION action, IsmTransition ismTransition, InstructionDetails instructionDetails )
        {
            Check.Require( action.IsmTransition != null, "action.IsmTranstion must not be null." );
            ISM_TRANSITION ehrIsmTransition = action.IsmTransition;
            EhrClassesBuilder.BuildEhrClassesObject( ehrIsmTransition, ismTransition );

            if( instructionDetails != null )
            {
                if( action.InstructionDetails == null )
                {
                    action.InstructionDetails = new INSTRUCTION_DETAILS();
                }
                EhrClassesBuilder.BuildEhrClassesObject( action.InstructionDetails, instructionDetails );
            }
        }

        /// <summary>
        /// Instantiates an event, refuses interval events, and sets its time; the event is already
        /// added when either check below fails.
        /// </summary>
        string ICompositionBuilder.AddPointEvent( string path, string name, DvDateTime time )
        {
            Check.Require( time != null, "Time must not be null for an event" );
            string eventPath = ComposerAddAtPath( path, new DvText( name ) );

            object obj = ComposerItemAtPath( eventPath );
            EVENT ehrEvent = obj as EVENT;

            if( ehrEvent is INTERVAL_EVENT )
            {
                throw new Exception( "Point event is not allowed." );
            }
            if( ehrEvent.Time == null )
            {
                ehrEvent.Time = new DV_DATE_TIME();
            }

            DataValueSetter.SetDateTimeValue( ehrEvent.Time, time );
            // The origin is processed after the time is set, so the check that follows compares
            // the history origin with the new time.
            EventList.ProcessOriginTime( ehrEvent );
            HISTORY historyEvent = ehrEvent.Parent as HISTORY;
            if( historyEvent == null )
            {
                throw new ApplicationException( "historyEvent's parent must not be null." );
            }

            if( historyEvent.Origin > ehrEvent.Time )
            {
                throw new ApplicationException( "history.Origin must not later than historyEvent.Time." );
            }

            return eventPath;
        }

        /// <summary>
        /// Adds an interval event; when the prototype is a point event that allows an interval
        /// subtype, it is converted and swapped into the history's event list at the same index.
        /// </summary>
        string ICompositionBuilder.AddIntervalEvent( string path, string name, DvDateTime time, DvDuration width,
                                                    DvCodedText mathFunction )
        {
            DvText dvName = null;
            if( !string.IsNullOrEmpty( name ) )
            {
                dvName = new DvText( name );
            }
            string eventPath = ComposerAddAtPath( path, dvName );

            object obj = ComposerItemAtPath( eventPath );

            EVENT ehrEvent = obj as EVENT;
            INTERVAL_EVENT ehrIntervalEvent = ehrEvent as INTERVAL_EVENT;
            HISTORY ehrHistoryEvent = null;

            if( ehrIntervalEvent == null )
            {
                if( !((POINT_EVENT)ehrEvent).IntervalSubAllowed )
                {
                    throw new Exception( "Interval event is not allowed." );
                }
                ehrIntervalEvent = ((POINT_EVENT)ehrEvent).ToIntervalEvent();
                int indexOfEvents = path.IndexOf( "/events" );
                // The history path is the argument up to "/events", e.g.
                // "/data[at0001]/events[at0002]" gives "/data[at0001]"; the argument path, not the
                // returned event path, is cut.
                string historyPath = path.Remove( indexOfEvents );
                ehrHistoryEvent = ComposerItemAtPath( historyPath ) as HISTORY;
                EhrList<EVENT> events = ehrHistoryEvent.Events;
                int index = events.IndexOf( ehrEvent );
                // Removing and reinserting at the saved index keeps the event order the history
                // had before the conversion.
                events.RemoveItem( ehrEvent );
                events.InsertItem( index, ehrIntervalEvent );
            }
            else
            {
                ehrHistoryEvent = ehrIntervalEvent.Parent as HISTORY;
            }

            if( ehrIntervalEvent.Time == null )
            {
                ehrIntervalEvent.Time = new DV_DATE_TIME();
            }
            DataValueSetter.SetDateTimeValue( ehrIntervalEvent.Time, time );

            if( width != null )
            {
                if( ehrIntervalEvent.Width == null )
                {
                    ehrIntervalEvent.Width = new DV_DURATION();
                }
                DataValueSetter.SetDurationValue( ehrIntervalEvent.Width, width );
            }
            if( mathFunction != null )
            {
                if( ehrIntervalEvent.MathFunction == null )
                {
                    ehrIntervalEvent.MathFunction = new DV_CODED_TEXT();
                }
                DataValueSetter.SetCodedValue( ehrIntervalEvent.MathFunction, mathFunction );
            }
            // The origin is processed once time, width and math function are all set, then checked
            // against the event time.
            EventList.ProcessOriginTime( ehrIntervalEvent );

            if( ehrHistoryEvent.Origin > ehrIntervalEvent.Time )
            {
                throw new ApplicationException( "history.Origin must not be later than the event time." );
            }
            return ehrIntervalEvent.Path;
        }

        string ICompositionBuilder.AddIntervalEvent( string path, string name, DvDateTime time, DvDuration width,
                                                    DvCodedText mathFunction,
                                                    int sampleCount )
        {
            // Delegates to the five-argument overload and then sets the sample count on the
            // resulting interval event.
            string eventPath = ICompositionBuilder.AddIntervalEvent( path, name, time, width, mathFunction );
            INTERVAL_EVENT intervalEvent = (INTERVAL_EVENT)ComposerItemAtPath( eventPath );
            intervalEvent.SampleCount = sampleCount;

            return eventPath;
        }

        string ICompositionBuilder.AddCluster( string slotPath, string archetypeId, string name )
        {
            DvText dvName = new DvText( name );
            // The archetype overloads fill a cluster slot through AddItem; the path-only overloads
            // instantiate the prototype at the path.
            return AddItem( slotPath, archetypeId, dvName );
        }

        string ICompositionBuilder.AddCluster( string slotPath, string archetypeId, DvText name )
        {
            return AddItem( slotPath, archetypeId, name );
        }

        string ICompositionBuilder.AddCluster( string path, string name )
        {
            DvText dvName = new DvText( name );
            return ComposerAddAtPath( path, dvName );
        }

        string ICompositionBuilder.AddCluster( string path, string nameValue, string nameCodeString,
                                              string nameTerminologyId )
        {
            // Coded names built here follow ComposerAddAtPath's rule: local codes are passed by
            // their code, other terminologies by their text.
            DvText dvName = new DvCodedText( nameValue, nameCodeString, nameTerminologyId );
            return ComposerAddAtPath( path, dvName );
        }

        string ICompositionBuilder.AddCluster( string path, DvText name )
        {
            return ComposerAddAtPath( path, name );
        }

        string ICompositionBuilder.AddElement( string path, string name )
        {
            DvText dvName = new DvText( name );
            return ComposerAddAtPath( path, dvName );
        }

        string ICompositionBuilder.AddElement( string path, DvText name )
        {
            return ComposerAddAtPath( path, name );
        }

        [Obsolete("Use AddEvent(string, TalroTor.OpenEhrV1.DataTypes.Text.DvText")]
        string ICompositionBuilder.AddElement( string path, string nameValue, string nameCodeString,
            string nameTerminologyId )
        {
            DvText dvName = new DvCodedText( nameValue, nameCodeString, nameTerminologyId );
            return ComposerAddAtPath( path, dvName );
        }

        void ICompositionBuilder.AddTermMapping( string path, string codeString, string terminologyId )
        {
            ELEMENT element = ComposerItemAtPath( path ) as ELEMENT;
            DV_TEXT originalText = element.DataValue as DV_TEXT;
            bool existing = false;
            // A mapping is added only when none for the same terminology exists; a second code for
            // that terminology is silently ignored, e.g. mapping "X1" after "X2" in one
            // terminology keeps "X2".
            if( originalText.HasMappings() )
            {
                foreach( TERM_MAPPING mapping in originalText.Mappings )
                {
                    if( mapping.TerminologyID == terminologyId )
                    {
                        existing = true;
                        break;
                    }
                }
            }
            if( !existing )
            {
                CODE_PHRASE cp = new CODE_PHRASE( codeString, terminologyId );
                TERM_MAPPING tm = new TERM_MAPPING( cp );
                originalText.AddMapping( tm );
            }
            OnCompositionChanged();
        }

        string ICompositionBuilder.AddInstruction( string path, string archetypeId, string name, string narrativeText )
        {
            string insturctionPath = AddContentItem( path, archetypeId, new DvText( name ) );


            object obj = ComposerItemAtPath( insturctionPath );
            // The instruction's narrative is replaced with a new plain DV_TEXT, whatever the
            // prototype held.
            INSTRUCTION ehrInstruction = obj as INSTRUCTION;
            ehrInstruction.Narrative = new DV_TEXT();
            ehrInstruction.Narrative.Text = narrativeText;

            return insturctionPath;
        }

        string ICompositionBuilder.AddActivity( string path, string descriptionArchetypeId, string name,
            string actionArchetypeId, string timingValue, string timingFormalism )
        {
            // The timing value and formalism are wrapped in a DvParsable and passed to the
            // DvParsable overload.
            return ICompositionBuilder.AddActivity( path, descriptionArchetypeId, name, actionArchetypeId,
                  new DvParsable( timingValue, timingFormalism ) );
        }

        string ICompositionBuilder.AddActivity( string path, string descriptionArchetypeId, string name,
             string actionArchetypeId, DvParsable timing )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty" );
            Check.Require( !string.IsNullOrEmpty( descriptionArchetypeId ),
                          "descriptionArchetypeId must not be null or empty" );
            Check.Require( !string.IsNullOrEmpty( name ), "name must not be null or empty" );
            Check.Require( timing != null, "timing must not be null" );
            Check.Require( path.EndsWith( "]" ), "path must end with a predicate" );

            // The path is split into list path and node id, e.g. "/activities[at0001]" gives
            // "/activities" and "at0001".
            int startPredicate = path.LastIndexOf( '[' );
            string parentPath = path.Substring( 0, startPredicate );
            string nodeId = path.Substring( startPredicate + 1, path.Length - startPredicate - 2 );
            object obj = ComposerItemAtPath( parentPath );
            EhrList<ACTIVITY> list = obj as EhrList<ACTIVITY>;
            string activityPath = null;
            ACTIVITY activity = null;
            // Only activities with a prototype for the node id are supported; the description
            // structure is attached with the "description" path prefix when the prototype's is not
            // archetyped.
            if( list.HasPrototype( nodeId ) )
            {
                activityPath = ComposerAddAtPath( path, new DvText( name ) );
                obj = ComposerItemAtPath( activityPath );
                activity = obj as ACTIVITY;
                if( activity.Description == null || activity.Description.ArchetypeID == null )
                {
                    StructureSlot slot = ComposerItemAtPath( activityPath + "/description" ) as StructureSlot;
                    if( !slot.AllowedArchetype( descriptionArchetypeId ) )
                    {
                        throw new InvalidOperationException( "structureArchetypeId (" + descriptionArchetypeId +
                                                             ") is not allowed in the activity (" + nodeId + ")" );
                    }
                    ITEM_STRUCTURE structure = GetEhrObject( new ARCHETYPE_ID( descriptionArchetypeId ) ) as ITEM_STRUCTURE;
                    structure.PathPrefix = "description";
                    structure.Parent = activity;
                    activity.Description = structure;
                }
            }
            else
            {
                throw new NotImplementedException( "Adding Activity manually is not implemented" );
            }

            // Timing and the action archetype id are written after the activity exists, for both
            // the prototype and the newly described paths.
            activity.Timing = new DV_PARSABLE();
            activity.Timing.Value = timing.Value;
            activity.Timing.Formalism = timing.Formalism;
            activity.ActionArchetypeId = actionArchetypeId;

            return activityPath;
        }


        string ICompositionBuilder.AddActivity( string path, DvText name,
            string actionArchetypeId, DvParsable timing )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty" );
            Check.Require( name != null, "name must not be null or empty" );
            Check.Require( timing != null, "timing must not be null" );
            Check.Require( path.EndsWith( "]" ), "path must end with a predicate" );

            int startPredicate = path.LastIndexOf( '[' );
            string parentPath = path.Substring( 0, startPredicate );
            string nodeId = path.Substring( startPredicate + 1, path.Length - startPredicate - 2 );
            object obj = ComposerItemAtPath( parentPath );
            EhrList<ACTIVITY> list = obj as EhrList<ACTIVITY>;
            string activityPath = null;
            ACTIVITY activity = null;
            // This overload needs an activity prototype whose description already exists, because
            // no description archetype is given.
            if( list.HasPrototype( nodeId ) )
            {
                activityPath = ComposerAddAtPath( path, name );
                obj = ComposerItemAtPath( activityPath );
                activity = obj as ACTIVITY;
            }
            else
            {
                throw new ApplicationException( "activities must have a prototype with nodeId " + nodeId );
            }
            if( activity.Description == null )
            {
                throw new ApplicationException( "Activity.Description must not be null." );
            }

            activity.Timing = new DV_PARSABLE();
            activity.Timing.Value = timing.Value;
            activity.Timing.Formalism = timing.Formalism;
            activity.ActionArchetypeId = actionArchetypeId;

            return activityPath;
        }

        string ICompositionBuilder.AddAdminEntry( string path, string archetypeId, string nameValue )
        {
            DvText name = new DvText( nameValue );
            return AddContentItem( path, archetypeId, name );
        }

        string ICompositionBuilder.AddAdminEntry( string path, string archetypeId, DvText name )
        {
            return AddContentItem( path, archetypeId, name );
        }

        void ICompositionBuilder.AddLink( string path, string meaning, string type, string target )
        {
            Check.Require( !String.IsNullOrEmpty( path ) );
            Check.Require( meaning != null && type != null && target != null,
                          "meaning, type and target must not be null." );

            // Meaning and type are converted through DataValueSetter, and the target is always
            // taken as an EHR URI.
            DvText meaningVal = DataValueSetter.ToDvText( meaning );
            DvText typeVal = DataValueSetter.ToDvText( type );
            DvEhrUri targetVal = new DvEhrUri( target );

            Link link = new Link( meaningVal, typeVal, targetVal );
            
            ICompositionBuilder.AddLink(path, link);
        }

        void ICompositionBuilder.AddLink( string path, Link link )
        {
            Check.Require( !String.IsNullOrEmpty( path ), "path must not be null or empty." );
            Check.Require( link != null, "link must not be null." );

            object obj = ComposerItemAtPath( path );
            EHR_OBJECT ehrObj = obj as EHR_OBJECT;
            if( ehrObj == null )
            {
                throw new ApplicationException( "ehrObj must not be null. Invalid path: " + path );
            }
            // A missing link list is created and assigned back, so the first link also creates the
            // list on the node.
            System.Collections.Generic.List<EhrClasses.openEHR.Common.Link> links = ehrObj.Links;
            if( links == null )
            {
                links = new System.Collections.Generic.List<EhrClasses.openEHR.Common.Link>();
            }
            EhrClasses.openEHR.Common.Link ehrLink = new EhrClasses.openEHR.Common.Link();
            ehrLink = EhrClassesBuilder.BuildEhrClassesObject( ehrLink, link ) as EhrClasses.openEHR.Common.Link;
            links.Add( ehrLink );
            ehrObj.Links = links;
            OnCompositionChanged();
        }

        /// <summary>
        /// Participations go to an EVENT_CONTEXT's participations or to an ENTRY's other
        /// participations; any other node is refused.
        /// </summary>
        void ICompositionBuilder.AddParticipation( string path, Participation participation )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty." );
            PathedObject pathableObj = ComposerItemAtPath( path ) as PathedObject;
            if( pathableObj == null )
            {
                throw new ApplicationException( "Cannot find an item associated with the path: " + path +
                                                ". Should use the path pointing to the pathable object which contains participations or other_participations.");
            }

            PARTICIPATION participationComposer = null;
            IList participationList = null;
            EVENT_CONTEXT eventContext = pathableObj as EVENT_CONTEXT;
            if( eventContext != null )
            {
                if( eventContext.Participations == null )
                {
                    eventContext.Participations = new ArrayList();
                }
                participationList = eventContext.Participations;
            }
            else
            {
                ENTRY entry = pathableObj as ENTRY;
                if( entry == null )
                {
                    throw new ApplicationException( "object must be type of either EventContext or Entry, but it is " + pathableObj.GetType().Name );
                }
                if( entry.OtherParticipations == null )
                {
                    entry.OtherParticipations = new System.Collections.Generic.List<PARTICIPATION>();
                }
                participationList = entry.OtherParticipations;
            }
            // The new participation is cloned from a prototype participation in the list when
            // there is one, then filled from the argument and appended.
            participationComposer = GetParticipationFromPrototype( participationList, pathableObj );
            participationComposer = EhrClassesBuilder.BuildEhrClassesObject( participationComposer, participation ) as PARTICIPATION;
            participationList.Add( participationComposer );
        }


        /// <summary>
        /// Picks the first participation still in prototype status; the prototype itself stays in
        /// the list, and only the clone, parented to the node, is returned.
        /// </summary>
        private PARTICIPATION GetParticipationFromPrototype( System.Collections.IList participationList,
                                                            PathedObject pathableObj )
        {
            Check.Require( participationList != null, "participationList must not be null." );
            Check.Require( pathableObj != null, "pathableObj must not be null." );

            PARTICIPATION participationComposer = null;
            // wants to use prototype
            PARTICIPATION prototypePar = null;
            foreach( PARTICIPATION part in participationList )
            {
                if( part.Status == EHR_OBJECT.ObjectStatus.Prototype )
                {
                    prototypePar = part;
                    break;
                }
            }
            if( prototypePar != null )
            {
                participationComposer = prototypePar.Clone(pathableObj) as PARTICIPATION;
            }
            else
            {
                participationComposer = new PARTICIPATION( pathableObj );
            }
            return participationComposer;
        }

        void ICompositionBuilder.SetFeederAudit( string path,
                                                 TalroTor.OpenEhrV1.Common.Archetyped.FeederAudit feederAudit )
        {
            Check.Require( feederAudit != null );

            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty." );
            // The path must hold a materialised node, so feeder audits cannot be set on
            // prototypes.
            Check.Require( HasItemAtPath( path ), "path must be existing." );
            object item = ComposerItemAtPath( path );
            EHR_OBJECT ehrObject = item as EHR_OBJECT;
            if( ehrObject == null )
            {
                throw new ApplicationException( "ehrObject must not be null. Should be type of EHR_OBJECT, but it's " + item.GetType().Name);
            }

            if(ehrObject.FeederAudit == null)
                ehrObject.FeederAudit = new EhrClasses.openEHR.Common.FEEDER_AUDIT();

            // The originating-system details are always replaced, and become null when the source
            // has none; the feeder-system details are replaced only when given.
            ehrObject.FeederAudit.OriginatingSystemAudit =
                GetFeederAuditDetailsFrom( feederAudit.OriginatingSystemAudit );

            if( feederAudit.FeederSystemAudit != null )
            {
                ehrObject.FeederAudit.FeederSystemAudit =
                    GetFeederAuditDetailsFrom( feederAudit.FeederSystemAudit );
            }
            // Item ids are appended to the existing lists, so calling this twice with the same ids
            // lists them twice.
            if( feederAudit.OriginatingSystemItemIds != null )
            {
                foreach( DvIdentifier id in feederAudit.OriginatingSystemItemIds )
                {
                    EhrClasses.openEHR.Data_types.DV_IDENTIFIER newIdentifier =
                        new EhrClasses.openEHR.Data_types.DV_IDENTIFIER();
                    newIdentifier.Id = id.Id;
                    newIdentifier.Issuer = id.Issuer;
                    newIdentifier.Type = id.Type;
                    newIdentifier.Assigner = id.Assigner;

                    ehrObject.FeederAudit.OriginatingSystemItemIDs.Add( newIdentifier );
                }
            }
            if( feederAudit.FeederSystemItemIds != null )
            {
                foreach( DvIdentifier id in feederAudit.FeederSystemItemIds )
                {
                    EhrClasses.openEHR.Data_types.DV_IDENTIFIER newIdentifier =
                        new EhrClasses.openEHR.Data_types.DV_IDENTIFIER();
                    newIdentifier.Id = id.Id;
                    newIdentifier.Issuer = id.Issuer;
                    newIdentifier.Type = id.Type;
                    newIdentifier.Assigner = id.Assigner;

                    ehrObject.FeederAudit.FeederSystemItemIDs.Add( newIdentifier );
                }
            }
            if( feederAudit.OriginalContent != null )
            {
                EhrClasses.openEHR.Data_types.DV_ENCAPSULATED originalContent = ehrObject.FeederAudit.OriginalContent;

                // The original content is converted into the existing DV_ENCAPSULATED as its
                // target, then assigned back.
                originalContent =
                    EhrClassesBuilder.BuildEhrClassesObject( originalContent, feederAudit.OriginalContent ) as
                    EhrClasses.openEHR.Data_types.DV_ENCAPSULATED;

                ehrObject.FeederAudit.OriginalContent = originalContent;
            }
            OnCompositionChanged();
        }

        void ICompositionBuilder.RemoveAtPath( string path )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty" );
            // Existence and uniqueness are checked on the deserialised copy through ILocatable,
            // which forces a round trip, while the removal below acts on the live tree.
            Check.Require( ((ILocatable)this).PathExists( path ), "path must be existing." );
            Check.Require( ((ILocatable)this).PathUnique( path ), "path must be unique" );

            EHR_OBJECT item = ComposerItemAtPath( path ) as EHR_OBJECT;
            if( item == null )
            {
                throw new ApplicationException( "path must point to a locatable object: " + path );
            }
            EHR_OBJECT parent = item.Parent as EHR_OBJECT;

            // Nothing is removed from the tree; the item returns to prototype status.
            // Prototype-use items always revert, and optional ones revert only when their parent
            // keeps more instances than the minimum.
            if( item.Use == EHR_OBJECT.UseStatus.Prototype )
            {
                item.Status = EHR_OBJECT.ObjectStatus.Prototype;
            }
            else if( item.Use == EHR_OBJECT.UseStatus.Optional )
            {
                if( item.Occurrences.MinVal == 1 && item.Occurrences.MaxVal == 1 )
                {
                    throw new NotDeletableItemException( "The item to be deleted is mandatory (1...1)." );
                }
                string nodeId = item.NodeID;
                if( item.IsArchetyped )
                {
                    // Archetyped items are counted by archetype id instead of node id, because
                    // that is how repeated archetype roots are told apart.
                    nodeId = ((EhrClasses.openEHR.Common.Archetyped)(object)item).ArchetypeID.Value;
                }
                // For example, with a minimum of 1, two instances allow one to revert, but a
                // single instance is refused as mandatory.
                if( parent.CountOfItems( nodeId ) > item.Occurrences.MinVal )
                {
                    item.Status = EHR_OBJECT.ObjectStatus.Prototype;
                }
                else
                {
                    throw new NotDeletableItemException( "The item to be deleted is mandatory." );
                }
            }
            else
            {
                throw new NotDeletableItemException( "The item to be deleted must be either mandatory or optional" );
            }
            // The holders put in use with the item and left with no item in use are patterns again.
            for( EHR_OBJECT holder = parent; holder != null && holder.Parent != null
                && Array.TrueForAll( holder.ContainedObjects(), o => o == null || o.Status == EHR_OBJECT.ObjectStatus.Prototype ); holder = holder.Parent )
            {
                // The walk stops at the first holder that still has a materialised child, and
                // never reaches the root, whose Parent is null.
                holder.Status = EHR_OBJECT.ObjectStatus.Prototype;
            }

            OnCompositionChanged();
        }

        string ICompositionBuilder.AddAtPath( string path, DvText name )
        {
            Check.Require( !string.IsNullOrEmpty( path ), "path must not be null or empty." );

            return ComposerAddAtPath( path, name );
        }

        string ICompositionBuilder.AddAtPath( string slotPath, string archetypeId, DvText name )
        {
            Check.Require( !string.IsNullOrEmpty( slotPath ), "path must not be null or empty." );
            Check.Require( !string.IsNullOrEmpty( archetypeId ), "archetypeId must not be null or empty." );

            string nodeId = null;
            if (slotPath.EndsWith("]"))
            {
                // A trailing node id predicate is split off, e.g. "/items[at0003]" gives slot
                // "/items" and node id "at0003", and is used to place the new node.
                int idx = slotPath.LastIndexOf("[");
                nodeId = slotPath.Substring(idx + 1).TrimEnd("]".ToCharArray());
                slotPath = slotPath.Substring(0, idx);
            }

            object obj = ComposerItemAtPath( slotPath );
            IEhrList ehrList = obj as IEhrList;
            // A prototype for the archetype is instantiated when the list has one; otherwise a new
            // archetype node is made and added below.
            if( ehrList.HasPrototype( archetypeId ) )
            {
                string path = slotPath + "[" + archetypeId + "]";
                return ComposerAddAtPath( path, name );
            }

            ARCHETYPE_ID ehrArchetypeId = new ARCHETYPE_ID( archetypeId );
            EHR_OBJECT ehrObject = GetEhrObject( ehrArchetypeId );

            if( name != null )
            {
                ehrObject.Name = DV_TEXT.ConvertText( ehrObject.Name, name.ToString() );
            }
            if (string.IsNullOrEmpty(nodeId))
            {
                ehrList.AddItem(ehrObject);
            }
            else
            {
                ehrList.AddItem(ehrObject, nodeId);
            }

            // Like the other new nodes, this one is relaxed to 0..unbounded so that it can repeat
            // and be removed.
            ehrObject.Occurrences.HasMaxVal = false;
            ehrObject.Occurrences.MinVal = 0;
            OnCompositionChanged();
            return ehrObject.Path;
        }

        string ICompositionBuilder.SetAtPath( string slotPath, string archetypeId, DvText name )
        {
            // (1)
            EHR_OBJECT locatable = ComposerItemAtPath( slotPath ) as EHR_OBJECT;
            if( locatable == null )
            {
                throw new ApplicationException( "locatable must not be null.  Is it a slot?" );
            }

            // A null name marks the node Deleted instead of renaming it.
            if( name != null )
            {
                locatable.Name = DV_TEXT.ConvertText( locatable.Name, name.ToString() );
            }
            else
            {
                locatable.Status = EHR_OBJECT.ObjectStatus.Deleted;
            }
            OnCompositionChanged();
            return locatable.Path;
        }

        string ICompositionBuilder.SetAtPath( string nodePath, DvText name )
        {
            // (1)
            EHR_OBJECT locatable = ComposerItemAtPath( nodePath ) as EHR_OBJECT;
            if( name != null )
            {
                DvCodedText codedText = name as DvCodedText;
                // Local coded names are stored by their code, as in ComposerAddAtPath; the
                // terminology test here ignores case.
                if( codedText != null && string.Compare(codedText.DefiningCode.TerminologyId.Value, "local", true) == 0)
                {
                    locatable.Name = DV_TEXT.ConvertText(locatable.Name, codedText.DefiningCode.ToString());
                }
                else
                {
                    locatable.Name = DV_TEXT.ConvertText(locatable.Name, name.ToString());
                }
            }
            else
            {
                locatable.Status = EHR_OBJECT.ObjectStatus.Deleted;
            }
            OnCompositionChanged();
            return locatable.Path;
        }


        //
        // Event handler part
        //
        private void OnCompositionChanged()
        {
            // Clearing the cached IVersion is the only change tracking: Version rebuilds it from
            // the live tree on its next read.
            version = null;
        }

        private void OnLocatableAdded( EHR_OBJECT locatable )
        {
            Check.Require( locatable != null, "locatable must not be null" );
            // Only EVENT nodes raise EventAdded; other added nodes just pass the precondition.
            if( locatable is EVENT && eventAdded != null )
            {
                eventAdded( this, new CompositionBuilderEventArgs( locatable.Path ) );
            }
        }
        #endregion

        #region IComposition
        TalroTor.OpenEhrV1.Support.Assumed.List<ContentItem> IComposition.Content
        {
            // Each IComposition member reads from the deserialised copy, so it reflects the live
            // tree once Version has been rebuilt.
            get { return Composition.Content; }
        }

        DvCodedText IComposition.Category
        {
            get { return Composition.Category; }
        }

        CodePhrase IComposition.Territory
        {
            get { return Composition.Territory; }
        }

        EventContext IComposition.Context
        {
            get { return Composition.Context; }
        }

        PartyProxy IComposition.Composer
        {
            get { return Composition.Composer; }
        }

        bool IComposition.IsPersistent()
        {
            return Composition.IsPersistent();
        }
        #endregion

        #region ILoctable
        string ILocatable.ArchetypeNodeId
        {
            // The ILocatable members also delegate to the deserialised Composition, which is
            // rebuilt after any change.
            get { return ((Composition) Composition).ArchetypeNodeId; }
        }

        public UidBasedId Uid
        {
            get { return ((Composition) Composition).Uid; }
        }

        DvText ILocatable.Name
        {
            get { return ((Composition)Composition).Name; }
        }

        object ILocatable.ItemAtPath( string path )
        {
            return ((Composition)Composition).ItemAtPath(path);
        }

        bool ILocatable.PathExists( string path )
        {
            return ((Composition)Composition).PathExists(path);
        }

        bool ILocatable.PathUnique( string path )
        {
            return ((Composition)Composition).PathUnique(path);
        }

        TalroTor.OpenEhrV1.Support.Assumed.List<object> ILocatable.ItemsAtPath( string path )
        {
            return ((Composition)Composition).ItemsAtPath(path);
        }

        string ILocatable.PathOfItem( Pathable item )
        {
            Check.Require( item != null, "item must not be null" );
            // Climbs Parent links from the item until a Composition is found and lets it compute
            // the path; an item with no Composition above it throws.
            Pathable ancestor = item;
            Composition mostParent = ancestor as Composition;
            while (ancestor != null && mostParent == null)
            {
                ancestor = ancestor.Parent;
                mostParent = ancestor as Composition;
            }
            if (mostParent != null)
            { 
                return mostParent.PathOfItem(item);
            }
            throw new ApplicationException("items parent composition not found");
        }

        Pathable ILocatable.Parent
        {
            get { return ((Composition)Composition).Parent; }
        }

        string ILocatable.Concept
        {
            get { return ((Composition)Composition).Concept; }
        }

        bool ILocatable.IsArchetypeRoot
        {
            get { return ((Composition)Composition).IsArchetypeRoot; }
        }
        #endregion

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            // Backed by onPropertyChanged; the typed setters raise it with the value path of the
            // element they wrote.
            add { onPropertyChanged += value; }
            remove { onPropertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged( string propertyName )
        {
            if (onPropertyChanged != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                onPropertyChanged(this, args);
            }
        }

        // Implementation field
        [NonSerialized]
        EhrClasses.openEHR.ChangeControl.ORIGINAL_VERSION compositionVersion = null;
        /// <summary>
        /// The cached deserialised version; OnCompositionChanged and a rollback clear it, and
        /// GetVersion refills it.
        /// </summary>
        private IVersion version = null;
        private event CompositionBuilderEventHandler eventAdded = null;
        /// <summary>
        /// Subscribers added through INotifyPropertyChanged; the field is null while nobody
        /// listens, and OnPropertyChanged then does nothing.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler onPropertyChanged = null;

        private EhrClasses.openEHR.Common.FEEDER_AUDIT_DETAILS GetFeederAuditDetailsFrom(
            TalroTor.OpenEhrV1.Common.Archetyped.FeederAuditDetails source )
        {
            // Absent details convert to null, so the caller can assign the result without its own
            // null test.
            if( source == null )
                return null;
            
            EhrClasses.openEHR.Common.FEEDER_AUDIT_DETAILS auditDetails = new EhrClasses.openEHR.Common.FEEDER_AUDIT_DETAILS();

            auditDetails.SystemID = source.SystemId;
            if( source.Location != null )
            {
                // Location, provider and subject are each converted into the fresh details
                // object's own value as the target and assigned back only when the source has
                // them.
                EhrClasses.openEHR.Common.Generic.PARTY_IDENTIFIED identifiedComposer = auditDetails.Location;
                identifiedComposer =
                    EhrClassesBuilder.BuildEhrClassesObject( identifiedComposer, source.Location ) as
                    EhrClasses.openEHR.Common.Generic.PARTY_IDENTIFIED;
                auditDetails.Location = identifiedComposer;
            }

            if( source.Provider != null )
            {
                EhrClasses.openEHR.Common.Generic.PARTY_IDENTIFIED partyComposer = auditDetails.Provider;
                partyComposer =
                    EhrClassesBuilder.BuildEhrClassesObject( partyComposer, source.Provider ) as
                    EhrClasses.openEHR.Common.Generic.PARTY_IDENTIFIED;
                auditDetails.Provider = partyComposer;
            }

            if( source.Subject != null )
            {
                EhrClasses.openEHR.Common.Generic.PARTY_PROXY partyComposer = auditDetails.Subject;
                partyComposer =
                    EhrClassesBuilder.BuildEhrClassesObject( partyComposer, source.Subject ) as
                    EhrClasses.openEHR.Common.Generic.PARTY_PROXY;
                auditDetails.Subject = partyComposer;
            }

            if( source.Time != null )
            {
                auditDetails.Time = new DV_DATE_TIME();
                DataValueSetter.SetDateTimeValue( auditDetails.Time, source.Time );
            }
            auditDetails.Version = source.VersionId;
            return auditDetails;
        }

        /// <summary>
        /// Makes a node from an archetype through the reader; a composition gets the context's
        /// setting when it is not yet persistent, and always gets the context's territory.
        /// </summary>
        private EHR_OBJECT GetEhrObject( ARCHETYPE_ID archetypeId )
        {
            EHR_OBJECT obj = contributionContext.EhrReader.MakeObject( archetypeId );
            COMPOSITION composition = obj as COMPOSITION;
            if( composition != null )
            {
                if( !composition.IsPersistent )
                {
                    DataValueSetter.SetCodedValue( composition.Context.Setting, contributionContext.Setting );
                }
                composition.Territory = new CODE_PHRASE( contributionContext.Territory.ToString() );
            }
            // Every node made here starts with ActivityMode set to Ungenerated.
            obj.ActivityMode = ActivityState.Ungenerated;
            return obj;
        }

        /// <summary>
        /// Builds the composition prototype for the given template.
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        private EHR_OBJECT BuildCompositionPrototype( TEMPLATE_ID templateId )
        {
            // Like GetEhrObject but for a template, whose root must be a composition; that root is
            // also set to Normal status.
            using( RaldaRo tracer = new RaldaRo( "BuildCompositionPrototype" ) )
            {
                EHR_OBJECT obj = contributionContext.EhrReader.MakeObject( templateId );
                COMPOSITION composition = obj as COMPOSITION;
                if( composition != null )
                {
                    if( !composition.IsPersistent )
                    {
                        DataValueSetter.SetCodedValue( composition.Context.Setting, contributionContext.Setting );
                    }
                    composition.Territory = new CODE_PHRASE( contributionContext.Territory.ToString() );
                    // Marking the root Normal makes it count as materialised, so HasItemAtPath
                    // treats it as existing rather than as a prototype.
                    composition.Status = EHR_OBJECT.ObjectStatus.Normal;
                }
                else
                {
                    throw new ApplicationException( "template root must be a composition archetype." );
                }
                obj.ActivityMode = ActivityState.Ungenerated;
                return obj;
            }
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            throw new Exception( "The method or operation is not implemented." );
        }

        public void ReadXml( System.Xml.XmlReader reader )
        {
            // Reads an ORIGINAL_VERSION with the ITS serializer, converts it to the TalroTor
            // model, and loads it through BuildComposition, so the builder must not hold a version
            // yet.
            OpenEhr.V1.Its.Xml.RM.ORIGINAL_VERSION originalVersion =
                OpenEhr.V1.Its.Xml.XmlSerializer.DeserializeVersion(reader) as OpenEhr.V1.Its.Xml.RM.ORIGINAL_VERSION;
            IVersion composition = TalroTor.OpenEhrV1.Convert.ToVersion<Composition>(originalVersion);
            BuildComposition(composition);
        }

        public void WriteXml( XmlWriter writer )
        {
            // Writes the live version's XML as raw text; a builder without a version writes
            // nothing.
            if( compositionVersion != null )
            {
                writer.WriteRaw( contributionContext.EhrClassesSerialiser.SerialiseVersionToXML( compositionVersion, 0 ) );
            }
        }

        #endregion
    }
}
