using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation
{
    /// <summary>
    /// The openEHR ELEMENT: a leaf holding one data value, or a null flavour saying why it holds
    /// none.
    /// </summary>
    public partial class Element : Item
    {
        public DataValue Value { get; set; }

        public DvCodedText NullFlavour { get; set; }
    }
}
