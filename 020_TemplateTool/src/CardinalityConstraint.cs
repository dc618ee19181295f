/*
 * Displays a node's template occurrences as readable words in a property grid. It reads the node's
 * "archetype,template" pair from its RealConstraint property and describes only the template part.
 * RealConstraint is shared with CardinalityEditor, so both use the same pair.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TemplateTool
{
    internal class CardinalityConstraint : StringConverter
    {
        /// <summary>
        /// The "archetype,template" occurrences pair of the node the grid shows, whether the grid
        /// holds the node's properties or a descriptor standing for them.
        /// </summary>
        internal static string RealConstraint(ITypeDescriptorContext context)
        {
            // When the grid holds a wrapping descriptor, GetPropertyOwner gives the object that
            // really carries RealConstraint.
            ICustomTypeDescriptor descriptor = context.Instance as ICustomTypeDescriptor;
            object owner = descriptor == null ? context.Instance : descriptor.GetPropertyOwner(null);
            return (string)TypeDescriptor.GetProperties(owner)["RealConstraint"].GetValue(owner);
        }

        public override object ConvertTo (ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) 
        {
          // Only string values are rewritten; any other value or target type goes to the base
          // converter.
          if (destType == typeof(string) &&  value is string) 
          {
            string rc = RealConstraint(context);
            // The archetype bracket is skipped; n_con captures the whole template bracket, n_min
            // its single-character minimum and n_max everything up to the closing bracket.
            Regex regex = new Regex (@"\[.\.\..*\],(?<n_con>\[(?<n_min>.)\.\.(?<n_max>.*)\])");
            Match match = regex.Match (rc);
            StringBuilder sb = new StringBuilder ();
            // A maximum of 0 gives "prohibited" whatever the minimum is.
            if (match.Groups ["n_max"].Value == "0")
            {
              sb.Append ("prohibited ");
            }
            else
            {
              if (match.Groups ["n_min"].Value == "0")
              {
                sb.Append ("optional, ");
              }
              else
              {
                sb.Append ("mandatory, ");
              }
              // For example, "[0..*],[1..1]" gives "mandatory, not repeating [1..1]", and
              // "[0..*],[0..*]" gives "optional, repeating - no limit [0..*]".
              if (match.Groups ["n_max"].Value != "*")
              {
                if (match.Groups ["n_max"].Value == "1")
                {
                  sb.Append ("not repeating ");
                }
                else
                {
                  sb.Append ("repeating - limited ");
                }
              }
              else
              {
                sb.Append ("repeating - no limit ");
              }
            }
            sb.Append (match.Groups ["n_con"].Value);
            return sb.ToString ();
          }
          return base.ConvertTo (context, culture, value, destType);
        }
    }
}
