/*
 * Growable list of CharArray references that can sit on top of a read-only list of the same type.
 * Indices below the read-only size are answered by that list and the rest by the local array. Add
 * grows the local array by about half when it is full, up to the maximum capacity.
 */
namespace Sysalin.FastInfoset
{
	using System;
	
	internal class CharArrayArray:ValueArray
	{
		private CharArray[] _array;
		private CharArrayArray _readOnlyArray;
		
		public CharArrayArray(int initialCapacity, int maximumCapacity)
		{
			_array = new CharArray[initialCapacity];
			
			_maximumCapacity = maximumCapacity;
		}
		
		public CharArrayArray()
            : this(DEFAULT_CAPACITY, ValueArray.MAXIMUM_CAPACITY)
		{
		}
		
		public override void  Clear()
		{
			// Only local slots up to _size are nulled; the read-only list is kept.
			for (int i = 0; i < _size; i++)
			{
				_array[i] = null;
			}
			
			_size = 0;
		}
		
		public CharArray[] getArray()
		{
			return _array;
		}
		
		public override void  setReadOnlyArray(ValueArray readOnlyArray, bool clear)
		{
			if (!(readOnlyArray is CharArrayArray))
			{
				throw new ArgumentException(CommonResourceBundle.GetString("message_illegalClass", new System.Object[]{readOnlyArray}));
			}
			
			setReadOnlyArray((CharArrayArray) readOnlyArray, clear);
		}
		
		public void  setReadOnlyArray(CharArrayArray readOnlyArray, bool clear)
		{
			if (readOnlyArray != null)
			{
				_readOnlyArray = readOnlyArray;
				_readOnlyArraySize = readOnlyArray.getSize();
				
				if (clear)
				{
					Clear();
				}
			}
		}
		
		/// <summary>
		/// With a read-only list of 3 entries, Get(5) returns _array[2].
		/// </summary>
		public CharArray Get(int i)
		{
			if (_readOnlyArray == null)
			{
				return _array[i];
			}
			else if (i < _readOnlyArraySize)
			{
				return _readOnlyArray.Get(i);
			}
			else
			{
				return _array[i - _readOnlyArraySize];
			}
		}
		
		public void  Add(CharArray s)
		{
			if (_size == _array.Length)
			{
				resize();
			}
			_array[_size++] = s;
		}

		/// <summary>
		/// Growth is size*3/2+1, so 10 slots become 16; the result is capped at _maximumCapacity,
		/// and an array already at that cap throws instead.
		/// </summary>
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
			
			CharArray[] newArray = new CharArray[newSize];
			System.Array.Copy(_array, 0, newArray, 0, _size);
			
			_array = newArray;
		}
	}
}
