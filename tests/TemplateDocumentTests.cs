using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EhrReaders.Template;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace TemplateTool.Tests
{
    public class TemplateDocumentTests : IDisposable
    {
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        readonly WindowsManager manager;
        string errors = "";

        /// <summary>The template windows as the main window's windows manager makes them, on a copy of the test repository.</summary>
        public TemplateDocumentTests()
        {
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(RepositoryFolder))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            openEHRTerminologySupport.openEhrTerminology.TerminologyDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Terminology");
            var repository = new TemplateRepository();
            repository.SetArchetypePaths(folder, null);
            repository.TemplatePath = folder;
            manager = new WindowsManager(new DockPanel(), new ToolStrip(), new MenuStrip());
            manager.Repository = repository;
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        templateDisplay NewWindow()
        {
            var window = (DockedTemplateDisplay)manager.CreateWindow(dockedFormType.TemplateDisplay);
            window.TemplateDisplay.CanDisplayMessageBox = false;
            window.TemplateDisplay.DisplayErrors += (sender, e) => errors += e.ErrorText;
            return window.TemplateDisplay;
        }

        templateDisplay Open(string name)
        {
            templateDisplay display = NewWindow();
            Assert.True(((DockedTemplateDisplay)display.Parent).OpenFile(Path.Combine(folder, name)));
            Assert.Equal("", errors);
            return display;
        }

        static TreeEhrNode Find(TreeNodeCollection nodes, string text)
        {
            foreach (TreeEhrNode node in nodes)
            {
                if (node.Text == text) return node;
                TreeEhrNode found = Find(node.Nodes, text);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Sets a property of a node as the properties window's grid does.</summary>
        static void Edit(TreeEhrNode node, string property, object value)
        {
            var properties = new dockedTemplateNodeProperties();
            properties.DisplayObjectProperties(node);
            object shown = properties.PropertyGrid.SelectedObject;
            TypeDescriptor.GetProperties(shown)[property].SetValue(shown, value);
        }

        [Fact]
        public void OpensATemplateAsTheTreeOfItsArchetypes()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");

            var root = (TreeEhrNode)display.tvTemplate.Nodes[1];
            Assert.Equal("Encounter", root.Text);
            TreeEhrNode observation = Find(root.Nodes, "Findings").Nodes.Cast<TreeEhrNode>().Single();
            Assert.Equal("Clinic blood pressure", observation.Text);
            Assert.Equal("openEHR-EHR-OBSERVATION.blood_pressure.v1", observation.EhrObject.ArchetypeID.Value);
            Assert.Equal(3, Find(observation.Nodes, "any event").MaxOccurs);
            Assert.NotNull(Find(observation.Nodes, "Systolic pressure"));
            Assert.Equal(0, Find(observation.Nodes, "Comment").MaxOccurs);
            Assert.Equal("openEHR-EHR-CLUSTER.device.v1", Find(observation.Nodes, "Cuff").EhrObject.ArchetypeID.Value);
            Assert.Equal(new[] { "Routine check", "Follow-up" }, Find(root.Nodes, "Reason").TemplateListValues.Select(v => v.ToString()));
        }

        [Fact]
        public void ARenamedExcludedAndNarrowedNodeIsSavedAndReadBack()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");
            Edit(Find(display.tvTemplate.Nodes, "Position"), "ItemName", "Arm position");
            Edit(Find(display.tvTemplate.Nodes, "Diastolic"), "Cardinality", "[0..1],[0..0]");
            Edit(Find(display.tvTemplate.Nodes, "Cuff count"), "Cardinality", "[0..1],[1..1]");
            Edit(Find(display.tvTemplate.Nodes, "Device label"), "ListValueSet", new[] { new ListValueItem("Left arm", ListValueItem.ValueState.Added), new ListValueItem("Right arm", ListValueItem.ValueState.Added) });
            Assert.True(display.IsDirty);
            Assert.True(display.SaveFile());

            templateDisplay reopened = Open("encounter_blood_pressure.oet");
            Assert.Null(Find(reopened.tvTemplate.Nodes, "Position"));
            Assert.NotNull(Find(reopened.tvTemplate.Nodes, "Arm position"));
            Assert.Equal(0, Find(reopened.tvTemplate.Nodes, "Diastolic").MaxOccurs);
            Assert.Equal(1, Find(reopened.tvTemplate.Nodes, "Cuff count").MinOccurs);
            Assert.Equal(3, Find(reopened.tvTemplate.Nodes, "any event").MaxOccurs);
            Assert.Equal(new[] { "Left arm", "Right arm" }, Find(reopened.tvTemplate.Nodes, "Device label").TemplateListValues.Select(v => v.ToString()));
        }
    }
}
