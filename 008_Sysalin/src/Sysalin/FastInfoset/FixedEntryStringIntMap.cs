/*
 * A StringIntMap that always holds one given string with index 0, placing it at construction and
 * again after every Clear. When an instance is installed as another map's read-only map, its fixed
 * entry is removed first. The read-only size then excludes it, and later Clear calls on that
 * instance no longer restore it.
 */
namespace Sysalin.FastInfoset
{
	using System;
	
	internal sealed class FixedEntryStringIntMap:StringIntMap
	{
		private StringIntMap.Entry _fixedEntry;
		
		public FixedEntryStringIntMap(System.String fixedEntry, int initialCapacity, float loadFactor)
			: base(initialCapacity, loadFactor)
		{
			int hash = hashHash(fixedEntry.GetHashCode());
			int bucketIndex = indexFor(hash, _table.Length);
			_table[bucketIndex] = _fixedEntry = new Entry(fixedEntry, hash, 0, null);
			int i = _size++;
			if (i >= _threshold)
			{
				resize(2 * _table.Length);
			}
		}
		
		public FixedEntryStringIntMap(System.String fixedEntry, int initialCapacity):this(fixedEntry, initialCapacity, 0.75f)
		{
		}
		
		public FixedEntryStringIntMap(System.String fixedEntry):this(fixedEntry, 16, 0.75f)
		{
		}
		
		public override void  Clear()
		{
			for (int i = 0; i < _table.Length; i++)
			{
				_table[i] = null;
			}
			_size = 0;
			
			if (_fixedEntry != null)
			{
				int bucketIndex = indexFor(_fixedEntry._hash, _table.Length);
				_table[bucketIndex] = _fixedEntry;
				// Clear has emptied every bucket, so the fixed entry becomes the only chain member
				// and the whole count.
				_fixedEntry._next = null;
				_size = 1;
			}
		}
		
		public override void  setReadOnlyMap(KeyIntMap readOnlyMap, bool clear)
		{
			if (!(readOnlyMap is FixedEntryStringIntMap))
			{
				throw new System.ArgumentException(CommonResourceBundle.GetString("message_illegalClass", new System.Object[]{readOnlyMap}));
			}
			
			setReadOnlyMap((FixedEntryStringIntMap) readOnlyMap, clear);
		}
		
		public void  setReadOnlyMap(FixedEntryStringIntMap readOnlyMap, bool clear)
		{
			_readOnlyMap = readOnlyMap;
			if (_readOnlyMap != null)
			{
				// Removal comes before size(), so the counted read-only entries exclude the fixed
				// string.
				readOnlyMap.removeFixedEntry();
				_readOnlyMapSize = readOnlyMap.size();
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
		
		private void  removeFixedEntry()
		{
			if (_fixedEntry != null)
			{
				int bucketIndex = indexFor(_fixedEntry._hash, _table.Length);
				Entry entry = _table[bucketIndex];
				if ((System.Object) entry == (System.Object) _fixedEntry)
				{
					_table[bucketIndex] = _fixedEntry._next;
				}
				else
				{
					// The fixed entry sits in this bucket's chain, so the walk stops at its
					// predecessor.
					while ((System.Object) entry._next != (System.Object) _fixedEntry)
					{
						entry = entry._next;
					}
					entry._next = _fixedEntry._next;
				}
				_fixedEntry = null;
				_size--;
			}
		}
	}
}
