using EhrBankQueryObjectModel;

namespace TemplateTool.Query
{
    /// <summary>
    /// Informum, that new query has been created and set as current.
    /// </summary>
    /// <param name="query">New query</param>
    public delegate void QueryChangedEventHandler(EhrBankQueryObjectModel.Query query);

}
