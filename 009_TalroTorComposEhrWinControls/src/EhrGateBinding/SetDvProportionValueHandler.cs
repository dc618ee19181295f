/*
 * Passes a DvProportion whole to SetProportionValue at the path. Values of any other type are
 * ignored and leave the built path without a value.
 */
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    class SetDvProportionValueHandler : ISetValueHandler
    {
        #region ISetValueHandler Members

        public void Handle(ICompositionBuilder builder, string name, object value, string ehrPath)
        {
            Check.Require(builder != null, "Composition builder must not be null");
            DvProportion val = value as DvProportion;
            if (val != null)
            {
                builder.SetProportionValue(ehrPath, val);
            }
        }

        #endregion
    }
}
