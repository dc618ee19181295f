/*
 * Signature for a lookup that returns the versioned composition for a version identifier,
 * optionally with original content.
 */
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.EhrBank.VirtualEhrApi
{
	public delegate XVersionedObject<Composition> GetCompositionDelegate(ObjectVersionId versionUid, bool includeOriginalContent);
}
