/*
 * Holds one version's data on top of Version<T>, whose base constructor takes the other fields,
 * and exposes them to generic RM code through IRmType by attribute name. The copy constructor
 * passes another IVersion's fields into the main constructor and then copies its signature. Path
 * building and constraints are handed on to the data, which must itself be an IRmType for those
 * calls.
 */
using DesignByContract;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.ChangeControl
{
    /// <summary>
    /// openEHR ORIGINAL_VERSION&lt;T&gt;: a version whose data was created in this system (not
    /// imported).
    /// </summary>
    public class OriginalVersion<T> : Version<T>, IRmType
        where T : class
    {
        private T data;

        public OriginalVersion()
        {
        }

        public OriginalVersion(ObjectVersionId uid, ObjectVersionId precedingVersionUid,
            DvCodedText lifecycleState, AuditDetails commitAudit, ObjectRef contribution, T data)
            : base(uid, precedingVersionUid, lifecycleState, commitAudit, contribution)
        {
            // These checks run after the base constructor has already received the values, so a
            // null uid or lifecycle state fails the precondition here.
            Check.Require(uid != null, "uid must not be null");
            Check.Require(lifecycleState != null, "lifecycleState must not be null");
            this.data = data;
        }

        /// <summary>
        /// A copy of another version of the same data type; its data is shared, not copied.
        /// </summary>
        public OriginalVersion(IVersion version)
            : this(version.Uid, version.PrecedingVersionUid, version.LifecycleState, version.CommitAudit,
                  version.Contribution, (T)version.Data)
        {
            // Signature is not a constructor argument, so it is copied after the chained
            // constructor runs. The (T) cast before it throws InvalidCastException when the other
            // version's data is not a T.
            Signature = version.Signature;
        }

        /// <summary>
        /// The data as held by this version; subclasses that let the data be edited return it from
        /// Data.
        /// </summary>
        protected T MutableData
        {
            get { return data; }
        }

        public override T Data
        {
            get { return data; }
        }

        /// <summary>
        /// Replaces the one held field, so the new data shows through both Data and MutableData.
        /// </summary>
        protected override void SetData(T data)
        {
            this.data = data;
        }

        #region IRmType Members

        string IRmType.GetRmTypeName()
        {
            return RmType.GetRmTypeName(typeof(OriginalVersion<T>));
        }

        string IRmType.GetXmlRmTypeName()
        {
            return RmType.GetRmTypeName(typeof(OriginalVersion<T>));
        }

        void IRmType.SetAttributeValue(string attributeName, object value)
        {
            throw new System.NotSupportedException("a version is changed through its constructor");
        }

        object IRmType.GetAttributeValue(string attributeName)
        {
            // An unknown name gives null, the same result as a known attribute whose value is
            // null.
            switch (attributeName)
            {
                case "uid": return Uid;
                case "preceding_version_uid": return PrecedingVersionUid;
                case "lifecycle_state": return LifecycleState;
                case "commit_audit": return CommitAudit;
                case "contribution": return Contribution;
                case "signature": return Signature;
                case "data": return Data;
                default: return null;
            }
        }

        void IRmType.BuildPath(Path path)
        {
            IRmType rmType = Data as IRmType;
            // Data that is null or not an IRmType fails this precondition, because the data builds
            // the path itself.
            Check.Require(rmType != null, "Data must be an RM object");
            rmType.BuildPath(path);
        }

        TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel.CObject IRmType.Constraint
        {
            get
            {
                IRmType rmType = Data as IRmType;
                // Getting the constraint gives null for non-RM or null data, whereas setting it
                // below requires RM data.
                return rmType == null ? null : rmType.Constraint;
            }
            set
            {
                IRmType rmType = Data as IRmType;
                Check.Require(rmType != null, "Data must be an RM object");
                rmType.Constraint = value;
            }
        }

        #endregion
    }
}
