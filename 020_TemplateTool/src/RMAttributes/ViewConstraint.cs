using System;
using System.Collections.Generic;

namespace TemplateTool.RMAttributes
{
    /// <summary>
    /// Represents properties that are constraint specific to Clinical Reference Designer view.
    /// </summary>
    [Serializable]
    public class ViewConstraint
    {
        /// <summary>
        /// Constraint ids compared against Id; changing these strings breaks matching with
        /// previously stored constraints.
        /// </summary>
        public const string VisibleInViewId = "VisibleInView";

        public const string LabelId = "Label";

        /// <summary>
        /// Id and Value are plain strings; Value holds whatever the id's view property needs, such
        /// as a label or visibility setting.
        /// </summary>
        public string Id { get; set; }
        public string Value { get; set; }
        
        /// <summary>
        /// FromEmbedded is set to true if constrain is child of CComplexObject with 
        /// id = "VisibleInView" 
        /// </summary>
        public bool FromEmbedded { get; set; }
    }

    public class ViewConstraintList : List<ViewConstraint>
    {
    
    }
}
