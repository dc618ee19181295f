/*
 * Kinds of template class a node can represent. NotSet is 0, so a field that is never assigned
 * reads as NotSet, and the members after it count up from 1.
 */
using System;

namespace TemplateTool
{
    public enum ClassType
    {
        NotSet = 0,

        Composition,
        Section,
        Action,
        Evaluation,
        Instruction,
        Observation,
        AdminEntry,
        History,
        Activity,
        StructureTree,
        StructureList,
        StructureSingle,
        StructureTable,
        Event,
        EventPointInTime,
        EventInterval,

        Cluster,
        Element,
        Slot,
        SlotForStructure,

        EventContext,
        TemplateMetaData,
        DV_Parsable
    }
}
