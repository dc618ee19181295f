/*
 * Writes a DvDateTime either as an attribute or as an element value, depending on the path; any
 * other value type is ignored.
 */
using System.Text.RegularExpressions;
using DesignByContract;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;


namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    class SetDvDateTimeValueHandler : ISetValueHandler
    {
        #region ISetValueHandler Members

        public void Handle(ICompositionBuilder builder, string name, object value, string ehrPath)
        {
            Check.Require(builder != null, "Composition builder must not be null");
            var val = value as DvDateTime;
            if (val != null)
            {
                // A path ending in events/time, with or without a predicate, or in
                // context/start_time is set as an attribute. For example
                // "/data/events[at0002]/time" matches, while
                // "/data/events[at0002]/data/items[at0004]/value" does not.
                if (Regex.IsMatch(ehrPath, @"((.*)?/events(?:\[.*\])?/time$)|(context/start_time$)"))
                    builder.SetAttribute(ehrPath, value);
                else
                    builder.SetValue(ehrPath, val);
            }
        }

        #endregion
    }
}
