/*
 * Checks two things about reference-model attributes. First, the attribute list for ELEMENT hides
 * whatever the embedded exclude list names. Second, on a copied template, an entry's properties
 * show its subjects, and an attribute node made visible still appears after the file is saved and
 * opened again. The second test works in a temporary folder that its finally block deletes. It
 * puts its own designer in the program's static field before any window is created.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using TemplateTool.RMAttributes;
using Xunit;

namespace TemplateTool.Tests
{
    public class RMAttributesTests
    {
        [Fact]
        public void TheEmbeddedExcludeListHidesTheAttributesItNames()
        {
            // FullName has the form "CLASS.attribute", so inherited attributes keep the name of
            // the class that declares them, such as LOCATABLE.
            var element = OpenEHR.GetAttributes("ELEMENT").Select(a => a.FullName).ToList();

            Assert.Contains("ELEMENT.value", element);
            Assert.Contains("LOCATABLE.name", element);
            Assert.DoesNotContain("LOCATABLE.archetype_node_id", element);
            // ELEMENT's ancestor ITEM, not ITEM_SINGLE, whose attribute is named "item"
            Assert.DoesNotContain("ITEM_SINGLE.item", element);
            // The exclude list is asked directly with a bare RMAttribute, so this checks the list
            // alone, not the filtering that GetAttributes does.
            Assert.True(new ExcludeList().Contains(new RMAttribute { ClassName = "LOCATABLE", Name = "archetype_details" }));
            Assert.False(new ExcludeList().Contains(new RMAttribute { ClassName = "LOCATABLE", Name = "name" }));
        }

        [Fact]
        public void AnEntryShowsItsSubjectsAndAnAttributeSetVisibleIsKeptOnSave()
        {
            // A GUID gives the folder a unique name, so the save below writes into a throwaway
            // copy and never into the shared test data.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                string file = Path.Combine(folder, "encounter_blood_pressure.oet");
                // Every file of the test repository is copied, because opening the template also
                // needs the archetypes it uses next to it.
                foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository")))
                    File.Copy(f, Path.Combine(folder, Path.GetFileName(f)));
                var repository = new TemplateRepository();
                repository.SetArchetypePaths(folder, null);
                repository.TemplatePath = folder;
                var designer = new TemplateDesigner();
                // The designer is stored by reflection in the program type's static
                // templateDesigner field, so code that reads that field sees this instance. It is
                // set before the first window is created.
                typeof(TemplateDesigner).Assembly.GetType("TemplateTool.Program").GetField("templateDesigner").SetValue(null, designer);
                designer.windowsManager.Repository = repository;
                // The window is built twice, once to edit and once to reload after saving. Message
                // boxes are turned off so a failure cannot block the test on a modal dialog.
                Func<DockedTemplateDisplay> open = () =>
                {
                    var window = (DockedTemplateDisplay)designer.windowsManager.CreateWindow(dockedFormType.TemplateDisplay);
                    window.TemplateDisplay.CanDisplayMessageBox = false;
                    Assert.True(window.OpenFile(file));
                    return window;
                };
                DockedTemplateDisplay display = open();
                // The path through the tree is positional. If the template's node order changes,
                // the cast gives null and the next line throws.
                TreeEhrNode entry = display.TemplateDisplay.tvTemplate.Nodes[1].Nodes[1].Nodes[0] as TreeEhrNode;
                Assert.Equal("Clinic blood pressure", entry.Text);

                // the properties window shows the entry's subjects, the openEHR subject relationships
                var properties = new dockedTemplateNodeProperties();
                properties.DisplayObjectProperties(entry);
                object shown = properties.PropertyGrid.SelectedObject;
                // The property is read through TypeDescriptor, the same way the property grid
                // reads it, so the value checked is the one the grid would list.
                var subjects = (ListValueItem[])TypeDescriptor.GetProperties(shown)["DataSubjects"].GetValue(shown);
                Assert.Contains("self", subjects.Select(s => s.ToString()));

                // Single throws if the entry has no attribute node named "subject", or more than
                // one.
                entry.rmAttributeNodes.Single(a => a.RMAttribute.Name == "subject").Visible = true;
                Assert.True(display.SaveFile());
                // A fresh window reads the saved file again, so finding a "subject"
                // RMAttributeNode under the entry shows that the Visible flag was written to disk.
                Assert.Contains(open().TemplateDisplay.tvTemplate.Nodes[1].Nodes[1].Nodes[0].Nodes.Cast<object>(), n => n is RMAttributeNode && ((RMAttributeNode)n).Label == "subject");
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
