/*
 * Writes only a DvCount's Magnitude to the builder at the path. A value of any other type is
 * dropped without error, so the path the caller built just before stays without a value.
 */
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.Support.Assumed;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    class SetDvCountValueHandler : ISetValueHandler
    {
        #region ISetValueHandler Members

        public void Handle(ICompositionBuilder builder, string name, object value, string ehrPath)
        {
            Check.Require(builder != null, "Composition builder must not be null");
            DvCount val = value as DvCount;
            if (val != null)
            {
                builder.SetCountValue(ehrPath, val.Magnitude);
            }
        }

        #endregion
    }
}
