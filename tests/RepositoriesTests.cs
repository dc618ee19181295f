/*
 * Edits the repository list kept in the user settings through the repositories dialog. It then
 * picks one entry from the repository window's drop-down and checks that both the window's
 * archetype tree and the selected-repository setting follow that choice. Because the settings are
 * shared, the assembly-wide attribute turns off parallel test runs. The list is written before the
 * window exists and is emptied again in finally, so later tests start from an empty list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using TemplateTool.ExplorerComponent;
using TemplateTool.KnowledgeRepository;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

// the repository window and dialog tests share the user settings
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TemplateTool.Tests
{
    public class RepositoriesTests
    {
        /// <summary>
        /// The test data folder sits under the test assembly's base directory.
        /// </summary>
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");

        /// <summary>
        /// Walks the whole tree recursively and keeps only nodes that have a RepositoryId, so
        /// folder nodes are skipped and only item nodes are named. The foreach cast throws if any
        /// node is not a RepositoryTreeNode.
        /// </summary>
        static void Collect(TreeNodeCollection nodes, List<string> names)
        {
            foreach (RepositoryTreeNode node in nodes)
            {
                if (node.RepositoryId != null) names.Add(node.Name);
                Collect(node.Nodes, names);
            }
        }

        /// <summary>Fills the settings' list in the repositories dialog with the rows given and closes it with OK.</summary>
        static void EditList(params string[][] rows)
        {
            // The dialog is shown so that its controls exist. Each row is name, archetypes path
            // and templates path. Single throws unless the dialog has exactly one grid and one
            // button.
            using (var dialog = new RepositoriesDialog())
            {
                dialog.Show();
                var grid = dialog.Controls.OfType<DataGridView>().Single();
                grid.Rows.Clear();
                foreach (var row in rows)
                {
                    grid.Rows.Add(row);
                }
                dialog.Controls.OfType<Button>().Single().PerformClick();
            }
        }

        [Fact]
        public void ChoosingARepositoryOfTheSettingsListChangesWhatTheWindowLists()
        {
            // The second repository holds only the device archetype, so switching to it must leave
            // exactly one item in the tree.
            string second = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(second);
            File.Copy(Path.Combine(RepositoryFolder, "openEHR-EHR-CLUSTER.device.v1.adl"), Path.Combine(second, "openEHR-EHR-CLUSTER.device.v1.adl"));
            try
            {
                EditList(new[] { "test", RepositoryFolder, RepositoryFolder }, new[] { "devices", second, second });
                var repository = new TemplateRepository();
                repository.SetArchetypePaths(RepositoryFolder, null);
                repository.TemplatePath = RepositoryFolder;
                var manager = new WindowsManager(new DockPanel(), new ToolStrip(), new MenuStrip());
                manager.Repository = repository;
                using (var window = (DockedArchetypeRepository)manager.CreateWindow(dockedFormType.ArchetypeRepository))
                {
                    var button = window.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripDropDownButton>()
                        .Single(b => b.Name == "KnowledgeRepositoryDropDownButton");
                    // the window has its handle, as it has once docked, for the repository's change to be invoked on it
                    Assert.NotEqual(IntPtr.Zero, window.Handle);
                    // The drop-down is opened before the menu item is clicked and closed
                    // afterwards.
                    button.ShowDropDown();
                    button.DropDownItems.OfType<RepositoryMenuItem>().Single(i => i.Text == "devices").PerformClick();
                    button.HideDropDown();

                    var names = new List<string>();
                    Collect(window.ArchetypeExplorer.tvDirectory.Nodes, names);
                    // Only the device archetype is listed, which shows the window reloaded from
                    // the second folder rather than the first.
                    Assert.Equal(new[] { "openEHR-EHR-CLUSTER.device.v1" }, names);
                    Assert.Equal("devices", TemplateToolSettings.SelectedRepositoryData.RepositoryName);
                }
            }
            finally
            {
                // Called with no rows, EditList saves an empty list.
                EditList();
                Directory.Delete(second, true);
            }
        }
    }
}
