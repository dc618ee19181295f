/*
 * Assigns sequential integer indices to char ranges, looking them up by content in a chained hash
 * table that can sit on top of a read-only map of the same type. obtainIndex checks the read-only
 * map first, then the local buckets; a hit returns the stored index, while a miss stores the range
 * and returns -1. New indices continue after the read-only map's entries, so both maps together
 * form one numbering. Entries keep a reference to the caller's array unless clone is requested.
 */
namespace Sysalin.FastInfoset
{
	using System;
	
	internal sealed class CharArrayIntMap:KeyIntMap
	{
		private CharArrayIntMap _readOnlyMap;
		
		private Entry[] _table;
		
		public CharArrayIntMap(int initialCapacity, float loadFactor):base(initialCapacity, loadFactor)
		{
			_table = new Entry[_capacity];
		}
		
		public CharArrayIntMap(int initialCapacity):this(initialCapacity, 0.75f)
		{
		}
		
		public CharArrayIntMap():this(16, 0.75f)
		{
		}
		
		public override void  Clear()
		{
			for (int i = 0; i < _table.Length; i++)
			{
				_table[i] = null;
			}
			
			_size = 0;
		}
		
		public override void  setReadOnlyMap(KeyIntMap readOnlyMap, bool clear)
		{
			if (!(readOnlyMap is CharArrayIntMap))
			{
				throw new System.ArgumentException(CommonResourceBundle.GetString("message_illegalClass", new System.Object[]{readOnlyMap}));
			}
			
			setReadOnlyMap((CharArrayIntMap) readOnlyMap, clear);
		}
		
		public void  setReadOnlyMap(CharArrayIntMap readOnlyMap, bool clear)
		{
			_readOnlyMap = readOnlyMap;
			if (_readOnlyMap != null)
			{
				_readOnlyMapSize = _readOnlyMap.size();
				if (clear)
				{
					Clear();
				}
			}
			else
			{
				_readOnlyMapSize = 0;
			}
		}
		
		public int obtainIndex(char[] ch, int start, int length, bool clone)
		{
			// Uses the same polynomial hash as CharArray, then hashHash; the result is passed to
			// the read-only map too, so it is computed only once.
			int hash = hashHash(CharArray.hashCode(ch, start, length));
			// First try the read-only map
			if (_readOnlyMap != null)
			{
				int index = _readOnlyMap.Get(ch, start, length, hash);
				
				if (index != - 1)
				{
					return index;
				}
			}
			
			int bucketIndex = indexFor(hash, _table.Length);
			for (Entry entry = _table[bucketIndex]; entry != null; entry = entry._next)
			{
				if (entry._hash == hash && entry.equalsCharArray(ch, start, length))
				{
					return entry._value;
				}
			}
			
			// Without clone the entry points into the caller's buffer, so overwriting that buffer
			// later would change the stored key.
			if (clone)
			{
				char[] newch = new char[length];
				Buffer.BlockCopy(ch, start * 2, newch, 0, length * 2);
				
				ch = newch;
				start = 0;
			}
			
			// With 5 read-only entries and 2 local ones, the new range gets index 7.
			int valueTemp = _size + _readOnlyMapSize;
			
			addEntry(ch, start, length, hash, valueTemp, bucketIndex);
			return - 1;
		}
		
		private int Get(char[] ch, int start, int length, int hash)
		{
			// First try the read-only map
			if (_readOnlyMap != null)
			{
				int index = _readOnlyMap.Get(ch, start, length, hash);
				
				if (index != - 1)
				{
					return index;
				}
			}
			
			int bucketIndex = indexFor(hash, _table.Length);
			for (Entry entry = _table[bucketIndex]; entry != null; entry = entry._next)
			{
				if (entry._hash == hash && entry.equalsCharArray(ch, start, length))
				{
					return entry._value;
				}
			}
			
			return - 1;
		}
		
		private void  addEntry(char[] ch, int start, int length, int hash, int valueTemp, int bucketIndex)
		{
			Entry e = _table[bucketIndex];
			_table[bucketIndex] = new Entry(ch, start, length, hash, valueTemp, e);
			// The check uses the size before the increment; if the threshold is 12, the 13th entry
			// doubles the table.
			if (_size++ >= _threshold)
			{
				resize(2 * _table.Length);
			}
		}
		
		private void  resize(int newCapacity)
		{
			_capacity = newCapacity;
			
			Entry[] oldTable = _table;
			
			int oldCapacity = oldTable.Length;
			// At the largest capacity the table stops growing, and the threshold is raised so
			// resize is not attempted again.
			if (oldCapacity == MAXIMUM_CAPACITY)
			{
				_threshold = System.Int32.MaxValue;
				return ;
			}
			
			Entry[] newTable = new Entry[_capacity];
			transfer(newTable);
			_table = newTable;
			_threshold = (int) (_capacity * _loadFactor);
		}
		
		private void  transfer(Entry[] newTable)
		{
			Entry[] src = _table;
			int newCapacity = newTable.Length;
			// Each chain is relinked head-first into its new bucket, which reverses the order of
			// entries that land together, and the old slots are nulled.
			for (int j = 0; j < src.Length; j++)
			{
				Entry e = src[j];
				if (e != null)
				{
					src[j] = null;
					do 
					{
						Entry next = e._next;
						
						int bucketIndex = indexFor(e._hash, newCapacity);
						e._next = newTable[bucketIndex];
						newTable[bucketIndex] = e;
						
						e = next;
					}
					while (e != null);
				}
			}
		}
		
		internal class Entry:BaseEntry
		{
			internal char[] _ch;
			internal int _start;
			internal int _length;
			
			internal Entry _next;
			
			public Entry(char[] ch, int start, int length, int hash, int valueTemp, Entry next) : base(hash, valueTemp)
			{
				this._ch = ch;
				this._start = start;
				this._length = length;
				this._next = next;
			}
			
			public bool equalsCharArray(char[] ch, int start, int length)
			{
				if (_length == length)
				{
					int n = _length;
					int i = _start, j = start;
					while (n-- != 0)
						if (_ch[i++] != ch[j++])
							return false;
					return true;
				}
				
				return false;
			}
		}
	}
}
