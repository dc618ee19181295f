namespace TalroTor.OpenEhrV1.DataStructures.History
{
    /// <summary>
    /// The openEHR POINT_EVENT: an event at an instant.
    /// </summary>
    public partial class PointEvent<T> : Event<T> where T : ItemStructure.ItemStructure
    {
    }
}
