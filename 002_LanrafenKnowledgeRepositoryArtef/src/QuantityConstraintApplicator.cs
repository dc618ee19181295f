/*
 * Rebuilds a DV_QUANTITY's unit items in three passes. Included units pick and order the items,
 * excluded units remove items, and each unitMagnitude element sets the magnitude and precision of
 * its unit. The result is written back as the value's list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// Narrows the units of a DV_QUANTITY value (includedUnits, excludedUnits) and the magnitude
    /// and precision of each unit (unitMagnitude).
    /// </summary>
    public class QuantityConstraintApplicator : TsConstraintApplicator
    {
        public override void ApplyDataValueConstraint(XmlNode tsConstraintNode, C_COMPLEX_OBJECT archetypeComplexObj)
        {
            C_DV_QUANTITY quantity = OperationalTemplateUtilities.EnsureChild<C_DV_QUANTITY>(archetypeComplexObj, "value", "DV_QUANTITY", false);
            // Works on a copy so the archetype's array is replaced only at the end; a missing list
            // starts empty.
            List<C_QUANTITY_ITEM> items = quantity.list == null ? new List<C_QUANTITY_ITEM>() : new List<C_QUANTITY_ITEM>(quantity.list);

            List<string> includedUnits = ChildTexts(tsConstraintNode, "includedUnits");
            // The included units set both the membership and the order of the items. For example,
            // archetype units "kg" and "g" with included "g" and "lb" give the archetype's "g"
            // item followed by a new, unconstrained "lb" item.
            if (includedUnits.Count > 0)
            {
                List<C_QUANTITY_ITEM> included = new List<C_QUANTITY_ITEM>();
                foreach (string unit in includedUnits)
                {
                    C_QUANTITY_ITEM item = items.Find(delegate(C_QUANTITY_ITEM i) { return i.units == unit; });
                    included.Add(item ?? new C_QUANTITY_ITEM { units = unit });
                }
                items = included;
            }
            // Exclusion runs after inclusion, so a unit named in both is dropped.
            foreach (string unit in ChildTexts(tsConstraintNode, "excludedUnits"))
            {
                items.RemoveAll(delegate(C_QUANTITY_ITEM i) { return i.units == unit; });
            }

            // Magnitude elements are read in document order. A unit that is not in the list at
            // this point is added as a new item.
            foreach (XmlNode unitMagnitude in tsConstraintNode.ChildNodes)
            {
                if (unitMagnitude.LocalName != "unitMagnitude")
                {
                    continue;
                }
                string unit = ChildText(unitMagnitude, "unit");
                C_QUANTITY_ITEM item = items.Find(delegate(C_QUANTITY_ITEM i) { return i.units == unit; });
                if (item == null)
                {
                    item = new C_QUANTITY_ITEM { units = unit };
                    items.Add(item);
                }
                string min = ChildText(unitMagnitude, "minMagnitude");
                string max = ChildText(unitMagnitude, "maxMagnitude");
                // The item's magnitude is replaced only when at least one bound is given. A side
                // with no value is marked unbounded, so min "0" with no max gives 0 to infinity.
                if (min != null || max != null)
                {
                    item.magnitude = new IntervalOfReal();
                    item.magnitude.lower_unbounded = min == null;
                    item.magnitude.upper_unbounded = max == null;
                    if (min != null)
                    {
                        // The invariant culture means "1.5" is parsed with a dot whatever the
                        // machine's culture. Text that is not a number makes float.Parse throw.
                        item.magnitude.lower = float.Parse(min, CultureInfo.InvariantCulture);
                        item.magnitude.lowerSpecified = true;
                        // A bound counts as included unless the text is exactly lowercase "false",
                        // so a missing includesMinimum element means inclusive.
                        item.magnitude.lower_included = ChildText(unitMagnitude, "includesMinimum") != "false";
                        item.magnitude.lower_includedSpecified = true;
                    }
                    if (max != null)
                    {
                        item.magnitude.upper = float.Parse(max, CultureInfo.InvariantCulture);
                        item.magnitude.upperSpecified = true;
                        item.magnitude.upper_included = ChildText(unitMagnitude, "includesMaximum") != "false";
                        item.magnitude.upper_includedSpecified = true;
                    }
                }
                string precision = ChildText(unitMagnitude, "precision");
                int digits;
                // A negative precision means any precision, so it leaves the item unconstrained.
                if (!string.IsNullOrEmpty(precision) && int.TryParse(precision, NumberStyles.Integer, CultureInfo.InvariantCulture, out digits) && digits >= 0)
                {
                    // The precision becomes an exact interval; for example, "2" gives 2..2 decimal
                    // places.
                    item.precision = new IntervalOfInteger
                    {
                        lower = digits, lowerSpecified = true, lower_included = true, lower_includedSpecified = true,
                        upper = digits, upperSpecified = true, upper_included = true, upper_includedSpecified = true
                    };
                }
            }

            quantity.list = items.ToArray();
        }
    }
}
