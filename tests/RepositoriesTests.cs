using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using TemplateTool.ExplorerComponent;
using TemplateTool.KnowledgeRepository;
using System.ComponentModel;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace TemplateTool.Tests
{
    public class RepositoriesTests
    {
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");

        static void Collect(TreeNodeCollection nodes, List<string> names)
        {
            foreach (RepositoryTreeNode node in nodes)
            {
                if (node.RepositoryId != null) names.Add(node.Name);
                Collect(node.Nodes, names);
            }
        }

        /// <summary>Edits the settings' list in the repositories dialog, starting from an empty list, and closes it with OK.</summary>
        static void EditList(Action<BindingList<RepositoryData>> edit)
        {
            using (var dialog = new RepositoriesDialog())
            {
                var list = (BindingList<RepositoryData>)dialog.Controls.OfType<DataGridView>().Single().DataSource;
                list.Clear();
                edit(list);
                dialog.Show();
                dialog.DialogResult = DialogResult.OK;
                dialog.Close();
            }
        }

        [Fact]
        public void ChoosingARepositoryOfTheSettingsListChangesWhatTheWindowLists()
        {
            string second = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(second);
            File.Copy(Path.Combine(RepositoryFolder, "openEHR-EHR-CLUSTER.device.v1.adl"), Path.Combine(second, "openEHR-EHR-CLUSTER.device.v1.adl"));
            try
            {
                EditList(list =>
                {
                    list.Add(new RepositoryData("test") { ArchetypesPath = RepositoryFolder, TemplatesPath = RepositoryFolder });
                    list.Add(new RepositoryData("devices") { ArchetypesPath = second, TemplatesPath = second });
                });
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
                    button.ShowDropDown();
                    button.DropDownItems.OfType<RepositoryMenuItem>().Single(i => i.Text == "devices").PerformClick();
                    button.HideDropDown();

                    var names = new List<string>();
                    Collect(window.ArchetypeExplorer.tvDirectory.Nodes, names);
                    Assert.Equal(new[] { "openEHR-EHR-CLUSTER.device.v1" }, names);
                    Assert.Equal("devices", TemplateToolSettings.SelectedRepositoryData.RepositoryName);
                }
            }
            finally
            {
                EditList(list => { });
                Directory.Delete(second, true);
            }
        }
    }
}
