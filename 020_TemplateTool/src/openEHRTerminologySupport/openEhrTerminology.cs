using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml;

namespace openEHRTerminologySupport
{
    /// <summary>
    /// The openEHR physical properties and their units, read from PropertyUnitData.xml in
    /// TerminologyDirectory on first use. PhysicalPropertiesTable has the columns id, Text and
    /// openEHR (the code of the property in the openEHR terminology); UnitsTable has property_id
    /// and Text (the unit).
    /// </summary>
    public class openEhrTerminology
    {
        private const string PropertyUnitDataFile = "PropertyUnitData.xml";

        private static string terminologyDirectory;
        private static openEhrTerminology instance;

        private readonly DataTable physicalPropertiesTable = new DataTable("Property");
        private readonly DataTable unitsTable = new DataTable("Unit");

        private openEhrTerminology(string fileName)
        {
            physicalPropertiesTable.Columns.Add("id", typeof(int));
            physicalPropertiesTable.Columns.Add("Text", typeof(string));
            physicalPropertiesTable.Columns.Add("openEHR", typeof(int));
            unitsTable.Columns.Add("property_id", typeof(int));
            unitsTable.Columns.Add("Text", typeof(string));

            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            foreach (XmlElement property in document.DocumentElement.SelectNodes("Property"))
                physicalPropertiesTable.Rows.Add(int.Parse(property.GetAttribute("id"), CultureInfo.InvariantCulture),
                    property.GetAttribute("Text"), int.Parse(property.GetAttribute("openEHR"), CultureInfo.InvariantCulture));
            foreach (XmlElement unit in document.DocumentElement.SelectNodes("Unit"))
                unitsTable.Rows.Add(int.Parse(unit.GetAttribute("property_id"), CultureInfo.InvariantCulture), unit.GetAttribute("Text"));
        }

        /// <summary>
        /// The folder holding the openEHR terminology files. Setting it drops data read from an
        /// earlier folder.
        /// </summary>
        public static string TerminologyDirectory
        {
            get { return terminologyDirectory; }
            set
            {
                terminologyDirectory = value;
                instance = null;
            }
        }

        public static openEhrTerminology Instance
        {
            get
            {
                if (instance == null)
                    instance = new openEhrTerminology(Path.Combine(terminologyDirectory, PropertyUnitDataFile));
                return instance;
            }
        }

        public DataTable PhysicalPropertiesTable
        {
            get { return physicalPropertiesTable; }
        }

        public DataTable UnitsTable
        {
            get { return unitsTable; }
        }
    }
}
