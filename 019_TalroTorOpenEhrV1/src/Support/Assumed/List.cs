using System.Collections.Generic;

namespace TalroTor.OpenEhrV1.Support.Assumed
{
    /// <summary>
    /// The assumed openEHR List type: an ordered container with the openEHR "has" test.
    /// </summary>
    public class List<T> : System.Collections.Generic.List<T>
    {
        public List()
        {
        }

        public List(IEnumerable<T> items)
            : base(items)
        {
        }

        public bool Has(T item)
        {
            return Contains(item);
        }

        /// <summary>
        /// The first item; the list must not be empty.
        /// </summary>
        public T First
        {
            get { return this[0]; }
        }

        /// <summary>
        /// The last item; the list must not be empty.
        /// </summary>
        public T Last
        {
            get { return this[Count - 1]; }
        }
    }
}
