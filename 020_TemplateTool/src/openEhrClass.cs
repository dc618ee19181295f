/*
 * Maps a node's type name to a ClassType, and an element's value constraint to an openEhrDataType.
 * Both methods are pure lookups with no shared state. Any name or constraint kind that has no case
 * gives NotSet instead of an error, so callers must handle NotSet.
 */
using EhrClasses.openEHR.Data_types.Constraints;

namespace TemplateTool
{
	/// <summary>
	/// The designer's kinds of openEHR class and data type for a node: the class from the node's
	/// type name (full or lower-case, such as "ehrclasses.openehr.observation"), the data type
	/// from an element's value constraint.
	/// </summary>
	public static class openEhrClass
	{
		public static ClassType GetClassType(string typeName)
		{
			// Lower-casing first makes matching ignore case. Only the text after the last dot is
			// kept, so "EhrClasses.openEHR.OBSERVATION" becomes "observation" and gives
			// Observation. A name with no dot gives -1 + 1 = 0, and the whole name is used.
			string name = typeName.ToLowerInvariant();
			name = name.Substring(name.LastIndexOf('.') + 1);
			switch (name)
			{
				case "composition": return ClassType.Composition;
				case "section": return ClassType.Section;
				case "action": return ClassType.Action;
				case "evaluation": return ClassType.Evaluation;
				case "instruction": return ClassType.Instruction;
				case "observation": return ClassType.Observation;
				case "admin_entry": return ClassType.AdminEntry;
				case "history": return ClassType.History;
				case "activity": return ClassType.Activity;
				case "item_tree": return ClassType.StructureTree;
				case "item_list": return ClassType.StructureList;
				case "item_single": return ClassType.StructureSingle;
				case "item_table": return ClassType.StructureTable;
				case "event": return ClassType.Event;
				case "point_event": return ClassType.EventPointInTime;
				case "interval_event": return ClassType.EventInterval;
				case "cluster": return ClassType.Cluster;
				case "element": return ClassType.Element;
				case "slot": return ClassType.Slot;
				case "structureslot": return ClassType.SlotForStructure;
				case "event_context": return ClassType.EventContext;
				case "template_metadata": return ClassType.TemplateMetaData;
				case "dv_parsable": return ClassType.DV_Parsable;
				// Names such as "dv_text" or "observation_x" fall through to here.
				default: return ClassType.NotSet;
			}
		}

		/// <summary>
		/// A PROPORTION constraint gives DV_RATIO. Kinds without a case here, such as MULTIPLE,
		/// give NotSet.
		/// </summary>
		public static openEhrDataType GetDataType(CONSTRAINT constraint)
		{
			switch (constraint.DataConstraintType)
			{
				case CONSTRAINT.ConstraintType.TEXT: return openEhrDataType.DV_TEXT;
				case CONSTRAINT.ConstraintType.CODED_TEXT: return openEhrDataType.DV_CODED_TEXT;
				case CONSTRAINT.ConstraintType.BOOLEAN: return openEhrDataType.DV_BOOLEAN;
				case CONSTRAINT.ConstraintType.INTERVAL: return openEhrDataType.DV_INTERVAL;
				case CONSTRAINT.ConstraintType.DURATION: return openEhrDataType.DV_DURATION;
				case CONSTRAINT.ConstraintType.QUANTITY: return openEhrDataType.DV_QUANTITY;
				case CONSTRAINT.ConstraintType.DATE: return openEhrDataType.DV_DATE;
				case CONSTRAINT.ConstraintType.DATE_TIME: return openEhrDataType.DV_DATE_TIME;
				case CONSTRAINT.ConstraintType.TIME: return openEhrDataType.DV_TIME;
				case CONSTRAINT.ConstraintType.COUNT: return openEhrDataType.DV_COUNT;
				case CONSTRAINT.ConstraintType.PROPORTION: return openEhrDataType.DV_RATIO;
				case CONSTRAINT.ConstraintType.IDENTIFIER: return openEhrDataType.DV_IDENTIFIER;
				case CONSTRAINT.ConstraintType.ANY: return openEhrDataType.DV_ANY;
				case CONSTRAINT.ConstraintType.MULTIMEDIA: return openEhrDataType.DV_MULTI_MEDIA;
				case CONSTRAINT.ConstraintType.URI: return openEhrDataType.DV_URI;
				case CONSTRAINT.ConstraintType.ORDINAL: return openEhrDataType.DV_ORDINAL;
				case CONSTRAINT.ConstraintType.PARSABLE: return openEhrDataType.DV_PARSABLE;
				default: return openEhrDataType.NotSet;
			}
		}
	}
}
