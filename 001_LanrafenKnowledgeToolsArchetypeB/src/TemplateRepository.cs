using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Lanrafen.KnowledgeTools.ArchetypeBuilder
{
	/// <summary>
	/// A repository folder of archetypes (.adl or .xml files named after their archetype id), a
	/// folder of working (draft) archetypes and a folder of templates (.oet). Archetypes and
	/// templates are indexed on first use and again after each change.
	/// </summary>
	public class TemplateRepository
	{
		public delegate void RepositoryChangedEventHandler(object sender, RepositoryEventArgs e);

		/// <summary>
		/// Raised when a path or the draft setting changes, or a template file in the watched
		/// folder is created, changed, renamed or deleted.
		/// </summary>
		public event RepositoryChangedEventHandler RepositoryChanged;

		private static readonly string[] archetypeExtensions = new string[] { ".adl", ".xml" };
		private const string templateExtension = ".oet";

		private string archetypePath;
		private string workingArchetypePath;
		private string templatePath;
		private bool allowDraftArchetypes;
		private bool useIntegrityChecks;

		private Dictionary<string, RepositoryArchetypeID> archetypes;
		private Dictionary<string, TemplateIdAtFileSystem> templates;
		private readonly object indexLock = new object();

		private FileSystemWatcher templateWatcher;
		private bool enableTemplateFileWatch = true;
		private int templateUpdates;

		public string ArchetypePath
		{
			get { return archetypePath; }
		}

		public string WorkingArchetypePath
		{
			get { return workingArchetypePath; }
		}

		/// <summary>
		/// Setting the folder re-indexes the templates and watches the new folder.
		/// </summary>
		public string TemplatePath
		{
			get { return templatePath; }
			set
			{
				templatePath = value;
				lock (indexLock)
				{
					templates = null;
				}
				WatchTemplateFolder();
				OnRepositoryChanged(false);
			}
		}

		public void SetArchetypePaths(string archetypePath, string workingArchetypePath)
		{
			this.archetypePath = archetypePath;
			this.workingArchetypePath = workingArchetypePath;
			lock (indexLock)
			{
				archetypes = null;
			}
			OnRepositoryChanged(true);
		}

		public bool UseIntegrityChecks
		{
			get { return useIntegrityChecks; }
			set { useIntegrityChecks = value; }
		}

		/// <summary>
		/// Whether the archetypes of the working folder are listed.
		/// </summary>
		public bool AllowDraftArchetypes
		{
			get { return allowDraftArchetypes; }
			set
			{
				if (allowDraftArchetypes != value)
				{
					allowDraftArchetypes = value;
					lock (indexLock)
					{
						archetypes = null;
					}
					OnRepositoryChanged(true);
				}
			}
		}

		/// <summary>
		/// Turned off while the program itself writes into the template folder.
		/// </summary>
		public bool EnableTemplateFileWatch
		{
			get { return enableTemplateFileWatch; }
			set
			{
				enableTemplateFileWatch = value;
				if (templateWatcher != null)
				{
					templateWatcher.EnableRaisingEvents = value;
				}
			}
		}

		/// <summary>
		/// True while a change seen in the template folder is still being taken in.
		/// </summary>
		public bool TemplateRepositoryUpdating()
		{
			return System.Threading.Thread.VolatileRead(ref templateUpdates) > 0;
		}

		/// <summary>
		/// The listed archetypes whose id matches any of the patterns.
		/// </summary>
		public List<RepositoryArchetypeID> GetArchetypeListRegEx(List<Regex> patterns)
		{
			List<RepositoryArchetypeID> result = new List<RepositoryArchetypeID>();
			foreach (RepositoryArchetypeID id in Archetypes.Values)
			{
				foreach (Regex pattern in patterns)
				{
					if (pattern.IsMatch(id.Value))
					{
						result.Add(id);
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The templates whose root archetype id matches any of the patterns.
		/// </summary>
		public List<TemplateIdAtFileSystem> GetTemplateListRegEx(List<Regex> patterns)
		{
			List<TemplateIdAtFileSystem> result = new List<TemplateIdAtFileSystem>();
			foreach (TemplateIdAtFileSystem template in Templates.Values)
			{
				if (template.RootArchetypeId == null)
				{
					continue;
				}
				foreach (Regex pattern in patterns)
				{
					if (pattern.IsMatch(template.RootArchetypeId.Value))
					{
						result.Add(template);
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The file of the archetype, looked for in the working folder first; null when neither
		/// folder holds it.
		/// </summary>
		public string GetArchetypePath(string archetypeId)
		{
			foreach (string folder in new string[] { workingArchetypePath, archetypePath })
			{
				string path = FindArchetypeFile(folder, archetypeId);
				if (path != null)
				{
					return path;
				}
			}
			return null;
		}

		/// <summary>
		/// The file of the template with this id; null when the template folder holds none.
		/// </summary>
		public string GetTemplatePathByUniqueId(string templateId)
		{
			TemplateIdAtFileSystem template = FindTemplate(templateId, null);
			return template == null ? null : template.TemplatePath;
		}

		/// <summary>
		/// The text of the template with this id, or failing that of the one with this name; null
		/// when there is neither.
		/// </summary>
		public string GetTemplate(string templateId, string templateName)
		{
			TemplateIdAtFileSystem template = FindTemplate(templateId, templateName);
			return template == null ? null : File.ReadAllText(template.TemplatePath);
		}

		/// <summary>
		/// Reads the archetype to describe it; an archetype the repository lacks throws.
		/// </summary>
		public ArchetypeMetaData ArchetypeMetaData(EhrClasses.openEHR.Common.Generic.ARCHETYPE_ID archetypeId)
		{
			return new ArchetypeMetaData(ArchetypeObjectModelBuilder.Build(archetypeId.Value, this));
		}

		/// <summary>
		/// Reads a listed archetype, completing its entry and checking its digest.
		/// </summary>
		public void OpenArchetype(RepositoryArchetypeID archetypeId)
		{
			ArchetypeMetaData metaData = ArchetypeMetaData(archetypeId);
			archetypeId.ConceptDescription = metaData.ConceptDescription;
			archetypeId.Specialize = metaData.Specializes;
			archetypeId.IsDigestValid = metaData.IsArchetypeDigestValid;
		}

		/// <summary>
		/// Whether some program is registered to open .adl files.
		/// </summary>
		public bool AdlEditorRegistered()
		{
			using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(".adl"))
			{
				return key != null;
			}
		}

		private Dictionary<string, RepositoryArchetypeID> Archetypes
		{
			get
			{
				lock (indexLock)
				{
					if (archetypes == null)
					{
						archetypes = new Dictionary<string, RepositoryArchetypeID>();
						if (allowDraftArchetypes)
						{
							IndexArchetypes(workingArchetypePath);
						}
						IndexArchetypes(archetypePath);
					}
					return archetypes;
				}
			}
		}

		private void IndexArchetypes(string folder)
		{
			if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
			{
				return;
			}
			foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
			{
				string name = Path.GetFileNameWithoutExtension(file);
				if (IsArchetypeFile(file) && !archetypes.ContainsKey(name) && EhrClasses.openEHR.Common.Generic.ARCHETYPE_ID.IsValid(name))
				{
					RepositoryArchetypeID id = new RepositoryArchetypeID(file, name.StartsWith("openEHR-"));
					id.ConceptText = id.Value.Split('.')[1].Replace('_', ' ');
					archetypes.Add(name, id);
				}
			}
		}

		private static bool IsArchetypeFile(string file)
		{
			return Array.IndexOf(archetypeExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0;
		}

		private static string FindArchetypeFile(string folder, string archetypeId)
		{
			if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
			{
				return null;
			}
			foreach (string extension in archetypeExtensions)
			{
				string[] files = Directory.GetFiles(folder, archetypeId + extension, SearchOption.AllDirectories);
				if (files.Length > 0)
				{
					return files[0];
				}
			}
			return null;
		}

		private Dictionary<string, TemplateIdAtFileSystem> Templates
		{
			get
			{
				lock (indexLock)
				{
					if (templates == null)
					{
						templates = new Dictionary<string, TemplateIdAtFileSystem>();
						if (!string.IsNullOrEmpty(templatePath) && Directory.Exists(templatePath))
						{
							foreach (string file in Directory.GetFiles(templatePath, "*" + templateExtension, SearchOption.AllDirectories))
							{
								TemplateIdAtFileSystem template = new TemplateIdAtFileSystem(file);
								if (template.Guid != null && !templates.ContainsKey(template.Guid))
								{
									templates.Add(template.Guid, template);
								}
							}
						}
					}
					return templates;
				}
			}
		}

		/// <summary>
		/// An id not in the index yet may belong to a file written since, so the folder is read
		/// again once before giving up.
		/// </summary>
		private TemplateIdAtFileSystem FindTemplate(string templateId, string templateName)
		{
			for (int attempt = 0; attempt < 2; attempt++)
			{
				Dictionary<string, TemplateIdAtFileSystem> index = Templates;
				TemplateIdAtFileSystem template;
				if (templateId != null && index.TryGetValue(templateId, out template))
				{
					return template;
				}
				if (!string.IsNullOrEmpty(templateName))
				{
					foreach (TemplateIdAtFileSystem candidate in index.Values)
					{
						if (candidate.Name == templateName)
						{
							return candidate;
						}
					}
				}
				lock (indexLock)
				{
					templates = null;
				}
			}
			return null;
		}

		private void WatchTemplateFolder()
		{
			if (templateWatcher != null)
			{
				templateWatcher.Dispose();
				templateWatcher = null;
			}
			if (string.IsNullOrEmpty(templatePath) || !Directory.Exists(templatePath))
			{
				return;
			}
			templateWatcher = new FileSystemWatcher(templatePath, "*" + templateExtension);
			templateWatcher.IncludeSubdirectories = true;
			templateWatcher.Created += TemplateFolderChanged;
			templateWatcher.Changed += TemplateFolderChanged;
			templateWatcher.Deleted += TemplateFolderChanged;
			templateWatcher.Renamed += TemplateFolderChanged;
			templateWatcher.EnableRaisingEvents = enableTemplateFileWatch;
		}

		private void TemplateFolderChanged(object sender, FileSystemEventArgs e)
		{
			System.Threading.Interlocked.Increment(ref templateUpdates);
			try
			{
				lock (indexLock)
				{
					templates = null;
				}
				// Reading the folder again here leaves the index ready when the flag drops.
				Dictionary<string, TemplateIdAtFileSystem> index = Templates;
				OnRepositoryChanged(false);
			}
			finally
			{
				System.Threading.Interlocked.Decrement(ref templateUpdates);
			}
		}

		private void OnRepositoryChanged(bool archetypesChanged)
		{
			RepositoryChangedEventHandler handler = RepositoryChanged;
			if (handler != null)
			{
				handler(this, new RepositoryEventArgs(archetypesChanged));
			}
		}
	}
}
