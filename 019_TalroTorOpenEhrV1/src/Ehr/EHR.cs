using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Ehr
{
    /// <summary>
    /// openEHR EHR: the root of one subject's record, referring to its status and directory.
    /// </summary>
    public class EHR
    {
        private ObjectRef ehrStatus;
        private ObjectRef directory;

        /// <summary>
        /// The versioned EHR status of the EHR.
        /// </summary>
        public ObjectRef EhrStatus
        {
            get { return ehrStatus; }
            set { ehrStatus = value; }
        }

        /// <summary>
        /// The versioned folder at the root of the EHR's directory; null when it has none.
        /// </summary>
        public ObjectRef Directory
        {
            get { return directory; }
            set { directory = value; }
        }
    }
}
