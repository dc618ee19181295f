/*
 * Wraps a single bool as a data value. Two instances are equal when both are DvBoolean with the
 * same bool, and the hash and text come straight from that bool, so equal values hash alike.
 */
namespace TalroTor.OpenEhrV1.DataTypes.Basic
{
    /// <summary>
    /// A true/false value, for answers that are truly boolean.
    /// </summary>
    public class DvBoolean : DataValue
    {
        private bool value;

        public DvBoolean()
        {
        }

        public DvBoolean(bool value)
        {
            this.value = value;
        }

        public bool Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public override bool Equals(object obj)
        {
            // A null or an object of another type fails the as cast and so compares unequal.
            DvBoolean other = obj as DvBoolean;
            return other != null && other.value == this.value;
        }

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public override string ToString()
        {
            return this.value.ToString();
        }
    }
}
