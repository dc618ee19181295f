using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// A primitive constraint a MATCHES comparison tests against, such as the string pattern
    /// {/regex/}.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class PrimitiveOperand : IdentifiedOperand
    {
        private string rmTypeName;
        private CString item;

        public PrimitiveOperand()
        {
        }

        public string RmTypeName
        {
            get { return rmTypeName; }
            set { rmTypeName = value; }
        }

        public CString Item
        {
            get { return item; }
            set { item = value; }
        }

        public override string ToString()
        {
            return "{/" + item.Pattern + "/}";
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

    /// <summary>
    /// The string constraint of a primitive operand: a regular expression.
    /// </summary>
    [Serializable, XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class CString
    {
        private string pattern;

        public string Pattern
        {
            get { return pattern; }
            set { pattern = value; }
        }
    }
}
