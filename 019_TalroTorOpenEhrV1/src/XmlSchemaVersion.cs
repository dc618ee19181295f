namespace TalroTor.OpenEhrV1
{
    /// <summary>
    /// The openEHR XML schema version 1 that the RM classes are written in.
    /// </summary>
    public static class XmlSchemaVersion
    {
        public const string TargetNamespace = "http://schemas.openehr.org/v1";
    }
}
