/*
 * Builds the text of a path rooted at a class identifier, in two forms. ToEhrPath writes the
 * identifier, then its predicate, then each path part as /name followed by that part's predicate.
 * ToXPath writes the same steps but leaves out the identifier's own predicate and renders part
 * predicates in their XPath form. ToString adds the alias after the EHR path.
 */
using System;
using System.Text;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// A path that starts at the class with the given identifier, such as o/data[at0001]/events,
    /// with an optional alias (SELECT ... AS name).
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class IdentifiedPath
    {
        private string name;
        private string identifier;
        private PredicateExpr predicate;
        private IdentifiedAttribute[] pathParts;

        public IdentifiedPath()
        {
        }

        /// <summary>
        /// The alias of the path, null when it has none.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        public PredicateExpr Predicate
        {
            get { return predicate; }
            set { predicate = value; }
        }

        public IdentifiedAttribute[] PathParts
        {
            get { return pathParts; }
            set { pathParts = value; }
        }

        public override string ToString()
        {
            string s = ToEhrPath();
            // A null or empty alias adds nothing; for example, path o/data with name bp gives
            // "o/data as bp".
            if (!String.IsNullOrEmpty(name))
            {
                s += " as " + name;
            }
            return s;
        }

        public string ToEhrPath()
        {
            // A null identifier gives an empty builder, so the text then starts with the predicate
            // or the first slash.
            StringBuilder s = new StringBuilder(identifier);
            if (predicate != null)
            {
                s.Append(predicate.ToEhrPath());
            }
            // A null or empty PathParts leaves just the identifier and its predicate.
            if (pathParts != null)
            {
                // For example, identifier o with predicate [openEHR-EHR-OBSERVATION.bp.v1] and
                // parts data[at0001] and events gives
                // o[openEHR-EHR-OBSERVATION.bp.v1]/data[at0001]/events.
                foreach (IdentifiedAttribute part in pathParts)
                {
                    s.Append("/").Append(part.Name);
                    if (part.Predicate != null)
                    {
                        s.Append(part.Predicate.ToEhrPath());
                    }
                }
            }
            return s.ToString();
        }

        public string ToXPath()
        {
            StringBuilder s = new StringBuilder(identifier);
            // Here the identifier's predicate is not appended, so the same example starts o/data.
            if (pathParts != null)
            {
                foreach (IdentifiedAttribute part in pathParts)
                {
                    s.Append("/").Append(part.Name);
                    if (part.Predicate != null)
                    {
                        s.Append(part.Predicate.ToXPath());
                    }
                }
            }
            return s.ToString();
        }
    }
}
