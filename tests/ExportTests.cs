/*
 * Tests of the template exports and of the helpers behind them. Each export test parses
 * encounter_blood_pressure.oet from data/repository, runs an ArtefactBuilderWorker with one
 * ExportType into a temporary folder, and checks the written file: operational template, HTML tree
 * and table, CSV, TDS schema, TDO classes, form model or zipped file set. Other tests call the
 * constraint applicators, the annotation conversion, the transform lookup and the export dialog
 * directly. The constructor creates the folder and Dispose deletes it.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Windows.Forms;
using EhrReaders.Template;
using Lanrafen.KnowledgeRepository.ArtefactBuilders;
using Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using Microsoft.CSharp;
using OpenEhr.V1.Its.Xml.AM;
using TemplateTool.Export;
using Xunit;

namespace TemplateTool.Tests
{
    /// <summary>
    /// The exports of a template as the template display's SaveTemplateArtefact runs them, on the
    /// test repository's encounter_blood_pressure.oet.
    /// </summary>
    public class ExportTests : IDisposable
    {
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");
        const string TemplateFile = "encounter_blood_pressure";
        const string SystolicPath = "/content[openEHR-EHR-OBSERVATION.blood_pressure.v1]/data[at0001]/events[at0002]/data[at0003]/items[at0004]";

        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own GUID-named
        /// folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "exports-" + Guid.NewGuid().ToString("N"));

        public ExportTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes subfolders that tests create, such as "named".
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A new parser is used on each call, so a test that changes the returned template does not
        /// affect the others.
        /// </summary>
        static TEMPLATE Template()
        {
            var parser = new TemplateParser();
            parser.OpenFile(Path.Combine(RepositoryFolder, TemplateFile + ".oet"));
            return parser.Template;
        }

        /// <summary>
        /// The repository folder is given for both folder settings and the null setting is passed
        /// as is. The path is returned so the caller can read what was written.
        /// </summary>
        string Export(ExportType exportType, string fileName)
        {
            string path = Path.Combine(folder, fileName);
            new ArtefactBuilderWorker(new ArtefactBuilderWorkerSettings(path, Template(), TemplateFile,
                RepositoryFolder, RepositoryFolder, null, exportType)).Run();
            return path;
        }

        [Fact]
        public void OperationalTemplateExportHoldsTheTemplatesConstraints()
        {
            // The OPT is read as text for substring checks and parsed as XML for the concept
            // element, which is found by local name so its namespace does not matter.
            string opt = File.ReadAllText(Export(ExportType.ExportOptOnly, "bp.opt"));

            XElement template = XElement.Parse(opt);
            Assert.Equal("Clinic blood pressure", template.Elements().Single(e => e.Name.LocalName == "concept").Value);
            Assert.Contains("<list>Systolic pressure</list>", opt);
            Assert.Contains("<units>mm[Hg]</units>", opt);
        }

        [Fact]
        public void ARuleOnANodeTheArchetypeNamesAppliesByItsPathWithoutTheName()
        {
            // The whole repository is copied so that one archetype can be edited without touching
            // the shared files.
            string repository = Path.Combine(folder, "named");
            Directory.CreateDirectory(repository);
            foreach (string file in Directory.GetFiles(RepositoryFolder))
                File.Copy(file, Path.Combine(repository, Path.GetFileName(file)));
            string adl = Path.Combine(repository, "openEHR-EHR-OBSERVATION.blood_pressure.v1.adl");
            // A "Systolic" name constraint is added to at0004 in the archetype. The OPT must still
            // hold the template's "Systolic pressure", so the template's rule is matched by path
            // alone.
            File.WriteAllText(adl, File.ReadAllText(adl).Replace("ELEMENT[at0004] occurrences matches {0..1} matches {\t-- Systolic",
                "ELEMENT[at0004] occurrences matches {0..1} matches {\t-- Systolic\n name matches { DV_TEXT matches { value matches {\"Systolic\"} } }"));
            string path = Path.Combine(folder, "named.opt");
            new ArtefactBuilderWorker(new ArtefactBuilderWorkerSettings(path, Template(), TemplateFile,
                repository, repository, null, ExportType.ExportOptOnly)).Run();

            Assert.Contains("<list>Systolic pressure</list>", File.ReadAllText(path));
        }

        [Fact]
        public void TheTextApplicatorThroughItsBaseTypeNarrowsAnElementToTheIncludedTexts()
        {
            // The DV_TEXT starts with an empty node id and no attributes.
            var text = new C_COMPLEX_OBJECT { rm_type_name = "DV_TEXT", node_id = "" };
            var element = new C_COMPLEX_OBJECT { rm_type_name = "ELEMENT", node_id = "at0002", attributes = new C_ATTRIBUTE[] {
                new C_SINGLE_ATTRIBUTE { rm_attribute_name = "value", children = new C_OBJECT[] { text } } } };
            var rule = new XmlDocument();
            rule.LoadXml("<constraint><includedValues>Routine check</includedValues></constraint>");

            // The applicator is looked up by the constraint type "textConstraint" and given the
            // ELEMENT, not the DV_TEXT. It has to reach the text through the element's value
            // attribute and add one attribute holding the included strings.
            TsConstraintApplicator.ForConstraintType("textConstraint")
                .ApplyDataValueConstraint(rule.DocumentElement, element);

            var value = (C_PRIMITIVE_OBJECT)Assert.Single(text.attributes).children[0];
            Assert.Equal(new[] { "Routine check" }, ((C_STRING)value.item).list);
        }

        [Fact]
        public void ANameForANodeWhoseNameIsNoComplexObjectTakesItsPlace()
        {
            // The name attribute holds an internal reference where a complex object would normally
            // be.
            var node = new C_COMPLEX_OBJECT { rm_type_name = "CLUSTER", node_id = "at0001", attributes = new C_ATTRIBUTE[] {
                new C_SINGLE_ATTRIBUTE { rm_attribute_name = "name", children = new C_OBJECT[] {
                    new ARCHETYPE_INTERNAL_REF { rm_type_name = "DV_TEXT", target_path = "/items[at0002]/name" } } } } };
            var name = new C_PRIMITIVE_OBJECT { rm_type_name = "STRING", item = new C_STRING { list = new[] { "Cuff" } } };

            // The reference is replaced by a DV_TEXT whose single attribute holds the very
            // primitive object passed in.
            ConstraintObjectBuilder.ApplyDataValuePrimitiveConstraint(node, "name", "value", name);

            var text = (C_COMPLEX_OBJECT)node.attributes[0].children[0];
            Assert.Equal("DV_TEXT", text.rm_type_name);
            Assert.Same(name, Assert.Single(text.attributes).children[0]);
        }

        [Fact]
        public void HtmlTreeExportNestsTheNodesWithTheirConstraints()
        {
            string html = File.ReadAllText(Export(ExportType.ExportTreeHtml, "bp.html"));

            // The tree page links its stylesheet and icons by relative name; the quantity is shown
            // with its type, unit and range.
            Assert.Contains("clickabletree.css", html);
            Assert.Contains("pics/archetype.png", html);
            Assert.Contains("<span class=\"name\">Clinic blood pressure</span>", html);
            Assert.Contains("<span class=\"name\">Systolic pressure</span>", html);
            Assert.Contains("DV_QUANTITY mm[Hg] 0..300", html);
        }

        [Fact]
        public void HtmlTableExportHasARowForEachNode()
        {
            string html = File.ReadAllText(Export(ExportType.ExportTabularHtml, "bp_tabular.html"));

            Assert.Contains("tabular.css", html);
            // The reason element's allowed texts appear quoted, side by side in one cell.
            Assert.Contains("<td>Reason</td>", html);
            Assert.Contains("DV_TEXT \"Routine check\" \"Follow-up\"", html);
            Assert.Contains("<td>" + SystolicPath + "</td>", html);
        }

        [Fact]
        public void CsvExportWritesTheNodesAndTheItems()
        {
            string path = Export(ExportType.ExportCsv, "bp.csv");
            string[] nodes = File.ReadAllLines(path);
            // The items file's name is the export's path with its extension replaced, so bp.csv
            // gives bp.items.csv.
            string[] items = File.ReadAllLines(Path.ChangeExtension(path, "items.csv"));

            // Node rows hold path, name, type, occurrences and constraint. Item rows hold name,
            // type, constraint and path, and no CLUSTER row appears among them.
            Assert.Equal("\"Template\",\"Clinic blood pressure\"", nodes[0]);
            Assert.Contains("\"" + SystolicPath + "\",\"Systolic pressure\",\"ELEMENT\",\"0..1\",\"DV_QUANTITY mm[Hg] 0..300\"", nodes);
            Assert.Contains("\"Confidence\",\"ELEMENT\",\"0..1\",\"DV_ORDINAL 2|High\"", nodes.First(l => l.Contains("Confidence")));
            Assert.Contains("\"Systolic pressure\",\"DV_QUANTITY\",\"DV_QUANTITY mm[Hg] 0..300\",\"" + SystolicPath + "\"", items);
            Assert.DoesNotContain(items, l => l.Contains("\"CLUSTER\""));
        }

        [Fact]
        public void TdsExportIsASchemaOfTheTemplatesData()
        {
            string path = Export(ExportType.ExportTds, "bp.xsd");

            var schemas = new XmlSchemaSet();
            using (XmlReader reader = XmlReader.Create(path))
            {
                schemas.Add(null, reader);
            }
            // Compile fails on an invalid schema. Exactly one global element is expected, named
            // after the template with its space turned into an underscore.
            schemas.Compile();
            XmlSchemaElement root = schemas.GlobalElements.Values.Cast<XmlSchemaElement>().Single();
            Assert.Equal("Clinic_blood_pressure", root.Name);
            string xsd = File.ReadAllText(path);
            Assert.Contains("name=\"Systolic_pressure\"", xsd);
            Assert.Contains("<xs:enumeration value=\"mm[Hg]\" />", xsd);
        }

        [Fact]
        public void TdoExportIsCompilableClassesOfTheTemplatesData()
        {
            // For TDO the given name is the class name, and the file is that path with ".cs"
            // appended.
            string code = File.ReadAllText(Export(ExportType.ExportTdo, "ClinicBloodPressureComposition") + ".cs");

            Assert.Contains("public class ClinicBloodPressureComposition", code);
            Assert.Contains("public decimal? Systolic_pressure { get; set; }", code);
            // The code is compiled in memory with the C# provider; warnings are allowed but any
            // error fails the test.
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateInMemory = true }, code);
            Assert.Empty(results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning));
        }

        [Fact]
        public void OfmExportIsTheFormModelOfTheTemplate()
        {
            XElement form = XElement.Load(Export(ExportType.ExportOfm, "bp.ofm"));

            Assert.Equal("Clinic blood pressure", (string)form.Attribute("name"));
            // Single requires exactly one field with this name in the whole form.
            XElement systolic = form.Descendants("field").Single(f => (string)f.Attribute("name") == "Systolic pressure");
            Assert.Equal("DV_QUANTITY", (string)systolic.Attribute("dataType"));
            Assert.Equal("mm[Hg]", (string)systolic.Element("unit"));
            Assert.Contains(form.Descendants("option"), o => o.Value == "Routine check");
        }

        [Fact]
        public void TemplateFileSetZipsTheTemplateAndItsArchetypes()
        {
            using (ZipArchive archive = ZipFile.OpenRead(Export(ExportType.ExportTemplateFileSet, "bp.zip")))
            {
                // Entry names are sorted ordinally so the check does not depend on the archive's
                // order: the template plus three archetypes.
                Assert.Equal(
                    new[] { "encounter_blood_pressure.oet", "openEHR-EHR-CLUSTER.device.v1.adl", "openEHR-EHR-COMPOSITION.encounter.v1.adl", "openEHR-EHR-OBSERVATION.blood_pressure.v1.adl" },
                    archive.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
            }
        }

        [Fact]
        public void MissingTransformFileFallsBackToTheEmbeddedDefault()
        {
            XslTransformInfo transform = null;
            // With no current transform and a file that does not exist, the embedded resource
            // matching tds*.xsl is chosen and the call returns true.
            Assert.True(XslTransformInfo.InitialiseXslTransformProperty(ref transform,
                new XslTransformInfo(Path.Combine(folder, "gone.xsl"), "gone", true), "tds*.xsl"));
            Assert.Equal("Lanrafen.KnowledgeRepository.ArtefactBuilders.Transforms.tds-default.xsl", transform.XslTransformName);

            // The file is created empty so that it exists. With no default given, the call returns
            // false and leaves the same object in place.
            var existing = new XslTransformInfo(Path.Combine(folder, "own.xsl"), "own", true);
            File.WriteAllText(existing.XslTransformName, "");
            transform = existing;
            Assert.False(XslTransformInfo.InitialiseXslTransformProperty(ref transform, null, "tds*.xsl"));
            Assert.Same(existing, transform);
        }

        [Fact]
        public void TransformMissingFromFilesAndResourcesFails()
        {
            var repository = new TemplateRepository();
            repository.SetArchetypePaths(RepositoryFolder, null);
            // A transform name that matches neither a file nor an embedded resource throws
            // FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => TemplateArtefactBuilder.Build(Template(), TemplateFile,
                "Lanrafen.KnowledgeRepository.ArtefactBuilders.Transforms.none.xsl", new MemoryStream(),
                repository, new System.Globalization.CultureInfo("en"), new XsltArgumentList(), false));
        }

        [Fact]
        public void NonstandardTextAnnotationsBecomeTextAndXmlAnnotationsStay()
        {
            var document = new XmlDocument();
            // The first value holds only text; the second holds an element child.
            document.LoadXml("<a><value>Checked weekly</value><value><review>yearly</review></value></a>");
            var text = new dictionaryAnyItem { key = "comment", Item = document.DocumentElement.ChildNodes[0] };
            var xml = new dictionaryAnyItem { key = "review", Item = document.DocumentElement.ChildNodes[1] };
            TEMPLATE template = Template();
            template.annotations = new[] { new RESOURCE_ANNOTATIONS { path = "/", items = new[] { text, xml } } };

            TemplateArtefactBuilder.ConvertNonstandardAnnotations(template);

            // The text-only annotation is replaced by its string, while the one with a child
            // element stays an XmlElement.
            Assert.Equal("Checked weekly", text.Item);
            Assert.IsAssignableFrom<XmlElement>(xml.Item);
        }

        [Fact]
        public void ExportDialogAddsTheExtensionAndPutsTheChosenFolderFirst()
        {
            // The old folder comes first in the suggestions and the test folder second.
            var suggestions = new StringCollection { "/data/old", folder };
            using (var dialog = new ExportDialog("Export", new CsvExportSettings(), suggestions, "bp", "csv"))
            {
                // Before any change, the path joins the first suggestion with the default name and
                // extension.
                Assert.Equal(Path.Combine("/data/old", "bp.csv"), dialog.FileNamePath);

                Control[] controls = All(dialog).ToArray();
                controls.OfType<ComboBox>().Single(c => c.Text == "/data/old").Text = folder;
                // "bp.CSV" already ends in the extension, in another case, so no second ".csv" is
                // appended.
                controls.OfType<TextBox>().Single(t => t.Text == "bp").Text = "bp.CSV";
                Assert.Equal(Path.Combine(folder, "bp.CSV"), dialog.FileNamePath);

                // The dialog must be shown for the click to run. Clicking OK moves the chosen
                // folder to the front of the suggestions.
                dialog.Show();
                controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                Assert.Equal(new[] { folder, "/data/old" }, suggestions.Cast<string>());
            }
        }

        /// <summary>
        /// Yields every descendant depth first, each control before its own children.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control descendant in All(child))
                {
                    yield return descendant;
                }
            }
        }
    }
}
