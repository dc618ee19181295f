/*
 * Holds one openEHR version: its uid, the uid of the version it follows, lifecycle state,
 * contribution reference, commit audit, signature and, through subclasses, the data itself.
 * Subclasses supply Data and SetData, while the XML forms are read and written through
 * TalroTor.OpenEhrV1.XmlSerializer. SetVersion, internal to the assembly, sets every field in one
 * call. OwnerId and IsBranch are worked out from Uid each time they are read rather than stored.
 */
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.ChangeControl
{
    /// <summary>
    /// openEHR VERSION&lt;T&gt;: the data of one version with its identification and commit audit.
    /// </summary>
    public abstract class Version<T> : IVersion<T>, IXmlSerializable
        where T : class
    {
        private ObjectVersionId uid;
        private ObjectVersionId precedingVersionUid;
        private DvCodedText lifecycleState;
        private ObjectRef contribution;
        private AuditDetails commitAudit;
        private string signature;

        /// <summary>
        /// Leaves every field null; ReadXml or SetVersion can fill them afterwards.
        /// </summary>
        protected Version()
        {
        }

        /// <summary>
        /// Sets everything except the signature, which stays null unless SetVersion or the
        /// protected Signature setter assigns it.
        /// </summary>
        protected Version(ObjectVersionId uid, ObjectVersionId precedingVersionUid,
            DvCodedText lifecycleState, AuditDetails commitAudit, ObjectRef contribution)
        {
            this.uid = uid;
            this.precedingVersionUid = precedingVersionUid;
            this.lifecycleState = lifecycleState;
            this.commitAudit = commitAudit;
            this.contribution = contribution;
        }

        public virtual ObjectVersionId Uid
        {
            get { return uid; }
            protected set { uid = value; }
        }

        public virtual ObjectVersionId PrecedingVersionUid
        {
            get { return precedingVersionUid; }
            protected set { precedingVersionUid = value; }
        }

        public virtual DvCodedText LifecycleState
        {
            get { return lifecycleState; }
            protected set { lifecycleState = value; }
        }

        public virtual ObjectRef Contribution
        {
            get { return contribution; }
            protected set { contribution = value; }
        }

        public virtual AuditDetails CommitAudit
        {
            get { return commitAudit; }
            protected set { commitAudit = value; }
        }

        public virtual string Signature
        {
            get { return signature; }
            protected set { signature = value; }
        }

        public abstract T Data { get; }

        /// <summary>
        /// The non-generic IVersion view returns the same typed Data, seen as an object.
        /// </summary>
        object IVersion.Data
        {
            get { return Data; }
        }

        /// <summary>
        /// Built from the root value of Uid alone, so every version of one object yields an owner
        /// id with the same value; null while Uid is unset.
        /// </summary>
        public virtual HierObjectId OwnerId
        {
            get { return Uid == null ? null : new HierObjectId(Uid.Root.Value); }
        }

        /// <summary>
        /// Compares the whole version tree id with its trunk part, so in openEHR terms "2" gives
        /// false and "2.1.1" gives true. Uid and its VersionTreeId must be set, since both are
        /// dereferenced without a null check.
        /// </summary>
        public virtual bool IsBranch
        {
            get { return Uid.VersionTreeId.Value != Uid.VersionTreeId.TrunkVersion; }
        }

        /// <summary>
        /// The version written as openEHR XML.
        /// </summary>
        public virtual string CanonicalForm
        {
            // Each read serializes again into a fresh StringWriter, so the string shows the fields
            // as they are at the time of the call.
            get
            {
                StringWriter writer = new StringWriter();
                TalroTor.OpenEhrV1.XmlSerializer.SerializeVersion(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Sets the data read from XML.
        /// </summary>
        protected abstract void SetData(T data);

        #region IXmlSerializable Members

        /// <summary>
        /// No schema is offered; null is what IXmlSerializable implementations conventionally
        /// return here.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reading fills this existing instance in place instead of creating a new one; WriteXml
        /// below goes through the same serializer class.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            TalroTor.OpenEhrV1.XmlSerializer.ReadVersion(reader, this);
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            TalroTor.OpenEhrV1.XmlSerializer.WriteVersion(writer, this);
        }

        #endregion

        /// <summary>
        /// Assigns all six metadata fields before calling SetData, so a subclass's SetData runs
        /// with uid, audit and the other fields already in place.
        /// </summary>
        internal void SetVersion(ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState,
            AuditDetails commitAudit, ObjectRef contribution, string signature, T data)
        {
            this.uid = uid;
            this.precedingVersionUid = precedingVersionUid;
            this.lifecycleState = lifecycleState;
            this.commitAudit = commitAudit;
            this.contribution = contribution;
            this.signature = signature;
            SetData(data);
        }
    }
}
