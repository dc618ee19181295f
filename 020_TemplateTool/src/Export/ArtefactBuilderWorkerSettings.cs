/*
 * Carries the inputs of one export run as a fixed bundle. The constructor takes the output path,
 * the parsed template, the template's file name, the archetype, template and working-archetype
 * folders, and the export type. Read-only properties return each value unchanged.
 */
namespace TemplateTool.Export
{
	/// <summary>
	/// Used to pass information about what to export to the TemplateExporterWorker
	/// </summary>
	public class ArtefactBuilderWorkerSettings
	{
		private ExportType exportType;
		private string exportFilePath;
		private EhrReaders.Template.TEMPLATE template;
		private string templateFileId;
		private string archetypePath;
		private string templatePath;
		private string workingArchetypePath;

		public ArtefactBuilderWorkerSettings(string exportFilePath, EhrReaders.Template.TEMPLATE template, string templateFileName, string archetypePath, string templatePath, string workingArchetypePath, ExportType exportType)
		{
			this.exportFilePath = exportFilePath;
			this.template = template;
			// The constructor's templateFileName argument is stored and exposed as TemplateFileId.
			this.templateFileId = templateFileName;
			this.archetypePath = archetypePath;
			this.templatePath = templatePath;
			this.workingArchetypePath = workingArchetypePath;
			this.exportType = exportType;
		}

		public ExportType ExportType
		{
			get { return exportType; }
		}
		public string ExportFilePath
		{
			get { return exportFilePath; }
		}
		public EhrReaders.Template.TEMPLATE Template
		{
			get { return template; }
		}
		public string TemplateFileId
		{
			get { return templateFileId; }
		}
		public string ArchetypePath
		{
			get { return archetypePath; }
		}
		public string TemplatePath
		{
			get { return templatePath; }
		}
		public string WorkingArchetypePath
		{
			get { return workingArchetypePath; }
		}
	}
}
