/*
 * Makes an OriginalVersion whose Data property reads the inherited MutableData member instead of
 * using the base getter; both constructors only forward their arguments to the base class.
 */
using System.Diagnostics;

namespace TalroTor.EhrGate.ArchetypedBuilder
{
    using OpenEhrV1.DataTypes.Text;
    using OpenEhrV1.Support.Identification;
    using OpenEhrV1.Common.ChangeControl;
    using OpenEhrV1.Common.Generic;

    public class MutableVersion<T> : OriginalVersion<T>
        where T : class
    {
        public MutableVersion()
            : base()
        {

        }


        public MutableVersion(ObjectVersionId uid, ObjectVersionId precedingVersionUid, 
            DvCodedText lifecycleState, AuditDetails commitAudit,
            ObjectRef contribution, T data)
            : base(uid, precedingVersionUid, lifecycleState, commitAudit, contribution, data)
        {
        }

        /// <summary>
        /// Overridden getter only, so reading Data always gives the current MutableData value.
        /// </summary>
        public override T Data
        {
            // Lets the debugger step over this one-line getter.
            [DebuggerStepThrough]
            get
            {
                return MutableData;
            }
        }
    }

}
