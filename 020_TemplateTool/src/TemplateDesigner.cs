/*
 * Runs the tool's main window: menus, a toolbar and a docking panel whose windows a shared
 * WindowsManager opens, creates and tracks. On load it builds the TemplateRepository from the
 * selected repository settings and gives it to the windows manager. It then restores the dock
 * layout from a per-user file or an embedded default, and opens the command-line files or else the
 * last template. Each change of active window re-shows, enables and renames menu items for that
 * window's type. View and export commands cast their target by its WindowType, and closing checks
 * for busy template displays and writes the layout once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Xml.Xsl;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using Lanrafen.KnowledgeRepository.ArtefactBuilders;
using Lanrafen.KnowledgeTools.Common.Utils;
using Lanrafen.KnowledgeTools.Common.PathHelper;
using TemplateTool.Properties;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using TemplateTool.Metadata;
using System.Data;
using TemplateTool.Export;
using TemplateTool.FormDesigner;
using TemplateTool.Query;
using TemplateTool.RMAttributes;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using WeifenLuo.WinFormsUI.Docking;
using TemplateTool.Annotations;
using EhrReaders.Template;
using TemplateTool.Mapping;
using TalroTor.Terminology;
using TalroTor.OpenEhrV1.Support.Terminology;

namespace TemplateTool
{
	/// <summary>
	/// Holds one TemplateRepository and one WindowsManager for the whole session; other code
	/// reaches this form through Program.templateDesigner, as ViewAsHTML itself does.
	/// </summary>
	public class TemplateDesigner : Form
	{
		/// <summary>
		/// Terminology service to acquire external terminology terms from
		/// </summary>
		public static readonly ITerminologyAccess OpenEhrTerminologyAccess =
			TerminologyServiceFactory.Create(ConfigurationSourceFactory.Create()).Terminology("openehr");

		/// <summary>
		/// Created in the Load handler, not the constructor, so it stays null until the form first
		/// loads; the open dialog and the compile-and-save dialog read its TemplatePath.
		/// </summary>
		TemplateRepository repository;
		/// <summary>
		/// Public so other code can reach the open windows and the repository, as ViewAsHTML does
		/// through Program.templateDesigner.windowsManager.Repository.
		/// </summary>
		public WindowsManager windowsManager;

		public TemplateDesigner()
		{
			// The designer controls must exist before anything below touches dockPanelTemplate,
			// the tool strip or the menus.
			InitializeComponent();
			// Replaces the panel's theme with a DockPanelTheme built around the theme it already
			// had.
			dockPanelTemplate.Theme = new DockPanelTheme(dockPanelTemplate.Theme);

			// Force window size wise to 80% of display size
			Width = (int)(Convert.ToDouble(Screen.PrimaryScreen.WorkingArea.Width) * 0.80);
			Height = (int)(Convert.ToDouble(Screen.PrimaryScreen.WorkingArea.Height) * 0.80);
			// Centring uses the size set just above; for a 1920 by 1040 working area the window
			// comes out at 1536 by 832.
			StartPosition = FormStartPosition.CenterScreen;


			// Create the window manager
			windowsManager = new WindowsManager(dockPanelTemplate, toolStrip1, menuMain);

			//Show the mapping button based on the property
			mappingToolStripButton.Visible = Settings.Default.AQLDemo;

			//Initialize Terminology
			openEHRTerminologySupport.openEhrTerminology.TerminologyDirectory = Path.GetDirectoryName(PathHelper.AbsolutePath(Settings.Default.TerminologyPath));

			// A stored version that differs from the running one means the settings were saved by
			// another application version, so Upgrade carries the values forward. The new version
			// is then recorded so this runs only once per version.
			string version = ApplicatonVersion.LongValue;
			if (Settings.Default.ApplicationVersion != version)
			{
				// New version of application, update settings
				Settings.Default.Upgrade();

				// Reset flags for new version
				Settings.Default.ApplicationVersion = version;
			}
		}


		/// <summary>
		/// Toggles the visibility of the Annotations related UI
		/// </summary>
		/// <param name="visible"></param>
		internal void MakeAnnotaionCommandsVisible(bool visible)
		{
			// The menu item and the toolbar button are toggled together so both ways into the
			// annotations window are shown or hidden at once.
			annotationsEditorToolStripMenuItem.Visible = visible;
			annotationsToolStripButton.Visible = visible;		
		}

		/// <summary>
		/// Order matters here: the repository gets its paths and flags and is handed to the windows
		/// manager before the layout is restored and files are opened, and the title is set last.
		/// With no selected repository, the repository keeps whatever paths its constructor gave
		/// it.
		/// </summary>
		private void TemplateDesigner_Load(object sender, EventArgs e)
		{
			// Open main repository
			repository = new TemplateRepository();

			// Set repository paths from settings
			RepositoryData data = TemplateToolSettings.SelectedRepositoryData;
			if (data != null)
			{
				// Paths from settings are passed unchanged here, whereas SetRepository first
				// converts them with PathHelper.AbsolutePath.
				repository.SetArchetypePaths(data.ArchetypesPath, data.WorkingArchetypesPath);
				repository.TemplatePath = data.TemplatesPath;
			}
			// Any repository change saves the application settings, see
			// repository_RepositoryChanged.
			repository.RepositoryChanged += new TemplateRepository.RepositoryChangedEventHandler(repository_RepositoryChanged);

			// Integrity checks and draft archetypes are copied from settings once, at load;
			// ViewAsHTML instead reads UseIntegrityChecks from settings on each call.
			repository.UseIntegrityChecks = Settings.Default.UseIntegrityChecks;
			repository.AllowDraftArchetypes = Settings.Default.AllowDraftArchetypes;

			// Windows created from here on through the manager can reach the repository via this
			// property.
			windowsManager.Repository = repository;

			// Watch for when the active document changes
			dockPanelTemplate.ActiveContentChanged += new EventHandler(dockPanelTemplate_ActiveContentChanged);
			// Under Mono the dock panel tracks no focus and raises only this one
			dockPanelTemplate.ActiveDocumentChanged += new EventHandler(dockPanelTemplate_ActiveContentChanged);
			// and the windows manager tells of a window clicked into, opened or saved
			windowsManager.ActiveWindowChanged += new EventHandler(dockPanelTemplate_ActiveContentChanged);

			// Load dock contents configuration
			LoadDockContents();

			// Open any files that were on the command-line
			foreach (string file in Program.CommandLineFiles)
			{
				// Each file is opened on its own; a failure shows a message and the loop goes on
				// to the next file.
				OpenTemplateFileWindow(file);
			}

			// Otherwise reload the last opened template
			if (Program.CommandLineFiles.Count < 1)
			{
				// Runs only when no file was given on the command line.
				ReloadLastTemplateFile();
			}

			// The title is the product text and the short version, with the culture appended in
			// brackets when one was set, for example " (de-DE)".
			Text = InternationalisationText.OceanTemplateDesigner + " - " + ApplicatonVersion.ShortValue;
			if (Program.Culture != null)
			{
				Text += string.Format(" ({0})", Program.Culture);
			}
        }

		void repository_RepositoryChanged(object sender, RepositoryEventArgs e)
		{
			// Saves all application settings whenever the repository raises a change; the event
			// arguments are not read.
			Settings.Default.Save();
		}

		/// <summary>
		/// There are three outcomes. With reloading on and an existing saved path, that file is
		/// opened, and a failed open clears the stored path so the next start does not try it
		/// again. With reloading off, or no usable path, an empty template display is opened
		/// instead. A failed open leaves no template display open.
		/// </summary>
		private void ReloadLastTemplateFile()
		{
			if (Settings.Default.ReloadLastTemplateFile )
			{
				string lastTemplateFile = Settings.Default.LastTemplateFile;
				if (lastTemplateFile != "" && File.Exists(lastTemplateFile))
				{
					if (!OpenTemplateFileWindow(lastTemplateFile))
					{
						Settings.Default.LastTemplateFile = "";
						Settings.Default.Save();
					}
				}
				else
				{
					windowsManager.OpenWindow(dockedFormType.TemplateDisplay);
				}
			}
			else
			{
				windowsManager.OpenWindow(dockedFormType.TemplateDisplay);
			}
		}

		/// <summary>
		/// Turns any exception from opening into an error box and a false result, so callers carry
		/// on; the parameter is any file path, not only the last template.
		/// </summary>
		private bool OpenTemplateFileWindow(string lastTemplateFile)
		{
			bool opened;
			try
			{
				windowsManager.OpenWindow(dockedFormType.TemplateDisplay, lastTemplateFile);
				opened = true;
			}
			catch (Exception e)
			{
				MessageBox.Show(this, string.Format("Error: {0}", e.Message),
								InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
				opened = false;
			}

			return opened;
		}

		/// <summary>
		/// Handles three events and sets the menus for the window now active. Template displays get
		/// export, XML and HTML view, and a save button that follows the dirty flag. Maps and
		/// queries get XML view and save, and form designs get the form-design menus. Other windows
		/// fall back to the dock panel's active document. With no active window, everything is
		/// hidden or disabled.
		/// </summary>
		private void dockPanelTemplate_ActiveContentChanged(object sender, EventArgs e)
		{
			// This cast assumes every dock content implements ITemplateToolWindow. ActiveWindow
			// is null when nothing is active, which the else branch handles.
			ITemplateToolWindow ttw = (ITemplateToolWindow)windowsManager.ActiveWindow;

			if (ttw != null)
			{
				// Change menu text to match document type
				switch (ttw.WindowType)
				{
					case dockedFormType.TemplateDisplay:
					{
						RefreshMenuText(ttw);
						EnableFormDesignMenus(false);
						EnableTemplateExportMenus(true);

						// Composition export is enabled only when the definition's runtime type
						// name is exactly EhrReaders.Template.COMPOSITION; any other type, a
						// subtype included, disables it.
						if (((DockedTemplateDisplay)windowsManager.ActiveWindow).TemplateDisplay.Template.definition != null)
						{
							if (((DockedTemplateDisplay)windowsManager.ActiveWindow).TemplateDisplay.Template.definition.GetType().ToString() == "EhrReaders.Template.COMPOSITION")
							{
								EnableCompositionExport(true);
							}
							else
							{
								EnableCompositionExport(false);
							}
						}
						else //Morphed template doesn't have TemplateDisplay.Template.definition
						{
							EnableCompositionExport(false);
						}

						EnableXMLViewMenus(true);
						EnableHTMLViewMenus(true);
						// The toolbar Save button follows the template's dirty flag, while the
						// menu Save items are shown regardless.
						EnableTemplateSaveMenus(true, ((DockedTemplateDisplay)windowsManager.ActiveWindow).TemplateDisplay.IsDirty);
						// Only template displays update the remembered last file.
						SaveLastActiveTemplateFile(ttw);
					}
					break;

					case dockedFormType.Map:
					case dockedFormType.QueryDisplay:
					{
						RefreshMenuText(ttw);
						EnableFormDesignMenus(false);
						EnableTemplateExportMenus(false);
						EnableXMLViewMenus(true);
						EnableHTMLViewMenus(false);
						EnableTemplateSaveMenus(true, true);
					}
					break;

					case dockedFormType.FormDesign:
					{
						RefreshMenuText(ttw);
						EnableFormDesignMenus(true);
						EnableTemplateExportMenus(false);
						EnableXMLViewMenus(true);
						EnableHTMLViewMenus(false);
						EnableTemplateSaveMenus(true, true);
					}
					break;

					default:
					{
						// Tool panes such as the viewer are not file windows, so menu text and the
						// view items follow the dock panel's active document instead;
						// documentRecognised is false when there is none or its FileName is empty.
						ITemplateToolWindow document = (ITemplateToolWindow)dockPanelTemplate.ActiveDocument;

						RefreshMenuText(document);
						bool documentRecognised = document != null && document.FileName != string.Empty;

						EnableFormDesignMenus(false);
						EnableTemplateExportMenus(false);
						EnableXMLViewMenus(documentRecognised);
						EnableHTMLViewMenus(documentRecognised);
						EnableTemplateSaveMenus(false, false);
					}
					break;
				}
				// Runs for every non-null active window, after the menus are set, with the
				// original event sender.
				windowsManager.ResetProperties(sender);
			}
			else
			{
				EnableFormDesignMenus(false);
				EnableTemplateExportMenus(false);
				EnableXMLViewMenus(false);
				EnableHTMLViewMenus(false);
				EnableTemplateSaveMenus(false, false);
			}
		}

		private static void SaveLastActiveTemplateFile(ITemplateToolWindow ttw)
		{
			// Settings are written only when the path actually changes, not on every activation of
			// the same template. A new window's FileName is the "New template" text, not a path.
			if (Settings.Default.ReloadLastTemplateFile && !ttw.IsNew && Settings.Default.LastTemplateFile != ttw.FileName)
			{
				Settings.Default.LastTemplateFile = ttw.FileName;
				Settings.Default.Save();
			}
		}

		/// <summary>
		/// Drives the TMS, OFM and template data object export items, which are enabled only for
		/// composition templates.
		/// </summary>
		private void EnableCompositionExport(bool enableMenuItems)
		{
			asTMSToolStripMenuItem.Enabled = enableMenuItems;
			asOFMToolStripMenuItem.Enabled = enableMenuItems;
			asTemplateDataObjectToolStripMenuItem.Enabled = enableMenuItems;
		}

		/// <summary>
		/// Also hides the node description label in the status strip, so it shows only while a
		/// template display is active.
		/// </summary>
		private void EnableTemplateExportMenus(bool enableMenus)
		{
			exportToolStripMenuItem.Visible = enableMenus;
			statusNodeDescription.Visible = enableMenus;
		}

		private void EnableFormDesignMenus(bool enableMenus)
		{
			asCodeToolStripMenuItem.Visible = enableMenus;
			compileRunToolStripMenuItem.Visible = enableMenus;
			compileAndSaveFormToolStripMenuItem.Visible = enableMenus;
		}

		private void EnableXMLViewMenus(bool enableMenus)
		{
			menuViewXml.Enabled = enableMenus;
			viewXMLtoolStripButton.Enabled = enableMenus;
		}

		private void EnableHTMLViewMenus(bool enableMenus)
		{
			viewHTMLTreeToolStripButton.Enabled = enableMenus;
			menuViewHTMLTabular.Enabled = enableMenus;
			menuViewHTMLTree.Enabled = enableMenus;
		}

		/// <summary>
		/// Menu Save and Save As are hidden rather than disabled, while the reload button is
		/// disabled. The toolbar Save button has its own flag so a clean template can disable it
		/// while the menus stay.
		/// </summary>
		private void EnableTemplateSaveMenus(bool enableMenus, bool enableSaveButton)
		{
			menuFileSaveAs.Visible = enableMenus;			
			menuFileSave.Visible = enableMenus;
			reloadToolStripButton.Enabled = enableMenus;
			saveToolStripButton.Enabled = enableSaveButton;
		}

		/// <summary>
		/// Save texts use the window's file path shortened to 40 characters, while view texts use
		/// the bare file name. For example, a FileName ending in vitals.oet gives "vitals" in the
		/// view items. A null window formats every text with an empty string.
		/// </summary>
		private void RefreshMenuText(ITemplateToolWindow ttw)
		{
			string shortenedPath;
			string fileNameWithoutExt;
			if (ttw != null)
			{
				// PathShortener calls the shell's PathCompactPathEx, which shortens the path by
				// putting an ellipsis in place of its middle.
				shortenedPath = PathShortener(ttw.FileName, 40);
				fileNameWithoutExt = Path.GetFileNameWithoutExtension(ttw.FileName);
			}
			else
			{
				shortenedPath = "";
				fileNameWithoutExt = "";
			}

			menuFileSave.Text = string.Format(InternationalisationText.Save, shortenedPath);
			saveToolStripButton.ToolTipText = string.Format(InternationalisationText.Save, shortenedPath);
			menuFileSaveAs.Text = string.Format(InternationalisationText.SaveAs, shortenedPath);
			menuViewXml.Text = string.Format(InternationalisationText.ViewXML, fileNameWithoutExt);
			menuViewHTMLTree.Text = string.Format(InternationalisationText.ViewHTMLTree, fileNameWithoutExt);
			viewXMLtoolStripButton.ToolTipText = string.Format(InternationalisationText.ViewXML, fileNameWithoutExt);
			viewHTMLTreeToolStripButton.ToolTipText = string.Format(InternationalisationText.ViewHTMLTree, fileNameWithoutExt);
			menuViewHTMLTabular.Text = string.Format(InternationalisationText.ViewHTMLTabular, fileNameWithoutExt);
			reloadToolStripButton.ToolTipText = InternationalisationText.Reload;
		}

		/// <summary>
		/// Open items pass true to OpenWindow, unlike the New items.
		/// </summary>
		private void menuFileOpenTemplate_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.TemplateDisplay,true);
		}

		private void menuToolsMapping_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.Map);
		}

		/// <summary>
		/// If CloseAll returns false the form stays open and layoutSaved stays false, so a later
		/// close writes the layout again from FormClosed.
		/// </summary>
		private void menuFileExit_Click(object sender, EventArgs e)
		{
			// The layout is saved while the tool windows are still open; CloseAll closes them.
			SaveDockContents();
			layoutSaved = windowsManager.CloseAll();
			if (layoutSaved)
			{
				Close();
			}
		}

		/// <summary>
		/// Holds the CloseAll result from File &gt; Exit; FormClosed skips SaveDockContents when it
		/// is true.
		/// </summary>
		private bool layoutSaved;

		/// <summary>
		/// Maps a persisted type name, the full name from Type.ToString, to a window opened through
		/// OpenWindow; unknown names give null. GetDockContent does the same mapping with
		/// CreateWindow for the layout loader.
		/// </summary>
		private IDockContent GetContentFromPersistString(string persistString)
		{
			if (persistString == typeof(DockedTemplateDisplay).ToString())
			{
				return windowsManager.OpenWindow(dockedFormType.TemplateDisplay);
			}
			else if (persistString == typeof(DockedArchetypeRepository).ToString())
			{
				return windowsManager.OpenWindow(dockedFormType.ArchetypeRepository);
			}
			else if (persistString == typeof(dockedTemplateNodeProperties).ToString())
			{
				return windowsManager.OpenWindow(dockedFormType.Properties);
			}
			else if (persistString == typeof(DockedViewer).ToString())
			{
				return windowsManager.OpenWindow(dockedFormType.Viewer);
			}
			else if (persistString == typeof(DockedHTMLViewer).ToString())
			{
				return windowsManager.OpenWindow(dockedFormType.HTMLViewer);
			}

			return null;
		}

		private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ApplicationSettings settings = new ApplicationSettings();
			settings.ShowDialog(this);
		}

		private void templateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.TemplateDisplay);
		}

		private void mappingInputToolStripMenuItem_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.MapInput, true);
		}

		private void menuFileSave_Click(object sender, EventArgs e)
		{
			// The target comes from returnActiveFileWindow, so with a non-document pane active,
			// the dock panel's active document is saved instead.
			ITemplateToolWindow ttw = returnActiveFileWindow(windowsManager.ActiveWindow);
			// The window saved is the active one, and the menus name the file it was saved to
			if (ttw.SaveFile())
			{
				windowsManager.ActivateWindow((DockContent)ttw);
			}
		}

		/// <summary>
		/// Returns null for null input, the window itself when it is a template display, map or
		/// form design, and otherwise the window if it is docked as a document, else the dock
		/// panel's active document, which may also be null.
		/// </summary>
		private ITemplateToolWindow returnActiveFileWindow(DockContent dc)
		{
			if (dc == null)
			{
				return null;
			}
			ITemplateToolWindow ttw = (ITemplateToolWindow)dc;
			if ((ttw.WindowType == dockedFormType.TemplateDisplay) ||
			     (ttw.WindowType == dockedFormType.Map) ||
			     (ttw.WindowType == dockedFormType.FormDesign))						
			{
				return ttw;
			}
			else
			{
				// A document in a pane of its own (a query beside a template) is its own document:
				// under Mono the dock panel's active document stays in the main pane.
				return (ITemplateToolWindow)(dc.DockState == DockState.Document ? dc : dockPanelTemplate.ActiveDocument);
			}
		}

		/// <summary>
		/// Same target choice as Save; the window is reactivated only when SaveFileAs returns true.
		/// </summary>
		private void menuFileSaveAs_Click(object sender, EventArgs e)
		{
			ITemplateToolWindow ttw = returnActiveFileWindow(windowsManager.ActiveWindow);
			if (ttw.SaveFileAs())
			{
				windowsManager.ActivateWindow((DockContent)ttw);
			}
		}

		private void mapToolStripMenuItem_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.Map);
		}

		private void mapOpenToolStripMenuItem_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.Map, true);
		}

		private void formDesignerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.FormDesign);
		}

		/// <summary>
		/// The StringBuilder gets a capacity of length characters, and PathCompactPathEx writes a
		/// path compacted to fit that count into it; the flags argument is always zero.
		/// </summary>
		private static string PathShortener(string path, int length)
		{
			StringBuilder sb = new StringBuilder(length);
			PathCompactPathEx(sb, path, length, 0);
			return sb.ToString();
		}

		/// <summary>
		/// Windows shell API, so this shortening only works where shlwapi.dll is present.
		/// </summary>
		[DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
		static extern bool PathCompactPathEx([Out] StringBuilder pszOut, string szPath, int cchMax, int dwFlags);

		/// <summary>
		/// Determines whether the opended content is capable of viewing the XML e.g template display, map and
		/// form design.
		/// </summary>
		/// <param name="dockedContent">Docked to be checked for content viewing capability</param>
		/// <returns>True if the opened content can view the XML of a template.</returns>
		private bool ViewableAsXML(DockContent dockedContent)
		{
			// Every content is taken to implement ITemplateToolWindow; the same three window types
			// are accepted as in returnActiveFileWindow.
			if (dockedContent != null)
			{
				dockedFormType dft = ((ITemplateToolWindow)dockedContent).WindowType;
				if (dft == dockedFormType.TemplateDisplay || dft == dockedFormType.Map || dft == dockedFormType.FormDesign)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether a Template is currently being worked with, such as viewing the DisplayTemplate.
		/// </summary>
		/// <param name="dockedContent">Content to be checked for view Template as HTML capability</param>
		/// <returns>True if the opened content can view a Template as HTML</returns>
		private bool ViewableAsHTML(DockContent dockedContent)
		{
			// Only template displays can be rendered as HTML.
			if (dockedContent != null)
			{
				dockedFormType dft = ((ITemplateToolWindow)dockedContent).WindowType;
				if (dft == dockedFormType.TemplateDisplay)
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// When the active window cannot show XML, the first XML-capable content in panel order is
		/// used; if none is found, dc stays the active window and the non-viewable types below
		/// return. Each viewable type opens a Viewer window, fills it with XML from its own source
		/// and titles the tab with the bracketed file name.
		/// </summary>
		private void menuViewXml_Click(object sender, EventArgs e)
		{
			DockContent dc = windowsManager.ActiveWindow;
			if (dockPanelTemplate.Contents.Count > 0 && !ViewableAsXML(dc))
			{
				foreach (DockContent doc in dockPanelTemplate.Contents)
				{
					if (ViewableAsXML(doc))
					{
						dc = doc;
						break;
					}
				}
			}

			if (dc != null)
			{
				switch (((ITemplateToolWindow)dc).WindowType)
				{
					case dockedFormType.ArchetypeRepository:
					{
						return;
					}
					case dockedFormType.Viewer:
					{
						return;
					}
					case dockedFormType.Properties:
					{
						return;
					}
					case dockedFormType.MapInput:
					{
						return;
					}
					case dockedFormType.TemplateDisplay:
					{
						DockedViewer viewer = (DockedViewer)windowsManager.OpenWindow(dockedFormType.Viewer);
						// A TemplateParser serialises the displayed in-memory template object.
						TemplateParser xmlConverter = new TemplateParser();
						xmlConverter.Template = ((DockedTemplateDisplay)dc).TemplateDisplay.Template;
						viewer.SetText(xmlConverter.Serialise());
						viewer.TabText = "[" + Path.GetFileName(((ITemplateToolWindow)dc).FileName) + "]";
						break;
					}
					case dockedFormType.Map:
					{
						DockedViewer viewer = (DockedViewer)windowsManager.OpenWindow(dockedFormType.Viewer);
						// Maps supply their own XML through GetXml.
						viewer.SetText(((dockedMap)dc).GetXml());
						viewer.TabText = "[" + Path.GetFileName(((ITemplateToolWindow)dc).FileName) + "]";
						break;
					}
					case dockedFormType.FormDesign:
					{
						DockedViewer viewer = (DockedViewer) windowsManager.OpenWindow(dockedFormType.Viewer);
						viewer.SetText(((DockedFormdesigner) dc).GetXmlAsString());
						viewer.TabText = "[" + Path.GetFileName(((ITemplateToolWindow)dc).FileName) + "]";
						break;
					}
				}
			}
		}

		private void formDesignToolStripMenuItem_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.FormDesign,true);
		}

		private void archetypeRepositoryToolStripMenuItem_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.ArchetypeRepository);
		}

		private void propertiesBrowserToolStripMenuItem_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.Properties);
		}

		/// <summary>
		/// Both the C# and the Visual Basic items use this handler; a sender named
		/// cToolStripMenuItem picks C#, and any other name picks Visual Basic. Unlike the XML tab,
		/// the code tab shows the full FileName in brackets.
		/// </summary>
		private void ViewCodeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DockContent dc = windowsManager.ActiveWindow;
			if (dc != null && ((ITemplateToolWindow)dc).WindowType == dockedFormType.FormDesign)
			{
				DockedViewer viewer = (DockedViewer) windowsManager.OpenWindow(dockedFormType.Viewer);

				var menu = sender as ToolStripMenuItem;
				DockedFormdesigner dfd = dc as DockedFormdesigner;
				string codeAsString = dfd.GetCode(menu.Name == "cToolStripMenuItem" ? CodeLanguage.CSharp : CodeLanguage.VB);

				viewer.SetText(codeAsString);
				viewer.TabText = "[" + ((ITemplateToolWindow)dc).FileName + "]";
			}
		}


		/// <summary>
		/// The useEhrGate setting is reset to false, then taken from the LoggedIn state of the
		/// first EhrGate window in the panel; later EhrGate windows are not consulted. The flag is
		/// set even when the active window is not a form design.
		/// </summary>
		private void compileRunToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DockContent dc = windowsManager.ActiveWindow;
			if (dc != null)
			{
				Settings.Default.useEhrGate = false;

				foreach (DockContent existingDoc in dockPanelTemplate.Contents)
				{
					if (((ITemplateToolWindow)existingDoc).WindowType == dockedFormType.EhrGate)
					{
						if (((DockedEhrGateSession)existingDoc).LoggedIn)
						{
							Settings.Default.useEhrGate = true;
							break;
						}
						else
						{
							Settings.Default.useEhrGate = false;
							break;
						}
					}
				}

				if (((ITemplateToolWindow) dc).WindowType == dockedFormType.FormDesign)
				{
					DockedFormdesigner ttw = (DockedFormdesigner)dc;
					ttw.Run();
				}
			}
		}

		/// <summary>
		/// The help toolbar button uses this handler too.
		/// </summary>
		private void menuHelpAbout_Click(object sender, EventArgs e)
		{
			Splash splash = new Splash();
			splash.Show(false);
		}

		/// <summary>
		/// Each content, tool panes included, gets its own SaveFile call in panel order.
		/// </summary>
		private void menuFileSaveAll_Click(object sender, EventArgs e)
		{
			foreach (DockContent doc in dockPanelTemplate.Contents)
			{
				((ITemplateToolWindow)doc).SaveFile();
			}
		}

		/// <summary>
		/// Opens in the repository's template folder, and the chosen file's extension picks the
		/// window type: .oet template display, .eam map, .xml mapping input, .ofd form design. The
		/// switch is an exact, case-sensitive string match, so ".OET" falls to the unknown-type
		/// message and nothing opens.
		/// </summary>
		private void fileOpenToolStripButton_Click(object sender, EventArgs e)
		{
			var openFileDialog = new OpenFileDialog
				{
					Title = InternationalisationText.OceanTemplateDesigner,
					Filter =
						string.Format("{0}|{1}|{2}|{3}|{4}", InternationalisationText.TemplateFileFilter,
					                  InternationalisationText.MapFileFilter,
					                  InternationalisationText.FormDesignFileFilter,
					                  InternationalisationText.MappingInputFileFilter,
					                  InternationalisationText.AllFileFilter),
					AddExtension = true,
					RestoreDirectory = true,
					InitialDirectory = repository.TemplatePath,
					CheckFileExists = true
				};

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				dockedFormType dockedFormType;
				switch (Path.GetExtension(openFileDialog.FileName))
				{
				case ".oet":
					dockedFormType = dockedFormType.TemplateDisplay;
					break;

				case ".eam":
					dockedFormType = dockedFormType.Map;
					break;

				case ".xml":
					dockedFormType = dockedFormType.MapInput;
					break;

				case ".ofd":
					dockedFormType = dockedFormType.FormDesign;
					break;

				default:
					MessageBox.Show(string.Format(InternationalisationText.ErrorUnknownFileType, openFileDialog.FileName),
									InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK,
									MessageBoxIcon.Information);
					return;
				}
				windowsManager.OpenWindow(dockedFormType, openFileDialog.FileName);
			}
		}

		/// <summary>
		/// Saves the template to the html table format
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void exportAsHtmlTable_Click(object sender, EventArgs e)
		{
			// Export commands act on the dock panel's active document, not the windows manager's
			// active window, and only when it is a template display; the export type is passed to
			// SaveTemplateArtefact.
			DockContent dc = dockPanelTemplate.ActiveDocument as DockContent;

			if (dc != null && ((ITemplateToolWindow)dc).WindowType == dockedFormType.TemplateDisplay)
			{
				DockedTemplateDisplay ttw = (DockedTemplateDisplay)dc;
				
				ttw.TemplateDisplay.SaveTemplateArtefact(ExportType.ExportTabularHtml);
			}
		}

		/// <summary>
		/// Performs a save of the template to xhtml 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void exportAsHtmlTree_Click(object sender, EventArgs e)
		{
			// Same pattern as the table export, with the tree HTML export type.
			DockContent dc = dockPanelTemplate.ActiveDocument as DockContent;
			if (dc != null && ((ITemplateToolWindow)dc).WindowType == dockedFormType.TemplateDisplay)
			{
				DockedTemplateDisplay ttw = (DockedTemplateDisplay)dc;

				ttw.TemplateDisplay.SaveTemplateArtefact(ExportType.ExportTreeHtml);
			}
		}

		private void exportAsCsv_Click(object sender, EventArgs e)
		{
			// Same pattern, exporting CSV.
			DockContent dc = dockPanelTemplate.ActiveDocument as DockContent;

			if (dc != null && ((ITemplateToolWindow)dc).WindowType == dockedFormType.TemplateDisplay)
			{
				DockedTemplateDisplay ttw = (DockedTemplateDisplay)dc;

				ttw.TemplateDisplay.SaveTemplateArtefact(ExportType.ExportCsv);
			}
		}

		private void localHTMLHelpToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// The help page path is resolved through PathHelper.AbsolutePath and opened with
				// the shell; any failure is reported in an error box.
				System.Diagnostics.Process.Start(Lanrafen.KnowledgeTools.Common.PathHelper.PathHelper.AbsolutePath("Help\\TemplateDesignerHome.html"));
			}
			catch (Exception ex)
			{
				MessageBox.Show(String.Format(InternationalisationText.ErrorLoading,
											  InternationalisationText.Help,
											  ex.Message),
								InternationalisationText.OceanTemplateDesigner,
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Selects both the CSS file and the XSL transform used by ViewAsHTML.
		/// </summary>
		public enum ViewType { TreeHtml, TabularHtml }

		private void menuViewAsHTMLTabular_Click(object sender, EventArgs e)
		{
			ViewAsHTML(ViewType.TabularHtml);
		}

		private void menuViewAsHTMLTree_Click(object sender, EventArgs e)
		{
			ViewAsHTML(ViewType.TreeHtml);
		}

		private void ehrGateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.EhrGate);
		}

		private void testFormToolStripMenuItem1_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Opens the query display and then its properties pane.
		/// </summary>
		private void queryButton_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.QueryDisplay);
			windowsManager.OpenWindow(dockedFormType.QueryProperties);
		}

		/// <summary>
		/// Saves the TMS version of the template
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void exportAsTds_Click(object sender, EventArgs e)
		{
			// Same active-document check as the other exports, with the TDS export type behind the
			// TMS menu item.
			var dc = dockPanelTemplate.ActiveDocument as DockContent;
			if (dc != null && ((ITemplateToolWindow)dc).WindowType == dockedFormType.TemplateDisplay)
			{
				((DockedTemplateDisplay)dc).TemplateDisplay.SaveTemplateArtefact(ExportType.ExportTds);
			}
		}

		private void exportAsOptOnly_Click(object sender, EventArgs e)
		{
			DockContent dc = dockPanelTemplate.ActiveDocument as DockContent;
			if (dc != null && ((ITemplateToolWindow)dc).WindowType == dockedFormType.TemplateDisplay)
			{
				((DockedTemplateDisplay)dc).TemplateDisplay.SaveTemplateArtefact(ExportType.ExportOptOnly);
			}
		}

		private void exportAsTdo_Click(object sender, EventArgs e)
		{
			DockContent dc = dockPanelTemplate.ActiveDocument as DockContent;
			if (dc != null && ((ITemplateToolWindow)dc).WindowType == dockedFormType.TemplateDisplay)
			{
				((DockedTemplateDisplay)dc).TemplateDisplay.SaveTemplateArtefact(ExportType.ExportTdo);
			}
		}

		private void exportAsOfm_Click(object sender, EventArgs e)
		{
			DockContent dc = dockPanelTemplate.ActiveDocument as DockContent;
			if (dc != null && ((ITemplateToolWindow)dc).WindowType == dockedFormType.TemplateDisplay)
			{
				((DockedTemplateDisplay)dc).TemplateDisplay.SaveTemplateArtefact(ExportType.ExportOfm);
			}
		}

		private void toolStripButtonMetaData_Click(object sender, EventArgs e)
		{
			var metaData = new MetadataForm();
			metaData.ShowDialog(this);

			foreach(DataRow dr in metaData.Properties)
			{

			}
		}

		/// <summary>
		/// Applies only to a form design. The dialog starts in the repository's template folder. On
		/// OK, its file name and namespace text boxes go to SaveCSharpCode under a wait cursor, and
		/// a failure is shown in a message box rather than thrown.
		/// </summary>
		private void compileAndSaveFormToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DockContent dc = windowsManager.ActiveWindow;
			if (dc != null)
			{
				if (((ITemplateToolWindow)dc).WindowType == dockedFormType.FormDesign)
				{
					#region Prompt Save to File

					var ofdialog = new CompileAndSaveDialog(repository.TemplatePath);
					DialogResult dr = ofdialog.ShowDialog(this);

					if (dr == DialogResult.OK)
					{
						// Save
						using (new WaitCursor())
						{
							var dockedForm = dc as DockedFormdesigner;
							try
							{
								dockedForm.SaveCSharpCode(ofdialog.filenameTextBox.Text, ofdialog.namespaceTextBox.Text);
							}
							catch (Exception ex)
							{
								MessageBox.Show("Unable to save code: " + ex.Message, "Error");
							}
						}
					}

					#endregion
				}
			}
		}

		/// <summary>
		/// Cause the System Web browser to load the report an issue page.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void reportIssueToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// Opens the URL from settings with the shell; a failure shows that URL in a
				// message box.
				System.Diagnostics.Process.Start(Settings.Default.ReportIssueUrl);
			}
			catch (Exception)
			{
				MessageBox.Show(string.Format(InternationalisationText.CouldNotFindWebPage, Settings.Default.ReportIssueUrl), InternationalisationText.Error);
			}
		}

		/// <summary>
		/// Only template displays reload. A dirty template first goes through SaveFile(true), and
		/// the reload runs only when that returns true; a clean one reloads at once from its
		/// current FileName.
		/// </summary>
		private void reloadToolStripButton_Click(object sender, EventArgs e)
		{
			DockContent dc = windowsManager.ActiveWindow;

			if (dc != null && ((ITemplateToolWindow)dc).WindowType == dockedFormType.TemplateDisplay)
			{
				var docTemplateDisplay = (DockedTemplateDisplay)dc;
				bool performReload = docTemplateDisplay.IsDirty ? docTemplateDisplay.SaveFile(true) : true;
				// Yes, we saved away our work, or user didn't want to save old record, and we perform the reload:
				if (performReload)
				{
					docTemplateDisplay.OpenFile(docTemplateDisplay.FileName);
				}
			}
		}

		/// <summary>
		/// Opens up a window that displays the contents of the DockedTemplate as HTML
		/// </summary>
		/// <param name="viewType">type of View Opting to render as (table or tree</param>
		private void ViewAsHTML(ViewType viewType)
		{
			// Picks the target as menuViewXml_Click does, but only template displays qualify; when
			// none is found nothing happens.
			DockContent dc = windowsManager.ActiveWindow;
			if (dockPanelTemplate.Contents.Count > 0 && !ViewableAsHTML(dc))
			{
				//If the content we are looking for isn't ActiveContent find one that is
				foreach (DockContent doc in dockPanelTemplate.Contents)
				{
					if (ViewableAsHTML(doc))
					{
							dc = doc;
							break;
					}
				}
			}

			if (ViewableAsHTML(dc))
			{
				// Both paths come from ArtefactBuilderWorker; the CSS file and the images folder
				// must exist, otherwise an error box is shown and no viewer is opened.
				string relCssPath = viewType == ViewType.TabularHtml ? ArtefactBuilderWorker.GetTabularCssAbsolutePath() : ArtefactBuilderWorker.GetTreeCssAbsolutePath();

				if (!File.Exists(relCssPath))
				{
					MessageBox.Show(string.Format("CSS file does not exist at '{0}'", relCssPath), "Error");
					return;
				}

				string relImagesPath = ArtefactBuilderWorker.GetImagesAbsolutePath();
				if (!Directory.Exists(relImagesPath))
				{
					MessageBox.Show(string.Format("Images path does not exist at '{0}'", relImagesPath), "Error");
					return;
				}

				DockedHTMLViewer viewer = (DockedHTMLViewer) windowsManager.OpenWindow(dockedFormType.HTMLViewer);

				templateDisplay t = ((DockedTemplateDisplay)dc).TemplateDisplay;

				viewer.TabText = "[" + Path.GetFileName(((ITemplateToolWindow)dc).FileName) + "]";
				using (new WaitCursor())
				{
					// The XSL is named by its embedded resource name, table or tree to match
					// viewType.
					var templateArtefactBuilderAssembly =
						viewType == ViewType.TabularHtml
						? "Lanrafen.KnowledgeRepository.ArtefactBuilders.Transforms.html-table-default.xsl"
						: "Lanrafen.KnowledgeRepository.ArtefactBuilders.Transforms.html-tree-default.xsl";

					var xmlArguments = new XsltArgumentList();
					// BuildArgs puts the CSS and images paths into the XSLT argument list passed
					// to the build.
					ArtefactBuilderWorker.BuildArgs(xmlArguments, relCssPath, relImagesPath);
					var viewerStream = new MemoryStream();
					// The template is transformed with the current thread culture and the
					// integrity-check setting as read now, writing HTML into the memory stream.
					TemplateArtefactBuilder.Build(t.Template,
												  t.FileNameWithoutExtOrPath,
												  templateArtefactBuilderAssembly,
												  viewerStream,
												  Program.templateDesigner.windowsManager.Repository,
												  Thread.CurrentThread.CurrentCulture, xmlArguments,
												  Settings.Default.UseIntegrityChecks);                                        
					// The stream is rewound after writing so the browser reads the HTML from its
					// first byte; it is handed to the browser and not disposed here.
					viewerStream.Position = 0;
					viewer.wwwTemplate.DocumentStream = viewerStream;                
				}
			}
		}


		private void newTabbedFormDesignerMenuItem_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.PagedFormDesign);
		}

		/// <summary>
		/// Starts by allowing the close; busy template displays prompt the user, and a No answer
		/// cancels. The first archetype repository window found is then asked through CanClose, and
		/// its result is OR-ed into Cancel.
		/// </summary>
		private void TemplateDesigner_FormClosing(object sender, FormClosingEventArgs e)
		{
			e.Cancel = false;

			// Check for busy templates
			string[] busyTemplateDisplays = GetBusyTemplateDisplays();
			if (busyTemplateDisplays.Length > 0 )
			{
				e.Cancel = RemindUserOfBusyTemplates(busyTemplateDisplays);
			}

			foreach (DockContent document in dockPanelTemplate.Contents)
			{
				DockedArchetypeRepository repo = document as DockedArchetypeRepository;
				if (repo != null)
				{
					e.Cancel = e.Cancel || repo.CanClose();
					break;
				}
			}
		}

		/// <summary>
		/// Lists one template name per line between the warning and the question. No is the default
		/// button, and the method returns true, meaning cancel, only when the user picks No.
		/// </summary>
		private bool RemindUserOfBusyTemplates( string [] busyTemplateDisplays )
		{
			StringBuilder busyTemplates = new StringBuilder();
			foreach (string template in busyTemplateDisplays)
			{
				busyTemplates.AppendLine( template );
			}

			DialogResult res = MessageBox.Show(this, 
					String.Format("{0}\n{1}\n\n{2}", InternationalisationText.ClosingDownWarning,
												     busyTemplates, 
													 InternationalisationText.AreYouSure),
					InternationalisationText.Warning,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button2);

			return ( res == DialogResult.No );
		}
	
		/// <summary>
		/// Scans only the direct child controls of each dock content for template displays whose
		/// IsBusy is set, collecting their template names; a name may appear more than once.
		/// </summary>
		private string[] GetBusyTemplateDisplays()
		{
			List<string> busyTemplateDisplays = new List<string>();
			foreach (DockContent c in this.dockPanelTemplate.Contents)
			{
				foreach (Control ctrl in c.Controls)
				{
					templateDisplay tp = ctrl as templateDisplay;
					if (tp != null && tp.IsBusy)
					{
						busyTemplateDisplays.Add( tp.Template.name );
					}
				}
			}
			return busyTemplateDisplays.ToArray();
		}
	
		/// <summary>
		/// Works only when the active document is a template display, showing its
		/// TemplateTableViewMappings text in a Viewer; the button is visible only when the AQLDemo
		/// setting is on.
		/// </summary>
		private void mappingToolStripButton_Click(object sender, EventArgs e)
		{
			var activeDocument = dockPanelTemplate.ActiveDocument;
			var activeDocumentAsTemplateToolWindow = activeDocument as ITemplateToolWindow;
			if (activeDocumentAsTemplateToolWindow != null
			    && activeDocumentAsTemplateToolWindow.WindowType == dockedFormType.TemplateDisplay)
			{
				using (new WaitCursor())
				{
					var viewer = windowsManager.OpenWindow(dockedFormType.Viewer) as DockedViewer;
					viewer.SetText((activeDocument as DockedTemplateDisplay).TemplateDisplay.TemplateTableViewMappings);                    
				}
			}
		}

		private void asTemplateFileSetToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Same active-document check as the other exports, writing the template file set.
			var dc = dockPanelTemplate.ActiveDocument as DockContent;
			if (dc != null && ((ITemplateToolWindow)dc).WindowType == dockedFormType.TemplateDisplay)
			{
				((DockedTemplateDisplay)dc).TemplateDisplay.SaveTemplateArtefact(ExportType.ExportTemplateFileSet);
			}
		}

		/// <summary>
		/// After the modal repositories dialog closes, the selected repository, if any, is applied
		/// again even when it did not change.
		/// </summary>
		private void editRepositoryListToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var dialog = new KnowledgeRepository.RepositoriesDialog();
			dialog.ShowDialog(Program.templateDesigner);

			RepositoryData data = TemplateToolSettings.SelectedRepositoryData;
			if (data != null)
			{
				SetRepository(TemplateToolSettings.SelectedRepositoryData);
			}
		}

		/// <summary>
		/// Each repository item built by RedrawRepositoriesMenu calls this with itself as sender;
		/// any other sender is ignored.
		/// </summary>
		private void RepositoryToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var repositoryMenuItem = sender as KnowledgeRepository.RepositoryMenuItem;
			if (repositoryMenuItem == null)
			{
				return;
			}

			SetRepository(repositoryMenuItem.RepositoryData);
		}

		/// <summary>
		/// Paths go through PathHelper.AbsolutePath before being set; the wait cursor covers both
		/// assignments.
		/// </summary>
		private void SetRepository(RepositoryData data)
		{
			using (new WaitCursor())
			{
				repository.SetArchetypePaths(PathHelper.AbsolutePath(data.ArchetypesPath), PathHelper.AbsolutePath(data.WorkingArchetypesPath));
				repository.TemplatePath = PathHelper.AbsolutePath(data.TemplatesPath);
			}
		}

		/// <summary>
		/// Rebuilds the repository submenu. The first two items, Edit repository list and its
		/// separator, are kept, and every later item is removed from the end; with five items,
		/// indices 4, 3 and 2 go. One item is then added per saved repository, after a null list is
		/// replaced with an empty one.
		/// </summary>
		private void RedrawRepositoriesMenu()
		{
			if (Settings.Default.RepositoryList == null)
			{
				Settings.Default.RepositoryList = new Repositories();
			}

			// remove any None IO / line items
			for (int i = knowledgeRepositoryToolStripMenuItem.DropDownItems.Count - 1; i > 1; --i)
			{
				knowledgeRepositoryToolStripMenuItem.DropDownItems.RemoveAt(i);
			}

			// (re)add Repository List
			foreach (RepositoryData data in Settings.Default.RepositoryList)
			{
				knowledgeRepositoryToolStripMenuItem.DropDownItems.Add(
					new KnowledgeRepository.RepositoryMenuItem(data, RepositoryToolStripMenuItem_Click));
			}
		}

		/// <summary>
		/// Rebuilding on each opening makes edits from the repositories dialog appear the next time
		/// the submenu opens.
		/// </summary>
		private void knowledgeRepositoryToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			RedrawRepositoriesMenu();
		}

		private void annotationsEditorToolStripMenuItem_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.Annotations);
		}

		private void annotationsToolStripButton_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.Annotations);
		}

		/// <summary>
		/// Gets the full-pathed filename of the config file which acts as a record
		/// of what our window layouts are like and how to load them up.
		/// </summary>
		private string LayoutConfigFile
		{
			// Lives in the per-user application data folder for this company and product as
			// WindowLayout.config, and is computed again on each read.
			get
			{
				var appDataDir = CsidlPathUtil.GetAppDataPath(Application.CompanyName, Application.ProductName);
				var configPath = Path.Combine(appDataDir, "WindowLayout.config");
				return configPath;
			}
		}

		/// <summary>
		/// Serialises the dock panel configuration
		/// </summary>
		private void SaveDockContents()
		{
			// Runs only when layout saving is on. If writing fails, the partial file is deleted so
			// the next start loads the default layout; a failed delete is ignored.
			if( Settings.Default.SaveWindowLayout)
			{
				try
				{
					dockPanelTemplate.SaveAsXml(LayoutConfigFile);
				}
				catch
				{
					// Kill any file that was amiss
					if (File.Exists(LayoutConfigFile))
					{
						try
						{
							File.Delete(LayoutConfigFile);
						}
						catch (Exception)
						{	// Don't mind that much							
						}						
					}
				}
			}
		}

		/// <summary>
		/// Load the XML file for our configured dock panel. Failure to load / file doesn't exist will lead to us loading
		/// our hard coded default data
		/// </summary>
		private void LoadDockContents()
		{
			// The file is read only when it exists and layout saving is on; a missing file, saving
			// off or any load error falls back to the embedded default layout.
			if (!File.Exists(LayoutConfigFile) || !Settings.Default.SaveWindowLayout)
			{
				LoadDefaultDockLayout();
				return;
			}
			
			try
			{
				dockPanelTemplate.LoadFromXml(LayoutConfigFile, GetDockContent);
			}
			catch (Exception)
			{
				LoadDefaultDockLayout();
			}
		}

		/// <summary>
		/// Loads the default XML file for our Dock Contents from our embedded resources
		/// </summary>
		private void LoadDefaultDockLayout()
		{			
		    // The default layout is the embedded resource TemplateTool.DefaultLayout.config in
		    // this assembly, read with the same content factory.
		    using( var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TemplateTool.DefaultLayout.config") )
		    {
		        dockPanelTemplate.LoadFromXml(stream, GetDockContent);
		    }
		}

		/// <summary>
		/// We use this when we Load up dock contents, so we can identify our type for deserialisation.
		/// </summary>
		/// <param name="typeString"></param>
		/// <returns></returns>
		private IDockContent GetDockContent(string typeString)
		{

			// Called by the dock panel once per saved content with its type's full name; each
			// known type gets a new window from CreateWindow, and an unknown name returns null.
			if (typeString == typeof(DockedArchetypeRepository).ToString())
			{
				return windowsManager.CreateWindow(dockedFormType.ArchetypeRepository);
			}
			else if (typeString == typeof(AnnotationsDock).ToString())
			{
				return windowsManager.CreateWindow(dockedFormType.Annotations);
			}
			else if (typeString == typeof(DockedViewer).ToString())
			{
				return windowsManager.CreateWindow(dockedFormType.Viewer);
			}
			else if (typeString == typeof(DockedHTMLViewer).ToString())
			{
				return windowsManager.CreateWindow(dockedFormType.HTMLViewer);
			}
			else if (typeString == typeof(dockedTemplateNodeProperties).ToString())
			{
				return windowsManager.CreateWindow(dockedFormType.Properties);
			}
			else if (typeString == typeof(dockedMap).ToString())
			{
				return windowsManager.CreateWindow(dockedFormType.Map);
			}
			else if (typeString == typeof(MappingInputForm).ToString())
			{
				return windowsManager.CreateWindow(dockedFormType.MapInput);
			}
			else if (typeString == typeof(DockedFormdesigner).ToString())
			{
				return windowsManager.CreateWindow(dockedFormType.FormDesign);
			}
			else if (typeString == typeof(DockedEhrGateSession).ToString())
			{
				return windowsManager.CreateWindow(dockedFormType.EhrGate);
			}
			else if (typeString == typeof(DockedQueryResults).ToString())
			{
				return windowsManager.CreateWindow(dockedFormType.QueryResults);
			}
			else if (typeString == typeof(RMAttributesDock).ToString())
			{
				return windowsManager.CreateWindow(dockedFormType.RMAttributes);
			}

			return null;
		}

		/// <summary>
		/// layoutSaved is true only after File &gt; Exit with CloseAll returning true.
		/// </summary>
		private void TemplateDesigner_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The layout is written after the form has closed, so it reflects the final state of
			// every window; File > Exit has written it before closing them.
			if (!layoutSaved)
				SaveDockContents();
		}

		private void rmAttributesStripButton_Click(object sender, EventArgs e)
		{
			windowsManager.OpenWindow(dockedFormType.RMAttributes);
		}

		#region Designer generated code

		/// <summary>
		/// Designer component container, released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem menuFileOpen;
		private ToolStripMenuItem menuFileOpenTemplate;
		private ToolStripMenuItem menuFileSave;
		private ToolStripMenuItem menuFileExit;
		private ToolStripMenuItem menuMainHelp;
		private ToolStripMenuItem menuHelpAbout;
		private ToolStripMenuItem menuFileNew;
		private ToolStripMenuItem menuFileSaveAs;
		private ToolStripMenuItem menuView;
		private ToolStripMenuItem menuViewXml;
		private ToolStripMenuItem templateToolStripMenuItem;
		private ToolStripMenuItem mapToolStripMenuItem;
		private ToolStripMenuItem mapOpenToolStripMenuItem;
		private ToolStripMenuItem mappingInputToolStripMenuItem;
		private ToolStripMenuItem newFormDesignerToolStripMenuItem;
		private ToolStripMenuItem openFormDesignerToolStripMenuItem;
		private ToolStripMenuItem archetypeRepositoryToolStripMenuItem;
		private ToolStripMenuItem propertiesBrowserToolStripMenuItem;
		private ToolStripMenuItem asCodeToolStripMenuItem;
		private ToolStripMenuItem cToolStripMenuItem;
		private ToolStripMenuItem visualBasicToolStripMenuItem;
		private ToolStripProgressBar SaveProgress;
		private ToolStripButton saveToolStripButton;
		private ToolStripButton printToolStripButton;
		private ToolStripSeparator toolStripSeparator;
		private ToolStripButton helpToolStripButton;
		private ToolStripButton saveAllToolStripButton;
		private ToolStripButton newMappingToolStripButton;
		private ToolStripButton newFormDesignToolStripButton;
		private ToolStripButton archetypeRepositoryToolStripButton;
		private ToolStripButton propertyGridToolStripButton;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripButton fileOpenToolStripButton;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripMenuItem menuFileSaveAll;
		private ToolStripButton viewXMLtoolStripButton;
		private ToolStripMenuItem exportToolStripMenuItem;
		private ToolStripMenuItem asHTMLTableToolStripMenuItem;
		private ToolStripMenuItem compileRunToolStripMenuItem;
		private ToolStripMenuItem asHTMLTreeToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem asCSVToolStripMenuItem;
		private ToolStripMenuItem localHTMLHelpToolStripMenuItem;
		private ToolStripMenuItem helpToolStripMenuItem;
		private ToolStripMenuItem ehrGateToolStripMenuItem;
		private ToolStripStatusLabel statusNodeDescription;
		private ToolStripMenuItem testFormToolStripMenuItem;
		private ToolStripButton newQueryToolStripButton;
		private ToolStripMenuItem asTMSToolStripMenuItem;
		private ToolStripMenuItem testFormToolStripMenuItem1;
		private ToolStripMenuItem compileAndSaveFormToolStripMenuItem;
		private ToolStripMenuItem reportIssueToolStripMenuItem;
		/// <summary>
		/// Internal, like the export progress bar, the export label and the dock panel, so other
		/// classes in the assembly can reach them.
		/// </summary>
		internal StatusStrip statusStrip1;
		private ToolStripMenuItem asOperationalTemplateToolStripMenuItem;
		private ToolStripButton reloadToolStripButton;
		private ToolStripMenuItem menuViewHTMLTree;
		private ToolStripMenuItem menuViewHTMLTabular;
		private ToolStripButton viewHTMLTreeToolStripButton;
		private ToolStripMenuItem asOFMToolStripMenuItem;
		private ToolStripMenuItem asTemplateDataObjectToolStripMenuItem;
		internal ToolStripProgressBar exportToolStripProgressBar;
		internal ToolStripLabel exportToolStripLabel;
		private ToolStripButton newTemplateToolStripButton;
		private ToolStripMenuItem toolsToolStripMenuItem;
		private ToolStripMenuItem optionsToolStripMenuItem;
		private ToolStripButton mappingToolStripButton;
		private ToolStripMenuItem asTemplateFileSetToolStripMenuItem;
		private ToolStripMenuItem knowledgeRepositoryToolStripMenuItem;
		private ToolStripMenuItem editRepositoryListToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripButton annotationsToolStripButton;
		private ToolStripMenuItem annotationsEditorToolStripMenuItem;
		private MenuStrip menuMain;
		private ToolStrip toolStrip1;
		internal DockPanel dockPanelTemplate;
		private ToolStripButton rmAttributesStripButton;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Designer components are released only when disposing is true; the base class then
			// disposes the form itself.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-generated layout and event wiring. Toolbar buttons share handlers with menu
		/// items; for example, the save button uses menuFileSave_Click and the help button uses
		/// menuHelpAbout_Click. Load, FormClosing and FormClosed are hooked up at the end.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateDesigner));
			this.menuMain = new MenuStrip();
			this.fileToolStripMenuItem = new ToolStripMenuItem();
			this.menuFileNew = new ToolStripMenuItem();
			this.templateToolStripMenuItem = new ToolStripMenuItem();
			this.mapToolStripMenuItem = new ToolStripMenuItem();
			this.newFormDesignerToolStripMenuItem = new ToolStripMenuItem();
			this.menuFileOpen = new ToolStripMenuItem();
			this.menuFileOpenTemplate = new ToolStripMenuItem();
			this.mapOpenToolStripMenuItem = new ToolStripMenuItem();
			this.mappingInputToolStripMenuItem = new ToolStripMenuItem();
			this.openFormDesignerToolStripMenuItem = new ToolStripMenuItem();
			this.ehrGateToolStripMenuItem = new ToolStripMenuItem();
			this.menuFileSave = new ToolStripMenuItem();
			this.menuFileSaveAs = new ToolStripMenuItem();
			this.menuFileSaveAll = new ToolStripMenuItem();
			this.exportToolStripMenuItem = new ToolStripMenuItem();
			this.asHTMLTableToolStripMenuItem = new ToolStripMenuItem();
			this.asHTMLTreeToolStripMenuItem = new ToolStripMenuItem();
			this.asCSVToolStripMenuItem = new ToolStripMenuItem();
			this.asTMSToolStripMenuItem = new ToolStripMenuItem();
			this.asTemplateDataObjectToolStripMenuItem = new ToolStripMenuItem();
			this.asOperationalTemplateToolStripMenuItem = new ToolStripMenuItem();
			this.asOFMToolStripMenuItem = new ToolStripMenuItem();
			this.asTemplateFileSetToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.menuFileExit = new ToolStripMenuItem();
			this.menuView = new ToolStripMenuItem();
			this.menuViewHTMLTree = new ToolStripMenuItem();
			this.menuViewHTMLTabular = new ToolStripMenuItem();
			this.menuViewXml = new ToolStripMenuItem();
			this.asCodeToolStripMenuItem = new ToolStripMenuItem();
			this.cToolStripMenuItem = new ToolStripMenuItem();
			this.visualBasicToolStripMenuItem = new ToolStripMenuItem();
			this.compileRunToolStripMenuItem = new ToolStripMenuItem();
			this.compileAndSaveFormToolStripMenuItem = new ToolStripMenuItem();
			this.archetypeRepositoryToolStripMenuItem = new ToolStripMenuItem();
			this.propertiesBrowserToolStripMenuItem = new ToolStripMenuItem();
			this.testFormToolStripMenuItem1 = new ToolStripMenuItem();
			this.annotationsEditorToolStripMenuItem = new ToolStripMenuItem();
			this.toolsToolStripMenuItem = new ToolStripMenuItem();
			this.optionsToolStripMenuItem = new ToolStripMenuItem();
			this.knowledgeRepositoryToolStripMenuItem = new ToolStripMenuItem();
			this.editRepositoryListToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator5 = new ToolStripSeparator();
			this.menuMainHelp = new ToolStripMenuItem();
			this.localHTMLHelpToolStripMenuItem = new ToolStripMenuItem();
			this.reportIssueToolStripMenuItem = new ToolStripMenuItem();
			this.helpToolStripMenuItem = new ToolStripMenuItem();
			this.menuHelpAbout = new ToolStripMenuItem();
			this.statusStrip1 = new StatusStrip();
			this.SaveProgress = new ToolStripProgressBar();
			this.statusNodeDescription = new ToolStripStatusLabel();
			this.toolStrip1 = new ToolStrip();
			this.newTemplateToolStripButton = new ToolStripButton();
			this.newMappingToolStripButton = new ToolStripButton();
			this.newFormDesignToolStripButton = new ToolStripButton();
			this.newQueryToolStripButton = new ToolStripButton();
			this.mappingToolStripButton = new ToolStripButton();
			this.toolStripSeparator3 = new ToolStripSeparator();
			this.fileOpenToolStripButton = new ToolStripButton();
			this.saveToolStripButton = new ToolStripButton();
			this.saveAllToolStripButton = new ToolStripButton();
			this.reloadToolStripButton = new ToolStripButton();
			this.toolStripSeparator4 = new ToolStripSeparator();
			this.viewHTMLTreeToolStripButton = new ToolStripButton();
			this.viewXMLtoolStripButton = new ToolStripButton();
			this.printToolStripButton = new ToolStripButton();
			this.toolStripSeparator = new ToolStripSeparator();
			this.archetypeRepositoryToolStripButton = new ToolStripButton();
			this.propertyGridToolStripButton = new ToolStripButton();
			this.annotationsToolStripButton = new ToolStripButton();
			this.rmAttributesStripButton = new ToolStripButton();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.helpToolStripButton = new ToolStripButton();
			this.exportToolStripProgressBar = new ToolStripProgressBar();
			this.exportToolStripLabel = new ToolStripLabel();
			this.testFormToolStripMenuItem = new ToolStripMenuItem();
			this.dockPanelTemplate = new DockPanel();
			this.menuMain.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuMain
			// 
			this.menuMain.Items.AddRange(new ToolStripItem[] {
				this.fileToolStripMenuItem,
				this.menuView,
				this.toolsToolStripMenuItem,
				this.menuMainHelp});
			resources.ApplyResources(this.menuMain, "menuMain");
			this.menuMain.Name = "menuMain";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuFileNew,
				this.menuFileOpen,
				this.menuFileSave,
				this.menuFileSaveAs,
				this.menuFileSaveAll,
				this.exportToolStripMenuItem,
				this.toolStripSeparator1,
				this.menuFileExit});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
			// 
			// menuFileNew
			// 
			this.menuFileNew.DropDownItems.AddRange(new ToolStripItem[] {
				this.templateToolStripMenuItem,
				this.mapToolStripMenuItem,
				this.newFormDesignerToolStripMenuItem});
			resources.ApplyResources(this.menuFileNew, "menuFileNew");
			this.menuFileNew.Name = "menuFileNew";
			// 
			// templateToolStripMenuItem
			// 
			resources.ApplyResources(this.templateToolStripMenuItem, "templateToolStripMenuItem");
			this.templateToolStripMenuItem.Name = "templateToolStripMenuItem";
			this.templateToolStripMenuItem.Click += new EventHandler(this.templateToolStripMenuItem_Click);
			// 
			// mapToolStripMenuItem
			// 
			resources.ApplyResources(this.mapToolStripMenuItem, "mapToolStripMenuItem");
			this.mapToolStripMenuItem.Name = "mapToolStripMenuItem";
			this.mapToolStripMenuItem.Click += new EventHandler(this.mapToolStripMenuItem_Click);
			// 
			// newFormDesignerToolStripMenuItem
			// 
			resources.ApplyResources(this.newFormDesignerToolStripMenuItem, "newFormDesignerToolStripMenuItem");
			this.newFormDesignerToolStripMenuItem.Name = "newFormDesignerToolStripMenuItem";
			this.newFormDesignerToolStripMenuItem.Click += new EventHandler(this.formDesignerToolStripMenuItem_Click);
			// 
			// menuFileOpen
			// 
			this.menuFileOpen.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuFileOpenTemplate,
				this.mapOpenToolStripMenuItem,
				this.mappingInputToolStripMenuItem,
				this.openFormDesignerToolStripMenuItem,
				this.ehrGateToolStripMenuItem});
			resources.ApplyResources(this.menuFileOpen, "menuFileOpen");
			this.menuFileOpen.Name = "menuFileOpen";
			// 
			// menuFileOpenTemplate
			// 
			resources.ApplyResources(this.menuFileOpenTemplate, "menuFileOpenTemplate");
			this.menuFileOpenTemplate.Name = "menuFileOpenTemplate";
			this.menuFileOpenTemplate.Click += new EventHandler(this.menuFileOpenTemplate_Click);
			// 
			// mapOpenToolStripMenuItem
			// 
			resources.ApplyResources(this.mapOpenToolStripMenuItem, "mapOpenToolStripMenuItem");
			this.mapOpenToolStripMenuItem.Name = "mapOpenToolStripMenuItem";
			this.mapOpenToolStripMenuItem.Click += new EventHandler(this.mapOpenToolStripMenuItem_Click);
			// 
			// mappingInputToolStripMenuItem
			// 
			resources.ApplyResources(this.mappingInputToolStripMenuItem, "mappingInputToolStripMenuItem");
			this.mappingInputToolStripMenuItem.Name = "mappingInputToolStripMenuItem";
			this.mappingInputToolStripMenuItem.Click += new EventHandler(this.mappingInputToolStripMenuItem_Click);
			// 
			// openFormDesignerToolStripMenuItem
			// 
			resources.ApplyResources(this.openFormDesignerToolStripMenuItem, "openFormDesignerToolStripMenuItem");
			this.openFormDesignerToolStripMenuItem.Name = "openFormDesignerToolStripMenuItem";
			this.openFormDesignerToolStripMenuItem.Click += new EventHandler(this.formDesignToolStripMenuItem_Click);
			// 
			// ehrGateToolStripMenuItem
			// 
			this.ehrGateToolStripMenuItem.Name = "ehrGateToolStripMenuItem";
			resources.ApplyResources(this.ehrGateToolStripMenuItem, "ehrGateToolStripMenuItem");
			this.ehrGateToolStripMenuItem.Click += new EventHandler(this.ehrGateToolStripMenuItem_Click);
			// 
			// menuFileSave
			// 
			resources.ApplyResources(this.menuFileSave, "menuFileSave");
			this.menuFileSave.Name = "menuFileSave";
			this.menuFileSave.Click += new EventHandler(this.menuFileSave_Click);
			// 
			// menuFileSaveAs
			// 
			this.menuFileSaveAs.Name = "menuFileSaveAs";
			resources.ApplyResources(this.menuFileSaveAs, "menuFileSaveAs");
			this.menuFileSaveAs.Click += new EventHandler(this.menuFileSaveAs_Click);
			// 
			// menuFileSaveAll
			// 
			resources.ApplyResources(this.menuFileSaveAll, "menuFileSaveAll");
			this.menuFileSaveAll.Name = "menuFileSaveAll";
			this.menuFileSaveAll.Click += new EventHandler(this.menuFileSaveAll_Click);
			// 
			// exportToolStripMenuItem
			// 
			this.exportToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.asHTMLTableToolStripMenuItem,
				this.asHTMLTreeToolStripMenuItem,
				this.asCSVToolStripMenuItem,
				this.asTMSToolStripMenuItem,
				this.asTemplateDataObjectToolStripMenuItem,
				this.asOperationalTemplateToolStripMenuItem,
				this.asOFMToolStripMenuItem,
				this.asTemplateFileSetToolStripMenuItem});
			this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
			resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
			// 
			// asHTMLTableToolStripMenuItem
			// 
			this.asHTMLTableToolStripMenuItem.Name = "asHTMLTableToolStripMenuItem";
			resources.ApplyResources(this.asHTMLTableToolStripMenuItem, "asHTMLTableToolStripMenuItem");
			this.asHTMLTableToolStripMenuItem.Click += new EventHandler(this.exportAsHtmlTable_Click);
			// 
			// asHTMLTreeToolStripMenuItem
			// 
			this.asHTMLTreeToolStripMenuItem.Name = "asHTMLTreeToolStripMenuItem";
			resources.ApplyResources(this.asHTMLTreeToolStripMenuItem, "asHTMLTreeToolStripMenuItem");
			this.asHTMLTreeToolStripMenuItem.Click += new EventHandler(this.exportAsHtmlTree_Click);
			// 
			// asCSVToolStripMenuItem
			// 
			this.asCSVToolStripMenuItem.Name = "asCSVToolStripMenuItem";
			resources.ApplyResources(this.asCSVToolStripMenuItem, "asCSVToolStripMenuItem");
			this.asCSVToolStripMenuItem.Click += new EventHandler(this.exportAsCsv_Click);
			// 
			// asTMSToolStripMenuItem
			// 
			this.asTMSToolStripMenuItem.Name = "asTMSToolStripMenuItem";
			resources.ApplyResources(this.asTMSToolStripMenuItem, "asTMSToolStripMenuItem");
			this.asTMSToolStripMenuItem.Click += new EventHandler(this.exportAsTds_Click);
			// 
			// asTemplateDataObjectToolStripMenuItem
			// 
			this.asTemplateDataObjectToolStripMenuItem.Name = "asTemplateDataObjectToolStripMenuItem";
			resources.ApplyResources(this.asTemplateDataObjectToolStripMenuItem, "asTemplateDataObjectToolStripMenuItem");
			this.asTemplateDataObjectToolStripMenuItem.Click += new EventHandler(this.exportAsTdo_Click);
			// 
			// asOperationalTemplateToolStripMenuItem
			// 
			this.asOperationalTemplateToolStripMenuItem.Name = "asOperationalTemplateToolStripMenuItem";
			resources.ApplyResources(this.asOperationalTemplateToolStripMenuItem, "asOperationalTemplateToolStripMenuItem");
			this.asOperationalTemplateToolStripMenuItem.Click += new EventHandler(this.exportAsOptOnly_Click);
			// 
			// asOFMToolStripMenuItem
			// 
			this.asOFMToolStripMenuItem.Name = "asOFMToolStripMenuItem";
			resources.ApplyResources(this.asOFMToolStripMenuItem, "asOFMToolStripMenuItem");
			this.asOFMToolStripMenuItem.Click += new EventHandler(this.exportAsOfm_Click);
			// 
			// asTemplateFileSetToolStripMenuItem
			// 
			this.asTemplateFileSetToolStripMenuItem.Name = "asTemplateFileSetToolStripMenuItem";
			resources.ApplyResources(this.asTemplateFileSetToolStripMenuItem, "asTemplateFileSetToolStripMenuItem");
			this.asTemplateFileSetToolStripMenuItem.Click += new EventHandler(this.asTemplateFileSetToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// menuFileExit
			// 
			this.menuFileExit.Name = "menuFileExit";
			resources.ApplyResources(this.menuFileExit, "menuFileExit");
			this.menuFileExit.Click += new EventHandler(this.menuFileExit_Click);
			// 
			// menuView
			// 
			this.menuView.DropDownItems.AddRange(new ToolStripItem[] {
				this.menuViewHTMLTree,
				this.menuViewHTMLTabular,
				this.menuViewXml,
				this.asCodeToolStripMenuItem,
				this.compileRunToolStripMenuItem,
				this.compileAndSaveFormToolStripMenuItem,
				this.archetypeRepositoryToolStripMenuItem,
				this.propertiesBrowserToolStripMenuItem,
				this.testFormToolStripMenuItem1,
				this.annotationsEditorToolStripMenuItem});
			this.menuView.Name = "menuView";
			resources.ApplyResources(this.menuView, "menuView");
			// 
			// menuViewHTMLTree
			// 
			resources.ApplyResources(this.menuViewHTMLTree, "menuViewHTMLTree");
			this.menuViewHTMLTree.Name = "menuViewHTMLTree";
			this.menuViewHTMLTree.Click += new EventHandler(this.menuViewAsHTMLTree_Click);
			// 
			// menuViewHTMLTabular
			// 
			resources.ApplyResources(this.menuViewHTMLTabular, "menuViewHTMLTabular");
			this.menuViewHTMLTabular.Name = "menuViewHTMLTabular";
			this.menuViewHTMLTabular.Click += new EventHandler(this.menuViewAsHTMLTabular_Click);
			// 
			// menuViewXml
			// 
			resources.ApplyResources(this.menuViewXml, "menuViewXml");
			this.menuViewXml.Name = "menuViewXml";
			this.menuViewXml.Click += new EventHandler(this.menuViewXml_Click);
			// 
			// asCodeToolStripMenuItem
			// 
			this.asCodeToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.cToolStripMenuItem,
				this.visualBasicToolStripMenuItem});
			this.asCodeToolStripMenuItem.Name = "asCodeToolStripMenuItem";
			resources.ApplyResources(this.asCodeToolStripMenuItem, "asCodeToolStripMenuItem");
			// 
			// cToolStripMenuItem
			// 
			this.cToolStripMenuItem.Name = "cToolStripMenuItem";
			resources.ApplyResources(this.cToolStripMenuItem, "cToolStripMenuItem");
			this.cToolStripMenuItem.Click += new EventHandler(this.ViewCodeToolStripMenuItem_Click);
			// 
			// visualBasicToolStripMenuItem
			// 
			this.visualBasicToolStripMenuItem.Name = "visualBasicToolStripMenuItem";
			resources.ApplyResources(this.visualBasicToolStripMenuItem, "visualBasicToolStripMenuItem");
			this.visualBasicToolStripMenuItem.Click += new EventHandler(this.ViewCodeToolStripMenuItem_Click);
			// 
			// compileRunToolStripMenuItem
			// 
			resources.ApplyResources(this.compileRunToolStripMenuItem, "compileRunToolStripMenuItem");
			this.compileRunToolStripMenuItem.Name = "compileRunToolStripMenuItem";
			this.compileRunToolStripMenuItem.Click += new EventHandler(this.compileRunToolStripMenuItem_Click);
			// 
			// compileAndSaveFormToolStripMenuItem
			// 
			this.compileAndSaveFormToolStripMenuItem.Name = "compileAndSaveFormToolStripMenuItem";
			resources.ApplyResources(this.compileAndSaveFormToolStripMenuItem, "compileAndSaveFormToolStripMenuItem");
			this.compileAndSaveFormToolStripMenuItem.Click += new EventHandler(this.compileAndSaveFormToolStripMenuItem_Click);
			// 
			// archetypeRepositoryToolStripMenuItem
			// 
			resources.ApplyResources(this.archetypeRepositoryToolStripMenuItem, "archetypeRepositoryToolStripMenuItem");
			this.archetypeRepositoryToolStripMenuItem.Name = "archetypeRepositoryToolStripMenuItem";
			this.archetypeRepositoryToolStripMenuItem.Click += new EventHandler(this.archetypeRepositoryToolStripMenuItem_Click);
			// 
			// propertiesBrowserToolStripMenuItem
			// 
			resources.ApplyResources(this.propertiesBrowserToolStripMenuItem, "propertiesBrowserToolStripMenuItem");
			this.propertiesBrowserToolStripMenuItem.Name = "propertiesBrowserToolStripMenuItem";
			this.propertiesBrowserToolStripMenuItem.Click += new EventHandler(this.propertiesBrowserToolStripMenuItem_Click);
			// 
			// testFormToolStripMenuItem1
			// 
			resources.ApplyResources(this.testFormToolStripMenuItem1, "testFormToolStripMenuItem1");
			this.testFormToolStripMenuItem1.Name = "testFormToolStripMenuItem1";
			this.testFormToolStripMenuItem1.Click += new EventHandler(this.testFormToolStripMenuItem1_Click);
			// 
			// annotationsEditorToolStripMenuItem
			// 
			resources.ApplyResources(this.annotationsEditorToolStripMenuItem, "annotationsEditorToolStripMenuItem");
			this.annotationsEditorToolStripMenuItem.Name = "annotationsEditorToolStripMenuItem";
			this.annotationsEditorToolStripMenuItem.Click += new EventHandler(this.annotationsEditorToolStripMenuItem_Click);
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.optionsToolStripMenuItem,
				this.knowledgeRepositoryToolStripMenuItem});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
			// 
			// optionsToolStripMenuItem
			// 
			resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			this.optionsToolStripMenuItem.Click += new EventHandler(this.optionsToolStripMenuItem_Click);
			// 
			// knowledgeRepositoryToolStripMenuItem
			// 
			this.knowledgeRepositoryToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this.editRepositoryListToolStripMenuItem,
				this.toolStripSeparator5});
			this.knowledgeRepositoryToolStripMenuItem.Name = "knowledgeRepositoryToolStripMenuItem";
			resources.ApplyResources(this.knowledgeRepositoryToolStripMenuItem, "knowledgeRepositoryToolStripMenuItem");
			this.knowledgeRepositoryToolStripMenuItem.DropDownOpening += new EventHandler(this.knowledgeRepositoryToolStripMenuItem_DropDownOpening);
			// 
			// editRepositoryListToolStripMenuItem
			// 
			this.editRepositoryListToolStripMenuItem.Name = "editRepositoryListToolStripMenuItem";
			resources.ApplyResources(this.editRepositoryListToolStripMenuItem, "editRepositoryListToolStripMenuItem");
			this.editRepositoryListToolStripMenuItem.Click += new EventHandler(this.editRepositoryListToolStripMenuItem_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// menuMainHelp
			// 
			this.menuMainHelp.DropDownItems.AddRange(new ToolStripItem[] {
				this.localHTMLHelpToolStripMenuItem,
				this.reportIssueToolStripMenuItem,
				this.helpToolStripMenuItem,
				this.menuHelpAbout});
			this.menuMainHelp.Name = "menuMainHelp";
			resources.ApplyResources(this.menuMainHelp, "menuMainHelp");
			// 
			// localHTMLHelpToolStripMenuItem
			// 
			this.localHTMLHelpToolStripMenuItem.Name = "localHTMLHelpToolStripMenuItem";
			resources.ApplyResources(this.localHTMLHelpToolStripMenuItem, "localHTMLHelpToolStripMenuItem");
			this.localHTMLHelpToolStripMenuItem.Click += new EventHandler(this.localHTMLHelpToolStripMenuItem_Click);
			// 
			// reportIssueToolStripMenuItem
			// 
			this.reportIssueToolStripMenuItem.Name = "reportIssueToolStripMenuItem";
			resources.ApplyResources(this.reportIssueToolStripMenuItem, "reportIssueToolStripMenuItem");
			this.reportIssueToolStripMenuItem.Click += new EventHandler(this.reportIssueToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
			// 
			// menuHelpAbout
			// 
			this.menuHelpAbout.Name = "menuHelpAbout";
			resources.ApplyResources(this.menuHelpAbout, "menuHelpAbout");
			this.menuHelpAbout.Click += new EventHandler(this.menuHelpAbout_Click);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new ToolStripItem[] {
				this.SaveProgress,
				this.statusNodeDescription});
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.Name = "statusStrip1";
			// 
			// SaveProgress
			// 
			this.SaveProgress.Name = "SaveProgress";
			resources.ApplyResources(this.SaveProgress, "SaveProgress");
			this.SaveProgress.Style = ProgressBarStyle.Marquee;
			// 
			// statusNodeDescription
			// 
			this.statusNodeDescription.Name = "statusNodeDescription";
			resources.ApplyResources(this.statusNodeDescription, "statusNodeDescription");
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new ToolStripItem[] {
				this.newTemplateToolStripButton,
				this.newMappingToolStripButton,
				this.newFormDesignToolStripButton,
				this.newQueryToolStripButton,
				this.mappingToolStripButton,
				this.toolStripSeparator3,
				this.fileOpenToolStripButton,
				this.saveToolStripButton,
				this.saveAllToolStripButton,
				this.reloadToolStripButton,
				this.toolStripSeparator4,
				this.viewHTMLTreeToolStripButton,
				this.viewXMLtoolStripButton,
				this.printToolStripButton,
				this.toolStripSeparator,
				this.archetypeRepositoryToolStripButton,
				this.propertyGridToolStripButton,
				this.annotationsToolStripButton,
				this.rmAttributesStripButton,
				this.toolStripSeparator2,
				this.helpToolStripButton,
				this.exportToolStripProgressBar,
				this.exportToolStripLabel});
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			// 
			// newTemplateToolStripButton
			// 
			this.newTemplateToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.newTemplateToolStripButton, "newTemplateToolStripButton");
			this.newTemplateToolStripButton.Name = "newTemplateToolStripButton";
			this.newTemplateToolStripButton.Click += new EventHandler(this.templateToolStripMenuItem_Click);
			// 
			// newMappingToolStripButton
			// 
			this.newMappingToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.newMappingToolStripButton, "newMappingToolStripButton");
			this.newMappingToolStripButton.Name = "newMappingToolStripButton";
			this.newMappingToolStripButton.Click += new EventHandler(this.menuToolsMapping_Click);
			// 
			// newFormDesignToolStripButton
			// 
			this.newFormDesignToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.newFormDesignToolStripButton, "newFormDesignToolStripButton");
			this.newFormDesignToolStripButton.Name = "newFormDesignToolStripButton";
			this.newFormDesignToolStripButton.Click += new EventHandler(this.formDesignerToolStripMenuItem_Click);
			// 
			// newQueryToolStripButton
			// 
			this.newQueryToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.newQueryToolStripButton, "newQueryToolStripButton");
			this.newQueryToolStripButton.Name = "newQueryToolStripButton";
			this.newQueryToolStripButton.Click += new EventHandler(this.queryButton_Click);
			// 
			// mappingToolStripButton
			// 
			this.mappingToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.mappingToolStripButton, "mappingToolStripButton");
			this.mappingToolStripButton.Name = "mappingToolStripButton";
			this.mappingToolStripButton.Click += new EventHandler(this.mappingToolStripButton_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// fileOpenToolStripButton
			// 
			this.fileOpenToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.fileOpenToolStripButton, "fileOpenToolStripButton");
			this.fileOpenToolStripButton.Name = "fileOpenToolStripButton";
			this.fileOpenToolStripButton.Click += new EventHandler(this.fileOpenToolStripButton_Click);
			// 
			// saveToolStripButton
			// 
			this.saveToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.saveToolStripButton, "saveToolStripButton");
			this.saveToolStripButton.Name = "saveToolStripButton";
			this.saveToolStripButton.Click += new EventHandler(this.menuFileSave_Click);
			// 
			// saveAllToolStripButton
			// 
			this.saveAllToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.saveAllToolStripButton, "saveAllToolStripButton");
			this.saveAllToolStripButton.Name = "saveAllToolStripButton";
			this.saveAllToolStripButton.Click += new EventHandler(this.menuFileSaveAll_Click);
			// 
			// reloadToolStripButton
			// 
			this.reloadToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.reloadToolStripButton, "reloadToolStripButton");
			this.reloadToolStripButton.Name = "reloadToolStripButton";
			this.reloadToolStripButton.Click += new EventHandler(this.reloadToolStripButton_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// viewHTMLTreeToolStripButton
			// 
			this.viewHTMLTreeToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.viewHTMLTreeToolStripButton, "viewHTMLTreeToolStripButton");
			this.viewHTMLTreeToolStripButton.Name = "viewHTMLTreeToolStripButton";
			this.viewHTMLTreeToolStripButton.Click += new EventHandler(this.menuViewAsHTMLTree_Click);
			// 
			// viewXMLtoolStripButton
			// 
			this.viewXMLtoolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.viewXMLtoolStripButton, "viewXMLtoolStripButton");
			this.viewXMLtoolStripButton.Name = "viewXMLtoolStripButton";
			this.viewXMLtoolStripButton.Click += new EventHandler(this.menuViewXml_Click);
			// 
			// printToolStripButton
			// 
			this.printToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.printToolStripButton, "printToolStripButton");
			this.printToolStripButton.Name = "printToolStripButton";
			// 
			// toolStripSeparator
			// 
			this.toolStripSeparator.Name = "toolStripSeparator";
			resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
			// 
			// archetypeRepositoryToolStripButton
			// 
			this.archetypeRepositoryToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.archetypeRepositoryToolStripButton, "archetypeRepositoryToolStripButton");
			this.archetypeRepositoryToolStripButton.Name = "archetypeRepositoryToolStripButton";
			this.archetypeRepositoryToolStripButton.Click += new EventHandler(this.archetypeRepositoryToolStripMenuItem_Click);
			// 
			// propertyGridToolStripButton
			// 
			this.propertyGridToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.propertyGridToolStripButton, "propertyGridToolStripButton");
			this.propertyGridToolStripButton.Name = "propertyGridToolStripButton";
			this.propertyGridToolStripButton.Click += new EventHandler(this.propertiesBrowserToolStripMenuItem_Click);
			// 
			// annotationsToolStripButton
			// 
			this.annotationsToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.annotationsToolStripButton, "annotationsToolStripButton");
			this.annotationsToolStripButton.Name = "annotationsToolStripButton";
			this.annotationsToolStripButton.Click += new EventHandler(this.annotationsToolStripButton_Click);
			// 
			// rmAttributesStripButton
			// 
			this.rmAttributesStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.rmAttributesStripButton, "rmAttributesStripButton");
			this.rmAttributesStripButton.Name = "rmAttributesStripButton";
			this.rmAttributesStripButton.Click += new EventHandler(this.rmAttributesStripButton_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// helpToolStripButton
			// 
			this.helpToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.helpToolStripButton, "helpToolStripButton");
			this.helpToolStripButton.Name = "helpToolStripButton";
			this.helpToolStripButton.Click += new EventHandler(this.menuHelpAbout_Click);
			// 
			// exportToolStripProgressBar
			// 
			this.exportToolStripProgressBar.Alignment = ToolStripItemAlignment.Right;
			resources.ApplyResources(this.exportToolStripProgressBar, "exportToolStripProgressBar");
			this.exportToolStripProgressBar.Name = "exportToolStripProgressBar";
			this.exportToolStripProgressBar.Style = ProgressBarStyle.Marquee;
			// 
			// exportToolStripLabel
			// 
			this.exportToolStripLabel.Alignment = ToolStripItemAlignment.Right;
			resources.ApplyResources(this.exportToolStripLabel, "exportToolStripLabel");
			this.exportToolStripLabel.Name = "exportToolStripLabel";
			// 
			// testFormToolStripMenuItem
			// 
			this.testFormToolStripMenuItem.Name = "testFormToolStripMenuItem";
			resources.ApplyResources(this.testFormToolStripMenuItem, "testFormToolStripMenuItem");
			// 
			// dockPanelTemplate
			// 
			this.dockPanelTemplate.ActiveAutoHideContent = null;
			resources.ApplyResources(this.dockPanelTemplate, "dockPanelTemplate");
			this.dockPanelTemplate.Name = "dockPanelTemplate";
			// 
			// TemplateDesigner
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.dockPanelTemplate);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuMain);
			this.Controls.Add(this.statusStrip1);
			this.IsMdiContainer = true;
			this.MainMenuStrip = this.menuMain;
			this.Name = "TemplateDesigner";
			this.Load += new EventHandler(this.TemplateDesigner_Load);
			this.FormClosed += new FormClosedEventHandler(this.TemplateDesigner_FormClosed);
			this.FormClosing += new FormClosingEventHandler(this.TemplateDesigner_FormClosing);
			this.menuMain.ResumeLayout(false);
			this.menuMain.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
