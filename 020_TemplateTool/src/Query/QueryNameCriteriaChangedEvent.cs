using EhrBankQueryObjectModel;

namespace TemplateTool.Query
{
    /// <summary>
    /// Informum, that new query compoisition name criteria has been set
    /// </summary>
    /// <param name="where">Root logical expression</param>
    /// <param name="key">Query key</param>
    public delegate void QueryNameCriteriaChangedEventHandler(IdentifiedExpr where, string key);
}
