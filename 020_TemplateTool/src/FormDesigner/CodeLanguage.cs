namespace TemplateTool.FormDesigner
{
    /// <summary>
    /// Code language to be used in scripts generation
    /// </summary>
    public enum CodeLanguage
    {
        /// <summary>
        /// Microsoft C# Language
        /// </summary>
        CSharp,
        /// <summary>
        /// Microsoft Visual Basic
        /// </summary>
        VB
    }
}
