/*
 * Builds one export of a template and writes it to disk. The caller gives the worker settings that
 * name the template, the repository folders, the export type and the output path, then calls Run,
 * which sets up a fresh repository and branches on the export type: the operational template is
 * written directly, most types pass through a named XSL transform, and the file set becomes a zip.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using Lanrafen.KnowledgeRepository.ArtefactBuilders;
using Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using Lanrafen.KnowledgeTools.Common.PathHelper;
using TemplateTool.Properties;

namespace TemplateTool.Export
{
    /// <summary>
    /// Writes one export of a template to the file its settings name: the operational template,
    /// a transform's output over it, or the template file set.
    /// </summary>
    public class ArtefactBuilderWorker
    {
        private readonly ArtefactBuilderWorkerSettings settings;
        private bool isBusy;

        public ArtefactBuilderWorker(ArtefactBuilderWorkerSettings settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// True while Run writes the export.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
        }

        /// <summary>
        /// These three getters turn the configured stylesheet and image paths into absolute paths;
        /// Run hands them to BuildArgs for the two HTML exports.
        /// </summary>
        public static string GetTabularCssAbsolutePath()
        {
            return PathHelper.AbsolutePath(Settings.Default.HtmlTabularCssPath);
        }

        public static string GetTreeCssAbsolutePath()
        {
            return PathHelper.AbsolutePath(Settings.Default.HtmlTreeCssPath);
        }

        public static string GetImagesAbsolutePath()
        {
            return PathHelper.AbsolutePath(Settings.Default.HtmlImagesPath);
        }

        /// <summary>
        /// Gives the HTML transforms their stylesheet and images folder, as URIs.
        /// </summary>
        public static void BuildArgs(XsltArgumentList arguments, string cssPath, string imagesPath)
        {
            // Both parameters use the empty namespace URI, so the stylesheets must declare them as
            // top-level parameters without a namespace.
            arguments.AddParam("cssPath", "", PathHelper.AbsoluteUri(cssPath));
            arguments.AddParam("imagesPath", "", PathHelper.AbsoluteUri(imagesPath));
        }

        public void Run()
        {
            // Cleared in the finally block, so IsBusy drops back to false even when an export
            // throws.
            isBusy = true;
            try
            {
                // A new repository per run with file watching off; draft and integrity settings
                // come from the application settings, folders from the worker's settings.
                TemplateRepository repository = new TemplateRepository();
                repository.EnableTemplateFileWatch = false;
                repository.AllowDraftArchetypes = Settings.Default.AllowDraftArchetypes;
                repository.UseIntegrityChecks = Settings.Default.UseIntegrityChecks;
                repository.SetArchetypePaths(settings.ArchetypePath, settings.WorkingArchetypePath);
                repository.TemplatePath = settings.TemplatePath;

                string path = settings.ExportFilePath;
                XsltArgumentList arguments = new XsltArgumentList();
                // An export type with no case here falls through the switch and writes nothing.
                switch (settings.ExportType)
                {
                    case ExportType.ExportOptOnly:
                        // A static property of the builder, so the version string set here stays
                        // in place for later builds.
                        OperationalTemplateBuilder.CallingSoftwareVersion =
                            string.Format("Contoso Template Designer {0}", ApplicatonVersion.LongValue);
                        XmlWriterSettings xmlSettings = new XmlWriterSettings { Indent = true, Encoding = Encoding.UTF8 };
                        using (XmlWriter writer = XmlWriter.Create(path, xmlSettings))
                        {
                            OperationalTemplateBuilder.BuildXml(repository, settings.Template, Thread.CurrentThread.CurrentCulture,
                                repository.UseIntegrityChecks, Settings.Default.DisableTmp1279Output, writer);
                        }
                        break;
                    case ExportType.ExportTds:
                        TdsExportSettings tds = new TdsExportSettings();
                        // ?? "" passes an unset setting to the transform as an empty string.
                        arguments.AddParam("defaultTerritoryCode", "", tds.DefaultTerritoryCode ?? "");
                        Transform(repository, tds.XslTransform.XslTransformName, path, arguments);
                        break;
                    case ExportType.ExportTdo:
                        TdoExportSettings tdo = new TdoExportSettings();
                        arguments.AddParam("namespace", "", tdo.ComponentNamespace ?? "");
                        // The class name is the last part of the export path and the code goes to
                        // path plus .cs; for example C:\out\Vitals gives class Vitals in
                        // C:\out\Vitals.cs, while Vitals.txt would give class name Vitals.txt.
                        arguments.AddParam("className", "", Path.GetFileName(path));
                        Transform(repository, tdo.XslTransform.XslTransformName, path + ".cs", arguments);
                        break;
                    case ExportType.ExportOfm:
                        Transform(repository, new OfmExportSettings().XslTransform.XslTransformName, path, arguments);
                        break;
                    case ExportType.ExportTreeHtml:
                        BuildArgs(arguments, GetTreeCssAbsolutePath(), GetImagesAbsolutePath());
                        Transform(repository, new HtmlTreeExportSettings().XslTransform.XslTransformName, path, arguments);
                        break;
                    case ExportType.ExportTabularHtml:
                        BuildArgs(arguments, GetTabularCssAbsolutePath(), GetImagesAbsolutePath());
                        Transform(repository, new HtmlTableExportSettings().XslTransform.XslTransformName, path, arguments);
                        break;
                    case ExportType.ExportCsv:
                        CsvExportSettings csv = new CsvExportSettings();
                        arguments.AddParam("owner", "", csv.TemplateOwnerText ?? "");
                        arguments.AddParam("copyright", "", csv.CopyrightText ?? "");
                        Transform(repository, csv.XslTransform.XslTransformName, path, arguments);
                        // A second transform runs with the same arguments; ChangeExtension puts
                        // its output beside the first, so out\report.csv gives
                        // out\report.items.csv.
                        Transform(repository, Settings.Default.CsvSummaryTransformName, Path.ChangeExtension(path, "items.csv"), arguments);
                        break;
                    case ExportType.ExportTemplateFileSet:
                        WriteTemplateFileSet(repository, path);
                        break;
                }
            }
            finally
            {
                isBusy = false;
            }
        }

        /// <summary>
        /// File.Create makes or truncates the output before the build runs, and the stream is
        /// closed when the build returns or throws.
        /// </summary>
        private void Transform(TemplateRepository repository, string transformName, string path, XsltArgumentList arguments)
        {
            using (FileStream output = File.Create(path))
            {
                TemplateArtefactBuilder.Build(settings.Template, settings.TemplateFileId, transformName, output,
                    repository, Thread.CurrentThread.CurrentCulture, arguments, repository.UseIntegrityChecks);
            }
        }

        /// <summary>
        /// A zip of the template's file and the files of every archetype its operational template
        /// holds, each once.
        /// </summary>
        private void WriteTemplateFileSet(TemplateRepository repository, string path)
        {
            // The operational template is built into memory only to find which archetypes it uses.
            MemoryStream xml = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                OperationalTemplateBuilder.BuildXml(repository, settings.Template, CultureInfo.CurrentCulture, repository.UseIntegrityChecks, false, writer);
            }
            // Rewinds the stream the writer filled; XPathDocument reads from the current position,
            // which would otherwise be the end.
            xml.Position = 0;
            XPathNavigator operationalTemplate = new XPathDocument(xml).CreateNavigator();

            // ZipArchiveMode.Create needs a file that does not exist yet; File.Delete removes an
            // earlier export and does nothing when there is none.
            File.Delete(path);
            using (ZipArchive archive = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // The template's own file goes in first, named by the template file id with the
                // .oet extension.
                archive.CreateEntryFromFile(repository.GetTemplatePathByUniqueId(settings.Template.id), settings.TemplateFileId + ".oet");
                HashSet<string> archetypes = new HashSet<string>();
                // local-name() matches the elements whatever namespace the built XML uses, picking
                // the value child of every archetype_id element.
                foreach (XPathNavigator archetypeId in operationalTemplate.Select("//*[local-name()='archetype_id']/*[local-name()='value']"))
                {
                    // HashSet.Add returns false for a repeat, so an archetype used at three places
                    // in the template is zipped once; each entry keeps only the archetype file's
                    // name, without its folder.
                    if (archetypes.Add(archetypeId.Value))
                    {
                        string archetypePath = repository.GetArchetypePath(archetypeId.Value);
                        archive.CreateEntryFromFile(archetypePath, Path.GetFileName(archetypePath));
                    }
                }
            }
        }
    }
}
