using TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel;

namespace TalroTor.OpenEhrV1
{
    /// <summary>
    /// An object of the openEHR reference model: it knows its RM type name, reads and writes its
    /// attributes by their RM attribute names and can build the nodes a path names from its
    /// archetype constraint.
    /// </summary>
    public interface IRmType
    {
        string GetRmTypeName();

        /// <summary>
        /// The type name used for xsi:type in openEHR XML.
        /// </summary>
        string GetXmlRmTypeName();

        void SetAttributeValue(string attributeName, object value);

        object GetAttributeValue(string attributeName);

        /// <summary>
        /// Creates the missing nodes along the path, each from the default value of its
        /// constraint.
        /// </summary>
        void BuildPath(Path path);

        CObject Constraint { get; set; }
    }
}
