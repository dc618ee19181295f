using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>
	/// Multimedia: the data inline or at a URI, its media type (checked against the constraint),
	/// compression, integrity check and alternate text.
	/// </summary>
	public class DV_MULTIMEDIA : DV_ENCAPSULATED
	{
		public DV_MULTIMEDIA() : this(new CONSTRAINT_MULTIMEDIA())
		{
		}

		public DV_MULTIMEDIA(CONSTRAINT_MULTIMEDIA a_constraint) : base(a_constraint)
		{
		}

		public string AlternateText { get; set; }
		public DV_URI URI { get; set; }
		public byte[] Data { get; set; }
		public CODE_PHRASE MediaType { get; set; }
		public CODE_PHRASE CompressionAlgorithm { get; set; }
		public byte[] IntegrityCheck { get; set; }
		public CODE_PHRASE IntegrityCheckAlgorithm { get; set; }

		public bool IsAllowedMediaType(string a_terminologyId, string a_code)
		{
			CONSTRAINT_MULTIMEDIA constraint = DataConstraint as CONSTRAINT_MULTIMEDIA;
			return constraint == null || constraint.IsAllowed(a_terminologyId, a_code);
		}
	}
}
