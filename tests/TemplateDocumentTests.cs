using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using Xunit.Abstractions;

namespace TemplateTool.Tests
{
    public class TemplateDocumentTests
    {
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");
        readonly ITestOutputHelper output;
        public TemplateDocumentTests(ITestOutputHelper output) { this.output = output; }

        static string Errs = "";
        static templateDisplay Open(string file)
        {
            openEHRTerminologySupport.openEhrTerminology.TerminologyDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Terminology");
            var repository = new TemplateRepository();
            repository.SetArchetypePaths(RepositoryFolder, null);
            repository.TemplatePath = RepositoryFolder;
            var manager = new WindowsManager(new DockPanel(), new ToolStrip(), new MenuStrip());
            manager.Repository = repository;
            var window = (DockedTemplateDisplay)manager.CreateWindow(dockedFormType.TemplateDisplay);
            window.TemplateDisplay.CanDisplayMessageBox = false;
            window.TemplateDisplay.DisplayErrors += (o, e) => Errs += e.ErrorText;
            Assert.True(window.OpenFile(file));
            return window.TemplateDisplay;
        }

        void Dump(TreeNodeCollection nodes, StringBuilder sb, string indent)
        {
            foreach (TreeEhrNode n in nodes)
            {
                sb.AppendLine(indent + n.Text + " | " + n.EhrNodeType + " | " + (n.EhrObject == null ? "-" : n.EhrObject.GetType().Name + " " + n.ArchetypePath() + " " + n.MinOccurs + ".." + n.MaxOccurs));
                Dump(n.Nodes, sb, indent + "  ");
            }
        }

        [Fact]
        public void Reader()
        {
            openEHRTerminologySupport.openEhrTerminology.TerminologyDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Terminology");
            var repository = new TemplateRepository();
            repository.SetArchetypePaths(RepositoryFolder, null);
            var r = new EhrReaders.EhrReader(new EhrReaders.TerminologyAccess(), null, false);
            r.SetRepository(repository);
            foreach (var id in new[] { "openEHR-EHR-COMPOSITION.encounter.v1", "openEHR-EHR-OBSERVATION.blood_pressure.v1", "openEHR-EHR-CLUSTER.device.v1" })
            {
                var o = r.MakeObject(new EhrClasses.openEHR.Common.Generic.ARCHETYPE_ID(id));
                var n = new TreeEhrNode(o);
                n.DisplaySlots();
            }
        }

        [Fact]
        public void DumpTree()
        {
            var display = Open(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet"));
            var sb = new StringBuilder();
            var parser = new EhrReaders.Template.TemplateParser(); parser.OpenFile(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet")); sb.AppendLine("parsed def: " + (parser.Template.definition == null ? "null" : parser.Template.definition.archetype_id) + " status " + parser.Status());
            Dump(display.tvTemplate.Nodes, sb, "");
            Assert.True(false, sb.ToString() + "\nERRORS: " + Errs + display.GetErrors() + typeof(templateDisplay).Assembly.GetType("TemplateTool.Documentation.DocumentErrors").GetMethod("GetAndClearErrors", System.Reflection.BindingFlags.Static|System.Reflection.BindingFlags.Public|System.Reflection.BindingFlags.NonPublic).Invoke(null, null));
        }
    }
}
