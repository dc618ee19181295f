/*
 * Passes a DvUri whole to SetValue at the path. Any other value is ignored.
 */
using TalroTor.OpenEhrV1.DataTypes.Uri;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    class SetDvUriValueHandler : ISetValueHandler
    {
        #region ISetValueHandler Members

        public void Handle(ICompositionBuilder builder, string name, object value, string ehrPath)
        {
            Check.Require(builder != null, "Composition builder must not be null");
            DvUri val = value as DvUri;
            if (val != null)
            {
                builder.SetValue(ehrPath, val);
            }
        }

        #endregion
    }
}
