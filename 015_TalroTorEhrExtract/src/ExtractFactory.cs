/*
 * Builds openEHR Extract objects through an abstract factory whose static Create method returns
 * the XML-serializable implementation. The default EHR extract is built from the inside out: a
 * content object and an entity identifier go into a single chapter. That chapter is then passed to
 * CreateExtract together with the system id, and the archetype ids and names come from the
 * constants below.
 */
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Extract.Common.XmlSerializable;
using TalroTor.OpenEhrV1.Extract.EhrExtract;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.EhrExtract
{
    /// <summary>
    /// Abstract factory class for Extract instances as per the openEHR Extract
    /// information model.
    /// </summary>
    public abstract class ExtractFactory
    {
        /// <summary>
        /// These archetype ids and display names label the default extract, its chapter and the
        /// chapter content; the chapter is labelled by a node id rather than an archetype id.
        /// </summary>
        public const string DefaultExtractArchetypeId = "openEHR-EXTRACT-EXTRACT.default.v1";
        public const string DefaultExtractConcept = "Extract";
        public const string DefaultChapterNodeId = "at0001";
        public const string DefaultChapterConcept = "Extract chapter";
        public const string DefaultEhrExtractContentArchetypeId = "openEHR-EXTRACT-EHR_EXTRACT_CONTENT.default.v1";
        public const string DefaultEhrExtractContentConcept = "EHR extract content";

        public abstract Extract CreateExtract(string archetypeNodeId,
            DvText name, HierObjectId systemId, ExtractChapter[] chapters);

        public abstract Extract CreateDefaultEhrExtract(HierObjectId systemId,
            HierObjectId entityId, TalroTor.OpenEhrV1.Common.Generic.PartyIdentified subject);
        /// <summary>
        /// Each call returns a new XmlSerializableExtractFactory, so the extracts produced are
        /// XmlSerializableExtract instances.
        /// </summary>
        public static ExtractFactory Create()
        {
            return new XmlSerializableExtractFactory();
        }
    }

    public class XmlSerializableExtractFactory : ExtractFactory
    {
        public override Extract CreateExtract(string archetypeNodeId, DvText name, HierObjectId systemId, ExtractChapter[] chapters)
        {
            return new XmlSerializableExtract(archetypeNodeId, name, systemId, chapters);
        }

        /// <summary>
        /// The subject and entityId go into the chapter's entity identifier, while systemId is
        /// stored on the extract itself.
        /// </summary>
        public override Extract CreateDefaultEhrExtract(HierObjectId systemId, 
            HierObjectId entityId, TalroTor.OpenEhrV1.Common.Generic.PartyIdentified subject)
        {
            EhrExtractContent ehrExtractContent = new EhrExtractContent(DefaultEhrExtractContentArchetypeId,
                new DvText(DefaultEhrExtractContentConcept));
            ExtractEntityIdentifier ehrExtract = new ExtractEntityIdentifier(entityId, subject);
            ExtractChapter chapter = new ExtractChapter(DefaultChapterNodeId,
                new DvText(DefaultChapterConcept), ehrExtract, ehrExtractContent);
            // Going through the virtual CreateExtract rather than constructing directly means that
            // a subclass overriding CreateExtract also changes the type produced here.
            Extract extract = this.CreateExtract(
                ExtractFactory.DefaultExtractArchetypeId,
                new DvText(ExtractFactory.DefaultExtractConcept),
                systemId,
                new ExtractChapter[] { chapter });

            return extract;
        }
    }
}
