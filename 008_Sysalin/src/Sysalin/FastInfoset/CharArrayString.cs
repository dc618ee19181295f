/*
 * A CharArray that keeps the original string and takes its hash and ToString from it. By default
 * it also copies the string's characters into ch, so range-based comparisons work as well.
 */
namespace Sysalin.FastInfoset
{
	using System;

	internal sealed class CharArrayString:CharArray
	{
		internal String _s;
		
		public CharArrayString(String s):this(s, true)
		{
		}
		
		public CharArrayString(String s, bool createArray)
		{
			this._s = s;
			
			// When createArray is false, ch stays null and start and length stay 0, so only the
			// string-based members have data.
			if (createArray)
			{
				ch = _s.ToCharArray();
				start = 0;
				length_Renamed_Field = ch.Length;
			}
		}
		
		public override String ToString()
		{
			return _s;
		}
		
		public override int GetHashCode()
		{
			return _s.GetHashCode();
		}
		
		public override bool Equals(System.Object obj)
		{
			if (this == obj)
			{
				return true;
			}
			
			if (obj is CharArrayString)
			{
				CharArrayString csa = (CharArrayString) obj;
				return _s.Equals(csa._s);
			}
			else if (obj is CharArray)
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
	}
}
