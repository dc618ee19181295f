/*
 * Maps strings to sequential integer indices with a chained hash table that can sit on top of a
 * read-only map of the same type. obtainIndex returns an existing index from the read-only map or
 * the local table, or it adds the string and returns -1. Add inserts without looking the string up
 * first. New indices are the local size plus the read-only size, so numbering continues past the
 * read-only entries, and each one is recorded in lastAssignedIndex.
 */
namespace Sysalin.FastInfoset
{
	using System;
	
	internal class StringIntMap:KeyIntMap{
		public int lastAssignedIndex = -1;
	internal StringIntMap _readOnlyMap;
		
	internal Entry[] _table;
		
	public StringIntMap(int initialCapacity, float loadFactor):base(initialCapacity, loadFactor)
		{
			_table = new Entry[_capacity];
		}
		
	public StringIntMap(int initialCapacity):this(initialCapacity, 0.75f)
		{
		}
		
	public StringIntMap():this(16, 0.75f)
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
			if (!(readOnlyMap is StringIntMap))
			{
				throw new System.ArgumentException(CommonResourceBundle.GetString("message_illegalClass", new System.Object[]{readOnlyMap}));
			}
			
			setReadOnlyMap((StringIntMap) readOnlyMap, clear);
		}
		
	public void  setReadOnlyMap(StringIntMap readOnlyMap, bool clear)
		{
			this._readOnlyMap = readOnlyMap;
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
		
	public int obtainIndex(String key)
		{
			int hash = hashHash(key.GetHashCode());
			// First try the read-only map
			if (_readOnlyMap != null)
			{
				// The hash is computed once and handed to the read-only map, which applies the
				// same layered lookup.
				int index = _readOnlyMap.Get(key, hash);
				
				if (index != - 1)
				{
					return index;
				}
			}
			
			int bucketIndex = indexFor(hash, _table.Length);
			for (Entry entry = _table[bucketIndex]; entry != null; entry = entry._next)
			{
				// String == compares contents in C#, so equal strings held in different instances
				// match.
				if (entry._hash == hash && (key == entry._key))
				{
					return entry._value;
				}
			}
			
			addEntry(key, hash, _size + _readOnlyMapSize, bucketIndex);
			return - 1;
		}

		/// <summary>
		/// Because there is no lookup first, adding a key that is already present gives it a second
		/// entry with a new index.
		/// </summary>
		public void Add(String key) {
			int hash = hashHash(key.GetHashCode());
			int bucketIndex = indexFor(hash, _table.Length);
			addEntry(key, hash, _size + _readOnlyMapSize, bucketIndex);
		}
		
	private void  addEntry(String key, int hash, int valueTemp, int bucketIndex)
		{
			Entry e = _table[bucketIndex];
			_table[bucketIndex] = new Entry(key, hash, valueTemp, e);
			// Checks the size before incrementing: if the threshold is 12, the insertion made
			// while 12 entries exist doubles a 16-bucket table to 32.
			if (_size++ >= _threshold)
			{
				resize(2 * _table.Length);
			}

			lastAssignedIndex = valueTemp;
		}
		
	public int Get(String key) {
			return Get(key, hashHash(key.GetHashCode()));
 	 }

	private int Get(String key, int hash)
		{
			// First try the read-only map
			if (_readOnlyMap != null)
			{
				int index = _readOnlyMap.Get(key, hash);
				
				if (index != - 1)
				{
					return index;
				}
			}
			
			int bucketIndex = indexFor(hash, _table.Length);
			for (Entry entry = _table[bucketIndex]; entry != null; entry = entry._next)
			{
				if (entry._hash == hash && eq(key, entry._key))
				{
					return entry._value;
				}
			}
			
			return - 1;
		}
		
	internal void  resize(int newCapacity)
		{
			_capacity = newCapacity;
			
			Entry[] oldTable = _table;
			
			int oldCapacity = oldTable.Length;
			// At the largest capacity no new table is made and the threshold becomes
			// Int32.MaxValue, so chains just grow longer.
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
			// Entries are relinked at the head of their new bucket, which reverses their relative
			// order, and the old slots are nulled.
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
		
		private bool eq(String x, String y) {
			return x == y;
		}
		
	internal class Entry:BaseEntry
		{
			internal string _key;
			
			internal Entry _next;
			
			public Entry(String key, int hash, int valueTemp, Entry next)
				: base(hash, valueTemp)
			{
				this._key = key;
				this._next = next;
			}
		}
	}
}
