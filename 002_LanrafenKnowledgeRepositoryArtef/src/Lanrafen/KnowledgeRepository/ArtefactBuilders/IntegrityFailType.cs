namespace Lanrafen.KnowledgeRepository.ArtefactBuilders
{
    /// <summary>
    /// Why the integrity checks of a template failed.
    /// </summary>
    public enum IntegrityFailType
    {
        ARCHETYPE_MISSING,
        ARCHETYPE_MISMATCH,
        DIGEST_MISSING
    }
}
