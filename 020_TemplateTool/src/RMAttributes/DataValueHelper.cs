/*
 * Extension methods that name the runtime class of a DATA_VALUE, either as the first type argument
 * of a generic type or as the type name with its arguments in angle brackets; dataValue must not
 * be null.
 */
using System;
using System.Linq;
using EhrClasses.openEHR.Data_types;

namespace TemplateTool.RMAttributes
{
    public static class DataValueHelper
    {
        public static string ClassType(this DATA_VALUE dataValue)
        {
            string value = String.Empty;

            var type = ((object)dataValue).GetType();
            // For a closed generic such as Foo`1[Bar] the result is "Bar"; a non-generic type
            // gives its own name.
            if (type.IsGenericType)
            {
                var genericArgs = type.GetGenericArguments();
                if (genericArgs != null)
                {
                    value = genericArgs[0].Name;
                }
            }
            else
            {
                value = type.Name;
            }
            
            return value;
        }

        public static string ClassTypeName(this DATA_VALUE dataValue)
        {
            string value = String.Empty;
            
            var type = ((object)dataValue).GetType();
            if (type.IsGenericType) 
            {
                // Strips the arity suffix from the name and appends the simple argument names, so
                // Foo`2 with Bar and Baz becomes "Foo<Bar,Baz>".
                value = type.Name.Substring(0, type.Name.IndexOf('`'));
                var genericArgs = type.GetGenericArguments();
                if (genericArgs != null)
                {
                    value = String.Format("{0}<{1}>", value, String.Join(",", genericArgs.Select(t => t.Name).ToArray()));
                }
            }
            else
            {
                value = type.Name;
            }

            return value;
        }
    }
}
