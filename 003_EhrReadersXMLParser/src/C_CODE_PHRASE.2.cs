namespace OpenEhr.V1.Its.Xml.AM
{

	using System.Xml.Serialization;

	public partial class C_CODE_PHRASE {

		private TERMINOLOGY_ID terminology_idField;

		public TERMINOLOGY_ID terminology_id {
			get {
				return this.terminology_idField;
			}
			set {
				this.terminology_idField = value;
			}
		}
	}
}
