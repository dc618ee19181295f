using EhrBankQueryObjectModel;

namespace TemplateTool.Query
{
    /// <summary>
    /// Informum, that new query value criteria has been set
    /// </summary>
    /// <param name="where">Root logical expression</param>
    /// <param name="key">Query key</param>
    public delegate void QueryValueCriteriaChangedEventHandler(IdentifiedExpr where, string key);
}
