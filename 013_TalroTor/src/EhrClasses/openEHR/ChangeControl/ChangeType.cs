namespace EhrClasses.openEHR.ChangeControl
{
	/// <summary>The kinds of change a version makes, valued by their openEHR terminology codes.</summary>
	public enum ChangeType
	{
		Creation = 249,
		Amendment = 250,
		Modification = 251,
		Synthesis = 252,
		Unknown = 253,
		Deleted = 523,
		Attestation = 666
	}
}
