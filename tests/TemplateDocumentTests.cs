/*
 * Drives the template designer's windows end to end on a copy of the test repository. It opens,
 * edits, saves and reopens templates, exports operational templates, maps tree nodes to an input
 * file, and checks which window the main window treats as active. Each test gets a new instance:
 * the constructor copies the repository into a fresh temporary folder, registers a new main window
 * in the program's static field and points the terminology service setting at the fixture's
 * server. Dispose deletes the folder and restores that setting. Helpers set properties through the
 * properties window, and raise drag, key and mouse events by invoking Control's protected handlers
 * through reflection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EhrReaders.Template;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using Xunit;

namespace TemplateTool.Tests
{
    /// <summary>
    /// One fixture instance is shared by all tests of the class, while xUnit makes the class itself
    /// anew for each test.
    /// </summary>
    public class TemplateDocumentTests : IDisposable, IClassFixture<OtsServerFixture>
    {
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");
        /// <summary>
        /// A new folder for each test, so files saved in one test leave the other tests' copies
        /// untouched.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        readonly WindowsManager manager;
        readonly TemplateDesigner designer;
        /// <summary>
        /// Never reset within a test, so an error reported by any window made through NewWindow
        /// fails every later Open in that test.
        /// </summary>
        string errors = "";
        readonly TemplateToolSettings settings = new TemplateToolSettings();
        /// <summary>
        /// The service address found before the constructor changed it; Dispose puts it back.
        /// </summary>
        readonly string terminologyService;

        /// <summary>The template windows as the main window's windows manager makes them, on a copy of the test repository.</summary>
        public TemplateDocumentTests(OtsServerFixture ots)
        {
            Directory.CreateDirectory(folder);
            // Only the files at the top of the repository folder are copied.
            foreach (string file in Directory.GetFiles(RepositoryFolder))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            openEHRTerminologySupport.openEhrTerminology.TerminologyDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Terminology");
            var repository = new TemplateRepository();
            repository.SetArchetypePaths(folder, null);
            repository.TemplatePath = folder;
            // the main window, as Program.Main makes it; the template windows report to its status bar
            designer = new TemplateDesigner();
            // a coded list's editor looks up the terminology service's terminologies (set after the
            // main window, whose first start of a build reloads the settings)
            terminologyService = settings.OTSWebServiceURL;
            settings.OTSWebServiceURL = ots.Url;
            // The program's static field is given this main window, so code that reaches the main
            // window through that field finds the one the test drives. The last test reads it back
            // from there.
            typeof(TemplateDesigner).Assembly.GetType("TemplateTool.Program").GetField("templateDesigner").SetValue(null, designer);
            manager = designer.windowsManager;
            // Set after the main window is made, so its manager reads the copy in the temporary
            // folder.
            manager.Repository = repository;
        }

        public void Dispose()
        {
            // a main window shown is disposed here (Mono finalises its controls off the UI thread)
            if (designer.Created)
            {
                designer.Dispose();
            }
            // The folder is deleted together with everything the test saved into it.
            Directory.Delete(folder, true);
            settings.OTSWebServiceURL = terminologyService;
        }

        /// <summary>The main window shown (its Load hooks its menus to the active window) on the test repository, with no template open.</summary>
        void Show()
        {
            // The repository is kept across Show and set again after it, so windows read the
            // temporary copy even if showing the main window changes it. Template windows open
            // after showing are closed, so the test starts with none.
            TemplateRepository repository = manager.Repository;
            designer.Show();
            Application.DoEvents();
            manager.Repository = repository;
            manager.FindWindow(dockedFormType.TemplateDisplay).ForEach(window => window.Close());
        }

        ToolStripMenuItem Menu(string name)
        {
            // Reads a private field of the main window by name; a name with no such field fails
            // with a null reference.
            return (ToolStripMenuItem)typeof(TemplateDesigner).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(designer);
        }

        templateDisplay NewWindow()
        {
            var window = (DockedTemplateDisplay)manager.CreateWindow(dockedFormType.TemplateDisplay);
            window.TemplateDisplay.CanDisplayMessageBox = false;
            // Errors from every window made here are appended to the shared string.
            window.TemplateDisplay.DisplayErrors += (sender, e) => errors += e.ErrorText;
            return window.TemplateDisplay;
        }

        templateDisplay Open(string name)
        {
            templateDisplay display = NewWindow();
            // The display's parent is the docked window, which does the opening.
            Assert.True(((DockedTemplateDisplay)display.Parent).OpenFile(Path.Combine(folder, name)));
            Assert.Equal("", errors);
            return display;
        }

        /// <summary>
        /// Searches by node text, depth first and each node before its children, and returns the
        /// first match or null. Every node is cast to TreeEhrNode, so a node of another type
        /// throws.
        /// </summary>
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
            // The edit goes through the property descriptor of the object the grid shows, as a
            // grid edit does. A property name that is not there gives null and throws.
            properties.DisplayObjectProperties(node);
            object shown = properties.PropertyGrid.SelectedObject;
            TypeDescriptor.GetProperties(shown)[property].SetValue(shown, value);
        }

        /// <summary>Drops an archetype of the repository window onto a node of the shown tree (onto its empty part when null).</summary>
        static void Drop(templateDisplay display, string archetypeId, TreeEhrNode target)
        {
            var tree = display.tvTemplate;
            // With no target, the point is 2 pixels in from the tree's bottom-left corner;
            // otherwise it is 2 pixels inside the target's bounds.
            var where = target == null ? new System.Drawing.Point(2, tree.Height - 2) : new System.Drawing.Point(target.Bounds.X + 2, target.Bounds.Y + 2);
            where = tree.PointToScreen(where);
            var data = new DataObject();
            // The dragged data points at the archetype file in the original repository folder, not
            // in the copy.
            data.SetData(typeof(RepositoryArchetypeID), new RepositoryArchetypeID(Path.Combine(RepositoryFolder, archetypeId + ".adl"), true));
            // No real drag takes place: the tree's protected OnDragDrop is called directly, with
            // the point in screen coordinates as a real drop gives it.
            typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(tree, new object[] { new DragEventArgs(data, 0, where.X, where.Y, DragDropEffects.Copy, DragDropEffects.Copy) });
            // Lets any work the drop posted to the message loop run before the caller checks the
            // result.
            Application.DoEvents();
        }

        [Fact]
        public void ANewTemplateTakesItsRootAndFillsASlotFromTheRepository()
        {
            templateDisplay display = NewWindow();
            var form = (Form)display.Parent;
            // Shown so the tree nodes get the bounds that the drop points are taken from.
            form.Show();
            Application.DoEvents();
            Drop(display, "openEHR-EHR-COMPOSITION.encounter.v1", null);
            // The tree's second top-level node is the template's root.
            var root = (TreeEhrNode)display.tvTemplate.Nodes[1];
            // Expanded and pumped, so the Findings node is laid out before a drop is aimed at its
            // bounds.
            root.Expand();
            Application.DoEvents();
            Drop(display, "openEHR-EHR-OBSERVATION.blood_pressure.v1", Find(root.Nodes, "Findings"));
            form.Hide();

            Assert.Equal("", errors);
            Assert.Equal("openEHR-EHR-OBSERVATION.blood_pressure.v1", Find(root.Nodes, "Findings").Nodes.Cast<TreeEhrNode>().Single().EhrObject.ArchetypeID.Value);
            // The template's definition holds the observation as the root's only content item, at
            // the path of the slot it filled.
            var content = ((EhrReaders.Template.COMPOSITION)display.Template.definition).Content.Single();
            Assert.Equal("openEHR-EHR-OBSERVATION.blood_pressure.v1", content.archetype_id);
            Assert.Equal("/content[at0003]", content.path);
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
            // Occurrences come from the template: the event allows at most 3, and Comment stays in
            // the tree with a maximum of 0.
            Assert.Equal(3, Find(observation.Nodes, "any event").MaxOccurs);
            Assert.NotNull(Find(observation.Nodes, "Systolic pressure"));
            Assert.Equal(0, Find(observation.Nodes, "Comment").MaxOccurs);
            Assert.Equal("openEHR-EHR-CLUSTER.device.v1", Find(observation.Nodes, "Cuff").EhrObject.ArchetypeID.Value);
            // The reason list shows the values the template sets, in their order.
            Assert.Equal(new[] { "Routine check", "Follow-up" }, Find(root.Nodes, "Reason").TemplateListValues.Select(v => v.ToString()));
        }

        [Fact]
        public void SlotsAdmitWhatTheirIncludesNameAndArchetypesKeepTheirTermBindings()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");

            // include the blood pressure observation: none other; a slot of one place, filled: none more
            TreeEhrNode findings = Find(display.tvTemplate.Nodes, "Findings");
            Assert.True(findings.HasSlotForArchetype("openEHR-EHR-OBSERVATION.blood_pressure.v1"));
            Assert.False(findings.HasSlotForArchetype("openEHR-EHR-OBSERVATION.pulse.v1"));
            Assert.False(Find(display.tvTemplate.Nodes, "Device").HasSlotForArchetype("openEHR-EHR-CLUSTER.device.v1"));
            // include the device cluster and its specialisations, exclude any other
            templateDisplay empty = NewWindow();
            // Added to a new, empty window, the archetype gives the device slot as the archetype
            // alone defines it.
            empty.AddArchetype(new EhrClasses.openEHR.Common.Generic.ARCHETYPE_ID("openEHR-EHR-OBSERVATION.blood_pressure.v1"), empty.tvTemplate.Nodes, -1, null, "", false);
            TreeEhrNode device = Find(empty.tvTemplate.Nodes, "Device");
            Assert.True(device.HasSlotForArchetype("openEHR-EHR-CLUSTER.device-cuff.v1"));
            Assert.False(device.HasSlotForArchetype("openEHR-EHR-CLUSTER.battery.v1"));

            // Term bindings are kept per archetype id; at0000 has a bound code, while at0004 has
            // no binding.
            EhrReaders.Bindings bindings = display.TermBindings["openEHR-EHR-OBSERVATION.blood_pressure.v1"];
            Assert.Equal("163020007", bindings.TerminologyPhraseForCode("at0000").Code);
            Assert.False(bindings.HasBinding("at0004"));
        }

        [Fact]
        public void ARenamedExcludedAndNarrowedNodeIsSavedAndReadBack()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");
            Edit(Find(display.tvTemplate.Nodes, "Position"), "ItemName", "Arm position");
            // Of the two ranges, the second is the one read back as the node's occurrences: [0..0]
            // gives a maximum of 0 here, and [1..1] gives a minimum of 1 below.
            Edit(Find(display.tvTemplate.Nodes, "Diastolic"), "Cardinality", "[0..1],[0..0]");
            Edit(Find(display.tvTemplate.Nodes, "Cuff count"), "Cardinality", "[0..1],[1..1]");
            // The new list values are marked Added and come back as the node's list.
            Edit(Find(display.tvTemplate.Nodes, "Device label"), "ListValueSet", new[] { new ListValueItem("Left arm", ListValueItem.ValueState.Added), new ListValueItem("Right arm", ListValueItem.ValueState.Added) });
            Assert.True(display.IsDirty);
            Assert.True(display.SaveFile());

            templateDisplay reopened = Open("encounter_blood_pressure.oet");
            // Once reopened, the node is found only under its new name.
            Assert.Null(Find(reopened.tvTemplate.Nodes, "Position"));
            Assert.NotNull(Find(reopened.tvTemplate.Nodes, "Arm position"));
            Assert.Equal(0, Find(reopened.tvTemplate.Nodes, "Diastolic").MaxOccurs);
            Assert.Equal(1, Find(reopened.tvTemplate.Nodes, "Cuff count").MinOccurs);
            // The event's rule, left untouched here, survives the save.
            Assert.Equal(3, Find(reopened.tvTemplate.Nodes, "any event").MaxOccurs);
            Assert.Equal(new[] { "Left arm", "Right arm" }, Find(reopened.tvTemplate.Nodes, "Device label").TemplateListValues.Select(v => v.ToString()));
            // the occurrences the template sets on the observation, as its archetype's root, stay
            var content = ((EhrReaders.Template.COMPOSITION)reopened.Template.definition).Content.Single();
            Assert.Equal(new[] { "1", "1" }, new[] { content.min, content.max });
        }

        [Fact]
        public void ARenamedEventKeepsItsNameAndIsSavedAndReadBackUnderIt()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");
            TreeEhrNode anyEvent = Find(display.tvTemplate.Nodes, "any event");
            Edit(anyEvent, "ItemName", "Reading");
            // The tree text follows the new name at once, before any save.
            Assert.Equal("Reading", anyEvent.Text);
            Assert.True(display.SaveFile());

            Assert.NotNull(Find(Open("encounter_blood_pressure.oet").tvTemplate.Nodes, "Reading"));
        }

        /// <summary>The drop-down of the properties window's grid, in which an edit of a row is made.</summary>
        class DropDown : IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService, ITypeDescriptorContext
        {
            readonly Action<Control> edit;
            public DropDown(PropertyDescriptor row, Action<Control> edit) { PropertyDescriptor = row; this.edit = edit; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public IContainer Container { get { return null; } }
            public object Instance { get { return null; } }
            public void OnComponentChanged() { }
            /// <summary>
            /// Lets each change go ahead.
            /// </summary>
            public bool OnComponentChanging() { return true; }
            /// <summary>
            /// Returns itself for any service type, so the editor gets the editor service from the
            /// same object it was given as context.
            /// </summary>
            public object GetService(Type serviceType) { return this; }
            /// <summary>
            /// Hands the editor's control to the callback at once instead of showing it, so the
            /// whole edit runs inside this call.
            /// </summary>
            public void DropDownControl(Control control) { edit(control); }
            public void CloseDropDown() { }
            /// <summary>
            /// No dialog is shown; None is returned for any form.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
        }

        /// <summary>Clicks values in the drop-down list editor of a node's list row, each click toggling its tick; the values left ticked.</summary>
        static string[] Click(TreeEhrNode node, string property, params string[] values)
        {
            var properties = new dockedTemplateNodeProperties();
            properties.DisplayObjectProperties(node);
            object shown = properties.PropertyGrid.SelectedObject;
            PropertyDescriptor row = TypeDescriptor.GetProperties(shown)[property];
            // Filled by the callback while the editor holds its control; it stays null if the
            // editor never drops a control down.
            string[] ticked = null;
            var dropDown = new DropDown(row, control =>
            {
                var list = (CheckedListBox)control.Controls.Find("chkListValues", true).Single();
                // the terminologies of a coded list come back through the message loop
                for (int wait = 0; wait < 200 && ((CheckBox)control.Controls.Find("chkCoded", true).Single()).Checked
                    && ((ComboBox)control.Controls.Find("comboTerminologies", true).Single()).Items.Count == 0; wait++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                // Each value is found by its text and its tick flipped. A value missing from the
                // list gives index -1 and throws; with no values given, the ticks are only read.
                foreach (int index in values.Select(value => list.Items.Cast<object>().Select(item => item.ToString()).ToList().IndexOf(value)))
                    list.SetItemChecked(index, !list.GetItemChecked(index));
                ticked = list.CheckedItems.Cast<object>().Select(item => item.ToString()).ToArray();
            });
            // EditValue runs the editor with the DropDown as both context and provider. Its result
            // is written back through the row, as the grid writes it.
            object edited = ((System.Drawing.Design.UITypeEditor)row.GetEditor(typeof(System.Drawing.Design.UITypeEditor))).EditValue(dropDown, dropDown, row.GetValue(shown));
            row.SetValue(shown, edited);
            return ticked;
        }

        [Fact]
        public void AValueUntickedInTheListEditorIsSavedAsExcludedAndTheLastTickedOneStays()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");
            // After the two clicks only Sitting is ticked. Reading back with no clicks shows the
            // ticks that were saved.
            Assert.Equal(new[] { "Sitting" }, Click(Find(display.tvTemplate.Nodes, "Position"), "ListValueSet", "Standing", "Sitting"));
            Assert.True(display.SaveFile());

            TreeEhrNode position = Find(Open("encounter_blood_pressure.oet").tvTemplate.Nodes, "Position");
            Assert.Equal(new[] { "Sitting" }, Click(position, "ListValueSet"));
        }

        /// <summary>The operational template of the shown template, as its Export menu builds it, as XML.</summary>
        System.Xml.Linq.XElement OperationalTemplate(templateDisplay display)
        {
            // Written into the test folder and read from there, so Dispose removes it with the
            // folder.
            string path = Path.Combine(folder, "export.opt");
            new TemplateTool.Export.ArtefactBuilderWorker(new TemplateTool.Export.ArtefactBuilderWorkerSettings(path, display.Template,
                "encounter_blood_pressure", folder, folder, null, TemplateTool.Export.ExportType.ExportOptOnly)).Run();
            return System.Xml.Linq.XElement.Load(path);
        }

        /// <summary>The texts of the lists (string lists, code lists) under the attribute of the operational template's node.</summary>
        static string[] Lists(System.Xml.Linq.XElement opt, string nodeId, string attribute)
        {
            // Matches by local name, so the XML namespace does not matter. Each node_id element
            // with the value gives its parent node. Among that node's attributes children, the
            // ones naming the attribute give the texts of their list and code_list descendants.
            return opt.Descendants().Where(e => e.Name.LocalName == "node_id" && e.Value == nodeId).Select(e => e.Parent)
                .SelectMany(node => node.Elements().Where(e => e.Name.LocalName == "attributes" && e.Elements().Any(a => a.Name.LocalName == "rm_attribute_name" && a.Value == attribute)))
                .SelectMany(a => a.Descendants().Where(e => e.Name.LocalName == "list" || e.Name.LocalName == "code_list")).Select(e => e.Value).ToArray();
        }

        [Fact]
        public void ANullFlavourUntickedIsSavedAsExcludedReadBackUntickedAndLeftOutOfTheOperationalTemplate()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");
            string[] others = { "no information", "unknown", "not applicable" };
            // Unticking masked leaves the other three flavours ticked.
            Assert.Equal(others, Click(Find(display.tvTemplate.Nodes, "Systolic pressure"), "NullFlavor", "masked"));
            Assert.True(display.SaveFile());

            display = Open("encounter_blood_pressure.oet");
            Assert.Equal(others, Click(Find(display.tvTemplate.Nodes, "Systolic pressure"), "NullFlavor"));
            var opt = OperationalTemplate(display);
            // Once exported, at0004 lists three codes, while at0005 lists none.
            Assert.Equal(new[] { "271", "253", "273" }, Lists(opt, "at0004", "null_flavour"));
            Assert.Empty(Lists(opt, "at0005", "null_flavour"));
        }

        [Fact]
        public void AnArchetypesTextUntickedIsSavedAsExcludedReadBackUntickedAndLeftOutOfTheOperationalTemplate()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");
            // Unticking heavy leaves rest and light, which are also all that the export writes for
            // at0015's value.
            Assert.Equal(new[] { "rest", "light" }, Click(Find(display.tvTemplate.Nodes, "Exertion level"), "ListValueSet", "heavy"));
            Assert.True(display.SaveFile());

            display = Open("encounter_blood_pressure.oet");
            Assert.Equal(new[] { "rest", "light" }, Click(Find(display.tvTemplate.Nodes, "Exertion level"), "ListValueSet"));
            Assert.Equal(new[] { "rest", "light" }, Lists(OperationalTemplate(display), "at0015", "value"));
        }

        [Fact]
        public void DataSubjectsTickedAreSavedWithTheEntryAndOneUntickedIsNoLongerSaved()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");
            // Both are ticked and saved.
            Assert.Equal(new[] { "mother", "father" }, Click(Find(display.tvTemplate.Nodes, "Clinic blood pressure"), "DataSubjects", "mother", "father"));
            Assert.True(display.SaveFile());

            display = Open("encounter_blood_pressure.oet");
            // Unticking mother after reopening leaves father ticked; unticking father next leaves
            // none, and the saved file then no longer mentions SubjectOfCare.
            Assert.Equal(new[] { "father" }, Click(Find(display.tvTemplate.Nodes, "Clinic blood pressure"), "DataSubjects", "mother"));
            Assert.True(display.SaveFile());
            display = Open("encounter_blood_pressure.oet");
            Assert.Empty(Click(Find(display.tvTemplate.Nodes, "Clinic blood pressure"), "DataSubjects", "father"));
            Assert.True(display.SaveFile());
            Assert.DoesNotContain("SubjectOfCare", File.ReadAllText(Path.Combine(folder, "encounter_blood_pressure.oet")));
        }

        [Fact]
        public void RulesOnTheItemsOfAnEventsStateAreSavedAtTheirPathsAndReadBack()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");
            Edit(Find(display.tvTemplate.Nodes, "Exertion level"), "Cardinality", "[0..1],[1..1]");
            Find(display.tvTemplate.Nodes, "Tilt").HideOnForm = true;
            Assert.True(display.SaveFile());

            templateDisplay reopened = Open("encounter_blood_pressure.oet");
            // Once read back, the state sits under the event, and its items keep the minimum and
            // the hidden flag set before the save.
            TreeEhrNode state = Find(reopened.tvTemplate.Nodes, "state");
            Assert.Equal("any event", state.Parent.Text);
            Assert.Equal(1, Find(state.Nodes, "Exertion level").MinOccurs);
            Assert.True(Find(state.Nodes, "Tilt").HideOnForm);
        }

        /// <summary>The rows the properties window's grid shows for a node.</summary>
        static System.Collections.Generic.List<GridItem> Rows(TreeEhrNode node)
        {
            var properties = new dockedTemplateNodeProperties();
            properties.DisplayObjectProperties(node);
            GridItem root = properties.PropertyGrid.SelectedGridItem;
            while (root.Parent != null) root = root.Parent;
            return root.GridItems.Cast<GridItem>().SelectMany(category => category.GridItems.Cast<GridItem>()).ToList();
        }

        [Fact]
        public void ThePropertiesWindowShowsANodesNameClassAndPathAndAQuantitysRangeWithItsUnit()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");
            var rows = Rows(Find(display.tvTemplate.Nodes, "Clinic blood pressure"));
            Assert.Equal("Clinic blood pressure", rows.Single(row => row.Label == "ItemName").Value);
            Assert.Equal("Observation", rows.Single(row => row.Label == "Class").Value);
            Assert.Equal("[openEHR-EHR-OBSERVATION.blood_pressure.v1]", rows.Single(row => row.Label == "Path").Value);

            // a range is a unit's: the units row holds it, no row of a range without its unit
            rows = Rows(Find(display.tvTemplate.Nodes, "Systolic pressure"));
            Assert.DoesNotContain(rows, row => row.Label == "Numeric range");
            var units = (ListValueItem[])rows.Single(row => row.Label == "Units").Value;
            Assert.Equal("0..<300", ((NumberConstraint<double>)Assert.Single(units).Value).TemplateRange.ToString());
        }

        /// <summary>Drops a dragged tree node on a cell of the map's grid, carried as Mono carries it (one data format).</summary>
        static void Drop(Mapping.dockedMap map, TreeNode node, int column, int row)
        {
            // The cell's bounds are in grid coordinates and are turned into screen coordinates, as
            // a drop event carries them.
            System.Drawing.Rectangle cell = map.DataGrid.GetCellDisplayRectangle(column, row, false);
            var where = map.DataGrid.PointToScreen(new System.Drawing.Point(cell.X + 2, cell.Y + 2));
            // The DataObject is made from the node itself, so it carries a single format.
            typeof(Control).GetMethod("OnDragDrop", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(map.DataGrid, new object[] { new DragEventArgs(new DataObject(node), 0, where.X, where.Y, DragDropEffects.Copy, DragDropEffects.Copy) });
        }

        [Fact]
        public void TemplateAndInputNodesDroppedOnTheMapFillARowThatTheMapSavesAndReadsBackWithItsFiles()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");
            TreeEhrNode protocol = Find(display.tvTemplate.Nodes, "protocol");
            string input = Path.Combine(folder, "input.xml");
            // A small input file whose root visit holds systolic; the input window's tree shows
            // them as its first node and that node's first child.
            File.WriteAllText(input, "<visit><systolic>120</systolic></visit>");
            var inputWindow = (Mapping.MappingInputForm)manager.CreateWindow(dockedFormType.MapInput);
            Assert.True(inputWindow.OpenFile(input));
            TreeNode systolic = ((TreeView)inputWindow.Controls[0]).Nodes[0].Nodes[0];
            string saved = Path.Combine(folder, "visit.eam");
            // An empty mapping file is opened first, so the map window is bound to this path for
            // the saves below.
            File.WriteAllText(saved, "<mapping />");
            using (var map = (Mapping.dockedMap)manager.CreateWindow(dockedFormType.Map))
            {
                map.Show();
                Assert.True(map.OpenFile(saved));
                Application.DoEvents();
                // a template node over the column header finds no row to take it
                System.Drawing.Rectangle header = map.DataGrid.GetCellDisplayRectangle(0, -1, false);
                var overHeader = map.DataGrid.PointToScreen(new System.Drawing.Point(header.X + 2, header.Y + 2));
                var over = new DragEventArgs(new DataObject(protocol), 0, overHeader.X, overHeader.Y, DragDropEffects.Copy, DragDropEffects.Copy);
                // Dragging over the column header, where no row lies under the point, gives no
                // drop effect.
                typeof(Control).GetMethod("OnDragOver", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(map.DataGrid, new object[] { over });
                Assert.Equal(DragDropEffects.None, over.Effect);
                // Dropped on the new row, the template node starts a row with its path in the
                // first column.
                Drop(map, protocol, 0, map.DataGrid.NewRowIndex);
                Assert.Equal(protocol.EhrPath(), map.DataGrid.Rows[0].Cells[0].Value);
                // The input element is dropped on column 3 of that row.
                Drop(map, systolic, 3, 0);
                // an element without a value dropped on an emptied class type gives its path there; the note stays
                Drop(map, protocol, 0, map.DataGrid.NewRowIndex);
                // Column 6 is emptied and a note put in column 7. The input's root is then dropped
                // on column 6, which takes the root's path while the note stays.
                map.DataGrid.Rows[1].Cells[6].Value = DBNull.Value;
                map.DataGrid.Rows[1].Cells[7].Value = "checked";
                Drop(map, ((TreeView)inputWindow.Controls[0]).Nodes[0], 6, 1);
                Assert.Equal(new object[] { "/visit", "checked" }, new[] { map.DataGrid.Rows[1].Cells[6].Value, map.DataGrid.Rows[1].Cells[7].Value });
                Assert.True(map.SaveFile());
                map.Hide();
            }
            // the map read back shows its row above the new row, its template and its input
            using (var map = (Mapping.dockedMap)manager.CreateWindow(dockedFormType.Map))
            {
                map.Show();
                Assert.True(map.OpenFile(saved));
                map.Hide();

                // Two saved rows plus the grid's new row.
                Assert.Equal(3, map.DataGrid.Rows.Count);
                DataGridViewRow row = map.DataGrid.Rows[0];
                Assert.Equal("/name", row.Cells[1].Value);
                Assert.Equal(new object[] { "/visit/systolic", "Xpath" }, new[] { row.Cells[3].Value, row.Cells[4].Value });
                // The template's and the input's file names are read back into their text boxes as
                // well.
                Assert.Equal(display.FileName, map.Controls.Find("txtTemplate", true)[0].Text);
                Assert.Equal(input, map.Controls.Find("txtInput", true)[0].Text);

                // a file that cannot be read, opened in its place, leaves the rows that a save writes back
                File.WriteAllText(saved, "not a map");
                using (Timer accept = new Timer { Interval = 200 })
                {
                    // Every 200 ms any modal form is closed, so message boxes raised by the failed
                    // open do not block it.
                    accept.Tick += delegate { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) box.Close(); };
                    accept.Start();
                    // The failed open returns false and leaves the shown rows in place, and the
                    // save then writes them back.
                    Assert.False(map.OpenFile(saved));
                }
                Assert.True(map.SaveFile());
                Assert.Contains("/visit/systolic", File.ReadAllText(saved));
            }
        }

        [Fact]
        public void HtmlViewWithOnlyAMapOpenOpensNoViewer()
        {
            Show();
            // A map is the only window opened, and it is made active.
            manager.ActivateWindow(manager.OpenWindow(dockedFormType.Map));
            // The private handler is called with the TreeHtml view while no template window is
            // open.
            typeof(TemplateDesigner).GetMethod("ViewAsHTML", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(designer, new object[] { TemplateDesigner.ViewType.TreeHtml });

            Assert.Empty(manager.FindWindow(dockedFormType.HTMLViewer));
        }

        [Fact]
        public void DeleteOnANodeThatCannotBeRemovedKeepsItsAnnotations()
        {
            templateDisplay display = Open("encounter_blood_pressure.oet");
            TreeEhrNode protocol = Find(display.tvTemplate.Nodes, "protocol");
            // An annotation is added at the protocol node's template path before Delete is pressed
            // on it.
            display.tvTemplate.ResourceAnnotations.AddAnnotation(protocol.TemplatePath, "design.comment", "check the cuff");
            display.tvTemplate.SelectedNode = protocol;
            // The key goes through the tree's protected OnKeyDown, as a real key press would.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(display.tvTemplate, new object[] { new KeyEventArgs(Keys.Delete) });

            // The node is still the same object, and its annotation is kept.
            Assert.Same(protocol, Find(display.tvTemplate.Nodes, "protocol"));
            Assert.True(display.tvTemplate.ResourceAnnotations.HasAnnotation(protocol));
        }

        [Fact]
        public void ARuleOnAPathTheArchetypeLacksIsReportedWithItsPathAndTheRulesAfterItStillApply()
        {
            string template = File.ReadAllText(Path.Combine(folder, "encounter_blood_pressure.oet"));
            // The copied file swaps the template's event rule for a rule on a path, ending in
            // at0999, that the archetype does not have.
            File.WriteAllText(Path.Combine(folder, "missing.oet"), template.Replace("<Rule path=\"/data[at0001]/events[at0002]\" min=\"1\" max=\"3\" />",
                "<Rule path=\"/data[at0001]/events[at0002]/data[at0003]/items[at0999]\" max=\"0\" />"));
            templateDisplay display = NewWindow();
            Assert.True(((DockedTemplateDisplay)display.Parent).OpenFile(Path.Combine(folder, "missing.oet")));

            // The error names the observation's node and the missing path; opening still succeeds,
            // and later nodes are present.
            Assert.Equal("Unable to find under Clinic blood pressure (openEHR-EHR-OBSERVATION.blood_pressure.v1) the path /data[at0001]/events[at0002]/data[at0003]/items[at0999]", errors.Trim());
            Assert.NotNull(Find(display.tvTemplate.Nodes, "Systolic pressure"));
        }

        [Fact]
        public void OpeningAFileThatIsNoTemplateReportsIt()
        {
            var parser = new TemplateParser();
            // An archetype file given to the template parser yields no template, and its status
            // reports the failed read.
            parser.OpenFile(Path.Combine(folder, "openEHR-EHR-CLUSTER.device.v1.adl"));
            Assert.False(parser.TemplateAvailable());
            Assert.StartsWith("Unable to read template", parser.Status());
        }

        [Fact]
        public void ATemplateOpenedIntoTheNewWindowBehindComesForwardAndTheSaveItemNamesIt()
        {
            Show();
            File.Copy(Path.Combine(folder, "encounter_blood_pressure.oet"), Path.Combine(folder, "second.oet"));
            var first = manager.OpenWindow(dockedFormType.TemplateDisplay, Path.Combine(folder, "encounter_blood_pressure.oet"));
            var empty = manager.OpenWindow(dockedFormType.TemplateDisplay);
            // The first window is brought forward, leaving the empty window behind it.
            first.DockHandler.Pane.ActiveContent = first;

            // as the toolbar's Open does
            Assert.Same(empty, manager.OpenWindow(dockedFormType.TemplateDisplay, Path.Combine(folder, "second.oet")));
            // The second file went into the empty window, which is now active, and the save item
            // names that file.
            Assert.Same(empty, manager.ActiveWindow);
            Assert.EndsWith("second.oet", Menu("menuFileSave").Text);
        }

        [Fact]
        public void AfterADropIntoANewTemplateItsCompositionExportsAreEnabled()
        {
            Show();
            var window = (DockedTemplateDisplay)manager.OpenWindow(dockedFormType.TemplateDisplay);
            window.TemplateDisplay.CanDisplayMessageBox = false;
            // the drag starts in the repository window; the drop moves the focus into the template
            ((DockedArchetypeRepository)manager.FindWindow(dockedFormType.ArchetypeRepository).Single()).ArchetypeExplorer.tvDirectory.Focus();
            // Idle is raised by hand, so handlers waiting for it run both before and after the
            // drop.
            Application.RaiseIdle(EventArgs.Empty);
            Drop(window.TemplateDisplay, "openEHR-EHR-COMPOSITION.encounter.v1", null);
            Application.RaiseIdle(EventArgs.Empty);

            Assert.Equal("", errors);
            // The composition export item is enabled once the drop has given the template its
            // composition root.
            Assert.True(Menu("asTMSToolStripMenuItem").Enabled);
        }

        [Fact]
        public void AfterATabSwitchThePropertiesWindowShowsAndEditsTheShownTemplatesSelectedNode()
        {
            Show();
            File.Copy(Path.Combine(folder, "encounter_blood_pressure.oet"), Path.Combine(folder, "second.oet"));
            var first = (DockedTemplateDisplay)manager.OpenWindow(dockedFormType.TemplateDisplay, Path.Combine(folder, "encounter_blood_pressure.oet"));
            var second = (DockedTemplateDisplay)manager.OpenWindow(dockedFormType.TemplateDisplay, Path.Combine(folder, "second.oet"));
            // Each window has a different node selected before the first window is brought
            // forward.
            second.TemplateDisplay.tvTemplate.SelectedNode = Find(second.TemplateDisplay.tvTemplate.Nodes, "Device label");
            first.DockHandler.Pane.ActiveContent = first;
            first.TemplateDisplay.tvTemplate.SelectedNode = Find(first.TemplateDisplay.tvTemplate.Nodes, "Cuff count");
            Application.DoEvents();

            // as a click on its tab does
            second.DockHandler.Pane.ActiveContent = second;
            Application.DoEvents();
            // The single properties window now shows the second window's node, so renaming through
            // it changes only that tree.
            var properties = (dockedTemplateNodeProperties)manager.FindWindow(dockedFormType.Properties).Single();
            object shown = properties.PropertyGrid.SelectedObject;
            TypeDescriptor.GetProperties(shown)["ItemName"].SetValue(shown, "Cuff label");
            Assert.NotNull(Find(second.TemplateDisplay.tvTemplate.Nodes, "Cuff label"));
            // The first window's node keeps its name.
            Assert.NotNull(Find(first.TemplateDisplay.tvTemplate.Nodes, "Cuff count"));
        }

        [Fact]
        public void AMapClickedIntoIsTheActiveWindowAndFileSaveWritesIt()
        {
            Show();
            var map = (Mapping.dockedMap)manager.OpenWindow(dockedFormType.Map);
            string file = Path.Combine(folder, "clicked.eam");
            File.WriteAllText(file, map.GetXml());
            Assert.True(map.OpenFile(file));
            manager.OpenWindow(dockedFormType.TemplateDisplay, Path.Combine(folder, "encounter_blood_pressure.oet"));

            // Focus in the grid plus an Idle pass makes the map the active window, though a
            // template was opened after it.
            map.DataGrid.Focus();
            Application.RaiseIdle(EventArgs.Empty);
            Assert.Same(map, manager.ActiveWindow);
            DataTable table = ((DataView)((BindingSource)map.DataGrid.DataSource).List).Table;
            DataRow row = table.NewRow();
            row["Input"] = "SYSTOLIC";
            table.Rows.Add(row);
            // File Save on the main menu writes the map's file, including the new row.
            Menu("menuFileSave").PerformClick();
            Assert.Contains("SYSTOLIC", File.ReadAllText(file));
        }

        [Fact]
        public void AQueryInASecondPaneClickedIntoIsTheActiveWindowAndFileSaveWritesItsFileUntilItCloses()
        {
            Show();
            string template = Path.Combine(folder, "encounter_blood_pressure.oet"), query = Path.Combine(folder, "query.oet");
            // A minimal template for the query window: an observation definition on the blood
            // pressure archetype.
            File.WriteAllText(query, "<template xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns='openEHR/v1/Template'><id>b1</id><name>query</name>"
                + "<definition xsi:type='OBSERVATION' archetype_id='openEHR-EHR-OBSERVATION.blood_pressure.v1' concept_name='Blood pressure' /></template>");
            var templateWindow = manager.OpenWindow(dockedFormType.TemplateDisplay, template);
            ((ToolStripButton)typeof(TemplateDesigner).GetField("newQueryToolStripButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(designer)).PerformClick();
            var queryWindow = (Query.DockedQueryDisplay)manager.FindWindow(dockedFormType.QueryDisplay).Single();
            Assert.True(queryWindow.OpenFile(query));
            // The query opens in a different pane from the template, and the template is then made
            // active.
            Assert.NotSame(templateWindow.Pane, queryWindow.Pane);
            manager.ActivateWindow(templateWindow);

            var tree = ((templateDisplay)queryWindow.Controls.Find("queryTreeDisplay1", true).Single()).tvTemplate;
            // A mouse press on the query window's tree, sent through its protected handler, is
            // what makes the query active.
            typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            Assert.Same(queryWindow, manager.ActiveWindow);
            Assert.Contains("query.oet", Menu("menuFileSave").Text);
            string templateText = File.ReadAllText(template);
            // The query file is emptied and the template's text kept, so the checks can show that
            // the save writes the query only.
            File.WriteAllText(query, "");
            Menu("menuFileSave").PerformClick();
            Assert.NotEqual("", File.ReadAllText(query));
            Assert.Equal(templateText, File.ReadAllText(template));

            // Once the query window closes, the save item names the template again.
            queryWindow.Close();
            Application.RaiseIdle(EventArgs.Empty);
            Assert.Contains("encounter", Menu("menuFileSave").Text);
        }

        [Fact]
        public void TheTemplateBroughtForwardIsTheMainWindowsActiveOneAndIsRememberedForTheNextStart()
        {
            // The main window the constructor stored in the program's field, read back through
            // reflection.
            var designer = (TemplateDesigner)typeof(TemplateDesigner).Assembly.GetType("TemplateTool.Program").GetField("templateDesigner").GetValue(null);
            object settings = typeof(TemplateDesigner).Assembly.GetType("TemplateTool.Properties.Settings").GetProperty("Default").GetValue(null, null);
            var reload = settings.GetType().GetProperty("ReloadLastTemplateFile");
            var last = settings.GetType().GetProperty("LastTemplateFile");
            // Both settings are kept here and put back in the finally, since the test changes
            // them.
            object reloadBefore = reload.GetValue(settings, null), lastBefore = last.GetValue(settings, null);
            try
            {
                TemplateRepository repository = manager.Repository;
                designer.Show();
                Application.DoEvents();
                manager.Repository = repository;
                manager.FindWindow(dockedFormType.TemplateDisplay).ForEach(window => window.Close());
                // Reloading the last template is turned on, and each template brought forward then
                // records its file.
                reload.SetValue(settings, true, null);
                File.Copy(Path.Combine(folder, "encounter_blood_pressure.oet"), Path.Combine(folder, "second.oet"));
                var first = manager.OpenWindow(dockedFormType.TemplateDisplay, Path.Combine(folder, "encounter_blood_pressure.oet"));
                var second = manager.OpenWindow(dockedFormType.TemplateDisplay, Path.Combine(folder, "second.oet"));
                Application.DoEvents();

                // as a click on its tab does
                first.DockHandler.Pane.ActiveContent = first;
                Application.DoEvents();
                Assert.Same(first, manager.ActiveWindow);
                // Bringing a tab forward records its file as the last template at once.
                Assert.Equal(Path.Combine(folder, "encounter_blood_pressure.oet"), last.GetValue(settings, null));
                second.DockHandler.Pane.ActiveContent = second;
                Assert.Equal(Path.Combine(folder, "second.oet"), last.GetValue(settings, null));
            }
            finally
            {
                reload.SetValue(settings, reloadBefore, null);
                last.SetValue(settings, lastBefore, null);
                // The main window is hidden and disposed whatever the outcome.
                designer.Hide();
                designer.Dispose();
            }
        }
    }
}
