/*
 * Holds an ordered list of identified paths. The same list goes to the IdentifiedPathExpr base
 * constructor and into this class's own field, and ToString uses the base rendering.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class SequenceIdentifiedPathExpr : IdentifiedPathExpr
    {
        private List<IdentifiedPath> paths;

        public SequenceIdentifiedPathExpr()
        { }

        public SequenceIdentifiedPathExpr(List<IdentifiedPath> paths)
            :base(paths)
        {
            this.paths = paths;
        }

        /// <summary>
        /// Reads and writes only this class's field. Assigning a new list does not pass it on to
        /// the base.
        /// </summary>
        public List<IdentifiedPath> Path
        {
            get{return paths;}
            set{paths = value;}
        }
        public override string ToString()
        {
            String r = base.ToString();
            return r;
        }

    }
}
