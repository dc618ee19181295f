/*
 * Holds the list of identified paths of a SELECT or ORDER BY clause and renders it as query text
 * by joining each path's own text with commas. The serializer reaches the sequence subclass
 * through this base type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// The paths of a SELECT or ORDER BY clause.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    [XmlInclude(typeof(SequenceIdentifiedPathExpr))]
    public abstract class IdentifiedPathExpr
    {
        private List<IdentifiedPath> paths;

        public IdentifiedPathExpr()
        {
        }

        public IdentifiedPathExpr(List<IdentifiedPath> paths)
        {
            this.paths = paths;
        }

        public List<IdentifiedPath> Paths
        {
            get { return paths; }
            set { paths = value; }
        }

        /// <summary>
        /// The paths separated by commas, e.g. "o/data, c/name as n".
        /// </summary>
        public override string ToString()
        {
            List<string> texts = new List<string>();
            // Paths stays null after the parameterless constructor, so a null list renders as an
            // empty string instead of failing.
            if (paths != null)
            {
                foreach (IdentifiedPath path in paths)
                {
                    texts.Add(path.ToString());
                }
            }
            return String.Join(", ", texts.ToArray());
        }
    }
}
