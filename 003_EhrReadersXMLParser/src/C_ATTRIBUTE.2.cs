namespace OpenEhr.V1.Its.Xml.AM
{

	using System.Xml.Serialization;

	public abstract partial class C_ATTRIBUTE {

		private IntervalOfInteger existenceField;

		public IntervalOfInteger existence {
			get {
				return this.existenceField;
			}
			set {
				this.existenceField = value;
			}
		}
	}
}
