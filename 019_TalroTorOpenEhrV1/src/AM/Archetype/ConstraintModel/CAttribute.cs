namespace TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel
{
    /// <summary>
    /// The openEHR C_ATTRIBUTE: the constraint on an attribute of an RM type, by the objects it
    /// may hold.
    /// </summary>
    public partial class CAttribute
    {
        public string RmAttributeName { get; set; }

        public Support.Assumed.List<CObject> Children { get; set; }
    }
}
