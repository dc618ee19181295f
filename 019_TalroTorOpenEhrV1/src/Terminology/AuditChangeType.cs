namespace TalroTor.OpenEhrV1.Terminology
{
    /// <summary>
    /// The codes of the openEHR terminology group "audit change type". Each code is also named
    /// with a capital initial.
    /// </summary>
    public enum AuditChangeType
    {
        creation = 249,
        amendment = 250,
        modification = 251,
        deleted = 523,
        Creation = creation,
        Amendment = amendment,
        Modification = modification,
        Deleted = deleted
    }
}
