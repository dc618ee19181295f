/*
 * Holds the URI text that a MATCHES comparison tests against. ToEhrPath and ToXPath both return
 * the braced form that ToString builds, so the operand reads the same in query paths and XPath.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// A URI a MATCHES comparison tests against, such as a terminology subset, written { uri }.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class UriOperand : IdentifiedOperand
    {
        private string value;

        public UriOperand()
        {
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public override string ToString()
        {
            // A null value yields "{  }" because string concatenation treats null as empty.
            return "{ " + value + " }";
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
