using System;
using EhrReaders.Template;
using OpenEhr.V1.Its.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeTools.ArchetypeBuilder
{
	/// <summary>
	/// What the designer shows of a repository archetype, with the digest of its content and the
	/// digest it records of itself.
	/// </summary>
	public class ArchetypeMetaData
	{
		/// <summary>
		/// Name under which an archetype records its digest among its description's other details.
		/// </summary>
		public const string DigestId = "MD5-CAM-1.0.1";

		private readonly string archetypeId;
		private readonly string specializes;
		private readonly string conceptDescription;
		private readonly string purpose;
		private readonly string use;
		private readonly string misuse;
		private readonly string archetypeDigest;
		private readonly string recordedDigest;

		public ArchetypeMetaData(ARCHETYPE archetype)
		{
			archetypeId = archetype.archetype_id.value;
			specializes = ParentId(archetypeId);
			archetypeDigest = ArchetypeModelBuilder.ArchetypeDigest(ArchetypeModelBuilder.CanonicalArchetype(archetype));

			if (archetype.description != null)
			{
				if (archetype.description.details != null && archetype.description.details.Length > 0)
				{
					RESOURCE_DESCRIPTION_ITEM details = archetype.description.details[0];
					purpose = details.purpose;
					use = details.use;
					misuse = details.misuse;
				}
				if (archetype.description.other_details != null)
				{
					foreach (StringDictionaryItem item in archetype.description.other_details)
					{
						if (item.id == DigestId)
						{
							recordedDigest = item.Value;
						}
					}
				}
			}

			if (archetype.ontology != null && archetype.ontology.term_definitions != null)
			{
				foreach (CodeDefinitionSet codeSet in archetype.ontology.term_definitions)
				{
					if (archetype.original_language == null || codeSet.language == archetype.original_language.code_string)
					{
						conceptDescription = TermItem(codeSet, archetype.concept, "description");
						break;
					}
				}
			}
		}

		public string ArchetypeId
		{
			get { return archetypeId; }
		}

		/// <summary>
		/// The id of the archetype this one specialises, empty when it specialises none; e.g.
		/// "openEHR-EHR-CLUSTER.device-pump.v1" specialises "openEHR-EHR-CLUSTER.device.v1".
		/// </summary>
		public string Specializes
		{
			get { return specializes; }
		}

		public string ConceptDescription
		{
			get { return conceptDescription; }
		}

		public string Purpose
		{
			get { return purpose; }
		}

		public string Use
		{
			get { return use; }
		}

		public string Misuse
		{
			get { return misuse; }
		}

		/// <summary>
		/// The digest of the archetype's content as it is now.
		/// </summary>
		public string ArchetypeDigest
		{
			get { return archetypeDigest; }
		}

		/// <summary>
		/// Whether the archetype records the digest of its present content.
		/// </summary>
		public bool IsArchetypeDigestValid
		{
			get { return string.Equals(recordedDigest, archetypeDigest, StringComparison.OrdinalIgnoreCase); }
		}

		/// <summary>
		/// The check a template keeps to tell later whether the archetype has changed.
		/// </summary>
		public ObjectIntegrity GetIntegrityCheck()
		{
			ArchetypeIntegrity integrity = new ArchetypeIntegrity();
			integrity.archetype_id = archetypeId;
			integrity.digest = new digest();
			integrity.digest.id = DigestId;
			integrity.digest.Value = archetypeDigest;
			return integrity;
		}

		private static string ParentId(string archetypeId)
		{
			string[] parts = archetypeId.Split('.');
			if (parts.Length < 3)
			{
				return string.Empty;
			}
			int specialisation = parts[1].LastIndexOf('-');
			if (specialisation < 0)
			{
				return string.Empty;
			}
			parts[1] = parts[1].Substring(0, specialisation);
			return string.Join(".", parts);
		}

		private static string TermItem(CodeDefinitionSet codeSet, string code, string itemName)
		{
			if (codeSet.items == null)
			{
				return null;
			}
			foreach (ARCHETYPE_TERM term in codeSet.items)
			{
				if (term.code == code && term.items != null)
				{
					foreach (StringDictionaryItem item in term.items)
					{
						if (item.id == itemName)
						{
							return item.Value;
						}
					}
				}
			}
			return null;
		}
	}
}
