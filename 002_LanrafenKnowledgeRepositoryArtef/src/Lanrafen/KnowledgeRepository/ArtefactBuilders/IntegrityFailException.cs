/*
 * Defines the exception thrown when a template integrity check fails; its message is a fixed
 * prefix followed by text chosen by IntegrityFailType and the archetype id.
 */
using System;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders
{
    public class IntegrityFailException : Exception
    {
        public IntegrityFailException(IntegrityFailType failType, string archetypeId)
            : base("Integrity checks on template failed. " + FailMessage(failType, archetypeId)) { }

        public IntegrityFailException(IntegrityFailType failType)
            : this(failType, "") { }

        public static string FailMessage(IntegrityFailType failType, string archetypeId)
        {
            // Only an empty id is shown as "unknown"; a null id is passed on unchanged.
            if (archetypeId == "")
            {
                archetypeId = "unknown";
            }

            switch (failType)
            {
                case IntegrityFailType.ARCHETYPE_MISSING:
                    return string.Format("Target archetype ({0}) could not be found.", archetypeId);
                case IntegrityFailType.ARCHETYPE_MISMATCH:
                    return string.Format("Target archetype ({0}) hash mismatch.", archetypeId);
                case IntegrityFailType.DIGEST_MISSING:
                    return "Template digest not found.";
            }
            // A fail type without a case gives an empty detail, leaving only the prefix.
            return "";
        }
    }
}
