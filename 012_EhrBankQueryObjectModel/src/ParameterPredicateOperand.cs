/*
 * Renders a query parameter as $ followed by its name, and the EHR path and XPath forms are both
 * that same text. For example, Name ehrId gives $ehrId in every form.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// A query parameter, written $name, whose value is given when the query runs.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class ParameterPredicateOperand : PredicateOperand
    {
        private string name;

        public ParameterPredicateOperand()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public override string ToString()
        {
            // A null name gives just "$".
            return "$" + name;
        }

        public override string ToEhrPath()
        {
            return ToString();
        }

        public override string ToXPath()
        {
            return ToString();
        }
    }
}
