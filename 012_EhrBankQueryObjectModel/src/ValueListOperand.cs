/*
 * Holds the operands of a MATCHES value list and renders them as one text, each item by its own
 * ToString, separated by commas inside braces. The EHR path and XPath forms are that same text.
 * The two XmlArrayItem attributes let XML serialisation write and read items of either listed
 * operand class.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// The value list of a MATCHES comparison, written { 'a', 'b' }.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class ValueListOperand : IdentifiedOperand
    {
        private IdentifiedOperand[] list;

        public ValueListOperand()
        {
        }

        [XmlArrayItem(typeof(ValueIdentifiedOperand))]
        [XmlArrayItem(typeof(UriOperand))]
        public IdentifiedOperand[] List
        {
            get { return list; }
            set { list = value; }
        }

        public override string ToString()
        {
            List<string> items = new List<string>();
            // Two items rendering as 'a' and 'b' give "{ 'a', 'b' }"; an empty array gives "{  }",
            // because joining no items yields an empty string.
            foreach (IdentifiedOperand operand in list)
            {
                items.Add(operand.ToString());
            }
            return "{ " + String.Join(", ", items.ToArray()) + " }";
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
