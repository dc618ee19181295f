/*
 * Declares commit and read operations for multimedia kept as versioned DvMultimedia objects. A
 * commit takes an array of original versions for one EHR, and a read fetches one version either by
 * object id and time or by version uid.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.EhrBank
{
    [CustomFactory(typeof(MultimediaServiceCustomFactory))]
    [ConfigurationNameMapper(typeof(MultimediaProviderDefaultRetriever))]
    public interface IMultimediaService
    {
        void CommitMultimedia(HierObjectId ehrId, AuditDetails commitAudit, OriginalVersion<DvMultimedia>[] versions);
        Version<DvMultimedia> GetMultimedia(HierObjectId objectId, string versionTime);
        Version<DvMultimedia> GetMultimedia(ObjectVersionId versionUid);
    }
}
