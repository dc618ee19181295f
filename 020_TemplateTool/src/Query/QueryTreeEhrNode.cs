using EhrClasses;

namespace TemplateTool.Query
{
    /// <summary>
    /// A node of the query designer's tree: a template tree node that also holds the query's
    /// criteria for its item, a name criterion ("='HbA1c'") and a value criterion ("> 140").
    /// </summary>
    public class QueryTreeEhrNode : TreeEhrNode
    {
        private string nameCriteria = string.Empty;

        public QueryTreeEhrNode(EHR_OBJECT obj) : base(obj)
        {
        }

        /// <summary>
        /// The openEHR data type of an element's value, e.g. DV_QUANTITY; empty for other nodes.
        /// </summary>
        public string DataType
        {
            get { return DataValue == null ? string.Empty : openEhrClass.GetDataType(DataValue.DataConstraint).ToString(); }
        }

        public string NameCriteria
        {
            get { return nameCriteria; }
            set
            {
                nameCriteria = value;
                CriteriaChanged();
            }
        }

        public new string Value
        {
            get { return base.Value; }
            set
            {
                base.Value = value;
                CriteriaChanged();
            }
        }

        /// <summary>
        /// A changed criterion marks the query tree dirty, which rebuilds its query.
        /// </summary>
        private void CriteriaChanged()
        {
            QueryTreeDisplay queryTreeDisplay = TreeView == null ? null : TreeView.Parent as QueryTreeDisplay;
            if (queryTreeDisplay != null)
                queryTreeDisplay.IsDirty = true;
        }
    }
}
