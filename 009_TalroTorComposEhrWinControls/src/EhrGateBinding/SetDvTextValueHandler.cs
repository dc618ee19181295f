/*
 * Writes text at the path in one of three ways. Coded text is tested first, so its code string and
 * terminology id are kept. Other non-empty text is written as plain text. Empty text removes the
 * node instead.
 */
using System;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    class SetDvTextValueHandler : ISetValueHandler
    {
        #region ISetValueHandler Members

        public void Handle(ICompositionBuilder builder, string name, object value, string ehrPath)
        {
            Check.Require(builder != null, "Composition builder must not be null");
            DvCodedText val = value as DvCodedText;
            if (val != null)
            {
                builder.SetCodedValue(ehrPath, val.Value,
                    val.DefiningCode.CodeString, val.DefiningCode.TerminologyId.Value);
            }
            else
            {
                DvText dvTextVal = value as DvText;
                if ((dvTextVal != null) && !String.IsNullOrEmpty(dvTextVal.Value))
                {
                    builder.SetTextValue(ehrPath, dvTextVal.Value);
                }

                // if text is empty, delete
                if ((dvTextVal != null) && String.IsNullOrEmpty(dvTextVal.Value))
                {
                    // The caller has just built this path, so clearing a text control leaves the
                    // composition with no node here rather than an empty element.
                    builder.RemoveAtPath(ehrPath);
                }
            }
        }

        #endregion
    }
}
