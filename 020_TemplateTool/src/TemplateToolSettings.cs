/*
 * Exposes the tool's user settings as properties for a property grid, with attributes supplying
 * display names, categories, editors and converters. Most properties forward to
 * Properties.Settings.Default. The static path properties read from the repository chosen by
 * SelectedRepositoryData, which seeds a sample repository and a selection when none exist. The EHR
 * gate URL lives in the exe configuration file instead: setting it marks that configuration as
 * changed, and the SettingsSaving handler writes the file only when Properties.Settings.Default is
 * saved. MetaDataSetEditor supplies a modal dialog for choosing the metadata set name.
 */
using System;
using System.Drawing.Design;
using System.Configuration;
using Lanrafen.KnowledgeTools.Common.Utils;
using System.IO;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using TemplateTool.FolderEditors;
using System.Data;
using System.Data.Common;
using TalroTor.EhrBank.WsClient;
using TalroTor.EhrGateApi;
using TalroTor.EhrBank;
using TalroTor.Common.Extensions;
using System.Linq;
using TemplateTool.Annotations;
using TemplateTool.Internationalisation;
using System.ComponentModel;

namespace TemplateTool
{
	public class TemplateToolSettings
	{
		private const string sampleRepositoryName = "Sample";
		private const string sampleRepositoryDescription = "A repository containing sample archetypes and templates";

		/// <summary>
		/// Joined under the shared documents folder to locate the sample archetype and template
		/// folders.
		/// </summary>
		private const string samplesSubpath =
            @"My Clinical Models\Sample Set";

		/// <summary>
		/// EhrWebserverUrl sets this only when the URL really changes, and it is cleared after the
		/// configuration file is written. As a result, a settings save with no URL change does not
		/// rewrite the file.
		/// </summary>
		bool configurationHasChanged = false;
		private Configuration configuration;
		private EhrServiceClientData ehrServiceClientData;
		/// <summary>
		/// Held only in this instance; unlike most settings here, it is not stored in
		/// Properties.Settings.Default.
		/// </summary>
		private RMAttributes.ExcludeList excludeList = new TemplateTool.RMAttributes.ExcludeList();

		/// <summary>
		/// Stays empty until AnnotationsSet fills it from the default annotation sets or a caller
		/// assigns it. It is kept per instance, not in the saved settings.
		/// </summary>
		private string annotationSet = String.Empty;


		public TemplateToolSettings()
		{
			// Opens the running executable's configuration. The EHR gate and server sections are
			// read from this object and saved back to it.
			configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
			// Links writing the exe configuration to the application's settings save. Every
			// instance adds its own handler.
			Properties.Settings.Default.SettingsSaving +=
				new SettingsSavingEventHandler(Default_SettingsSaving);
		}

		private void Default_SettingsSaving(object sender, CancelEventArgs e)
		{
			// Save with Modified writes only the changed sections. The flag avoids any write when
			// the URL was not edited.
			if (configurationHasChanged)
			{
				configuration.Save(ConfigurationSaveMode.Modified);
				configurationHasChanged = false;
			}
		}

		/// <summary>
		/// Hidden from the grid. Hands other code the same Configuration object that the
		/// SettingsSaving handler writes.
		/// </summary>
		[Browsable(false)]
		public System.Configuration.Configuration Configuration
		{
			get { return configuration; }
		}


		/// <summary>
		/// Resolves the current repository and may change the settings while doing so. A missing
		/// list is created, and an empty list gets the sample repository. An empty selection is
		/// filled with the sample's name, or else with the first repository's name. Returns null
		/// when the selected name matches no repository in the list.
		/// </summary>
		[Browsable(false)]
		public static RepositoryData SelectedRepositoryData
		{
			get
			{
				RepositoryData selectedRepositoryData = null;
				RepositoryData sampleRepositoryData = null;
				if (Properties.Settings.Default.RepositoryList == null)
				{
					Properties.Settings.Default.RepositoryList = new Repositories();
				}

                if (Properties.Settings.Default.RepositoryList.Count < 1)
                {
                    // For an empty list, the sample repository points at the shared documents
                    // folder plus My Clinical Models\Sample Set\Archetypes and \Templates.
                    string documentsPath = CsidlPathUtil.GetCsidlPath(CSIDL.COMMON_DOCUMENTS);
                    string currentSamplesFolder = Path.Combine(documentsPath, samplesSubpath);

                    string defaultArchetypesPath = Path.Combine(currentSamplesFolder, "Archetypes");
                    string defaultTemplatesPath = Path.Combine(currentSamplesFolder, "Templates");

                    // Create the sample repository and add it to the list
                    sampleRepositoryData = new RepositoryData(sampleRepositoryName);
                    sampleRepositoryData.ArchetypesPath = defaultArchetypesPath;
                    sampleRepositoryData.TemplatesPath = defaultTemplatesPath;
                    sampleRepositoryData.Description = sampleRepositoryDescription;
                    Properties.Settings.Default.RepositoryList.Add(sampleRepositoryData);
                }

                // Now, figure out which repository to use
                if (string.IsNullOrEmpty(Properties.Settings.Default.SelectedRepository))
                {
                    // sampleRepositoryData is non-null only when the sample was added during this
                    // call. A list that already had entries but no selection falls back to its
                    // first entry.
                    if (sampleRepositoryData != null)
                        // Select the sample repository
                    {
                        Properties.Settings.Default.SelectedRepository = sampleRepositoryName;
                    }
                    else
                        // Select the first one in the list
                    {
                        Properties.Settings.Default.SelectedRepository = Properties.Settings.Default.RepositoryList[0].RepositoryName;
                    }
                }

				// Matches on exact, case-sensitive name equality, and the first repository with
				// that name wins.
				int index = Properties.Settings.Default.RepositoryList.FindIndex(
					delegate(RepositoryData repositorydata) { return repositorydata.RepositoryName == Properties.Settings.Default.SelectedRepository; }
				);
				if (index >= 0)
					selectedRepositoryData = Properties.Settings.Default.RepositoryList[index];

				return selectedRepositoryData;
			}
		}

		/// <summary>
		/// Hidden from the grid. Returns the selected repository's archetype folder, or an empty
		/// string when no repository matches the selection. Reading it can seed the repository list
		/// through SelectedRepositoryData.
		/// </summary>
		[TTDisplayName("ArchetypePath")]
		[Browsable(false)]
		[TTDescription("ArchetypePath")]
		[Editor(typeof(ArchetypePathEditor), typeof(UITypeEditor))]
		[TTCategory("Archetypes")]	
		public static string ArchetypePath
		{
			get
			{
				string path = string.Empty;

				RepositoryData selectedrepositorydata = SelectedRepositoryData;

				if (selectedrepositorydata != null)
					path = selectedrepositorydata.ArchetypesPath;

				return path;
			}
		}

		[Browsable(false)]
		[TTCategory("Archetypes")]	
		[TTDescription("WorkingArchetypePath")]
		[Editor(typeof(WorkingArchetypePathEditor), typeof(UITypeEditor))]
		public static string WorkingArchetypePath
		{
			// Uses the same lookup as ArchetypePath but returns the working archetype folder.
			// Returns an empty string when no repository matches.
			get
			{
				string path = string.Empty;

				RepositoryData selectedrepositorydata = SelectedRepositoryData;

				if (selectedrepositorydata != null)
					path = selectedrepositorydata.WorkingArchetypesPath;

				return path;
			}
		}

		/// <summary>
		/// Like the other plain properties below, this forwards straight to
		/// Properties.Settings.Default. A value set here stays in memory until that object is
		/// saved.
		/// </summary>
		[TTCategory("Misc")]
		[TTDisplayName("UseOriginalLanguageInPaths")]
		[TypeConverter(typeof(BooleanListConverter))]
		[TTDescription("UseOriginalLanguageInPathsDescription")]
		public bool UseOriginalLangName
		{
			get
			{
				return Properties.Settings.Default.UseOriginalLangNameInPath;
			}
			set
			{
				Properties.Settings.Default.UseOriginalLangNameInPath = value;
			}
		}

		[TTDisplayName("HtmlOutputPath")]
		[Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
		[TTCategory("HTML")]
		[TTDescription("HtmlOutPutPathDescription")]
		public string HtmlOutPutPath
		{
			get { return Properties.Settings.Default.HtmlOutPutPath; }
			set { Properties.Settings.Default.HtmlOutPutPath = value; }
		}

		[TTDisplayName("HtmlImagesPath")]
		[TTCategory("HTML")]
		[TTDescription("HtmlImagesPathDescription")]
		[Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
		public string HtmlImagesPath
		{
			get { return Properties.Settings.Default.HtmlImagesPath; }
			set { Properties.Settings.Default.HtmlImagesPath = value; }
		}

		[TTCategory("HTML")]
		[TTDisplayName("HtmlTabularCssPath")]
		[TTDescription("HtmlTabularCssPathDescription")]
		[Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
		public string HtmlTabularCssPath
		{
			get { return Properties.Settings.Default.HtmlTabularCssPath; }
			set { Properties.Settings.Default.HtmlTabularCssPath = value; }
		}

		[Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
		[TTCategory("HTML")]
		[TTDisplayName("HtmlTreeCssPath")]
		[TTDescription("HtmlTreeCssPathDescription")]
		public string HtmlTreeCssPath
		{
			get { return Properties.Settings.Default.HtmlTreeCssPath; }
			set { Properties.Settings.Default.HtmlTreeCssPath = value; }
		}

		[TTDisplayName("MapPath")]
		[TTDescription("MapPathDescription")]
		[Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
		[TTCategory("Maps")]	
		public string MapPath
		{
			get { return Properties.Settings.Default.MapPath; }
			set { Properties.Settings.Default.MapPath = value; }
		}

		[Category("RMAttributes")]
		[Browsable(false)]
		[TTDisplayName("RMAExcludeList")]
		[Description("RMAExcludeListDescription")]
		[Editor(typeof(RMAttributes.ExcludeListEditor), typeof(UITypeEditor))]
		public RMAttributes.ExcludeList ExcludeList
		{
			get { return excludeList; }
			set { excludeList = value; }
		}

		[Editor(typeof(FolderEditors.TemplatePathEditor), typeof(UITypeEditor))]
		[TTDescription("TemplatePath")]
		[Browsable(false)]
		[TTCategory("Templates")]	
		public static string TemplatePath
		{
			// Returns the selected repository's template folder, or an empty string when none
			// matches the selection.
			get
			{
				string path = string.Empty;

				RepositoryData selectedrepositorydata = SelectedRepositoryData;
				if (selectedrepositorydata != null)
					path = selectedrepositorydata.TemplatesPath;

				return path;
			}
		}

		[TypeConverter( typeof(BooleanListConverter) )]
		[TTDescription("ReloadLastTemplateDescription")]
		[TTCategory("Templates")]	
		[TTDisplayName("ReloadLastTemplate")]
		public bool ReloadLastTemplateFile
		{
			get { return Properties.Settings.Default.ReloadLastTemplateFile; }
			set { Properties.Settings.Default.ReloadLastTemplateFile = value; }
		}

		[Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
		[TTDisplayName("XMLInputPath")]
		[TTDescription("XmlInputPathDescription")]
		[TTCategory("Maps")]
		public string XmlInputPath
		{	
			get { return Properties.Settings.Default.XmlInputPath; }
			set { Properties.Settings.Default.XmlInputPath = value; }
		}

		[Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
		[TTCategory("Forms")]
		[TTDisplayName("FormDesignPath")]
		[TTDescription("FormDesignPathDescription")]
		public string FormDesignPath
		{
			get { return Properties.Settings.Default.FormDesignPath; }
			set { Properties.Settings.Default.FormDesignPath = value; }
		}

		[TTDisplayName("FormDefinitionModelExportURL")]
		[Editor(typeof(FolderNameEditor), typeof(UITypeEditor))]
		[TTCategory("Forms")]
		[TTDescription("FormDefinitionModelExportURLDescription")]
		public string FormDefinitionModelExportPath
		{
			get { return Properties.Settings.Default.FormDefinitionModelExportPath; }
			set { Properties.Settings.Default.FormDefinitionModelExportPath = value; }
		}

		[TTDisplayName("OTSWebServiceURL")]
		[TTDescription("OTSWebServiceURLDescription")]
		[TTCategory("Terminology")]	
		public string OTSWebServiceURL
		{
			get { return Properties.Settings.Default.OTSWebServiceURL; }
			set { Properties.Settings.Default.OTSWebServiceURL = value; }
		}

		[TTCategory("Terminology")]	
		[TTDisplayName("DefaultTermsetLanguage")]
		[TTDescription("DefaultTermsetLnguageDescription")]
		public string TerminologyValueSetLanguage
		{
			get { return Properties.Settings.Default.TerminologyValueSetLanguage; }
			set { Properties.Settings.Default.TerminologyValueSetLanguage = value; }
		}

		[TTDescription("AllowDraftArchetypesDescription")]
		[TypeConverter(typeof(BooleanListConverter))]
		[TTCategory("Archetypes")]	
		[TTDisplayName("AllowDraftArchetypes")]
		public bool AllowDraftArchetypes
		{
			get { return Properties.Settings.Default.AllowDraftArchetypes; }
			set { Properties.Settings.Default.AllowDraftArchetypes = value; }
		}

		[TypeConverter(typeof(BooleanListConverter))]
		[TTDescription("ShowDisabledNodesInHTMLDescription")]
		[TTDisplayName("ShowDisabledNodesInHTML")]
		[TTCategory("HTML")]	
		public bool ShowDisabledNodesInHTML
		{
			get { return Properties.Settings.Default.ShowDisabledNodesInHTML; }
			set { Properties.Settings.Default.ShowDisabledNodesInHTML = value; }
		}

		#region EHR GateSettings

		[TTDescription("UseEhrGateDescription")]
		[TTDisplayName("UseEhrGate")]
		[TTCategory("EHR Gate")]	
		[TypeConverter(typeof(BooleanListConverter))]
		public bool UseEhrGate
		{
			get { return Properties.Settings.Default.useEhrGate; }
			set { Properties.Settings.Default.useEhrGate = value; }
		}

		[TTCategory("EHR Gate")]	
		[TTDescription("EhrGateURLDescription")]
		[TTDisplayName("EhrGateURL")]
		public string EhrWebserverUrl
		{
			// Reads the URL from the lazily loaded EHR server entry in the exe configuration, not
			// from Properties.Settings.Default.
			get { return this.EhrServiceClientData.WebServiceUrl; }
			set
			{
				// Only a real change sets the flag, so assigning the same URL does not cause the
				// configuration file to be written on the next settings save.
				if (this.EhrServiceClientData.WebServiceUrl != value)
				{
					EhrServiceClientData.WebServiceUrl = value;
					configurationHasChanged = true;
				}
			}
		}

		[Browsable(false)]
		private EhrServiceClientData EhrServiceClientData
		{
			get
			{
				// Loaded on first use and then cached. The default client named in
				// ehrGateConfiguration gives an EHR server name, and that name selects the entry
				// in ehrServerConfiguration. Both sections must be present in the exe
				// configuration. If the entry is not an EhrServiceClientData, the cast yields null
				// and the lookup repeats on the next access.
				if (ehrServiceClientData == null)
				{
					EhrGateSettings ehrGateSettings = configuration.Sections["ehrGateConfiguration"] as EhrGateSettings;
					string defaultEhrClient = ehrGateSettings.DefaultEhrClient;
					string defaultEhrServer = ehrGateSettings.EhrClientProviders.Get(defaultEhrClient).EhrServer;

					EhrServerSettings ehrServerSettings = configuration.Sections["ehrServerConfiguration"] as EhrServerSettings;
					// ForceSave makes Save(Modified) write this section even when the
					// configuration system does not consider it modified.
					ehrServerSettings.SectionInformation.ForceSave = true;

					EhrServerData ehrServerData = ehrServerSettings.EhrServerProviders.Get(defaultEhrServer);

					ehrServiceClientData = ehrServerData as EhrServiceClientData;
				}
				return ehrServiceClientData;
			}
		}

		[TTDisplayName("UserName")]
		[TTDescription("UserNameDescription")]
		[TTCategory("EHR Gate")]	
		public string UserName
		{
			get { return Properties.Settings.Default.ehrGateUserName; }
			set { Properties.Settings.Default.ehrGateUserName = value; }
		}

		[TTDisplayName("Password")]
		[TTDescription("PasswordDescription")]
		[TTCategory("EHR Gate")]	
		public string Password
		{
			get { return Properties.Settings.Default.ehrGatePassword; }
			set { Properties.Settings.Default.ehrGatePassword = value; }
		}

		[TTDisplayName("SubjectNamespace")]
		[TTDescription("SubjectNamespaceDescription")]
		[TTCategory("EHR Gate")]	
		public string SubjectNamespace
		{
			get { return Properties.Settings.Default.ehrGateSubjectNamespace; }
			set { Properties.Settings.Default.ehrGateSubjectNamespace = value; }
		}

		#endregion /* EHR Gate Settings */
		#region Miscellaneous Settings

		[TTCategory("Misc")]
		[TypeConverter(typeof(BooleanListConverter))]
		[TTDisplayName("WriteFormattedXml")]
		[TTDescription("WriteFormattedXmlDescription")]
		public bool WriteFormattedXml
		{
			get { return Properties.Settings.Default.WriteFormattedXml; }
			set { Properties.Settings.Default.WriteFormattedXml = value; }
		}

		[TTDisplayName("TdoComponentNamespace")]
		[TTCategory("Misc")]
		[TTDescription("TdoComponentNamespaceDescription")]
		public string TdoComponentNamespace
		{
			get { return Properties.Settings.Default.TdoComponentNamespace; }
			set 
			{
                // Assigns only when the value differs, so equal input leaves the stored setting
                // untouched.
                if (Properties.Settings.Default.TdoComponentNamespace != value)
                {
                    Properties.Settings.Default.TdoComponentNamespace = value;
                }
			}
		}

		[TTDescription("SaveWindowsLayoutDescription")]
		[TTCategory("Misc")]
		[TypeConverter(typeof(BooleanListConverter))]
		[TTDisplayName("SaveWindowsLayout")]
		public bool SaveWindowsLayout
		{
			get { return Properties.Settings.Default.SaveWindowLayout; }
			set { Properties.Settings.Default.SaveWindowLayout = value; }
		}

		[TTDescription("UseIntegrityChecksDescription")]
		[TTCategory("Misc")]
		[TypeConverter(typeof(BooleanListConverter))]
		[TTDisplayName("UseIntegrityChecks")]
		public bool UseIntegrityChecks
		{
			get
			{
				return Properties.Settings.Default.UseIntegrityChecks;
			}
			set
			{
				// Besides storing the setting, pushes the new value to the repository open in the
				// main designer window, if one is loaded, so that repository uses it at once.
				Properties.Settings.Default.UseIntegrityChecks = value;
				if (Program.templateDesigner.windowsManager.Repository != null)
					Program.templateDesigner.windowsManager.Repository.UseIntegrityChecks = value;
			}
		}
		#endregion /* Miscelaneous Settings */

        #region Annotations Settings

        [TTDisplayName("TemplateAnnotationsSet")]
        [TTCategory("Annotations")]
        [Editor(typeof(AnnotationsSetEditor), typeof(UITypeEditor))]
        [TTDescription("TemplateAnnotationsSetDescription")]
        public string AnnotationsSet
        {
            get
            {
                // Lazily filled with the names of every default annotation set, joined with ", ",
                // so default sets X and Y give "X, Y". With no default set the join is empty, and
                // the cache is queried again on the next read. A non-empty assigned value is
                // returned as it is.
                if (string.IsNullOrEmpty(annotationSet))
                {
                    AnnotationSets sets = new AnnotationSetsCache().Get();
                    if (sets.Count > 0)
                        annotationSet = string.Join(", ", sets.Where(s => s.IsDefault).CastAs<AnnotationSet, string>(s => s.Name));

                }
                return annotationSet;
            }
            set { annotationSet = value; }
        }
        #endregion /* End Annotations Settings */


        #region Metadata

        [TTDisplayName("TemplateMetaDataSet")]
        [TTDescription("TemplateMetaDataSetDescription")]
        [TTCategory("Metadata")]
        [Editor(typeof(MetaDataSetEditor), typeof(UITypeEditor))]

        public string MetaDataSet
        {
            get { return Properties.Settings.Default.MetaDataSet; }
            set { Properties.Settings.Default.MetaDataSet = value; }
        }


        #endregion
    }

    /// <summary>
    /// Lets the property grid edit MetaDataSet through a modal MetadataForm rather than inline
    /// text.
    /// </summary>
    public class MetaDataSetEditor : System.Drawing.Design.UITypeEditor
    {
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without the Windows Forms editor service, no dialog is shown and the value comes
            // back unchanged.
            IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (edSvc != null)
            {
                TemplateTool.Metadata.MetadataForm frmList = new TemplateTool.Metadata.MetadataForm();
                edSvc.ShowDialog(frmList);
                // The form's MetaDataSetName becomes the new value, whichever way the dialog was
                // closed.
                value = frmList.MetaDataSetName;
            }
            return value;

        }
    }
}
