/*
 * Marks a property with a file-name pattern for embedded XSL resources. ResourceSelectorPresenter
 * reads the first such attribute on a type's XslTransform property to filter its dropdown.
 */
using System;
using DesignByContract;

namespace TemplateTool.Export
    {
    /// <summary>
    /// Specify pattern of XSL transforms in embedded resources 
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ResourceFileFilterPatternAttribute : Attribute
        {
        private string filterPattern;
        
        public ResourceFileFilterPatternAttribute(string filterPattern)
            {
            // Null or empty patterns fail this contract check.
            Check.Require(!String.IsNullOrEmpty(filterPattern));
            this.filterPattern = filterPattern;
            }

        public string FilterPattern
            {
            get { return filterPattern; }
            }
        }
    }
