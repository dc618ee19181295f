using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.Archetyped
{
    /// <summary>
    /// What a LOCATABLE offers, for classes that stand for one without deriving from Locatable.
    /// </summary>
    public interface ILocatable
    {
        string ArchetypeNodeId { get; }

        UidBasedId Uid { get; }

        DvText Name { get; }

        Pathable Parent { get; }

        object ItemAtPath(string path);

        Support.Assumed.List<object> ItemsAtPath(string path);

        bool PathExists(string path);

        bool PathUnique(string path);

        string PathOfItem(Pathable item);

        string Concept { get; }

        bool IsArchetypeRoot { get; }
    }
}
