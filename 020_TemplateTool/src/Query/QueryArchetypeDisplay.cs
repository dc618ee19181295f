/*
 * A tree display, derived from templateDisplay, that shows one archetype for building queries.
 * InitialiseVariables sets a fixed territory code, a setting coded text whose rubric is looked up
 * for the current UI language, and an empty template. Assigning ArchetypeId then adds that
 * archetype to the tree with occurrences 0..*.
 */
using System.Windows.Forms;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Common.Generic;
using static TemplateTool.TemplateDesigner;

namespace TemplateTool.Query
{
    internal class QueryArchetypeDisplay : templateDisplay
    {
        private ARCHETYPE_ID archetypeId;

        public QueryArchetypeDisplay()
        {
            tvTemplate.LineColor = System.Drawing.Color.Black;
        }

        protected override void InitialiseVariables()
        {
            _territory = new CODE_PHRASE("ISO 1366::036");
            string rubric = OpenEhrTerminologyAccess.RubricForCode("433",System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
            _setting = new DV_CODED_TEXT(rubric, "433", "openEHR", "");
            currentTemplate = new EhrReaders.Template.TEMPLATE();
        }
        public ARCHETYPE_ID ArchetypeId
        {
            get { return archetypeId; }
            set
            {
                // Only the first non-null assignment adds nodes. Later assignments just replace
                // the stored id, and the tree keeps showing the first archetype.
                if (archetypeId == null && value != null)
                {
                    AddArchetype(value, tvTemplate.Nodes, -1, new EhrClasses.openEHR.Data_structures.Constraints.Occurrences("0..*"), "", false);
                }
                
                archetypeId = value;
            }
        }
    }
}
