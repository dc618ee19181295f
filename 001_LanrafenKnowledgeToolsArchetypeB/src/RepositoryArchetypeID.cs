/*
 * Holds an archetype found in a repository file, with the file name as its identifier, the full
 * path, concept text, description and specialisation. A single setter records both the digest
 * result and that a check was made.
 */
using EhrClasses.openEHR.Common.Generic;

namespace Lanrafen.KnowledgeTools.ArchetypeBuilder
{
	public class RepositoryArchetypeID : ARCHETYPE_ID, IRepositoryResource
	{
		private bool openEhrRepository;
		
		private string conceptText;
		private string conceptDescription;
		private string specialize;
		private string path;

		private bool hasValidatedDigest;
		private bool isDigestValid;

		/// <summary>
		/// The base identifier is the file name without its last extension, so "dir/abc.v1.adl"
		/// gives "abc.v1". Path keeps the full name as passed in.
		/// </summary>
		public RepositoryArchetypeID(string FileName, bool openEhr) : base(System.IO.Path.GetFileNameWithoutExtension(FileName)) 
		{ 
			openEhrRepository = openEhr;
			Path = FileName;
		}

		public bool OpenEhrRepository
		{
			get
			{
				return openEhrRepository;
			}

			set
			{
				openEhrRepository = value;
			}
		}

		public string ConceptText
		{
			get
			{
				return conceptText;
			}

			set
			{
				conceptText = value;
			}
		}

		public string ConceptDescription
		{
			get
			{
				return conceptDescription;
			}

			set
			{
				conceptDescription = value;
			}
		}

		public string Specialize
		{
			get
			{
				return specialize;
			}

			set
			{
				specialize = value;
			}
		}


		public override string ToString()
		{
			return conceptText + " " + VersionInfo;
		}

		public string Path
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

		public string IdentifierAsString()
		{
			return Value;
		}

		public bool HasValidatedDigest
		{
			get
			{
				return hasValidatedDigest;
			}
		}

		/// <summary>
		/// Setting this also records that a check has been made. HasValidatedDigest has no setter,
		/// so it becomes true only here and then stays true.
		/// </summary>
		public bool IsDigestValid
		{
			set
			{
				isDigestValid = value;
				hasValidatedDigest = true;
			}
			get
			{
				return isDigestValid;
			}
		}

    }
}
