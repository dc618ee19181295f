using System;
using System.IO;
using Composer;
using EhrClasses;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_types;
using EhrReaders.Services;
using Lanrafen.KnowledgeRepositoryClient;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using AM = OpenEhr.V1.Its.Xml.AM;

namespace EhrReaders
{
	/// <summary>
	/// The reader over knowledge repositories, as a record's composer uses it: archetypes come from
	/// the archetype repository, operational templates from the template repository.
	/// </summary>
	public partial class EhrReader
	{
		private readonly IKnowledgeRepository _archetypes;
		private readonly IKnowledgeRepository _templates;
		private Palette _palette;

		public EhrReader(Terminology a_terminology, CODE_PHRASE a_territory, IKnowledgeRepository a_archetypes,
			IKnowledgeRepository a_templates)
			: this(a_terminology, a_territory, false)
		{
			_archetypes = a_archetypes;
			_templates = a_templates;
		}

		/// <summary>The terms offered for coded values of the objects made.</summary>
		public void SetPalette(Palette a_palette)
		{
			_palette = a_palette;
		}

		/// <summary>
		/// The root object of the template: the object of the archetype its definition roots; a
		/// composition is in the language its terms were read in.
		/// </summary>
		public EHR_OBJECT MakeObject(TEMPLATE_ID a_templateId)
		{
			AM.OPERATIONAL_TEMPLATE template;
			using (FileStream stream = File.OpenRead(FileOf(_templates, a_templateId.Value)))
			{
				template = OpenEhr.V1.Its.Xml.XmlSerializer.DeserializeOperationalTemplate(stream);
			}
			EHR_OBJECT root = MakeObject(new ARCHETYPE_ID(template.definition.archetype_id.value));
			COMPOSITION composition = root as COMPOSITION;
			if (composition != null)
				composition.Language = new CODE_PHRASE(_language, "ISO_639-1");
			return root;
		}

		private AM.ARCHETYPE ReadArchetype(string a_archetypeId)
		{
			if (_archetypes == null)
				return ArchetypeObjectModelBuilder.Build(a_archetypeId, _repository);
			return Adl.AdlParser.Parse(File.ReadAllText(FileOf(_archetypes, a_archetypeId)));
		}

		private static string FileOf(IKnowledgeRepository a_repository, string a_id)
		{
			FileMetaData metaData = a_repository.GetItemMetaData(a_id) as FileMetaData;
			if (metaData == null)
				throw new ArgumentException(string.Format("The repository holds no file for '{0}'.", a_id));
			return metaData.FileNamePath;
		}
	}
}
