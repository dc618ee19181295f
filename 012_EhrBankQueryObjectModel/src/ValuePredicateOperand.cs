/*
 * Holds a value inside a predicate, which is either a literal, a parameter name or a regex
 * pattern. The DataValue and Pattern setters keep value and pattern mutually exclusive. ToString
 * and ToEhrPath render whichever one is present, with its own quoting.
 */
using System;
using System.Xml.Serialization;


namespace EhrBankQueryObjectModel
{
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class ValuePredicateOperand : PredicateOperand
    {
        private String dataType;
        private String dataValue;
        private String pattern;

        public ValuePredicateOperand()
        {

        }

        public ValuePredicateOperand(String dataType, String dataValue)
        {
            if (String.IsNullOrEmpty(dataType))
            {
                throw new ApplicationException("datatype must not be null or empty.");
            }
            if (String.IsNullOrEmpty(dataValue))
            {
                throw new ApplicationException("datavalue must not be null or empty.");
            }
            this.dataType = dataType;
            // The value is set through the property so that the exclusivity check runs. The
            // pattern is still unset at this point, so the check passes.
            this.DataValue = dataValue;
        }
        public ValuePredicateOperand(String pattern)
        {
            if (String.IsNullOrEmpty(pattern))
            {
                throw new ApplicationException("pattern must not be null or empty.");
            }
            // A pattern is given the string type, which is the type ToEhrPath checks for before it
            // emits a pattern.
            this.dataType = "String";
            this.Pattern = pattern;
        }
        public String DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        public String DataValue
        {
            get { return dataValue; }
            set
            {
                // A non-empty value is refused while a pattern is present, but clearing to null or
                // empty is always allowed. Switching between value and pattern therefore means
                // clearing the other one first, and the same rule holds in whatever order XML
                // deserialization assigns them.
                if (!String.IsNullOrEmpty(value) && !String.IsNullOrEmpty(pattern))
                {
                    throw new ApplicationException("Pattern and data value must not be both not null.");
                }
                dataValue = value;
            }
        }

        public String Pattern
        {
            get { return pattern; }
            set
            {
                if (!String.IsNullOrEmpty(value) && !String.IsNullOrEmpty(dataValue))
                {
                    throw new ApplicationException("Pattern and data value must not be both not null.");
                }
                pattern = value;
            }
        }

        public override string ToString()
        {
            if (dataType.ToString().ToLower() == "parameter")
            {
                return "$" + dataValue.ToString();
            }
            if (!String.IsNullOrEmpty(Pattern))
            {
                return "{/" + Pattern + "/}";
            }
            if (DataType.Equals("string", StringComparison.InvariantCultureIgnoreCase) || DataType.Equals("date", StringComparison.InvariantCultureIgnoreCase))
            {
                return "'" + DataValue.ToString() + "'";
            }
            else
            {
                return dataValue.ToString();
            }
        }
        public override string ToEhrPath()
        {
            // Unlike ToString, this method quotes or patterns only the "string" type. Dates come
            // out unquoted and parameters come out without the $. A string with neither a value
            // nor a pattern makes this throw.
            if (String.Compare(dataType, "string", true) == 0)
            {
                if (!String.IsNullOrEmpty(DataValue))
                {
                    return "'" + DataValue + "'";

                }
                else if (!String.IsNullOrEmpty(Pattern))
                {
                    return "{/" + Pattern + "/}";

                }
                else
                {
                    throw new ApplicationException("Either DataValue or pattern must not be null or empty.");
                }
            }

            return DataValue;
        }

        public override string ToXPath()
        {
            return ToEhrPath();
        }
    }
}
