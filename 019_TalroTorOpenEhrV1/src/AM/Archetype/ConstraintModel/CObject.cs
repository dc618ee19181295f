namespace TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel
{
    /// <summary>
    /// The openEHR C_OBJECT: the constraint on a node of an RM type, identified by its node id.
    /// </summary>
    public abstract partial class CObject
    {
        public string RmTypeName { get; set; }

        public string NodeId { get; set; }

        /// <summary>
        /// A new RM object that meets this constraint.
        /// </summary>
        public abstract object DefaultValue { get; }
    }
}
