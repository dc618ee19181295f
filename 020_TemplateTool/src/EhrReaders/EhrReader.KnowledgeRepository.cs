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
		/// The root object of the template: the object of the archetype its definition roots, with
		/// the objects of the archetypes the template puts in its slots as patterns; a composition
		/// is in the language its terms were read in.
		/// </summary>
		public EHR_OBJECT MakeObject(TEMPLATE_ID a_templateId)
		{
			AM.OPERATIONAL_TEMPLATE template;
			using (FileStream stream = File.OpenRead(FileOf(_templates, a_templateId.Value)))
			{
				template = OpenEhr.V1.Its.Xml.XmlSerializer.DeserializeOperationalTemplate(stream);
			}
			EHR_OBJECT root = MakeObject(new ARCHETYPE_ID(template.definition.archetype_id.value));
			string language = _language;
			AddArchetypeRoots(root, template.definition);
			COMPOSITION composition = root as COMPOSITION;
			if (composition != null)
				composition.Language = new CODE_PHRASE(language, "ISO_639-1");
			return root;
		}

		/// <summary>
		/// Puts the object of each archetype the template roots below a constraint into the list of
		/// the object made for that constraint.
		/// </summary>
		private void AddArchetypeRoots(EHR_OBJECT a_object, AM.C_COMPLEX_OBJECT a_constraint)
		{
			foreach (AM.C_ATTRIBUTE attribute in a_constraint.attributes ?? new AM.C_ATTRIBUTE[0])
			{
				object value = a_object.AttributeValue(attribute.rm_attribute_name);
				foreach (AM.C_OBJECT child in attribute.children ?? new AM.C_OBJECT[0])
				{
					AM.C_ARCHETYPE_ROOT root = child as AM.C_ARCHETYPE_ROOT;
					EHR_OBJECT part = null;
					if (root != null && value is IEhrList)
					{
						part = MakeObject(new ARCHETYPE_ID(root.archetype_id.value));
						part.Occurrences = MakeOccurrences(root.occurrences, "0..*");
						if (part is ENTRY)
						{
							((ENTRY)part).Language = new CODE_PHRASE(_language, "ISO_639-1");
							((ENTRY)part).Encoding = new CODE_PHRASE("UTF-8", "IANA_character-sets");
						}
						((IEhrList)value).AddItem(part);
					}
					else if (child is AM.C_COMPLEX_OBJECT && !string.IsNullOrEmpty(child.node_id))
					{
						foreach (object item in value as System.Collections.IEnumerable ?? new[] { value })
						{
							if (item is EHR_OBJECT && ((EHR_OBJECT)item).NodeID == child.node_id)
								part = (EHR_OBJECT)item;
						}
					}
					if (part != null)
						AddArchetypeRoots(part, (AM.C_COMPLEX_OBJECT)child);
				}
			}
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
