namespace TalroTor.OpenEhrV1.Support.Terminology
{
    /// <summary>
    /// Access to the terminologies a system knows, by name (e.g. "openehr").
    /// </summary>
    public interface ITerminologyService
    {
        ITerminologyAccess Terminology(string name);
    }
}
