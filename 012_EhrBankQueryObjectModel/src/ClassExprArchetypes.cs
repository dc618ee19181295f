using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    /// <summary>
    /// The class expressions that ClassRepository found for a class name.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public class ClassExprArchetypes
    {
        private List<PrimitiveClassExpr> classList = new List<PrimitiveClassExpr>();

        public List<PrimitiveClassExpr> ClassList
        {
            get { return classList; }
            set { classList = value; }
        }
    }
}
