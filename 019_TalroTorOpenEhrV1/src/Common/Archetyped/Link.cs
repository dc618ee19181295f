using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.DataTypes.Uri;

namespace TalroTor.OpenEhrV1.Common.Archetyped
{
    /// <summary>
    /// The openEHR LINK: a typed, meaningful reference from a node to another one.
    /// </summary>
    public partial class Link : RmType
    {
        public Link()
        {
        }

        public Link(DvText meaning, DvText type, DvEhrUri target)
        {
            Meaning = meaning;
            Type = type;
            Target = target;
        }

        public DvText Meaning { get; set; }

        public DvText Type { get; set; }

        public DvEhrUri Target { get; set; }
    }
}
