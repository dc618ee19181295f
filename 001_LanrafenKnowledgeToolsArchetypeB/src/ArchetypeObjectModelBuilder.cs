using System;
using System.IO;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeTools.ArchetypeBuilder
{
	/// <summary>
	/// Reads an archetype of a repository into the archetype object model: .adl files through the
	/// ADL parser, .xml files as the openEHR v1 archetype schema has them.
	/// </summary>
	public static class ArchetypeObjectModelBuilder
	{
		private static readonly System.Xml.Serialization.XmlSerializer archetypeSerializer =
			new System.Xml.Serialization.XmlSerializer(typeof(ARCHETYPE));

		public static ARCHETYPE Build(string archetypeId, TemplateRepository repository)
		{
			string path = repository.GetArchetypePath(archetypeId);
			if (path == null)
			{
				throw new ArgumentException(string.Format("Repository did not contain archetype '{0}'.", archetypeId));
			}
			if (string.Equals(Path.GetExtension(path), ".xml", StringComparison.OrdinalIgnoreCase))
			{
				using (FileStream stream = File.OpenRead(path))
				{
					return (ARCHETYPE)archetypeSerializer.Deserialize(stream);
				}
			}
			return Adl.AdlParser.Parse(File.ReadAllText(path));
		}
	}
}
