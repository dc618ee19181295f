/*
 * Drives the archetype repository window that the windows manager creates over the test
 * repository. One test checks the archetype and template trees. Two others check that a search
 * narrows the listing, over archetypes or, after the display type is switched, over templates. A
 * last test checks that OK in the repositories dialog selects the repository named by the grid's
 * current row. Searches rely on the window's timer, so the helper pumps the message loop for a
 * fixed time before the results are read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using TemplateTool.ExplorerComponent;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace TemplateTool.Tests
{
    public class RepositoryWindowTests
    {
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");

        /// <summary>The repository window as the main window's windows manager creates it, on the test repository.</summary>
        static DockedArchetypeRepository Window()
        {
            var repository = new TemplateRepository();
            repository.SetArchetypePaths(RepositoryFolder, null);
            repository.TemplatePath = RepositoryFolder;
            var manager = new WindowsManager(new DockPanel(), new ToolStrip(), new MenuStrip());
            manager.Repository = repository;
            return (DockedArchetypeRepository)manager.CreateWindow(dockedFormType.ArchetypeRepository);
        }

        /// <summary>
        /// Lists names in tree order, so the assertions also check the order of the items.
        /// </summary>
        static List<string> Leaves(Explorer explorer)
        {
            var names = new List<string>();
            Collect(explorer.tvDirectory.Nodes, names);
            return names;
        }

        /// <summary>
        /// Recurses through every level and keeps only nodes with a RepositoryId, so folders are
        /// left out.
        /// </summary>
        static void Collect(TreeNodeCollection nodes, List<string> names)
        {
            foreach (RepositoryTreeNode node in nodes)
            {
                if (node.RepositoryId != null) names.Add(node.Name);
                Collect(node.Nodes, names);
            }
        }

        /// <summary>Types into the window's search box and lets its timer run the search.</summary>
        static void Search(DockedArchetypeRepository window, string text)
        {
            // The search box is a TBSearch hosted in the window's tool strip, and the text is
            // typed into its inner TextBox.
            var box = window.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripControlHost>()
                .Select(h => h.Control).OfType<TBSearch>().Single();
            box.Controls.OfType<TextBox>().Single().Text = text;
            // Events are pumped for two seconds so the search timer can fire. A search that takes
            // longer than that would leave the results unread.
            var until = DateTime.Now.AddSeconds(2);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
            }
        }

        [Fact]
        public void ListsTheRepositoryAndASearchNarrowsIt()
        {
            using (var window = Window())
            {
                Assert.Equal(new[] { "openEHR-EHR-CLUSTER.device.v1", "openEHR-EHR-COMPOSITION.encounter.v1", "openEHR-EHR-OBSERVATION.blood_pressure.v1" },
                    Leaves(window.ArchetypeExplorer));
                Assert.Equal(new[] { "0f6d3c52-8b7e-4a41-9c2d-5e1a7b3f9d20" }, Leaves(window.TemplateExplorer));

                Search(window, "Pressure");

                Assert.Equal(new[] { "openEHR-EHR-OBSERVATION.blood_pressure.v1" }, Leaves(window.SearchExplorer));
            }
        }

        [Fact]
        public void WithTemplatesShownASearchMatchesTemplateNames()
        {
            using (var window = Window())
            {
                var display = window.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripDropDownButton>()
                    .Single(b => b.Name == "displayTypeToolStripDropDownButton");
                // The display is switched to templates before searching, so the search runs over
                // template names instead of archetypes.
                display.DropDownItems["templatesToolStripMenuItem"].PerformClick();

                Search(window, "clinic");

                // The template is matched by its name, yet the tree lists it under its node name.
                Assert.Equal(new[] { "0f6d3c52-8b7e-4a41-9c2d-5e1a7b3f9d20" }, Leaves(window.SearchExplorer));
            }
        }

        [Fact]
        public void EditRepositoryListSelectsTheRepositoryItsCurrentRowNames()
        {
            using (var dialog = new TemplateTool.KnowledgeRepository.RepositoriesDialog())
            {
                dialog.Show();
                var grid = dialog.Controls.OfType<DataGridView>().Single();
                grid.Rows.Clear();
                int row = grid.Rows.Add("Test", RepositoryFolder, RepositoryFolder);
                // Making a cell of the added row current is what the dialog uses to choose the
                // selected repository when OK is clicked.
                grid.CurrentCell = grid.Rows[row].Cells[0];
                dialog.Controls.OfType<Button>().Single().PerformClick();
            }

            // The selection is read back from the static settings after the dialog has been
            // disposed, which shows the choice was stored and is not held only in the dialog.
            var selected = TemplateToolSettings.SelectedRepositoryData;
            Assert.Equal("Test", selected.RepositoryName);
            Assert.Equal(RepositoryFolder, selected.ArchetypesPath);
            Assert.Equal(RepositoryFolder, selected.TemplatesPath);
        }
    }
}
