/*
 * Stores many char sequences back to back in one growing char buffer, recording each one's offset
 * and length in parallel int arrays indexed by entry number. Add(char[], int) appends characters
 * at _arrayIndex, while Add(int, int) only records a range that is already in the buffer. A
 * read-only instance can seed this one: its offsets, lengths and leading characters are copied
 * into the front of combined arrays, and Clear rolls back to those marks. Get re-points a single
 * shared CharArray, so its result is valid only until the next Get or buffer resize.
 */
namespace Sysalin.FastInfoset
{
	using System;
	
	internal sealed class ContiguousCharArrayArray:ValueArray
	{
		public const int INITIAL_CHARACTER_SIZE = 512;
		public static readonly int MAXIMUM_CHARACTER_SIZE = Int32.MaxValue;
		
		internal int _maximumCharacterSize;
		
		public int[] _offset;
		public int[] _length;
		public char[] _array;
		public int _arrayIndex;
		public int _readOnlyArrayIndex;
		
		private CharArray _charArray;
		private ContiguousCharArrayArray _readOnlyArray;
		
		private void  InitBlock()
		{
			_charArray = new CharArray();
		}
		
		public ContiguousCharArrayArray(int initialCapacity, int maximumCapacity, int initialCharacterSize, int maximumCharacterSize)
		{
			InitBlock();
			_offset = new int[initialCapacity];
			_length = new int[initialCapacity];
			_array = new char[initialCharacterSize];
			
			// The shared view reads from the same buffer; each later reassignment of _array also
			// updates it.
			_charArray.ch = _array;
			
			_maximumCapacity = maximumCapacity;
			_maximumCharacterSize = maximumCharacterSize;
		}
		
		public ContiguousCharArrayArray():this(DEFAULT_CAPACITY, ValueArray.MAXIMUM_CAPACITY, INITIAL_CHARACTER_SIZE, MAXIMUM_CHARACTER_SIZE)
		{
		}
		
		public override void  Clear()
		{
			// Rewinds to the read-only marks rather than to zero, so seeded entries and characters
			// survive.
			_arrayIndex = _readOnlyArrayIndex;
			_size = _readOnlyArraySize;
		}
		
		public int getArrayIndex()
		{
			return _arrayIndex;
		}
		
		public override void  setReadOnlyArray(ValueArray readOnlyArray, bool clear)
		{
			if (!(readOnlyArray is ContiguousCharArrayArray))
			{
				throw new System.ArgumentException(CommonResourceBundle.GetString("message_illegalClass", new System.Object[]{readOnlyArray}));
			}
			
			setReadOnlyArray((ContiguousCharArrayArray) readOnlyArray, clear);
		}
		
		public void  setReadOnlyArray(ContiguousCharArrayArray readOnlyArray, bool clear)
		{
			if (readOnlyArray != null)
			{
				_readOnlyArray = readOnlyArray;
				_readOnlyArraySize = readOnlyArray.getSize();
				_readOnlyArrayIndex = readOnlyArray.getArrayIndex();
				
				if (clear)
				{
					Clear();
				}
				
				// The marks are set again after the combined arrays are built, so the next local
				// Add writes just after the read-only data.
				_charArray.ch = _array = getCompleteCharArray();
				_offset = getCompleteOffsetArray();
				_length = getCompleteLengthArray();
				
				_size = _readOnlyArraySize;
				_arrayIndex = _readOnlyArrayIndex;
			}
		}
		
		public char[] getCompleteCharArray()
		{
			if (_readOnlyArray == null)
			{
				return _array;
			}
			
			// The new buffer holds the read-only characters at its front, plus space equal to the
			// local buffer's length.
			char[] ra = _readOnlyArray.getCompleteCharArray();
			char[] newArray = new char[_readOnlyArrayIndex + _array.Length];
			Buffer.BlockCopy(ra, 0, newArray, 0, _readOnlyArrayIndex * 2);
			
			return newArray;
		}
		
		public int[] getCompleteOffsetArray()
		{
			if (_readOnlyArray == null)
			{
				return _offset;
			}
			
			int[] ro = _readOnlyArray.getCompleteOffsetArray();
			int[] newOffset = new int[_readOnlyArraySize + _offset.Length];
			Buffer.BlockCopy(ro, 0, newOffset, 0, _readOnlyArraySize * 4);
			
			return newOffset;
		}
		
		public int[] getCompleteLengthArray()
		{
			if (_readOnlyArray == null)
			{
				return _length;
			}
			
			int[] ro = _readOnlyArray.getCompleteLengthArray();
			int[] newLength = new int[_readOnlyArraySize + _length.Length];
			Buffer.BlockCopy(ro, 0, newLength, 0, _readOnlyArraySize * 4);
			
			return newLength;
		}
		
		public CharArray Get(int i)
		{
			_charArray.start = _offset[i];
			_charArray.length_Renamed_Field = _length[i];
			
			return _charArray;
		}
		
		public void  Add(int o, int l)
		{
			if (_size == _offset.Length)
			{
				resize();
			}
			
			_offset[_size] = o;
			_length[_size++] = l;
		}

        public void Add(char[] c, int l)
        {
            if (_size == _offset.Length)
            {
                resize();
            }

            _offset[_size] = _arrayIndex;
            _length[_size++] = l;

            int i = _arrayIndex + l;
            // With 500 chars used in a 512-char buffer, adding 20 gives i = 520 and a new buffer
            // of 520*3/2+1 = 781.
            if (i >= _array.Length)
            {
                resizeArray(i);
            }

            // Characters are copied from the start of c; offsets and the index are counted in
            // chars and doubled to bytes for BlockCopy.
            Buffer.BlockCopy(c, 0, _array, _arrayIndex * 2, l * 2);
            _arrayIndex = i;

        }

		internal void  resize()
		{
			if (_size == _maximumCapacity)
			{
				throw new ValueArrayResourceException(CommonResourceBundle.GetString("message_arrayMaxCapacity"));
			}
			
			int newSize = _size * 3 / 2 + 1;
			if (newSize > _maximumCapacity)
			{
				newSize = _maximumCapacity;
			}
			
			int[] newOffset = new int[newSize];
			Buffer.BlockCopy(_offset, 0, newOffset, 0, _size * 4);
			_offset = newOffset;
			
			int[] newLength = new int[newSize];
            Buffer.BlockCopy(_length, 0, newLength, 0, _size * 4);
			_length = newLength;
		}
		
		internal void  resizeArray(int requestedSize)
		{
			// Throws only when the used count already equals the character limit; otherwise the
			// new size is capped at that limit.
			if (_arrayIndex == _maximumCharacterSize)
			{
				throw new ValueArrayResourceException(CommonResourceBundle.GetString("message_maxNumberOfCharacters"));
			}
			
			int newSize = requestedSize * 3 / 2 + 1;
			if (newSize > _maximumCharacterSize)
			{
				newSize = _maximumCharacterSize;
			}
			
			char[] newArray = new char[newSize];
            Buffer.BlockCopy(_array, 0, newArray, 0, _arrayIndex * 2);
			
			_charArray.ch = _array = newArray;
		}
	}
}
