using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// Root of a query's class tree. XmlInclude lets the serializer write and read the concrete
    /// subclasses through this abstract type.
    /// </summary>
    [Serializable, XmlType(Namespace="TalroTor/EhrBank/EQOM")]
    [XmlInclude(typeof(PrimitiveClassExpr))]
    [XmlInclude(typeof(BooleanClassExpr))]
    public abstract class ClassExpr
    {

        private bool processed=false;
        /// <summary>
        /// This is the mapping of identifier and its corresponding tree path.
        /// E.g. if the identifier is ENTRY, then the tree path is : COMPOSITION [for] ENTRY
        /// </summary>
        internal Dictionary<String, List<String>> identifieredClassPaths;

        public ClassExpr()
        {

        }

        /// <summary>
        /// Indicate if a class expression has been processed
        /// </summary>
        [XmlIgnore]
        public bool Processed
        {
            get { return processed; }
            set { processed = value; }
        }

        public override string ToString()
        {
            // Subclasses prepend this result, so it must stay empty or it would leak into every
            // rendered expression.
            return "";
        }

        public abstract bool HasProcessed();
        
        /// <summary>
        /// This method should only be called once to build the mapping of identifier with tree path.
        /// It's only built when it used.
        /// </summary>
        protected abstract void BuildTreePathForIdentifiers(); 
        
        
        /// <summary>
        /// Returns the map: identifier -> tree path
        /// <seealso cref="BuildTreePathForIdentifiers"/>
        /// </summary>
        /// <returns>Key is the identifier of class expr, value is the tree path associated with the identifier</returns>
        public Dictionary<String, List<String>> IdentifiedTreePaths()
        {
            // The map is built lazily on first request and then cached, so later changes to the
            // tree are not reflected in it.
            if (identifieredClassPaths == null)
            {
                BuildTreePathForIdentifiers();
            }
            return identifieredClassPaths;
        }
        /// <summary>
        /// This method is to find a path for the identifier expression.
        /// </summary>
        /// <param name="identifier">The identifier for the path to find</param>
        /// <returns>Path information associated with the specified identifier</returns>
        public List<String> FindTreePathForIdentifier(String identifier)
        {
            // Throws rather than returning null when the identifier is unknown, so callers need
            // not check for a missing path.
            if (!IdentifiedTreePaths().ContainsKey(identifier))
            {
                throw new ApplicationException("identifier cannot be found from the ClassExpr: "+ identifier );
            }
            return IdentifiedTreePaths()[identifier];
        }
    }

}
