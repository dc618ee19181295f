/*
 * Reads a template XML file's first id, name and definition archetype_id once, at construction,
 * retrying while the file is missing. TemplateID turns those values into a RepositoryTemplateID on
 * its first read and caches it, so later changes to Name, Guid or RootArchetypeId do not reach
 * that object.
 */
using System;
using System.IO;
using System.Xml;
using EhrClasses.openEHR.Common.Generic;
using Lanrafen.KnowledgeTools.Common.PathHelper;

namespace Lanrafen.KnowledgeTools.ArchetypeBuilder
{
	public class TemplateIdAtFileSystem
	{
		private RepositoryTemplateID templateId;
		private string path;
		private string guid;
		private string name;
		private ARCHETYPE_ID rootArchetypeId;

		/// <summary>
		/// The file is read here, so construction waits while the file is missing and throws
		/// IOException if it never appears.
		/// </summary>
		public TemplateIdAtFileSystem(string path)
		{
			this.path = path;
			GetTemplateMetaData();
		}

		public RepositoryTemplateID TemplateID
		{
			get
			{
				// Built only once; setting the property to null makes the next read build a fresh
				// object from the current fields.
				if (templateId == null) 
				{
					templateId = new RepositoryTemplateID();
					templateId.ConceptText = name;
					templateId.GUID = guid;

					// RootArchetypeID stays null when no definition element was read.
					if (RootArchetypeId != null)
					{
						templateId.RootArchetypeID = RootArchetypeId.ToString();
					}	
				}

				return templateId;
			}
			set
			{
				templateId = value;
			}
		}

		public string TemplatePath
		{
			get
			{
				return path;
			}
			set
			{
				path = value;
			}
		}

		public string Guid
		{
			get
			{
				return guid;
			}
			set
			{
				guid = value;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		public ARCHETYPE_ID RootArchetypeId
		{
			get
			{
				return rootArchetypeId;
			}
			set
			{
				rootArchetypeId = value;
			}
		}

		private void GetTemplateMetaData()
		{
            // With 10 attempts and a 50 ms pause after each failed existence check, a file missing
            // for about half a second ends in IOException.
            int maxAttempts = 10;
            string readPath = PathHelper.AbsolutePath(path);
            for (int i = 0; i < maxAttempts; i++)
            {
                if (File.Exists(readPath))
                {
                    try
                    {
                        using (XmlTextReader reader = new XmlTextReader(readPath))
                        {
                            // A null resolver stops the reader from fetching external DTDs or
                            // entities that the file refers to.
                            reader.XmlResolver = null;

                            bool foundId = false;
                            bool foundName = false;
                            bool foundRootArchetype = false;

                            // Reading stops as soon as all three values are found, and only the
                            // first element with each name counts.
                            while (reader.Read() && (!foundId || !foundName || !foundRootArchetype))
                            {
                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "id" && !foundId)
                                {
                                    guid = reader.ReadElementContentAsString();
                                    foundId = true;
                                }
                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "name" && !foundName)
                                {
                                    name = reader.ReadElementContentAsString();
                                    foundName = true;
                                }
                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "definition" && !foundRootArchetype)
                                {
                                    reader.MoveToAttribute("archetype_id");
                                    rootArchetypeId = new ARCHETYPE_ID(reader.Value);
                                    foundRootArchetype = true;
                                }
                            }
                            // Reached once the file exists and reading ends, whether or not all
                            // three values were found; any value not found stays null.
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        // Any error while opening or parsing ends the read without a retry,
                        // keeping whatever values were read before it.
                        return;
                    }

                }
                System.Threading.Thread.Sleep(50);
                    
            }
            throw new IOException(string.Format(InternationalisationText.UnableToOpenFile, readPath));   
		}

		#region Local members
			private static System.Text.RegularExpressions.Regex templateIdRegex = new System.Text.RegularExpressions.Regex("<id>(?<id>.*)</id>");
			private static System.Text.RegularExpressions.Regex templateNameRegex = new System.Text.RegularExpressions.Regex("<name>(?<name>.*)</name>");
			private static System.Text.RegularExpressions.Regex templateRootArchetypeId = new System.Text.RegularExpressions.Regex("<definition.*?archetype_id=\"(?<aid>[^\"]*)\"");
		#endregion
	}
}
