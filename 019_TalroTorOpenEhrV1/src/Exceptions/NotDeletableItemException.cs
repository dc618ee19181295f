using System;

namespace TalroTor.OpenEhrV1.Exceptions
{
    /// <summary>
    /// Thrown on removing a node that its constraint says must be there.
    /// </summary>
    public class NotDeletableItemException : ApplicationException
    {
        public NotDeletableItemException(string message)
            : base(message)
        {
        }
    }
}
