/*
 * Writes a DvQuantity by passing only its Magnitude and Units to SetQuantityValue, so no other
 * part of the object reaches the builder. Values of any other type are ignored.
 */
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.Support.Assumed;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    class SetDvQuantityValueHandler : ISetValueHandler
    {
        #region ISetValueHandler Members

        public void Handle(ICompositionBuilder builder, string name, object value, string ehrPath)
        {
            Check.Require(builder != null, "Composition builder must not be null");
            DvQuantity val = value as DvQuantity;
            if (val != null)
            {
                builder.SetQuantityValue(ehrPath, val.Magnitude, val.Units);
            }
        }

        #endregion
    }
}
