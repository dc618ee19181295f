/*
 * Checks whether a string is well-formed XML and keeps the outcome, the messages and the parsed
 * document as shared state. The state is guarded by the Lockable base: Validate and Reset change
 * it under WriteLock, and the ValidationResult property copies it under ReadLock. Validate clears
 * the earlier outcome before it parses, so each result describes only the last call.
 */
using System.Text;
using System.Xml;
using TemplateTool.Annotations;

namespace TemplateTool
{
    public class XmlValidator : Lockable
    {
        StringBuilder log;
        bool isValid;
        XmlDocument doc;

        public XmlValidator()
        {
            Reset();
        }

        /// <summary>
        /// A null or empty string leaves the state invalid with an empty log. A parse error logs
        /// the XmlException message and drops the document. Any other exception type is not caught
        /// here.
        /// </summary>
        public bool Validate(string xml)
        {
            Reset();
            WriteLock(() =>
                          {
                              try
                              {
                                  if (!string.IsNullOrEmpty(xml))
                                  {
                                      doc = new XmlDocument();
                                      // With no resolver, external resources such as DTDs or
                                      // external entities referenced by the XML are not fetched
                                      // while it is loaded.
                                      doc.XmlResolver = null;
                                      doc.LoadXml(xml);
                                      log.AppendLine("XML is ok.");
                                      isValid = true;
                                  }
                              }
                              catch (XmlException ex)
                              {
                                  doc = null;
                                  log.AppendLine(ex.Message);
                              }
                          });

            return isValid;
        }

        /// <summary>
        /// Each read builds a new snapshot under the read lock. Doc refers to the validator's own
        /// document object, not a copy of it.
        /// </summary>
        public ValidationResult ValidationResult
        {
            get
            {
                ValidationResult result = null;
                ReadLock(() =>
                             {                                 
                                 result = new ValidationResult
                                              {
                                                  IsValid = isValid,
                                                  Message = log.ToString(),
                                                  Doc = doc
                                              };
                             });
                return result;
            }
        }

        /// <summary>
        /// Returns the state to invalid, with an empty log and no document. It runs in the
        /// constructor and at the start of each validation.
        /// </summary>
        void Reset()
        {
            WriteLock(() =>
                          {
                              log = new StringBuilder();
                              isValid = false;
                              doc = null;
                          });
        }
    }

    /// <summary>
    /// Plain result holder whose ToString returns the validation message, so it can be shown as
    /// text directly.
    /// </summary>
    public class ValidationResult
    {
        public bool IsValid { get; set; }
        public string Message { get; set; }
        public XmlDocument Doc { get; set; }

        public override string ToString()
        {
            return Message;
        }
    }
}
