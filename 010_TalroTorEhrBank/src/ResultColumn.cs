/*
 * Holds one result column's path, name and CLR data type, copied from any IResultColumn, and
 * converts it to and from XML by hand. WriteXml emits a ResultColumn element with optional Path
 * and Name children. ReadXml consumes the start tag and those children but leaves the end tag for
 * the caller, which ResultSet.ReadXml reads after each column.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace TalroTor.EhrBank
{
    [Serializable]
    public class ResultColumn : IResultColumn, IXmlSerializable
    {
        private string path;
        private string columnName;
        private Type dataType;

        public ResultColumn()
        { 
        
        }

        /// <summary>
        /// Copies the name, path and type of the source column, which must be non-null.
        /// </summary>
        public ResultColumn(IResultColumn column)
        {
            this.columnName = column.Name;
            this.path = column.Path;
            this.dataType = column.DataType;
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public string Name
        {
            get { return columnName; }
            set { columnName = value; }
        }

        /// <summary>
        /// column type name is not serialized
        /// </summary>
        [XmlIgnore()]
        public Type DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }


        #region IResultColumn Members

        string IResultColumn.Path
        {
            get { return path; }
        }

        string IResultColumn.Name
        {
            get { return columnName; }
        }

        Type IResultColumn.DataType
        {
            get { return dataType; }
        }

        #endregion

        #region IXmlSerializable Members

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // Path must come before Name, the order WriteXml uses, because each check only looks
            // at the element the reader is currently on.
            reader.ReadStartElement();
            reader.MoveToContent();
            if (reader.LocalName == "Path")
            {
                this.Path = reader.ReadElementString();
            }
            if (reader.LocalName == "Name")
            {
                this.Name = reader.ReadElementString();
            }
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("ResultColumn");
            // Empty strings are omitted, so a Name of "" reads back as null. DataType never
            // appears in the XML, so it is null after ReadXml.
            if (!string.IsNullOrEmpty(this.Path))
                writer.WriteElementString("Path", this.Path);
            if (!string.IsNullOrEmpty(this.Name))
                writer.WriteElementString("Name", this.Name);
            writer.WriteEndElement();
        }

        #endregion
    }
}
