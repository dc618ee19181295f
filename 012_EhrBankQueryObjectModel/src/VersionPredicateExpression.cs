/*
 * Renders the stored predicate text inside square brackets, the same for EHR paths and XPath. A
 * Value of latest_version gives [latest_version]; a null Value gives [], since string
 * concatenation treats null as empty.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// The version predicate of VERSION, [latest_version] or [all_versions].
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class VersionPredicateExpression : PredicateExpr
    {
        private string value;

        public VersionPredicateExpression()
        {
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public override string ToEhrPath()
        {
            return "[" + value + "]";
        }

        public override string ToXPath()
        {
            return ToEhrPath();
        }
    }
}
