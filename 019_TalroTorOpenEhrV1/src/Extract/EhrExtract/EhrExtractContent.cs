/*
 * Keeps the versioned compositions of an EHR extract chapter in a list that is created on the
 * first AddComposition call, so the list stays null while the content has none.
 */
using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Extract.Common;

namespace TalroTor.OpenEhrV1.Extract.EhrExtract
{
    /// <summary>
    /// openEHR EHR_EXTRACT_CONTENT: the part of an EHR an extract chapter carries.
    /// </summary>
    public class EhrExtractContent : ExtractContent
    {
        private Support.Assumed.List<XVersionedObject<TalroTor.OpenEhrV1.Composition.Composition>> compositions;

        public EhrExtractContent(string archetypeNodeId, DvText name)
            : base(archetypeNodeId, name)
        {
        }

        /// <summary>
        /// Null until a composition is added.
        /// </summary>
        public Support.Assumed.List<XVersionedObject<TalroTor.OpenEhrV1.Composition.Composition>> Compositions
        {
            get { return compositions; }
        }

        public void AddComposition(XVersionedObject<TalroTor.OpenEhrV1.Composition.Composition> composition)
        {
            Check.Require(composition != null, "composition must not be null");

            // Creating the list only here is what keeps Compositions null until the first add;
            // every later call adds to that same list.
            if (compositions == null)
                compositions = new Support.Assumed.List<XVersionedObject<TalroTor.OpenEhrV1.Composition.Composition>>();
            compositions.Add(composition);
        }
    }
}
