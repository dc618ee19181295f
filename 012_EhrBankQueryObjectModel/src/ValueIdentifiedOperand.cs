/*
 * Holds a literal value on the right side of an identified comparison. ToString, ToEhrPath and
 * ToXPath all render it the same way.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class ValueIdentifiedOperand : IdentifiedOperand
    {
        private String dataType;
        private String dataValue;
       
        public ValueIdentifiedOperand()
        {

        }

        public ValueIdentifiedOperand(String dataType, String dataValue)
        {

            this.dataType = dataType;
            this.dataValue = dataValue;
        }

        public String DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        public String DataValue
        {
            get { return dataValue; }
            set { dataValue = value; }
        }
        public override string ToString()
        {
            // DataType must be set, because it is read first. Example: ("string", "abc") gives
            // 'abc', and a date is quoted the same way, while ("integer", "5") gives 5 unquoted.
            if (DataType.Equals("string", StringComparison.InvariantCultureIgnoreCase) || DataType.Equals("date", StringComparison.InvariantCultureIgnoreCase))
            {
                return "'" + dataValue + "'";
            }
            else
            {
                return dataValue;
            }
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
