/*
 * Holds one result row as an object array and converts it to and from XML in which every item is
 * an anyType element tagged with xsi:type or xsi:nil. On write, the tag comes from the item's
 * runtime type: IXmlSerializable items write themselves under an oe-prefixed type, DBNull becomes
 * xsi:nil="true", and strings, doubles, ints and longs get xs-prefixed types. On read, the type is
 * split at its colon and the code either builds an RM object or parses a primitive. ResultSet
 * drives both directions and reads each row's closing tag itself.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Composition;

namespace TalroTor.EhrBank
{
    [Serializable()]
    public class ResultRow : IResultRow, IXmlSerializable
    {
        /// <summary>
        /// The constructors and the setter store the array they receive without copying it.
        /// </summary>
        private object[] items;

        public ResultRow()
        {

        }

        public ResultRow(object[] items)
        {
            this.items = items;
        }

        internal ResultRow(IResultRow row)
        {
            this.items = row.Items;
        }

        public object[] Items
        {
            get { return items; }
            set { items = value; }
        }

        #region IXmlSerializable Members

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // This stays null unless an Items element is present, so a row without one keeps its
            // current items (null for a new row).
            List<object> itemsList = null;
            // Consumes the ResultRow start tag written by WriteXml.
            reader.ReadStartElement();
            reader.MoveToContent();

            if (reader.LocalName == "Items")
            {
                itemsList = new List<object>();
                reader.ReadStartElement();
                reader.MoveToContent();

                if (reader.LocalName == "anyType")
                {
                    while (reader.LocalName == "anyType")
                    {
                        string val;
                        // A nil item is written as an empty element with no type, so it is matched
                        // first and read back as DBNull.Value rather than null. ReadStartElement
                        // steps past that empty element, which has no end tag to read.
                        val = reader.GetAttribute("nil", ResultSet.xsiNamespace);

                        if (!String.IsNullOrEmpty(val) && val == "true")
                        {
                            itemsList.Add(DBNull.Value);
                            reader.ReadStartElement();
                            reader.MoveToContent();
                        }
                        else
                        {
                            string type;
                            type = reader.GetAttribute("type", ResultSet.xsiNamespace);
                            // Keeps the part after the prefix: "xs:int" gives "int" and
                            // "oe:ORIGINAL_VERSION" gives "ORIGINAL_VERSION", so the prefix the
                            // writer chose does not matter.
                            type = type.Split(':')[1];
                            if (TalroTor.OpenEhrV1.OpenEhrFactory.IsRmType(type))
                            {
                                // ORIGINAL_VERSION is built directly as an OriginalVersion of
                                // Composition. Other RM names go through
                                // OpenEhrFactory.CreateRmType, and the result must be
                                // IXmlSerializable or an XmlException is raised.
                                if (type == "ORIGINAL_VERSION")
                                {
                                    OriginalVersion<Composition> ver = new OriginalVersion<Composition>();
                                    ((IXmlSerializable)ver).ReadXml(reader);
                                    itemsList.Add(ver);
                                }
                                else
                                {
                                    IXmlSerializable obj = TalroTor.OpenEhrV1.OpenEhrFactory.CreateRmType(type) as IXmlSerializable;
                                    if (obj == null)
                                        throw new XmlException(String.Format("Unsupported RM Type {0}.", type));
                                    // This branch consumes no tags itself and leaves the whole
                                    // anyType element to the object's ReadXml.
                                    obj.ReadXml(reader);
                                    itemsList.Add(obj);

                                }
                            }
                            else
                            {
                                // Primitive items are plain text inside anyType, so the start tag
                                // is consumed here, the content is parsed by type name, and the
                                // end tag is read afterwards.
                                reader.ReadStartElement();
                                reader.MoveToContent();
                                switch (type)
                                {
                                    case "string":
                                        itemsList.Add(reader.ReadContentAsString());
                                        break;
                                    case "double":
                                        itemsList.Add(reader.ReadContentAsDouble());
                                        break;
                                    case "int":
                                        itemsList.Add(reader.ReadContentAsInt());
                                        break;
                                    case "long":
                                        itemsList.Add(reader.ReadContentAsLong());
                                        break;
                                    case "boolean":
                                        itemsList.Add(reader.ReadContentAsBoolean());
                                        break;
                                    default:
                                        // Type names other than these five raise an XmlException.
                                        throw new XmlException(String.Format("Unsuported type {0}.", type));
                                }
                                reader.ReadEndElement();
                                reader.MoveToContent();
                            }
                        }
                    }
                }
                // Consumes the Items end tag; the ResultRow end tag is left for ResultSet.ReadXml.
                reader.ReadEndElement();
                reader.MoveToContent();
            }
            if (itemsList != null)
                this.items = itemsList.ToArray();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            // Reuses prefixes already bound for these namespaces, such as the ones
            // ResultSet.WriteXml declares on its element, and otherwise falls back to xs, xsi and
            // oe.
            string xsPrefix = writer.LookupPrefix(ResultSet.xsNamespace) ?? "xs";
            string xsiPrefix = writer.LookupPrefix(ResultSet.xsiNamespace) ?? "xsi";
            string oePrefix = writer.LookupPrefix(OpenEhrV1.XmlSchemaVersion.TargetNamespace) ?? "oe";    

            writer.WriteStartElement("ResultRow");
            writer.WriteStartElement("Items");
            foreach (object item in this.Items)
            {
                writer.WriteStartElement("anyType");
                if (item != null)
                {
                    // IXmlSerializable is tested before the primitive cases. Items that are
                    // IRmType get their RM type name in xsi:type, and other serializable items get
                    // their CLR type name.
                    IXmlSerializable rmItem = item as IXmlSerializable;
                    if (rmItem != null)
                    {
                        IRmType rm = item as IRmType;
                        if (rm != null)
                            writer.WriteAttributeString(xsiPrefix, "type", ResultSet.xsiNamespace, oePrefix + ":" + rm.GetRmTypeName());
                        else
                            writer.WriteAttributeString(xsiPrefix, "type", ResultSet.xsiNamespace, oePrefix + ":" + item.GetType().Name);
                        // The item writes its content inside the anyType element that is already
                        // open, after the xsi:type attribute.
                        rmItem.WriteXml(writer);
                    }
                    else if (item is DBNull)
                    {
                        // No content follows, so the element is written empty and ReadXml
                        // recognizes it by the nil attribute alone.
                        writer.WriteAttributeString(xsiPrefix, "nil", ResultSet.xsiNamespace, "true");

                    }
                    else if (item is string)
                    {
                        writer.WriteAttributeString(xsiPrefix, "type", ResultSet.xsiNamespace, xsPrefix + ":string");
                        writer.WriteValue((string)item);
                    }
                    else if (item is double)
                    {
                        writer.WriteAttributeString(xsiPrefix, "type", ResultSet.xsiNamespace, xsPrefix + ":double");
                        // WriteValue(double) uses the XML Schema lexical form, so 1.5 is written
                        // as "1.5" in any culture and ReadContentAsDouble reads it back.
                        writer.WriteValue((double)item);
                    }
                    else if (item is int)
                    {
                        writer.WriteAttributeString(xsiPrefix, "type", ResultSet.xsiNamespace, xsPrefix + ":int");
                        // int and long are written through ToString, so 42 becomes "42", which
                        // ReadContentAsInt or ReadContentAsLong parses back.
                        writer.WriteValue(item.ToString());
                    }
                    else if (item is long)
                    {
                        writer.WriteAttributeString(xsiPrefix, "type", ResultSet.xsiNamespace, xsPrefix + ":long");
                        writer.WriteValue(item.ToString());
                    }
                    else
                    {
                        // Other types raise NotImplementedException, and so do null items below;
                        // DBNull is how a missing value is written.
                        throw new NotImplementedException("serialization on this primitive types (" + item.GetType().Name + " is not implemented");
                    }
                }
                else
                {
                    throw new NotImplementedException("serialization of null row items not implemented");
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        #endregion
    }
}
