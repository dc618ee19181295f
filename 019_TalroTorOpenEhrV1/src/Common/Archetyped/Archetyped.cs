using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.Archetyped
{
    /// <summary>
    /// The openEHR ARCHETYPED: the archetype, template and RM version of an archetype root.
    /// </summary>
    public partial class Archetyped : RmType
    {
        public Archetyped()
        {
        }

        public Archetyped(ArchetypeId archetypeId, TemplateId templateId, string rmVersion)
        {
            ArchetypeId = archetypeId;
            TemplateId = templateId;
            RmVersion = rmVersion;
        }

        public ArchetypeId ArchetypeId { get; set; }

        public TemplateId TemplateId { get; set; }

        public string RmVersion { get; set; }
    }
}
