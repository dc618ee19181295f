/*
 * Defines the operator codes used across the query model and the text each code renders as. The
 * codes are grouped by numeric range. Valid_Operator checks a number range rather than the enum
 * members, and StringValue is the symbol table that most expression classes use when printing.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
[XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]

public class OperatorKind
    {
    /// <summary>
    /// comparison operators: 2001..2007; note op_gt, op_ge are symmetrical to op_lt, op_le resp.
    /// text->2007; 
    /// logical: 2010..2014; 
    /// maths: 2020..2023
    /// </summary>
    public enum Operator
        {
        op_eq = 2001,
        op_ne = 2002,
        op_le = 2003,
        op_lt = 2004,
        op_ge = 2005,
        op_gt = 2006,
        op_matches = 2007,
        /* 
         logical operators: not, negation (arity=1); and, or, and xor (arity=2)
        */
        op_not = 2010,
        op_and = 2011,
        op_or = 2012,
        op_xor = 2013,
        op_implies = 2014,
        /* 
            maths operators: +, -, *, /
        */
        op_plus = 2020,
        op_minus = 2021,
        op_multiply = 2022,
        op_divide = 2023,
        op_null = 1014,
        op_exists = 2016,
        };
    private Operator operatorValue;


        public Operator OperatorValue
        {
            get { return operatorValue; }
            set { operatorValue = value; }
        }

        /// <summary>
        /// Validate if the operator passed in is a valid operator
        /// </summary>
        /// <param name="operatorInstance"></param>
        /// <returns></returns>
        public bool Valid_Operator(Operator operatorInstance)
        {
            // This is a plain numeric range check. op_null (1014) fails it, while op_exists (2016)
            // passes, and so do undefined values such as 2008 cast to Operator.
            if ((int)operatorInstance >= 2001 && (int)operatorInstance <= 2023)
            {
                return true;
            }
            else
                return false;

        }
        /// <summary>
        /// Supplies symbols for ToString and for path output. op_minus, op_multiply, op_divide,
        /// op_xor, op_implies and op_null are not mapped here and throw.
        /// ClassRepository.GetTypeString covers a different set of operators.
        /// </summary>
        public static string StringValue(Operator ope)
        {
            switch (ope)
            {
                
                case OperatorKind.Operator.op_and:
                    return "AND";
                
                 case OperatorKind.Operator.op_eq:
                    return "=";
                   
                case OperatorKind.Operator.op_ge:
                    return ">=";
                

                case OperatorKind.Operator.op_gt:
                    return ">";
                    

                 case OperatorKind.Operator.op_le:
    
                     return "<=";
                    

                case OperatorKind.Operator.op_lt:
                    return "<";
                    
             case OperatorKind.Operator.op_or:
                    return "OR";
                   

                case OperatorKind.Operator.op_plus:
                    return "+";


                case OperatorKind.Operator.op_ne:
                    // This is the only symbol returned with surrounding spaces. Callers that add
                    // their own spaces therefore print it with two spaces on each side.
                    return " != ";


                   case OperatorKind.Operator.op_matches:
                    return "matches";

                case OperatorKind.Operator.op_not:
                    return "NOT";

                case OperatorKind.Operator.op_exists:
                    return "EXISTS";
                   default:
                    throw new NotSupportedException("type is not supported " + ope.ToString());
            }
        }
    }
}
