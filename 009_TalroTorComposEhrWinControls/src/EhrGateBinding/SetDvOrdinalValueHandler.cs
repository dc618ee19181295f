/*
 * Accepts an ordinal in two forms. A string is parsed by DV_ORDINAL.SetFromString, and its value,
 * text, code string and terminology id are passed separately to SetOrdinalValue. A DvOrdinal
 * object is handed whole to SetValue. Any other value type is ignored.
 */
using EhrClasses.openEHR.Data_types;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    class SetDvOrdinalValueHandler : ISetValueHandler
    {
        #region ISetValueHandler Members

        public void Handle(ICompositionBuilder builder, string name, object value, string ehrPath)
        {
            Check.Require(builder != null, "Composition builder must not be null");
            string val = value as string;
            if (val != null)
            {
                // use EhrClasses.DataType class that can parse text version of ordinal
                DV_ORDINAL ordinal = new DV_ORDINAL();
                ordinal.SetFromString(val);
                if (ordinal != null)
                {
                    // The code string and the terminology id both come from the defining code of
                    // the parsed symbol.
                    builder.SetOrdinalValue(ehrPath,
                        ordinal.Value, ordinal.Text, ordinal.Symbol.DefiningCode.CodeString,
                        ordinal.Symbol.DefiningCode.TerminologyID.Value);
                }
            }
            else
            {
                DvOrdinal dvOrdinal = value as DvOrdinal;
                if (dvOrdinal != null)
                {
                    builder.SetValue(ehrPath, dvOrdinal);
                }
            }
        }

        #endregion
    }
}
