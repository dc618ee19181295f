/*
 * Drives the form designer on the encounter_blood_pressure template from the data/repository
 * folder. The generated C# is compiled in memory with CodeDOM, and its controls are compared with
 * the ELEMENT nodes of the operational template built from the same repository. The later tests
 * log a session window in to a new subject's EHR on the shared EHR server, run the designed form
 * and save values through its button. They read the committed compositions back through EhrGate
 * queries and ItemAtPath, using the session ticket in a static member and the window's
 * CurrentVersionOwnerId. Each of these tests logs out at its end.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate;
using OpenEhr.V1.Its.Xml.AM;
using System.Windows.Forms;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using TalroTor.ComposEhr.WinControls;
using TemplateTool.FormDesigner;
using TalroTor.EhrGateApi;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;
using Xunit;

namespace TemplateTool.Tests
{
    [Collection("EHR server")]
    public class FormDesignerTests
    {
        /// <summary>
        /// Archetypes and templates are both looked up in this one folder.
        /// </summary>
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");

        static TemplateRepository Repository()
        {
            var repository = new TemplateRepository();
            repository.SetArchetypePaths(RepositoryFolder, null);
            repository.TemplatePath = RepositoryFolder;
            return repository;
        }

        static DockedFormdesigner Designer(string file, bool paged = false, TemplateRepository repository = null)
        {
            // The repository reaches the designer through its WindowsManager; a new dock panel is
            // enough for it here.
            var designer = new DockedFormdesigner(paged) { WindowsManager = new WindowsManager(new WeifenLuo.WinFormsUI.Docking.DockPanel(), null, null) { Repository = repository ?? Repository() } };
            // OpenFile reports failure as false, so the assert stops a bad open here instead of
            // letting it show up later.
            Assert.True(designer.OpenFile(file));
            return designer;
        }

        static Form Compile(string code, string typeName)
        {
            // The designer's assembly is referenced so the generated code can use its control
            // types.
            var parameters = new CompilerParameters(new[] { "System.dll", "System.Drawing.dll", "System.Windows.Forms.dll", typeof(DockedFormdesigner).Assembly.Location });
            parameters.GenerateInMemory = true;
            CompilerResults results = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(parameters, code);
            // All compiler errors are joined into the assert message, one per line.
            Assert.False(results.Errors.HasErrors, string.Join("\n", results.Errors.Cast<CompilerError>()));
            // CreateInstance returns null for an unknown type name, so the name passed must match
            // the generated namespace and class.
            return (Form)results.CompiledAssembly.CreateInstance(typeName);
        }

        /// <summary>The ELEMENT nodes of the test template's operational template.</summary>
        static int ElementCount()
        {
            // Builds the operational template into a string and counts nodes whose rm_type_name is
            // ELEMENT, the number of bound controls the tests expect.
            var xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                // This id is the test template's id, the same value as TemplateId.
                OperationalTemplateBuilder.BuildXml(Repository(), new TEMPLATE_ID { value = "0f6d3c52-8b7e-4a41-9c2d-5e1a7b3f9d20" }, writer);
            }
            return XDocument.Parse(xml.ToString()).Descendants().Count(e => e.Name.LocalName == "rm_type_name" && e.Value == "ELEMENT");
        }

        [Fact]
        public void GeneratedFormCompilesWithOneBoundControlPerDataNode()
        {
            DockedFormdesigner designer = Designer(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet"));

            Form form = Compile(designer.GetCode(CodeLanguage.CSharp), "TemplateForms.encounter_blood_pressure");
            // Only controls placed directly on the form are collected, not ones nested inside
            // containers.
            var controls = form.Controls.OfType<IDV_Bindable>().ToList();

            Assert.Equal(ElementCount(), controls.Count);
            // No two controls bind the same element path.
            Assert.Equal(controls.Count, controls.Select(c => c.ElementPath).Distinct().Count());
            Assert.Equal("Reason", controls[0].ElementName);
            Assert.Equal("/context/other_context[at0001]/items[at0002]", controls[0].ElementPath);
            Assert.IsType<DV_Duration>(controls.Single(c => c.ElementName == "Service interval"));
            var systolic = (DV_Quantity)controls.Single(c => c.ElementName == "Systolic pressure");
            // The quantity control takes its maximum of 300 and its unit from the template's
            // constraint.
            Assert.Equal(300m, systolic.QuantityMaximum);
            Assert.Equal("mm[Hg]", systolic.SelectedUnit);
            // Each control's first data binding targets BindingValue.
            Assert.All(controls, c => Assert.Equal("BindingValue", ((Control)c).DataBindings[0].PropertyName));
            // The VB output is checked only for its Inherits line.
            Assert.Contains("Inherits System.Windows.Forms.Form", designer.GetCode(CodeLanguage.VB));
        }

        [Fact]
        public void TabbedDesignLaysItsControlsOutOnAPageForTheCompositionAndEachEntry()
        {
            // Passing true asks for the paged layout.
            DockedFormdesigner designer = Designer(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet"), true);

            Form form = Compile(designer.GetCode(CodeLanguage.CSharp), "TemplateForms.encounter_blood_pressure");
            // The single direct TabControl's pages are compared in order.
            TabPage[] pages = form.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().ToArray();

            Assert.Equal(new[] { "Encounter", "Clinic blood pressure" }, pages.Select(p => p.Text));
            Assert.Equal("Reason", pages[0].Controls.OfType<IDV_Bindable>().Single().ElementName);
            // The controls spread over the pages still number the same as the ELEMENT nodes.
            Assert.Equal(ElementCount(), pages.Sum(p => p.Controls.OfType<IDV_Bindable>().Count()));
        }

        [Fact]
        public void SavedCodeHoldsTheNamespaceGivenAndASavedDesignReopensItsTemplate()
        {
            DockedFormdesigner designer = Designer(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet"));
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);

            string codeFile = Path.Combine(folder, "Form.cs");
            // The compile below looks the type up under Clinic.Forms, which succeeds only if the
            // given namespace was written into the code.
            designer.SaveCSharpCode(codeFile, "Clinic.Forms");
            string code = File.ReadAllText(codeFile);
            Assert.Contains("namespace Clinic.Forms", code);
            Compile(code, "Clinic.Forms.encounter_blood_pressure");

            string design = Path.Combine(folder, "encounter_blood_pressure.ofd");
            // The design XML, saved as .ofd and reopened, must produce identical code.
            File.WriteAllText(design, designer.GetXmlAsString());
            Assert.Equal(designer.GetCode(CodeLanguage.CSharp), Designer(design).GetCode(CodeLanguage.CSharp));
        }
    
        /// <summary>
        /// Id inside encounter_blood_pressure.oet; the .opt file names and the Template column of
        /// query results use it.
        /// </summary>
        const string TemplateId = "0f6d3c52-8b7e-4a41-9c2d-5e1a7b3f9d20";

        /// <summary>The EHR session window logged in to a new subject's EHR.</summary>
        static DockedEhrGateSession LogIn()
        {
            // the EHR gate's operational templates are files named by template id
            using (XmlWriter writer = XmlWriter.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "opt", TemplateId + ".opt")))
            {
                // Rebuilt on every log-in so the file matches the current repository.
                OperationalTemplateBuilder.BuildXml(Repository(), new TEMPLATE_ID { value = TemplateId }, writer);
            }
            // The terminology folder is set on a static member, so it stays set for every later
            // test.
            openEHRTerminologySupport.openEhrTerminology.TerminologyDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Terminology");
            // A new GUID subject on each call gives each test an EHR of its own.
            var login = new EhrGateConfiguration { UserName = "clinician", Password = "secret", SubjectId = Guid.NewGuid().ToString() };
            using (EhrGate gate = new EhrGate())
            {
                // A separate gate session creates the EHR and is closed; the window then logs in
                // by itself.
                gate.OpenSession("clinician", gate.AuthenticateUser("clinician", "secret"));
                gate.CreateEhr(login.SubjectId, login.SubjectNamespace, "Template Designer");
                gate.CloseSession();
            }
            DockedEhrGateSession session = new DockedEhrGateSession();
            ClickLogIn(session);
            // Turns on the tool setting for the EHR gate.
            new TemplateToolSettings().UseEhrGate = true;
            return session;
        }

        /// <summary>The session window's log-in button clicked while logged out, and the log-in waited for.</summary>
        static void ClickLogIn(DockedEhrGateSession session)
        {
            // The log-in handler is private, so it is invoked by reflection with a null sender.
            typeof(DockedEhrGateSession).GetMethod("ehrGateLoginButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(session, new object[] { null, EventArgs.Empty });
            // Windows messages are pumped for up to 30 seconds so the log-in can finish before
            // LoggedIn is asserted.
            for (DateTime end = DateTime.Now.AddSeconds(30); !session.LoggedIn && DateTime.Now < end; )
                Application.DoEvents();
            Assert.True(session.LoggedIn);
        }

        /// <summary>The form the designer runs, bound to the EHR session.</summary>
        static Form RunForm(DockedFormdesigner designer)
        {
            // The form that Run opens is owned by the designer, and the newest owned form is taken
            // as the one just run.
            designer.Run();
            return designer.OwnedForms.Last();
        }

        static DV_Quantity Systolic(Form form)
        {
            return form.Controls.OfType<DV_Quantity>().First(c => c.ElementName == "Systolic pressure");
        }

        static void SaveSystolic(DockedFormdesigner designer, string value)
        {
            Form form = RunForm(designer);
            Systolic(form).ElementValue = value;
            // The form's single button saves and commits the composition.
            form.Controls.OfType<Button>().Single().PerformClick();
        }

        [Fact]
        public void RunFormSavedWithTheEhrSessionLoggedInCommitsACompositionOfTheUserThatTheSessionsQueryFinds()
        {
            DockedEhrGateSession session = LogIn();
            DockedFormdesigner designer = Designer(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet"));
            DateTime saved = DateTime.Now;
            // saved is read before the click, so the Date column must fall between one second
            // before it and now.
            SaveSystolic(designer, "120");

            DataTable compositions = EhrDataTable.GetEhrData(new EhrGate(EhrGateConfigurationPresenter.SessionTicket));
            // The new subject's EHR holds only this composition.
            Assert.Equal(TemplateId, compositions.Rows.Cast<DataRow>().Single()["Template"]);
            Assert.Equal("clinician", compositions.Rows[0]["Author"]);
            Assert.InRange(DateTime.Parse(compositions.Rows[0]["Date"].ToString()), saved.AddSeconds(-1), DateTime.Now);
            // The UID column holds the version id; its part before the first colon is the object
            // id the session selects after the save.
            Assert.Equal(session.CurrentVersionOwnerId.Value, compositions.Rows[0]["UID"].ToString().Split(':')[0]);
            // Reads the systolic element back by path; its value prints as magnitude and unit.
            var reading = (Element)new EhrGate(EhrGateConfigurationPresenter.SessionTicket).GetComposition(compositions.Rows[0]["UID"].ToString())
                .ItemAtPath("/content[openEHR-EHR-OBSERVATION.blood_pressure.v1]/data[at0001]/events[at0002]/data[at0003]/items[at0004]");
            Assert.Equal("120 mm[Hg]", reading.Value.ToString());
            session.Presenter.LogOut();
        }

        [Fact]
        public void RunFormShowsTheCompositionOfItsTemplateSelectedInTheSessionWindow()
        {
            DockedEhrGateSession session = LogIn();
            DockedFormdesigner designer = Designer(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet"));
            SaveSystolic(designer, "120");
            // After each save the session selects the composition just saved, so first and second
            // differ.
            HierObjectId first = session.CurrentVersionOwnerId;
            SaveSystolic(designer, "135");
            HierObjectId second = session.CurrentVersionOwnerId;

            Form form = RunForm(designer);
            // Selecting a version in the session window loads it into the open run form.
            session.CurrentVersionOwnerId = first;
            Assert.Equal("120", Systolic(form).ElementValue);
            session.CurrentVersionOwnerId = second;
            Assert.Equal("135", Systolic(form).ElementValue);
            session.Presenter.LogOut();
            // Logging out also closes the run form.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void RunFormStaysOnItsOwnCompositionWhenACompositionOfAnotherTemplateIsLoadedIntoTheSession()
        {
            DockedEhrGateSession session = LogIn();
            // another template: the test template under another id, with its operational template
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string otherId = Guid.NewGuid().ToString();
            string other = Path.Combine(folder, "other.oet");
            // Replacing the id gives a copy of the test template under its own id.
            File.WriteAllText(other, File.ReadAllText(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet")).Replace(TemplateId, otherId));
            TemplateRepository repository = Repository();
            // Templates now come from the temp folder, while archetypes still come from the shared
            // one.
            repository.TemplatePath = folder;
            using (XmlWriter writer = XmlWriter.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "opt", otherId + ".opt")))
            {
                OperationalTemplateBuilder.BuildXml(repository, new TEMPLATE_ID { value = otherId }, writer);
            }
            DockedFormdesigner otherDesigner = Designer(other, false, repository);
            SaveSystolic(otherDesigner, "110");
            HierObjectId first = session.CurrentVersionOwnerId;
            SaveSystolic(otherDesigner, "115");
            HierObjectId second = session.CurrentVersionOwnerId;
            // a new session, which loads the one it selects at first only
            session.Presenter.LogOut();
            // Logging in again starts a new session.
            ClickLogIn(session);

            Form form = RunForm(Designer(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet")));
            Systolic(form).ElementValue = "120";
            // the box left, as a click into the session window leaves it
            form.ValidateChildren();
            // Selecting compositions of the other template must not load them into this form, so
            // the typed 120 stays.
            session.CurrentVersionOwnerId = first;
            session.CurrentVersionOwnerId = second;
            Assert.Equal("120", Systolic(form).ElementValue);
            form.Controls.OfType<Button>().Single().PerformClick();

            DataTable compositions = EhrDataTable.GetEhrData(new EhrGate(EhrGateConfigurationPresenter.SessionTicket));
            // Filtered by template, since the EHR also holds the other template's two
            // compositions.
            DataRow saved = compositions.Rows.Cast<DataRow>().Single(row => (string)row["Template"] == TemplateId);
            var reading = (Element)new EhrGate(EhrGateConfigurationPresenter.SessionTicket).GetComposition(saved["UID"].ToString())
                .ItemAtPath("/content[openEHR-EHR-OBSERVATION.blood_pressure.v1]/data[at0001]/events[at0002]/data[at0003]/items[at0004]");
            Assert.Equal("120 mm[Hg]", reading.Value.ToString());
            session.Presenter.LogOut();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RunFormCommitsATypedDurationThatShowsAgainWhenItsCompositionIsSelectedAndNoClusterForAnEmptiedOne()
        {
            DockedEhrGateSession session = LogIn();
            DockedFormdesigner designer = Designer(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet"));
            var stored = new System.Collections.Generic.Dictionary<string, HierObjectId>();
            // One pass commits P2Y and the next an emptied box; P1M is typed and validated first
            // each time, so the final text replaces an earlier value.
            foreach (string interval in new[] { "P2Y", "" })
            {
                Form typed = RunForm(designer);
                Systolic(typed).ElementValue = "120";
                typed.Controls.OfType<DV_Duration>().Single().Text = "P1M";
                typed.ValidateChildren();
                typed.Controls.OfType<DV_Duration>().Single().Text = interval;
                typed.Controls.OfType<Button>().Single().PerformClick();
                stored[interval] = session.CurrentVersionOwnerId;
            }

            Form form = RunForm(designer);
            session.CurrentVersionOwnerId = stored["P2Y"];
            // P2Y shows again for its composition.
            Assert.Equal("P2Y", form.Controls.OfType<DV_Duration>().Single().Text);
            session.CurrentVersionOwnerId = stored[""];
            // The emptied duration shows empty, while the other fields still load.
            Assert.Equal("", form.Controls.OfType<DV_Duration>().Single().Text);
            Assert.Equal("120", Systolic(form).ElementValue);
            session.Presenter.LogOut();
        }

        [Fact]
        public void RunFormClosedUncommittedLeavesTheSessionToTheNextRunForm()
        {
            DockedEhrGateSession session = LogIn();
            DockedFormdesigner designer = Designer(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet"));
            // The first run form is closed without saving.
            RunForm(designer).Close();
            Form refused = RunForm(designer);
            // A second run form opened right away has its save refused, seen here as an exception
            // from the click.
            Assert.ThrowsAny<Exception>(() => refused.Controls.OfType<Button>().Single().PerformClick());
            refused.Close();

            SaveSystolic(designer, "120");
            DataTable compositions = EhrDataTable.GetEhrData(new EhrGate(EhrGateConfigurationPresenter.SessionTicket));
            // A single composition exists, so the refused attempt committed nothing.
            Assert.Equal(session.CurrentVersionOwnerId.Value, compositions.Rows.Cast<DataRow>().Single()["UID"].ToString().Split(':')[0]);
            session.Presenter.LogOut();
        }

        [Fact]
        public void StoredCompositionEditedInTheRunFormIsSavedAsItsNextVersionCommittedByTheUser()
        {
            DockedEhrGateSession session = LogIn();
            DockedFormdesigner designer = Designer(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet"));
            SaveSystolic(designer, "120");
            HierObjectId first = session.CurrentVersionOwnerId;
            SaveSystolic(designer, "150");

            Form form = RunForm(designer);
            // Selecting the first composition loads it, so the save below makes its next version
            // instead of a new composition.
            session.CurrentVersionOwnerId = first;
            Systolic(form).ElementValue = "125";
            form.Controls.OfType<Button>().Single().PerformClick();

            var gate = new EhrGate(EhrGateConfigurationPresenter.SessionTicket);
            gate.CreateQuery("versions");
            gate.SetQueryStatement("versions", "SELECT v/uid/value, v/commit_audit/change_type/value, v/commit_audit/committer/name, " +
                "o/data[at0001]/events[at0002]/data[at0003]/items[at0004]/value/magnitude FROM EHR e[ehr_id/value='" + gate.CurrentEhr + "'] " +
                "CONTAINS VERSION v CONTAINS COMPOSITION c CONTAINS OBSERVATION o[openEHR-EHR-OBSERVATION.blood_pressure.v1]");
            IResultSet versions = gate.ExecuteAndRetrieveQuery("versions");
            Assert.Equal(2, versions.TotalResults);
            // The version id reads as object id, then the server's system id, then the version
            // number, which is 2 here.
            Assert.Equal(first.Value + "::ehrserver.local::2", versions[0][0]);
            Assert.Equal("modification", versions[0][1]);
            // The magnitude comes back from the query as a double.
            Assert.Equal(125.0, versions[0][3]);
            // Both versions name the logged-in user as committer.
            Assert.Equal(new object[] { "clinician", "clinician" }, new[] { versions[0][2], versions[1][2] });
            session.Presenter.LogOut();
        }

        [Fact]
        public void RefusedSaveOfAStoredCompositionIsCorrectedAndSavedAgainInTheSameForm()
        {
            DockedEhrGateSession session = LogIn();
            DockedFormdesigner designer = Designer(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet"));
            SaveSystolic(designer, "120");
            SaveSystolic(designer, "150");
            HierObjectId second = session.CurrentVersionOwnerId;

            Form form = RunForm(designer);
            session.CurrentVersionOwnerId = second;
            // With systolic emptied the save throws, and the form keeps the empty value so it can
            // be corrected.
            Systolic(form).ElementValue = "";
            Button save = form.Controls.OfType<Button>().Single();
            Assert.ThrowsAny<Exception>(() => save.PerformClick());
            Assert.Equal("", Systolic(form).ElementValue);
            Systolic(form).ElementValue = "125";
            // The corrected save closes the form and leaves the selection on the same composition.
            save.PerformClick();

            Assert.True(form.IsDisposed);
            Assert.Equal(second, session.CurrentVersionOwnerId);
            // The corrected save is stored as version 2 of the second composition.
            var reading = (Element)new EhrGate(EhrGateConfigurationPresenter.SessionTicket).GetComposition(second.Value + "::ehrserver.local::2")
                .ItemAtPath("/content[openEHR-EHR-OBSERVATION.blood_pressure.v1]/data[at0001]/events[at0002]/data[at0003]/items[at0004]");
            Assert.Equal("125 mm[Hg]", reading.Value.ToString());
            session.Presenter.LogOut();
        }
    }
}
