/*
 * Holds a query result, made up of a name, a total count, optional columns and rows, which can be
 * copied from any IResultSet. It serializes this as XML described by a schema embedded in the
 * assembly. The XmlSchemaProvider attribute makes XmlSerializer call the static
 * GetSchema(XmlSchemaSet), which adds that schema and names the ResultSet type in the result-set
 * namespace. WriteXml writes a ResultSet element that declares the xs, xsi and oe prefixes and
 * then lets each ResultColumn and ResultRow write itself. ReadXml walks the same layout and closes
 * each column and row element after the child has read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

namespace TalroTor.EhrBank
{
    [
    XmlSchemaProvider("GetSchema"),
    Serializable()
    ]
    public class ResultSet : IResultSet, IXmlSerializable
    {
        public const string ResultsetTargetNamespace = "http://talrotor.com/EhrBank";
        internal const string xsNamespace = "http://www.w3.org/2001/XMLSchema";
        /// <summary>
        /// Shared with ResultRow for the xs type names and the xsi:type and xsi:nil attributes.
        /// </summary>
        internal const string xsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

        private string name;
        private int totalResults;
        private List<ResultColumn> columns;
        /// <summary>
        /// Never null within this class: both constructors create it, and the Rows setter clears it
        /// instead of setting it to null.
        /// </summary>
        protected List<ResultRow> rows;

        public ResultSet()
        {
            rows = new List<ResultRow>();
        }

        public ResultSet(IResultSet resultSet)
        {
            this.name = resultSet.Name;
            this.totalResults = resultSet.TotalResults;

            // Null columns stay null; the Columns getter then returns null and WriteXml omits the
            // Columns element.
            if (resultSet.Columns != null)
            {
                columns = new List<ResultColumn>();
                foreach (IResultColumn col in resultSet.Columns)
                {
                    ResultColumn newCol = new ResultColumn(col);
                    columns.Add(newCol);
                }
            }

            rows = new List<ResultRow>();
            // The source's Rows must be non-null. Each row is wrapped in a ResultRow that takes
            // the source row's Items.
            foreach (IResultRow row in resultSet.Rows)
            {
                ResultRow newRow = new ResultRow(row);
                rows.Add(newRow);
            }

        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int TotalResults
        {
            get { return totalResults; }
            set { totalResults = value; }
        }

        public ResultColumn[] Columns
        {
            get
            {
                // if querySpecification is not a select statement, null will be returned.
                if (columns != null)
                    return columns.ToArray();
                else
                    return null;
            }
            set
            {
                // The array is copied into a new list, so later changes to the array do not reach
                // this set, though the ResultColumn objects themselves are shared.
                if (value != null)
                    columns = new List<ResultColumn>(value);
                else
                    columns = null;
            }
        }

        public ResultRow[] Rows
        {
            get
            {
                return rows.ToArray();
            }
            set
            {
                // Null clears the rows instead of storing null, which keeps rows usable by Rows,
                // IResultSet.Rows and WriteXml.
                if (value != null)
                    rows = new List<ResultRow>(value);
                else
                    rows.Clear();
            }
        }

        #region IResultSet Members

        string IResultSet.Name
        {
            get
            {
                return name;
            }
        }

        int IResultSet.TotalResults
        {
            get
            {
                return totalResults;
            }
        }

        IResultColumn[] IResultSet.Columns
        {
            get
            {
                // if querySpecification is not a select statement, null will be returned.
                if (columns != null)
                    return columns.ToArray();
                else
                    return null;
            }
        }

        IResultRow[] IResultSet.Rows
        {
            get
            {
                return rows.ToArray();
            }
        }

        #endregion


        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            // null means that schema info is supplied via GetSchema(XmlSchemaSet schemaSet) later.    
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // Consumes the outer element that XmlSerializer positioned the reader on, then the
            // ResultSet wrapper that WriteXml writes inside it.
            reader.ReadStartElement();
            reader.MoveToContent();
            reader.ReadStartElement("ResultSet");
            reader.MoveToContent();
            // Name is optional. A null Name was written as an empty element, so it reads back as
            // an empty string.
            if (reader.LocalName == "Name")
            {
                this.Name = reader.ReadElementString();
            }

            // TotalResults is required and must come right after Name.
            this.TotalResults = reader.ReadElementContentAsInt();
            if (reader.LocalName == "Columns")
            {
                reader.ReadStartElement();
                reader.MoveToContent();

                // Without a Columns element, the field keeps its current value, which is null on a
                // new instance.
                this.columns = new List<ResultColumn>();
                while (reader.LocalName == "ResultColumn")
                {
                    ResultColumn col = new ResultColumn();
                    ((IXmlSerializable)col).ReadXml(reader);
                    this.columns.Add(col);
                    // ResultColumn.ReadXml stops before its end tag, so that tag is read here; the
                    // rows below follow the same rule.
                    reader.ReadEndElement();
                    reader.MoveToContent();
                }
                reader.ReadEndElement();
                reader.MoveToContent();
                
            }

            if (reader.LocalName == "Rows")
            {
                // A Rows element replaces any existing rows; without one, the constructor's empty
                // list remains.
                this.rows = new List<ResultRow>();
                reader.ReadStartElement();
                reader.MoveToContent();
                if (reader.LocalName == "ResultRow")
                {
                    while (reader.LocalName == "ResultRow")
                    {
                        ResultRow row = new ResultRow();
                        ((IXmlSerializable)row).ReadXml(reader);
                        this.rows.Add(row);
                        reader.ReadEndElement();
                        reader.MoveToContent();
                    }
                }
                reader.ReadEndElement();
            }
            // Consumes the ResultSet wrapper end tag that WriteXml writes, then the outer one.
            reader.ReadEndElement();
            reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ResultSet");

            string xsPrefix = writer.LookupPrefix(xsNamespace) ?? "xs";
            // Declaring the three prefixes on this element lets ResultRow.WriteXml find them with
            // LookupPrefix instead of falling back to the defaults.
            writer.WriteAttributeString("xmlns", xsPrefix, null, xsNamespace);
            string xsiPrefix = writer.LookupPrefix(xsiNamespace) ?? "xsi";
            writer.WriteAttributeString("xmlns", xsiPrefix, null, xsiNamespace);
            string oePrefix = writer.LookupPrefix(OpenEhrV1.XmlSchemaVersion.TargetNamespace) ?? "oe";
            writer.WriteAttributeString("xmlns", oePrefix, null, OpenEhrV1.XmlSchemaVersion.TargetNamespace);
            writer.WriteElementString("Name", this.Name);
            // TotalResults is written even when it is zero, because ReadXml requires it.
            writer.WriteElementString("TotalResults", TotalResults.ToString());
            if (this.columns != null)
            {
                writer.WriteStartElement("Columns");
                foreach (ResultColumn col in this.columns)
                    ((IXmlSerializable)col).WriteXml(writer);
                writer.WriteEndElement();
            }

            writer.WriteStartElement("Rows");
            // Iterates a copy taken from the Rows getter; the Rows element is always written, even
            // when there are no rows.
            foreach (ResultRow row in this.Rows)
            {
                ((IXmlSerializable)row).WriteXml(writer);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        #endregion

        public static XmlQualifiedName GetSchema(XmlSchemaSet schemaSet)
        {
            // Adds the embedded schema to the set and returns the qualified name that
            // XmlSerializer uses for this type.
            schemaSet.Add(schema.Value);
            return new XmlQualifiedName("ResultSet", ResultsetTargetNamespace);
        }

        /// <summary>
        /// Deserializes the embedded resource TalroTor.EhrBank.ResultSet.ResultSet.xsd into an
        /// XmlSchema. The delegate is wrapped in TalroTor.Common.Lazy, and GetSchema reads the
        /// result through Value. A missing resource raises an ArgumentException.
        /// </summary>
        private static TalroTor.Common.Lazy<XmlSchema> schema = new TalroTor.Common.Lazy<XmlSchema>(
            delegate()
            {
                Assembly assembly = Assembly.GetExecutingAssembly();

                string schemaId = "TalroTor.EhrBank.ResultSet.ResultSet.xsd";
                XmlSchema returned = null;
                using (Stream resourceStream = assembly.GetManifestResourceStream(schemaId))
                {
                    if (resourceStream == null)
                        throw new ArgumentException("schemaId", "Schema resource " + schemaId + " not found in manifest");
                    XmlSerializer serializer = new XmlSerializer(typeof(XmlSchema));
                    returned = (XmlSchema)serializer.Deserialize(XmlReader.Create(resourceStream));
                }
                return returned;
            }
         );
    }
}
