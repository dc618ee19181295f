using System.Collections.Generic;
using EhrReaders.Template;

namespace TemplateTool
{
    /// <summary>Template constraints as short text for the tree's node details.</summary>
    internal static class ConvertConstraintToString
    {
        /// <summary>The parts of a condition that are set, e.g. "female, 18..65 years".</summary>
        internal static string ConditionalConstraint(condition a_condition)
        {
            List<string> parts = new List<string>();
            if (!string.IsNullOrEmpty(a_condition.gender))
                parts.Add(a_condition.gender);
            if (!string.IsNullOrEmpty(a_condition.minimumAgeYears) || !string.IsNullOrEmpty(a_condition.maximumAgeYears))
                parts.Add(string.Format("{0}..{1} years", a_condition.minimumAgeYears ?? "0", a_condition.maximumAgeYears ?? "*"));
            if (!string.IsNullOrEmpty(a_condition.archetypeValue))
                parts.Add(a_condition.archetypeValue);
            return string.Join(", ", parts.ToArray());
        }

        /// <summary>The event's allowed type, width or offset and aggregations, where set.</summary>
        internal static string EventConstraint(eventType an_event)
        {
            List<string> parts = new List<string>();
            if (!string.IsNullOrEmpty(an_event.allowedType))
                parts.Add(an_event.allowedType);
            if (!string.IsNullOrEmpty(an_event.widthOrOffset))
                parts.Add(an_event.widthOrOffset);
            if (an_event.includedAggregations != null && an_event.includedAggregations.Length > 0)
                parts.Add(string.Join("/", an_event.includedAggregations));
            return string.Join(", ", parts.ToArray());
        }
    }
}
