namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// Reference to a party, usually in a demographic service.
    /// </summary>
    public class PartyRef : ObjectRef
    {
        public PartyRef()
        {
        }

        public PartyRef(ObjectId id, string @namespace, string type)
            : base(id, @namespace, type)
        {
        }
    }
}
