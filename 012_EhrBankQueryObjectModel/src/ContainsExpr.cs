/*
 * Wraps the class expression that another class contains. It forms the CONTAINS link that
 * PrimitiveClassExpr and ClassRepository follow from an outer class to an inner one.
 */
using System;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class ContainsExpr
    {
        private ClassExpr classExpr;
        
        public ContainsExpr()
        {

        }

        public ContainsExpr(ClassExpr c)
        {
            classExpr = c;
        }

        public ClassExpr ClassExpr
        {
            get { return this.classExpr; }
            set { classExpr = value; }
        }

        public ClassExpr Contains()
        {
            return this.classExpr;
        }
        public override string ToString()
        {
            // The leading space lets PrimitiveClassExpr.ToString append this text directly after
            // its own.
            return " CONTAINS " + classExpr.ToString();
        }
    }
}
