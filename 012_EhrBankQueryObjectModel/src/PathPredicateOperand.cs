/*
 * Represents a predicate operand addressed by a path, either set directly as a string or built on
 * demand from an array of attribute parts; ToString and ToEhrPath both return that path.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    [Serializable()]
    [XmlRootAttribute(Namespace="TalroTor/EhrBank/EQOM", IsNullable=true)]
    [XmlTypeAttribute(Namespace="TalroTor/EhrBank/EQOM")]
    public class PathPredicateOperand: PredicateOperand
    {
        private string path;

        private PredicateAttribute[] pathParts = null;

        public PathPredicateOperand ()
        {
        }

        public PathPredicateOperand (string path)
        {
            this.path = path;
        }

        public string Path
        {
            get
            {
                // A null or empty path falls back to the parts, and the joined result is stored in
                // path, so later changes to PathParts are not reflected until Path is set empty
                // again.
                if (string.IsNullOrEmpty(path))
                {
                    if (pathParts == null)
                    {
                        throw new ApplicationException("When path is not specified, pathParts must not be null.");
                    }

                    string pStr = "";
                    // Names are joined with "/" and no trailing separator: parts named "a", "b",
                    // "c" give "a/b/c".
                    for(int i=0;i<pathParts.Length;i++)
                    {
                        pStr += pathParts[i].Name;
                        if (i != PathParts.Length - 1)
                        {
                            pStr += "/";
                        }
                    }

                    path = pStr;
                }

                return path;
            }
            set { path= value; }
        }

        public PredicateAttribute[] PathParts
        {
            get { return pathParts; }
            set { pathParts = value; }
        }

        public override string ToString ()
        {
            return Path;
        }

        public override string ToEhrPath()
        {
            return Path;
        }

        public override string ToXPath()
        {
            throw new NotImplementedException();
        }
    }
}
