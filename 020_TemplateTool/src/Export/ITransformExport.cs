/*
 * Contract for an exporter that carries an XSL transform setting.
 */
namespace TemplateTool.Export
{
    public interface ITransformExport
    {
        XslTransformInfo XslTransform { get; set; }
    }
}
