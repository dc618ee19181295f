using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TemplateTool.RMAttributes
{
    /// <summary>
    /// XML shape: an attributeNames root in the openEHR namespace, containing one attribute element
    /// for each name.
    /// </summary>
    [XmlType(Namespace = "http://schemas.openehr.org/v1")]
    [XmlRoot("attributeNames", Namespace = "http://schemas.openehr.org/v1", IsNullable = false)]
    [Serializable()]
    public class AttributeNameList
    {
        [XmlElement("attribute")]
        public List<string> List { get; set; }
    }

    /// <summary>
    /// Keeps a list attribute names. Only one node for a particular 
    /// attribute exists in the tree.
    /// </summary>
    public class AttributeType
    {
        public AttributeType()
        {
            Rows = new List<System.Windows.Forms.DataGridViewRow>();

        }

        /// <summary>
        /// Gets or sets the name of the attribute.
        /// </summary>
        /// <value>The name of the attribute.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets the DataGridViewRow where the acttribute name is used to 
        /// annotate a template or use as an existence constraint.
        /// </summary>
        /// <value>The rows.</value>
        public System.Collections.Generic.IList<System.Windows.Forms.DataGridViewRow> Rows { get; private set; }
    }
}
