/*
 * Holds a message and an EhrDataTable together. Both are set once by the constructor and exposed
 * only through read-only properties.
 */
namespace TemplateTool.FormDesigner
{
    class LogInResult
    {
        #region Fields
        private EhrDataTable ehrDatatable;
        private string message = string.Empty;
        #endregion

        public LogInResult(string resultMessage, EhrDataTable resultDataTable)
        {
            ehrDatatable = resultDataTable;
            message = resultMessage;
        }

        #region Properties

        public string Message
        {
            get { return message; }
        }
        public EhrDataTable DataTable
        {
            get { return ehrDatatable; }
        }
        #endregion
    }
}
