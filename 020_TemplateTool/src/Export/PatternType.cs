namespace TemplateTool.Export
{
    /// <summary>
    /// Definition of file segregation pattern type
    /// </summary>
    public enum PatternType
    {
        /// <summary>
        /// File wildcard type pattern
        /// </summary>
        FileFilter,
        /// <summary>
        /// Regular expression
        /// </summary>
        RegularExpression
    }
}
