/*
 * An empty class whose only member is a parameterless constructor.
 */
namespace TemplateTool.Documentation
{
    public class ExcelXML
    {
        public ExcelXML() { }
    }
}
