using System;
using System.Collections.Generic;
using System.Globalization;

using EhrReaders;
using EhrReaders.Template;
using OpenEhr.V1.Its.Xml.AM;

using DesignByContract;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// The SharpTalroTor implementation of the object cache for EHR templates.
    /// </summary>
    public class EmbeddedTemplateCacheEx : ObjectCache<OPERATIONAL_TEMPLATE>
    {
        #region Constructors
        /// <summary>
        /// Initialises a new instance of the <see cref="EmbeddedTemplateCacheEx"/> class.
        /// </summary>
        /// <param name="checkIntegrity">if set to <c>true</c> templates are checked for integrity</param>
        public EmbeddedTemplateCacheEx(TEMPLATE[] embeddedTemplates,
                                       ArchetypeObjectCacheEx archetypes,
                                       CultureInfo primaryCulture,
                                       List<CultureInfo> additionalCultures,
                                       bool checkIntegrity)
            : this(embeddedTemplates, archetypes, primaryCulture, additionalCultures)
        {
            // Set after the other constructor has run, so that constructor always leaves
            // CheckIntegrity false and templates are loaded before the flag is set.
            this.CheckIntegrity = checkIntegrity;
        }
        /// <summary>
        /// Initialises a new instance of the <see cref="EmbeddedTemplateCacheEx"/> class.
        /// </summary>
        public EmbeddedTemplateCacheEx(TEMPLATE[] embeddedTemplates,
                                       ArchetypeObjectCacheEx archetypes,
                                       CultureInfo primaryCulture,
                                       List<CultureInfo> additionalCultures)
        {
            // Null embeddedTemplates, archetypes or primaryCulture fail here, before any state is
            // set; an empty template array is allowed and gives a cache that rejects every id.
            Check.Require(embeddedTemplates != null, "embeddedTemplates must not be null.");
            Check.Require(archetypes != null, "archetypes must not be null.");
            Check.Require(primaryCulture != null, "Primary culture must not be null.");

            this.ArchetypeCache = archetypes;
            this.PrimaryCulture = primaryCulture;
            // An empty list is treated like null, so AdditionalCultures stays null unless at least
            // one extra culture is given.
            if (additionalCultures != null && additionalCultures.Count > 0)
            {
                this.AdditionalCultures = additionalCultures;
            }
            foreach (TEMPLATE t in embeddedTemplates)
            {
                // Template ids must be unique; the first duplicate aborts construction with an
                // exception naming the id.
                if (templates.ContainsKey(t.id))
                {
                    throw new Exception(string.Format("Duplicate template '{0}' found.", t.id));
                }
                templates.Add(t.id, t);
            }
        }
        #endregion

        #region ObjectCache overrides
        /// <summary>
        /// Digests are not supported by this cache.
        /// </summary>
        /// <param name="id">template id</param>
        /// <returns></returns>
        public override string GetDigest(string id)
        {
            // Every call throws, whatever the id.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Builds a template from a <see cref="TEMPLATE"/> instance identified by the <paramref name="id"/> and
        /// adds it to the oject cache.
        /// </summary>
        /// <param name="id">template id</param>
        /// <returns>generated template</returns>
        public override OPERATIONAL_TEMPLATE Get(string id)
        {
            OPERATIONAL_TEMPLATE tpl;
            // object exists?
            if (!cache.TryGetValue(id, out tpl))
            {
                TEMPLATE t;
                // Only ids supplied at construction can be built; any other id raises
                // ArgumentException before a builder is created.
                if (!templates.TryGetValue(id, out t))
                    throw new ArgumentException(string.Format("The template {0} does not exist.", id));
                OperationalTemplateBuilder builder = new OperationalTemplateBuilder();
                // The builder receives this cache, which gives it the archetype cache, the
                // cultures and the integrity flag set by the constructor.
                tpl = builder.BuildOperationalTemplate(t, this);
                // Built on first request only; later calls for the same id reuse this instance, so
                // the stored template is built at most once per cache as long as calls do not
                // overlap.
                cache.Add(id, tpl);
            }
            // A clone is handed out so callers can change their copy without altering the cached
            // template that later calls copy from.
            OPERATIONAL_TEMPLATE ret = tpl.Clone();
            return ret;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the archetype cache this template cache makes use of.
        /// </summary>
        public ArchetypeObjectCacheEx ArchetypeCache { get; protected set; }
        /// <summary>
        /// Gets a value indicating whether to check for integrity.
        /// </summary>
        public bool CheckIntegrity { get; protected set; }
        /// <summary>
        /// The primary culture.
        /// </summary>
        public CultureInfo PrimaryCulture { get; protected set; }
        /// <summary>
        /// Gets or sets the additional cultures the build process should use.
        /// </summary>
        /// <value>The additional culture.</value>
        public List<CultureInfo> AdditionalCultures { get; protected set; }
        /// <summary>
        /// Gets the language in ISO 639-1 format.
        /// </summary>
        protected readonly string language;
        #endregion

        #region Private fields
        protected readonly Dictionary<string, TEMPLATE> templates = new Dictionary<string, TEMPLATE>();
        #endregion
    }
}
