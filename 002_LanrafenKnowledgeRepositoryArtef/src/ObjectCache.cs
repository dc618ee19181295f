using System.Collections.Generic;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using OpenEhr.V1.Its.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /**
     * A kind of cache of (parsed) archetypes.
     * Use the <typeparamref name="T"/> parameter to decide whether it's the parsed archetype or template.
     **/
    public abstract class ObjectCache<T> where T : class
    {
        protected Dictionary<string, T> cache = new Dictionary<string, T>();

        /**
         * Retrieve the timestamp digest for the archetype with the specified <paramref name="id"/>.
         **/
        public abstract string GetDigest(string id);

        /**
         * Retrieve the archetype / template specified by the <paramref name="id"/>.
         **/
        public abstract T Get(string id);
    }

    /**
     * A kind of cache of ARCHETYPE objects.
     **/
    public abstract class ArchetypeDigestObjectCache : ObjectCache<ARCHETYPE>
    {
        /**
         * See declaration in parent.
         **/
        public override string GetDigest(string archetypeId)
        {

            string digest;
            // Digests are computed once per id and kept for the life of the cache.
            if (!this.archetypeDigests.TryGetValue(archetypeId, out digest))
            {
                ARCHETYPE archetype = null;
                try
                {
                    archetype = Get(archetypeId);
                }
                catch (System.Exception e)
                {
                    // Only the two known "not found" messages (from the repository and from
                    // ArchetypeObjectCacheEx.Get) become a null digest. Any other failure
                    // propagates.
                    if (e.Message.StartsWith("Repository did not contain archetype") || e.Message.StartsWith("The archetype '") && e.Message.EndsWith("' does not exist."))
                    {
                        return null;
                    }

                    // "throw e" resets the stack trace to this line.
                    throw e;
                }
                
                // The digest is taken over the canonical form, so it is the same for equivalent
                // archetypes.
                digest = ArchetypeModelBuilder.ArchetypeDigest(ArchetypeModelBuilder.CanonicalArchetype(archetype));
                
                archetypeDigests.Add(archetypeId, digest);
            }
            return digest;
        }

        /**
         * The cache of already established archetype digests.
         **/
        private Dictionary<string, string> archetypeDigests = new Dictionary<string,string>();
    }

    /**
     * Provides access to archetypes held in a template repository.
     **/
    public class ArchetypeObjectCache : ArchetypeDigestObjectCache
    {
        private KnowledgeTools.ArchetypeBuilder.TemplateRepository knowledgeRepository;

        public ArchetypeObjectCache(TemplateRepository knowledgeRepository)
        {
            this.knowledgeRepository = knowledgeRepository;
        }

        /**
         * <inheritdoc/>
         **/
        public override ARCHETYPE Get(string archetypeId)
        {
            DesignByContract.Check.Require(!string.IsNullOrEmpty(archetypeId), "Archetpe ID should not be null or empty.");

            //get from cache
            if (!cache.ContainsKey(archetypeId))
            {
                // Built once per id; later calls reuse the parsed archetype.
                ARCHETYPE archetype = ArchetypeObjectModelBuilder.Build(archetypeId, knowledgeRepository);
                cache.Add(archetypeId, archetype);
            }
            // Callers get a clone, so changes made while building a template never reach the
            // cached copy.
            ARCHETYPE carchetype = (ARCHETYPE)OperationalTemplateUtilities.CloneObject(cache[archetypeId]);
            return carchetype;
        }        
    }


    public class ArchetypeObjectCacheEx : ArchetypeDigestObjectCache
    {
        /**
         * Initialize a new instance of an archetype cache based on an array of <typeparamref name="ARCHETYPE"/>.
         **/
        public ArchetypeObjectCacheEx(ARCHETYPE[] archetypes)
        {
            DesignByContract.Check.Require(archetypes != null, "archetypes must not be null.");

            foreach (ARCHETYPE archetype in archetypes)
            {
                // Ids must be unique across the supplied array; a null element fails on the
                // property access.
                if (cache.ContainsKey(archetype.archetype_id.value))
                {
                    throw new System.Exception(string.Format("Duplicate archetype '{0}' found.", archetype.archetype_id.value));
                }
                cache.Add(archetype.archetype_id.value, archetype);
            }
        }

        /**
         * Retrieve the archetype specified by the id from the cache
         **/
        public override ARCHETYPE Get(string id) {

            if (!cache.ContainsKey(id))
            {
                // GetDigest relies on this exact message text to report a missing archetype as
                // null.
                throw new System.ArgumentException(string.Format("The archetype '{0}' does not exist.", id));
            }

            ARCHETYPE archetype = (ARCHETYPE)OperationalTemplateUtilities.CloneObject(cache[id]);
            return archetype;
        }
    }   

    
}
