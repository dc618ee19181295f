/*
 * Holds the state of one contribution: a dictionary from composition id to composition builder,
 * plus the settings needed to create a terminology service, an XML serialiser and an EHR reader
 * only when first asked for. The serialiser and the reader both read TerminologyService, so the
 * first of them to be used also creates the terminology service. ContributionContextBridge adapts
 * this dictionary to the EhrGate contribution base class. It builds an inner ContributionContext
 * from its constructor arguments and the base class's Uid, and exposes that context's keys and
 * builders as fresh copies. It also hands the same inner context, not a copy, to each
 * ContributionBuilder it creates.
 */
using System.Collections.Generic;
using DesignByContract;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_types;
using EhrReaders;
using EhrReaders.Services;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Lanrafen.KnowledgeRepositoryClient;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Support.Identification;
using Composer;
using Composer.XML;

namespace TalroTor.EhrBank.VirtualEhrApi
{
    public class ContributionContext : Dictionary<HierObjectId, ICompositionBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the ContributionContext class.
        /// </summary>
        public ContributionContext()
        {
        }
        /// <summary>
        /// Initializes a new instance of the ContributionContext class.
        /// </summary>
        public ContributionContext(
            IConfigurationSource configSource,
            string systemId,
            string archetypeRepository,
            string templateRepository,
            string terminologyPath,
            CodePhrase language,
            CodePhrase territory,
            HierObjectId contributionUid,
            GetCompositionDelegate getCompositionDelegate) : base()
        {
            // All preconditions are checked before any field is assigned; terminologyPath is the
            // one argument left unchecked.
            Check.Require(configSource != null, "configSource must not be null");
            Check.Require(!string.IsNullOrEmpty(archetypeRepository), "archetypeRepository must not be null or empty.");
            Check.Require(!string.IsNullOrEmpty(templateRepository), "templateRepository must not be null or empty.");
            Check.Require(language != null, "language must not be null");
            Check.Require(territory != null, "territory must not be null.");
            Check.Require(!string.IsNullOrEmpty(systemId), "systemId must not be null or empty.");
            Check.Require(contributionUid != null, "contributionId must not be null");
            Check.Require(getCompositionDelegate != null, "getCompositionDelegate must not be null");

            this.configSource = configSource;
            this.archetypeRepository = archetypeRepository;
            this.templateRepository = templateRepository;
            this.language = language;
            this.terminologyPath = terminologyPath;
            this.territory = territory;
            this.systemId = systemId;
            this.getCompositionDelegate = getCompositionDelegate;
            // Only the string value of the contribution id is kept, and ContibutionId returns it.
            this.contributionId = contributionUid.Value;
        }

        readonly IConfigurationSource configSource;
        public IConfigurationSource ConfigurationSource
        {
            get { return configSource; }
        }

        /// <summary>
        /// Access to the a contained ICompositionBuilder class.
        /// </summary>
        public new ICompositionBuilder this[HierObjectId compositionHandle]
        {
            get
            {
                // The new indexer has only a getter, so code holding a ContributionContext
                // reference cannot assign through it, though a Dictionary-typed reference still
                // reaches the base setter. An absent handle makes Dictionary throw
                // KeyNotFoundException.
                return base[compositionHandle];
            }
        }

        string archetypeRepository;
        string templateRepository;
        CodePhrase language;
        string terminologyPath;

        TerminologyAccess terminologyService;
        readonly object termServiceLock = new object();
        internal TerminologyAccess TerminologyService
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the service exists,
                // and the inner test stops a second thread that waited on the lock from creating
                // another instance.
                if (terminologyService == null)
                {
                    lock (termServiceLock)
                    {
                        if (terminologyService == null)
                        {
                            // The service is built from the stored terminology path and the
                            // language's code string.
                            terminologyService = TerminologyAccess.Create(terminologyPath, language.CodeString);
                        }
                    }
                }
                return terminologyService;
            }
        }

        XmlSerialiser ehrClassesSerializer;
        readonly object serializerLock = new object();
        internal XmlSerialiser EhrClassesSerialiser
        {
            get
            {
                if (ehrClassesSerializer == null)
                {
                    lock (serializerLock)
                    {
                        if (ehrClassesSerializer == null)
                        {
                            // Reading TerminologyService here may create the terminology service
                            // first. Its lock is a separate object from serializerLock, so the two
                            // locks are taken one inside the other but never twice.
                            ehrClassesSerializer = new XmlSerialiser(TerminologyService);
                        }
                    }
                }
                return ehrClassesSerializer;
            }
        }

        CodePhrase territory;
        /// <summary>
        /// CodePhrase for territory.
        /// </summary>
        public CodePhrase Territory { get { return territory; } }

        DvCodedText setting;
        /// <summary>
        /// DvCodedText for setting.
        /// </summary>
        public DvCodedText Setting
        {
            get
            {
                if (setting == null)
                {
                    // The rubric is looked up in the context's language for the same code that the
                    // coded text carries, in the openehr terminology. The value is cached in the
                    // field after the first read, without a lock.
                    setting = new DvCodedText(TerminologyService.RubricForCode(238, language.CodeString), "238", "openehr");
                }
                return setting;
            }
        }

        string systemId;
        string contributionId;

        /// <summary>
        /// Contribution ID.
        /// </summary>
        public string ContibutionId { get { return contributionId; } }
        public string SystemId { get { return systemId; } }

        GetCompositionDelegate getCompositionDelegate;
        public XVersionedObject<TalroTor.OpenEhrV1.Composition.Composition> GetComposition(ObjectVersionId versionUid, bool includeOriginalContent)
        {
            Check.Require(versionUid != null, "version UID must not be null");
            // Each call goes straight to the delegate given at construction; nothing is cached
            // here.
            return getCompositionDelegate(versionUid, includeOriginalContent);
        }

        EhrReader ehrReader;
        readonly object ehrReaderLock = new object();
        internal EhrReader EhrReader
        {
            get
            {
                if (ehrReader == null)
                {
                    lock (ehrReaderLock)
                    {
                        if (ehrReader == null)
                        {
                            // Converts the territory into the EhrClasses CODE_PHRASE type. This
                            // local hides the field of the same name, so the field is read through
                            // this.
                            CODE_PHRASE territory = new CODE_PHRASE(this.territory.CodeString, this.territory.TerminologyId.Value);
                            // Both repositories are created from the same configuration source and
                            // differ only in the repository name they are given.
                            IKnowledgeRepository archetypeRepository = KnowledgeRepositoryFactory.CreateKnowledgeRepository(
                                this.configSource, this.archetypeRepository);
                            IKnowledgeRepository tempRepository = KnowledgeRepositoryFactory.CreateKnowledgeRepository(this.configSource, 
                                templateRepository);
                            // The cast requires the TerminologyAccess instance to be an
                            // EhrReaders.Services.Terminology; if it is not, an
                            // InvalidCastException is thrown and ehrReader stays null.
                            ehrReader = new EhrReader((EhrReaders.Services.Terminology)TerminologyService, territory, archetypeRepository, tempRepository);
                            // The palette pairs the context language with a SNOMED-CT terminology
                            // id.
                            ehrReader.SetPalette(new Palette(language.CodeString, new TERMINOLOGY_ID("SNOMED-CT")));
                        }
                    }
                }
                return ehrReader;
            }
        }
    }

    /// <summary>
    /// Adapts ContributionContext to the EhrGate base class by delegation rather than inheritance,
    /// because ContributionContext already derives from Dictionary.
    /// </summary>
    [System.Serializable()]
    public class ContributionContextBridge : EhrGate.ArchetypedBuilder.ContributionContext
    {
        public ContributionContextBridge(
            IConfigurationSource configSource,
            HierObjectId systemId,
            HierObjectId ehrId,
            string archetypeRepository,
            string templateRepository,
            string terminologyPath,
            CodePhrase language,
            CodePhrase territory,
            GetCompositionDelegate getCompositionDelegate)
            : base(systemId, ehrId)
        {
            // Uid is read after the base constructor has run with systemId and ehrId, so the inner
            // context's contribution id is whatever that constructor set.
            innerContext = new ContributionContext(configSource, systemId.Value, archetypeRepository, templateRepository,
                terminologyPath, language, territory, Uid, getCompositionDelegate);
        }
        ContributionContext innerContext;
        public override TalroTor.OpenEhrV1.Support.Assumed.List<HierObjectId> CompositionObjectIds
        {
            get
            {
                Check.Require(innerContext != null, "innerContext must not be null");

                // The keys are copied into a new list on every read, so changing the list does not
                // change the dictionary.
                TalroTor.OpenEhrV1.Support.Assumed.List<HierObjectId> result =
                    new TalroTor.OpenEhrV1.Support.Assumed.List<HierObjectId>(innerContext.Keys);
                return result;
            }
        }

        public override ICompositionBuilder[] CompositionBuilders
        {
            get
            {
                // Like the ids, the builders are returned as a new array on every read.
                return new List<ICompositionBuilder>(innerContext.Values).ToArray();
            }
        }
        internal ContributionBuilder CreateContributionBuilder(string ehrServerName, string sessionId)
        {
            // The builder receives the live inner context, so builders it adds are later seen
            // through CompositionObjectIds and CompositionBuilders.
            ContributionBuilder result = new ContributionBuilder(ehrServerName, sessionId, ehrId, innerContext);
            return result;
        }
    }
}
