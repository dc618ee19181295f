/*
 * Turns a query object model into a query statement string. The object is XML-serialised with a
 * root element named "query" in the openEHR namespace, and that XML is passed to
 * BuildQueryStatement. The serializer is built lazily once and shared by every instance through
 * static fields, with double-checked locking around its creation.
 */
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Text;
using TalroTor.EhrGate.Query;
using TalroTor.EhrGateApi;

namespace TemplateTool.Query
{
    public class QueryTools
    {
        #region Static Constructor
        public QueryTools()
        {

        }
        #endregion
        #region Public methods

        public string GetAQLstring(EhrBankQueryObjectModel.Query query)
        {
            return global::TalroTor.EhrGate.Query.Query.BuildQueryStatement(Serialize(query));
        }
        #endregion
        #region Private methods
        /// <summary>
        /// XmlSerializer constructors that take a root attribute are not cached by the framework,
        /// so building a new one on each call would generate serialization code again. Keeping a
        /// single static instance avoids that.
        /// </summary>
        private static XmlSerializer QuerySerialiser
        {
            get
            {
                if (querySerialiser == null)
                {
                    lock (templateLockObject)
                    {
                        // Checking again inside the lock means two threads that both saw null
                        // still create only one serializer.
                        if (querySerialiser == null)
                        {
                            querySerialiser = new XmlSerializer(typeof(EhrBankQueryObjectModel.Query), new XmlAttributeOverrides(), new System.Type[0], new XmlRootAttribute("query"), OpenEhrNamespace);
                        }
                    }
                }
                return querySerialiser;
            }
        }

        private string Serialize(EhrBankQueryObjectModel.Query query)
        {
            StringBuilder queryStringBuilder = new StringBuilder();
            // The writer buffers its output, so Close must run before ToString, or the string may
            // be truncated.
            XmlWriter writer = XmlWriter.Create(queryStringBuilder);
            Serialize(writer, query);
            writer.Close();
            return queryStringBuilder.ToString();
        }

        private void Serialize(XmlWriter writer, EhrBankQueryObjectModel.Query query)
        {
                QuerySerialiser.Serialize(writer, query);
        }

        /// <summary>
        /// Passed as the default namespace when serialising, so the query elements are written in
        /// this namespace.
        /// </summary>
        public const string OpenEhrNamespace = "http://schemas.openehr.org/v1";
        /// <summary>
        /// Marked volatile so the unlocked first check in QuerySerialiser sees a serializer that
        /// another thread has already published.
        /// </summary>
        private static volatile object templateLockObject = new object();
        private static volatile XmlSerializer querySerialiser = null;
    
        #endregion
    }
}
