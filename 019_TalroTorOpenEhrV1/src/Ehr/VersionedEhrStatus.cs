using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Extract.Common;

namespace TalroTor.OpenEhrV1.Ehr
{
    /// <summary>
    /// openEHR VERSIONED_EHR_STATUS: the versions of an EHR's status.
    /// </summary>
    public class VersionedEhrStatus : VersionedObject<EhrStatus>
    {
        public VersionedEhrStatus(XVersionedObject<EhrStatus> xVersionedObject)
            : base(xVersionedObject)
        {
        }
    }
}
