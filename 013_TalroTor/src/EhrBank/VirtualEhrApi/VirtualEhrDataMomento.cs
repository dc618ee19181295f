using System;

namespace TalroTor.EhrBank.VirtualEhrApi {
	/// <summary>
	/// Encapsulates the virtual EHR data that can be serialized and 
	/// returned across the wire to the controlling server.  Note that
	/// when you add a new type of data to the VirtualEhrData object
	/// you need to add the same properties to this type so the
	/// data is included in the serialization.
	/// </summary>
	[Serializable]
	public class VirtualEhrDataMomento {
		private String archetypeRepository;
		private String ehrServer;
		private String language;
		private String templateRepository;
		private String terminologyPath;
		private String operationalRespository;

		/// <summary>
		/// The chained constructor copies the shared settings first, then sets the operational
		/// repository; the one-argument form leaves it null.
		/// </summary>
		public VirtualEhrDataMomento(VirtualEhrData data, String operationalRepositoryName)
			: this(data) {
			operationalRespository = operationalRepositoryName;
		}

		/// <summary>
		/// Values are copied once here, so later changes to data are not reflected. A null data
		/// throws on the first read.
		/// </summary>
		public VirtualEhrDataMomento(VirtualEhrData data) {
			archetypeRepository = data.ArchetypeRepository;
			ehrServer = data.EhrServer;
			language = data.Language;
			templateRepository = data.TemplateRepository;
			terminologyPath = data.TerminologyPath;
		}

		/// <summary>
		/// Properties are read-only, so the momento is fixed after construction.
		/// </summary>
		public String ArchetypeRepository {
			get { return archetypeRepository; }
		}

		public String EhrServer {
			get { return ehrServer; }
		}

		public String Language {
			get { return language; }
		}

		public String TemplateRepository {
			get { return templateRepository; }
		}

		public String TerminologyPath {
			get { return terminologyPath; }
		}

		public String OperationalRepository {
			get { return operationalRespository; }
		}
	}
}
