namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// An identifier whose value starts with a Uid, the root: "root" or "root::extension".
    /// </summary>
    public abstract class UidBasedId : ObjectId
    {
        protected UidBasedId()
        {
        }

        protected UidBasedId(string value)
            : base(value)
        {
        }

        /// <summary>
        /// The part of the value before the first "::", or the whole value.
        /// </summary>
        public Uid Root
        {
            get
            {
                int separator = Value.IndexOf("::");
                return new Uid(separator < 0 ? Value : Value.Substring(0, separator));
            }
        }
    }
}
