/*
 * Holds a name and an optional predicate expression as a plain data object that XmlSerializer can
 * read and write in the EQOM XML namespace.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    [XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    [XmlRootAttribute(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true)]
    [Serializable]
    public class IdentifiedAttribute
    {
        string name;        
        PredicateExpr predicate;        

        public IdentifiedAttribute()
        {
        }

        public IdentifiedAttribute(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Stays null after either constructor runs, until a predicate is assigned here.
        /// </summary>
        public PredicateExpr Predicate
        {
            get { return predicate; }
            set { predicate = value; }
        }
    }
}
