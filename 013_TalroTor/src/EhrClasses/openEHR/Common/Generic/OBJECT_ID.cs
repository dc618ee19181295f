namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>
	/// Identifier of an object: the common ancestor of the identifier classes, holding the
	/// identifier text.
	/// </summary>
	public abstract class OBJECT_ID
	{
		private string _value;

		protected OBJECT_ID(string a_value)
		{
			_value = a_value;
		}

		public virtual string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		public override string ToString()
		{
			return Value;
		}

		public override bool Equals(object obj)
		{
			OBJECT_ID other = obj as OBJECT_ID;
			return other != null && other.GetType() == GetType() && other.Value == Value;
		}

		public override int GetHashCode()
		{
			return Value == null ? 0 : Value.GetHashCode();
		}
	}
}
