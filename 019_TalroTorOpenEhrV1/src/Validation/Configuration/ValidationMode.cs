namespace TalroTor.OpenEhrV1.Validation.Configuration
{
    /// <summary>
    /// Whether RM objects are validated against their operational templates before they are
    /// committed.
    /// </summary>
    public enum ValidationMode
    {
        Off,
        On
    }
}
