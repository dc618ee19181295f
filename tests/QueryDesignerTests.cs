using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures.Constraints;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using TemplateTool.Mapping;
using TemplateTool.Query;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace TemplateTool.Tests
{
    public class QueryDesignerTests
    {
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");
        const string BloodPressure = "openEHR-EHR-OBSERVATION.blood_pressure.v1";

        static WindowsManager Manager()
        {
            openEHRTerminologySupport.openEhrTerminology.TerminologyDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Terminology");
            var repository = new TemplateRepository();
            repository.SetArchetypePaths(RepositoryFolder, null);
            repository.TemplatePath = RepositoryFolder;
            var manager = new WindowsManager(new DockPanel(), new ToolStrip(), new MenuStrip());
            manager.Repository = repository;
            return manager;
        }

        /// <summary>The query window with an archetype added to its tree as a drop on the empty tree adds it.</summary>
        static DockedQueryDisplay QueryWindow(string archetypeId)
        {
            var window = (DockedQueryDisplay)Manager().CreateWindow(dockedFormType.QueryDisplay);
            QueryTreeDisplay tree = window.QueryTreeDisplay;
            tree.CanDisplayMessageBox = false;
            tree.AddArchetype(new ARCHETYPE_ID(archetypeId), tree.tvTemplate.Nodes, -1, new Occurrences("1..1"), "", false);
            tree.IsDirty = true;
            return window;
        }

        static QueryTreeEhrNode Node(TreeNodeCollection nodes, string nodeId)
        {
            foreach (TreeNode node in nodes)
            {
                QueryTreeEhrNode queryNode = node as QueryTreeEhrNode;
                if (queryNode != null && queryNode.EhrObject.NodeID == nodeId) return queryNode;
                QueryTreeEhrNode found = Node(node.Nodes, nodeId);
                if (found != null) return found;
            }
            return null;
        }

        static string QueryText(DockedQueryDisplay window)
        {
            return window.QueryTreeDisplay.Query.ToString().Replace(Environment.NewLine, " ");
        }

        [Fact]
        public void QueryOfAnArchetypeAndACriterion()
        {
            using (DockedQueryDisplay window = QueryWindow(BloodPressure))
            {
                Assert.Equal("SELECT c FROM EHR e CONTAINS COMPOSITION c CONTAINS OBSERVATION a1 [" + BloodPressure + "]", QueryText(window));

                Node(window.QueryTreeDisplay.tvTemplate.Nodes, "at0004").Value = "> 100";

                Assert.Equal("SELECT c FROM EHR e CONTAINS COMPOSITION c CONTAINS OBSERVATION a1 [" + BloodPressure + "]"
                    + " WHERE a1/data[at0001]/events[at0002]/data[at0003]/items[at0004]/value/magnitude > 100", QueryText(window));
            }
        }

        [Fact]
        public void MappingSavedAndReadBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".eam");
            var manager = Manager();
            using (var map = (dockedMap)manager.CreateWindow(dockedFormType.Map))
            {
                File.WriteAllText(file, map.GetXml());
                Assert.True(map.OpenFile(file));
                var rows = (BindingSource)map.DataGrid.DataSource;
                DataRowView row = (DataRowView)rows.AddNew();
                row["TemplatePath"] = "/data[at0001]/events[at0002]/data[at0003]/items[at0004]";
                row["Attribute"] = "magnitude";
                row["Input"] = "SYSTOLIC";
                rows.EndEdit();
                Assert.True(map.IsDirty);
                Assert.True(map.SaveFile());
            }
            using (var map = (dockedMap)manager.CreateWindow(dockedFormType.Map))
            {
                Assert.True(map.OpenFile(file));
                DataRowView row = ((BindingSource)map.DataGrid.DataSource).Cast<DataRowView>().Single();
                Assert.Equal("SYSTOLIC", row["Input"]);
                Assert.Equal("magnitude", row["Attribute"]);
            }
            File.Delete(file);
        }
    }
}
