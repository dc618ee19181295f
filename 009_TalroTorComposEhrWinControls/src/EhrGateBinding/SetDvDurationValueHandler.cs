/*
 * Builds an Iso8601Duration from the DvDuration's Value and writes that to the builder at the
 * path. Values that are not a DvDuration are ignored.
 */
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.Support.Assumed;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    class SetDvDurationValueHandler : ISetValueHandler
    {
        #region ISetValueHandler Members

        public void Handle(ICompositionBuilder builder, string name, object value, string ehrPath)
        {
            Check.Require(builder != null, "Composition builder must not be null");
            DvDuration val = value as DvDuration;
            if (val != null)
            {
                builder.SetDurationValue(ehrPath, new Iso8601Duration(val.Value));
            }
        }

        #endregion
    }
}
