/*
 * Writes a DvBoolean to the builder at the path as a plain boolean. Any other value is ignored
 * without error, leaving the path the caller built empty.
 */
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    class SetDvBooleanValueHandler : ISetValueHandler
    {
        #region ISetValueHandler Members

        public void Handle(TalroTor.OpenEhrV1.Composition.ICompositionBuilder builder, string name, object value, string ehrPath)
        {
            Check.Require(builder != null, "Composition builder must not be null");
            DvBoolean val = value as DvBoolean;
            if (val != null)
            {
                builder.SetBooleanValue(ehrPath, val.Value);
            }
        }

        #endregion
    }
}
