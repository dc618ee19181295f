/*
 * Carries only a name, serialized by XmlSerializer under the same XML namespace as
 * IdentifiedAttribute.
 */
using System;
using System.Xml.Serialization;
namespace EhrBankQueryObjectModel
{
    [XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    [XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true)]
    [Serializable]
    public class PredicateAttribute
    {
        string name;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to build instances.
        /// </summary>
        public PredicateAttribute()
        {
        }

        public PredicateAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
