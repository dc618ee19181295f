/*
 * Represents a char sequence as a range (ch, start, length) over an array that is either shared
 * with the caller or copied into a private array. It gives that range value-style hashing and
 * equality so it can serve as a lookup key. The hash is the 31-multiplier polynomial over the
 * range, cached in _hash and cleared whenever set_Renamed repoints the object. The static hashCode
 * computes the same value for a raw range without building an object.
 */
namespace Sysalin.FastInfoset
{
	using System;
	
	internal class CharArray
	{
		public char[] ch;
		public int start;
		public int length_Renamed_Field;
		
		internal int _hash;
		
		internal CharArray()
		{
		}
		
		public CharArray(char[] _ch, int _start, int _length, bool copy)
		{
			set_Renamed(_ch, _start, _length, copy);
		}
		
		public void  set_Renamed(char[] _ch, int _start, int _length, bool copy)
		{
			// Buffer.BlockCopy counts bytes, so char offsets and lengths are doubled; a copied
			// range always starts at 0.
			if (copy)
			{
				ch = new char[_length];
				start = 0;
				length_Renamed_Field = _length;
				Buffer.BlockCopy(_ch, _start * 2, ch, 0, _length * 2);
			}
			else
			{
				this.ch = _ch;
				this.start = _start;
				this.length_Renamed_Field = _length;
			}
			this._hash = 0;
		}
		
		/// <summary>
		/// Detaches from a shared buffer by copying the current range into a new array, so later
		/// writes to the old buffer no longer change this value.
		/// </summary>
		public void  cloneArray()
		{
			char[] newch = new char[length_Renamed_Field];
			Buffer.BlockCopy(ch, start * 2, newch, 0, length_Renamed_Field * 2);
			ch = newch;
			start = 0;
		}
		
		public override string ToString()
		{
			return new string(ch, start, length_Renamed_Field);
		}
		
		public override int GetHashCode()
		{
			// Zero means not yet computed; for "ab" the loop gives 31*97+98 = 3105. A range whose
			// hash works out to 0 is recomputed on each call.
			if (_hash == 0)
			{
				for (int i = start; i < start + length_Renamed_Field; i++)
				{
					_hash = 31 * _hash + ch[i];
				}
			}
			
			return _hash;
		}
		
		public static int hashCode(char[] ch, int start, int length)
		{
			int hash = 0;
			for (int i = start; i < start + length; i++)
			{
				hash = 31 * hash + ch[i];
			}
			
			return hash;
		}
		
		public bool equalsCharArray(CharArray cha)
		{
			if (this == cha)
			{
				return true;
			}
			
			if (length_Renamed_Field == cha.length_Renamed_Field)
			{
				int n = length_Renamed_Field;
				int i = start, j = cha.start;
				while (n-- != 0)
					if (ch[i++] != cha.ch[j++])
						return false;
				return true;
			}
			
			return false;
		}
		
		public bool equalsCharArray(char[] ch, int start, int length)
		{
			if (length_Renamed_Field == length)
			{
				int n = length_Renamed_Field;
				int i = this.start, j = start;
				while (n-- != 0)
					if (this.ch[i++] != ch[j++])
						return false;
				return true;
			}
			
			return false;
		}
		
		public override bool Equals(System.Object obj)
		{
			if (this == obj)
			{
				return true;
			}
			
			if (obj is CharArray)
			{
				CharArray cha = (CharArray) obj;
				
				if (length_Renamed_Field == cha.length_Renamed_Field)
				{
					int n = length_Renamed_Field;
					int i = start, j = cha.start;
					while (n-- != 0)
						if (ch[i++] != cha.ch[j++])
							return false;
					return true;
				}
			}
			return false;
		}
		
		public int length()
		{
			return length_Renamed_Field;
		}

        public char charAt(int index)
        {
            return ch[start + index];
        }
	}
}
