/*
 * Drives the query designer, its results window, the EHR session window and the mapping window
 * through a windows manager, and checks the query text they build, what a run returns, a CSV
 * export and a saved mapping. Manager gives a fresh repository and manager on the test repository
 * folder at each call, and QueryWindow puts one archetype at the top of a query tree. Node and All
 * walk tree nodes and nested controls depth first to reach what a test acts on. The run test first
 * commits an encounter straight through the server, then logs in through the session window, runs
 * a query and logs out again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Path = System.IO.Path;
using System.Linq;
using System.Windows.Forms;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures.Constraints;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using TalroTor.EhrBank;
using TalroTor.EhrGateApi;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Composition.Content;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.DataStructures.History;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using TemplateTool.FormDesigner;
using TemplateTool.Mapping;
using TemplateTool.Query;
using OeList = TalroTor.OpenEhrV1.Support.Assumed;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace TemplateTool.Tests
{
    /// <summary>
    /// Test classes in one xUnit collection run one after another, not in parallel, so tests under
    /// this collection name do not reach the server at the same time.
    /// </summary>
    [Collection("EHR server")]
    public class QueryDesignerTests
    {
        /// <summary>
        /// Resolved against the directory the tests run from, so the data/repository folder has to
        /// sit beside the test assembly.
        /// </summary>
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");
        const string BloodPressure = "openEHR-EHR-OBSERVATION.blood_pressure.v1";

        /// <summary>
        /// Each call makes a new repository and manager, so windows from separate calls share
        /// nothing beyond the terminology folder setting.
        /// </summary>
        static WindowsManager Manager()
        {
            // This is a shared setting, not a value passed to the repository, so setting it here
            // also holds for windows made by later calls.
            openEHRTerminologySupport.openEhrTerminology.TerminologyDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Terminology");
            var repository = new TemplateRepository();
            // Archetypes and templates are both read from the one folder.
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
            // Set before the archetype is added, so any message raised while adding it follows
            // this setting.
            tree.CanDisplayMessageBox = false;
            // Added among the tree view's top-level nodes; the query then names it as the
            // contained OBSERVATION with alias a1, as the expected text below shows.
            tree.AddArchetype(new ARCHETYPE_ID(archetypeId), tree.tvTemplate.Nodes, -1, new Occurrences("1..1"), "", false);
            tree.IsDirty = true;
            return window;
        }

        [Fact]
        public void TheQueryDesignWindowTypeOpensTheQueryWindowOnTheRepository()
        {
            using (var window = (DockedQueryDisplay)Manager().CreateWindow(dockedFormType.QueryDesign))
                Assert.NotNull(window.QueryTreeDisplay.Repository);
        }

        /// <summary>
        /// Searches the tree depth first, checking each node before its children. Nodes of other
        /// types are passed over, but their children are still searched. The first match wins, and
        /// null comes back when no node has the id.
        /// </summary>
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

        /// <summary>
        /// The query prints over several lines; joining them with spaces lets the expected text be
        /// written as one line.
        /// </summary>
        static string QueryText(DockedQueryDisplay window)
        {
            return window.QueryTreeDisplay.Query.ToString().Replace(Environment.NewLine, " ");
        }

        [Fact]
        public void QueryOfAnArchetypeAndACriterion()
        {
            using (DockedQueryDisplay window = QueryWindow(BloodPressure))
            {
                // While no node has a value, the query has no WHERE clause, and the EHR id stays
                // the $ehrUid parameter.
                Assert.Equal("SELECT c FROM EHR e [ehr_id/value = $ehrUid] CONTAINS COMPOSITION c CONTAINS OBSERVATION a1 [" + BloodPressure + "]", QueryText(window));

                // at0004 is looked for anywhere in the tree; giving it a comparison as its Value
                // adds the condition checked below.
                Node(window.QueryTreeDisplay.tvTemplate.Nodes, "at0004").Value = "> 100";

                // The condition's path runs from a1 through data[at0001], events[at0002] and
                // data[at0003] to items[at0004], with value/magnitude added for the comparison ">
                // 100".
                Assert.Equal("SELECT c FROM EHR e [ehr_id/value = $ehrUid] CONTAINS COMPOSITION c CONTAINS OBSERVATION a1 [" + BloodPressure + "]"
                    + " WHERE a1/data[at0001]/events[at0002]/data[at0003]/items[at0004]/value/magnitude > 100", QueryText(window));
            }
        }

        /// <summary>
        /// An encounter holding a blood pressure reading, committed to the EHR of the session
        /// window's subject straight through the server.
        /// </summary>
        static void CommitEncounter(string ehrUid, double systolic)
        {
            IOpenEhrServer server = EhrServerFactory.Create();
            string sessionId = server.OpenSession("clinician", "secret");
            AuditDetails audit = new AuditDetails("test", OpenEhrFactory.Instance.DvCodedText(AuditChangeType.Creation));
            // Built from the inside out: the reading goes into an item tree, a point event, a
            // history, the observation and then the composition. The node ids at0004 up to at0001
            // match the path the query designer writes, so a condition on at0004's magnitude
            // reaches this value.
            Element reading = new Element { ArchetypeNodeId = "at0004", Name = new DvText("Systolic"), Value = new DvQuantity(systolic, "mm[Hg]") };
            ItemTree tree = new ItemTree { ArchetypeNodeId = "at0003", Name = new DvText("blood pressure"), Items = new OeList.List<Item> { reading } };
            PointEvent<ItemStructure> anyEvent = new PointEvent<ItemStructure> { ArchetypeNodeId = "at0002", Name = new DvText("any event"), Data = tree };
            History<ItemStructure> history = new History<ItemStructure> { ArchetypeNodeId = "at0001", Name = new DvText("history"),
                Events = new OeList.List<Event<ItemStructure>> { anyEvent } };
            Observation observation = new Observation { ArchetypeNodeId = BloodPressure, Name = new DvText("Blood pressure"),
                ArchetypeDetails = new Archetyped(new ArchetypeId(BloodPressure), null, "1.0.1"), Data = history };
            // One new version id serves both as the composition's Uid and as the id of the version
            // that carries it.
            ObjectVersionId versionUid = ObjectVersionId.CreateNew(new HierObjectId("test"));
            Composition composition = new Composition { ArchetypeNodeId = "openEHR-EHR-COMPOSITION.encounter.v1", Name = new DvText("Encounter"), Uid = versionUid,
                Category = new DvCodedText("event", "433", "openehr"), Content = new OeList.List<ContentItem> { observation } };
            // The composition is committed as a complete original version, with a contribution
            // reference made from a new object id.
            OriginalVersion<Composition> version = new OriginalVersion<Composition>(versionUid, null,
                OpenEhrFactory.Instance.DvCodedText(VersionLifecycleState.Complete), audit,
                new ObjectRef(HierObjectId.NewObjectId(), "local", "CONTRIBUTION"), composition);
            // The commit has to report success for the test to go on.
            Assert.Equal(CommitStatus.Succeeded, server.CommitContribution(sessionId, new HierObjectId(ehrUid), audit, new IVersion[] { version }));
            server.CloseSession(sessionId);
        }

        static void Wait(Func<bool> done)
        {
            // Polls done while pumping the message loop, so work the UI posts can run. It gives up
            // after 30 seconds even when done is still false, and leaves the check to the caller.
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < until)
                Application.DoEvents();
        }

        [Fact]
        public void QueryRunShowsTheStoredComposition()
        {
            // the subject's EHR, as the session window finds it
            EhrGateConfiguration settings = new EhrGateConfiguration();
            settings.Password = "secret";
            EhrGate gate = new EhrGate();
            gate.OpenSession(settings.UserName, gate.AuthenticateUser(settings.UserName, settings.Password));
            // An EHR for the configured subject is reused when one is found, and a new one is
            // created only when none exists.
            string ehrUid = gate.FindEhr(settings.SubjectId, settings.SubjectNamespace) ?? gate.CreateEhr(settings.SubjectId, settings.SubjectNamespace, "test");
            gate.CloseSession();
            // Committed before any window opens, with 131 as the value that the query below asks
            // for.
            CommitEncounter(ehrUid, 131);

            // A real form is shown, so the docked windows are created on screen and take part in
            // the message loop that Wait pumps.
            using (Form main = new Form())
            {
                DockPanel panel = new DockPanel { Dock = DockStyle.Fill };
                panel.Theme = new DockPanelTheme(panel.Theme);
                main.Controls.Add(panel);
                ToolStrip toolBar = new ToolStrip();
                // Buttons with these names are put on the tool strip before the manager is made
                // over it.
                toolBar.Items.Add(new ToolStripButton { Name = "saveToolStripButton" });
                toolBar.Items.Add(new ToolStripButton { Name = "saveAllToolStripButton" });
                main.Show();
                WindowsManager manager = new WindowsManager(panel, toolBar, new MenuStrip());
                // The repository comes from a separate manager made by Manager, so this one reads
                // the same test folder.
                manager.Repository = Manager().Repository;

                var session = (DockedEhrGateSession)manager.OpenWindow(dockedFormType.EhrGate);
                // Found by its runtime type name among every nested control of the session window;
                // Single fails if there is none or more than one.
                Button logIn = All(session).OfType<Button>().Single(b => b.GetType().Name == "LoginButton");
                logIn.PerformClick();
                // Logging in completes through the message loop, so the test pumps it until
                // LoggedIn is set or the wait runs out; the tab text is shown if it failed.
                Wait(() => session.LoggedIn);
                Assert.True(session.LoggedIn, session.TabText);
                // The finally clicks the same button a second time. The check after it expects
                // that click to leave the session logged out, even when the query part fails.
                try
                {

                var query = (DockedQueryDisplay)manager.OpenWindow(dockedFormType.QueryDisplay);
                QueryTreeDisplay tree = query.QueryTreeDisplay;
                tree.CanDisplayMessageBox = false;
                tree.AddArchetype(new ARCHETYPE_ID(BloodPressure), tree.tvTemplate.Nodes, -1, new Occurrences("1..1"), "", false);
                tree.IsDirty = true;
                // The same value as the committed reading, so the condition matches it.
                Node(tree.tvTemplate.Nodes, "at0004").Value = "= 131";
                // The execute button is looked up by name among the buttons of all tool strips
                // inside the query window.
                All(query).OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripButton>()).Single(b => b.Name == "toolStripButtonExecuteQuery").PerformClick();

                // Results appear in a window of their own, found through the manager; exactly one
                // is expected.
                DockedQueryResults results = (DockedQueryResults)manager.FindWindow(dockedFormType.QueryResults).Single();
                DataTable rows = (DataTable)All(results).OfType<DataGridView>().Single().DataSource;
                // One row, whose first column holds the committed composition's name.
                Assert.Equal("Encounter", rows.Rows.Cast<DataRow>().Single()[0]);
                }
                finally
                {
                    session.Activate();
                    logIn.PerformClick();
                }
                // Logged out by the second click in the finally.
                Assert.False(session.LoggedIn);
            }
        }

        [Fact]
        public void QueryResultsExportedAsCsvGiveAHeaderAndALinePerRow()
        {
            // Two rows, one holding a comma and embedded quotes that the CSV writer has to quote
            // and escape.
            DataTable table = new DataTable();
            table.Columns.Add("Composition");
            table.Columns.Add("Comment");
            table.Rows.Add("Encounter", "left arm, \"sitting\"");
            table.Rows.Add("Encounter", "right arm");
            // A GUID name with no extension; the file read back at the end has ".csv" added to it.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            using (DockedQueryResults results = new DockedQueryResults())
            using (Timer accept = new Timer { Interval = 200 })
            {
                // The private DisplayResults is called through reflection to fill the grid without
                // running a query.
                typeof(DockedQueryResults).GetMethod("DisplayResults", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(results, new object[] { table });
                // the dialog opens in a folder that is there (Mono's opens in the last one used)
                ((FileDialog)typeof(DockedQueryResults).GetField("saveFileDialog1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(results)).InitialDirectory = Path.GetTempPath();
                // the file name typed into the save dialog, then its Save button
                accept.Tick += delegate
                {
                    // The dialog is found among the open forms by its title; until it appears, the
                    // tick does nothing and the timer keeps polling every 200 ms.
                    Form dialog = Application.OpenForms.Cast<Form>().SingleOrDefault(f => f.Text == "Export as CSV");
                    if (dialog == null) return;
                    // Stopped as soon as the dialog is found, so the dialog is answered only once.
                    accept.Stop();
                    // The file name box is the one combo box whose style lets text be typed.
                    All(dialog).OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    dialog.AcceptButton.PerformClick();
                };
                accept.Start();
                // The menu item opens the dialog modally, so this call returns only after the
                // timer has accepted it. The timer's ticks run inside the dialog's own message
                // loop.
                All(results).OfType<DataGridView>().Single().ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Export as CSV").PerformClick();
            }
            // A field with a comma or quotes is quoted, and each inner quote is doubled: left arm,
            // "sitting" becomes "left arm, ""sitting""". The field right arm is written as it is.
            Assert.Equal(new[] { "Composition,Comment", "Encounter,\"left arm, \"\"sitting\"\"\"", "Encounter,right arm" }, File.ReadAllLines(file + ".csv"));
            File.Delete(file + ".csv");
        }

        /// <summary>
        /// Yields every descendant of control depth first, each child before its own children, but
        /// not control itself. It is lazy, so the controls are walked only as the caller
        /// enumerates.
        /// </summary>
        static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control inner in All(child)) yield return inner;
            }
        }

        [Fact]
        public void MappingSavedAndReadBack()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".eam");
            var manager = Manager();
            using (var map = (dockedMap)manager.CreateWindow(dockedFormType.Map))
            {
                // The empty map's own XML is written to the file and opened, so the window is
                // bound to that path and SaveFile later writes there.
                File.WriteAllText(file, map.GetXml());
                Assert.True(map.OpenFile(file));
                // a row as a node dropped on the map adds it
                DataTable table = ((DataView)((BindingSource)map.DataGrid.DataSource).List).Table;
                DataRow row = table.NewRow();
                row["TemplatePath"] = "/data[at0001]/events[at0002]/data[at0003]/items[at0004]";
                row["Attribute"] = "magnitude";
                row["Input"] = "SYSTOLIC";
                table.Rows.Add(row);
                // Adding a row to the table is enough to mark the map as changed.
                Assert.True(map.IsDirty);
                Assert.True(map.SaveFile());
            }
            using (var map = (dockedMap)manager.CreateWindow(dockedFormType.Map))
            {
                Assert.True(map.OpenFile(file));
                // A second window reads the file back and finds exactly the one row that was
                // added.
                DataRowView row = ((BindingSource)map.DataGrid.DataSource).Cast<DataRowView>().Single();
                Assert.Equal("SYSTOLIC", row["Input"]);
                Assert.Equal("magnitude", row["Attribute"]);
            }
            File.Delete(file);
        }
    }
}
