/*
 * Describes one binding: a name, a path into a composition and the openEHR type expected at that
 * path. The type can be given as a Type through the constructor or as a string through
 * EhrTypeString, which resolves it by reflection. The parameterless constructor leaves every field
 * null so the properties can be filled in afterward.
 */
using System;
using DesignByContract;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    public class EhrBinding
    {
        #region Constructors

        public EhrBinding()
        {
        }

        public EhrBinding(string name, string ehrPath, Type ehrType)
        {
            // verify
            Check.Require(!String.IsNullOrEmpty(name), "name must not be null or empty");
            Check.Require(!String.IsNullOrEmpty(ehrPath), "ehrPath must not be null or empty");
            Check.Require(ehrType != null, "ehrType must not be null");

            this.name = name;
            this.ehrPath = ehrPath;
            this.ehrType = ehrType;
            // Keeps the string form in step with the Type, so EhrTypeString reads back the type's
            // full name.
            this.ehrTypeString = this.ehrType.ToString();
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string EhrPath
        {
            get { return ehrPath; }
            set { ehrPath = value; }
        }

        public Type EhrType
        {
            get { return ehrType; }
        }

        public string EhrTypeString
        {
            get { return ehrTypeString; }
            set
            {
                // Tries the name as given and then qualified with the TalroTor.OpenEhrV1 assembly,
                // ignoring case in both lookups.
                ehrType = Type.GetType(value, false, true);

                if (ehrType == null)
                    ehrType = Type.GetType(value + ", TalroTor.OpenEhrV1", false, true);

                // An unresolved name leaves EhrType null and keeps the string exactly as given. A
                // resolved one is stored in canonical form, so
                // "talrotor.openehrv1.datatypes.text.dvtext" reads back as
                // "TalroTor.OpenEhrV1.DataTypes.Text.DvText".
                if (ehrType == null)
                    ehrTypeString = value;
                else
                    ehrTypeString = ehrType.ToString();
            }
        }

        #endregion

        public override string ToString()
        {
            return String.Format("EhrBinding: Name: {0}, Path: {1}", name, ehrPath);
        }

        #region Fields

        private string name;
        private string ehrPath;
        private Type ehrType;
        private string ehrTypeString;

        #endregion
    }
}
