namespace TalroTor.OpenEhrV1.Terminology
{
    /// <summary>
    /// The codes of the openEHR terminology group "version lifecycle state". Each code is also
    /// named with a capital initial.
    /// </summary>
    public enum VersionLifecycleState
    {
        complete = 532,
        deleted = 523,
        Complete = complete
    }
}
