/*
 * Encodes an Image to a string with Utility.ImageAsString and writes it labelled with the media
 * type image/bmp. Any value that is not an Image is ignored.
 */
using System.Drawing;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    class SetDvMultiMediaValueHandler : ISetValueHandler
    {
        #region ISetValueHandler Members

        public void Handle(ICompositionBuilder builder, string name, object value, string ehrPath)
        {
            Check.Require(builder != null, "Composition builder must not be null");
            Image val = value as Image;

            if (val != null)
            {
                builder.SetMultimediaValue(ehrPath, "image/bmp", Utility.ImageAsString(val));
            }
        }

        #endregion
    }
}
