/*
 * Integrity check for one archetype: the archetype id is written as an attribute and the digest as
 * a child element.
 */
namespace EhrReaders.Template
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="openEHR/v1/Template")]
	public partial class ArchetypeIntegrity : ObjectIntegrity {

		private digest digestField;

		private string archetype_idField;

		public digest digest {
			get {
				return this.digestField;
			}
			set {
				this.digestField = value;
			}
		}

		/// <summary>
		/// A null id leaves the attribute out of the written XML entirely.
		/// </summary>
		[XmlAttribute()]
		public string archetype_id {
			get {
				return this.archetype_idField;
			}
			set {
				this.archetype_idField = value;
			}
		}
	}
}
