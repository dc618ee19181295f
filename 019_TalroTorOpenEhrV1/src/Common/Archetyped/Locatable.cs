using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.Archetyped
{
    /// <summary>
    /// The openEHR LOCATABLE: a node of an archetyped structure, named and identified by its
    /// archetype node id.
    /// </summary>
    public abstract partial class Locatable : Pathable, ILocatable
    {
        public string ArchetypeNodeId { get; set; }

        public DvText Name { get; set; }

        public UidBasedId Uid { get; set; }

        public Support.Assumed.List<Link> Links { get; set; }

        /// <summary>
        /// Set on the root node of an archetype only.
        /// </summary>
        public Archetyped ArchetypeDetails { get; set; }

        public FeederAudit FeederAudit { get; set; }

        /// <summary>
        /// The concept of the archetype whose root this node is: the domain concept part of its
        /// archetype id, between the first and second dot (blood_pressure in
        /// openEHR-EHR-OBSERVATION.blood_pressure.v1); null on a node that is no archetype root.
        /// </summary>
        public string Concept
        {
            get
            {
                if (!IsArchetypeRoot || ArchetypeDetails.ArchetypeId == null)
                    return null;
                string id = ArchetypeDetails.ArchetypeId.Value;
                int start = id.IndexOf('.') + 1;
                return id.Substring(start, id.IndexOf('.', start) - start);
            }
        }

        public bool IsArchetypeRoot
        {
            get { return ArchetypeDetails != null; }
        }
    }
}
