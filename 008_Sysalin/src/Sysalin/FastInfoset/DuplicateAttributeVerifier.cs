/*
 * Detects a repeated value within one iteration by hashing values into a 256-bucket table built
 * from pooled entries. Entries stamped with an older _currentIteration count as empty, so raising
 * _currentIteration starts a fresh check without clearing the table. reset returns the pool cursor
 * to its head so the entries can be reused.
 */
namespace Sysalin.FastInfoset
{
	using System;
	
	internal sealed class DuplicateAttributeVerifier
	{
		public const int MAP_SIZE = 256;
		
		public int _currentIteration;
		
		private Entry[] _map;
		public Entry _poolHead;
		public Entry _poolCurrent;
		private Entry _poolTail;
		
		public DuplicateAttributeVerifier()
		{
			_poolTail = _poolHead = new Entry();
		}
		
		public void  Clear()
		{
			_currentIteration = 0;
			for (Entry e = _poolHead; e != null; e = e.poolNext)
			{
				e.iteration = 0;
			}
			reset();
		}
		
		public void  reset()
		{
			_poolCurrent = _poolHead;
		}

		private void increasePool(int capacity)
		{
			// The first call only creates the table and starts at the head entry; later calls
			// append capacity new entries.
			if (_map == null)
			{
				_map = new Entry[MAP_SIZE];
				_poolCurrent = _poolHead;
			}
			else
			{
				Entry oldPoolTail = _poolTail;
				for (int i = 0; i < capacity; i++)
				{
					_poolTail.poolNext = new Entry();
					_poolTail = _poolTail.poolNext;
				}
				
				_poolCurrent = oldPoolTail.poolNext;
			}
		}

		public void  checkForDuplicateAttribute(int hash, int valueTemp)
		{
			if (_poolCurrent == null)
			{
				increasePool(16);
			}
			Entry entry = _poolCurrent;
			_poolCurrent = _poolCurrent.poolNext;

			// hash is used directly as a bucket index, so it must be in the range 0 to 255.
			Entry e = _map[hash];
			if (e == null || e.iteration < _currentIteration)
			{
				entry.hashNext = null;
				_map[hash] = entry;
				entry.iteration = _currentIteration;
				entry.valueTemp = valueTemp;
			}
			else
			{			
				do {
					// On a match the pool cursor is rewound before throwing, so the entries taken
					// in this iteration can be reused.
					if (e.valueTemp == valueTemp)
					{
						// Duplicate Attribute Value
						reset();							
						throw new FastInfosetException(CommonResourceBundle.GetString("message_duplicateAttribute"));
					}
					e = e.hashNext;
				} while (e != null);

				entry.hashNext = _map[hash];
				_map[hash] = entry;
				entry.iteration = _currentIteration;
				entry.valueTemp = valueTemp;
			}
		}
		
		internal class Entry
		{
			internal int iteration;
			internal int valueTemp;
			internal Entry hashNext;
			internal Entry poolNext;
			public Entry()
			{
			}
		}
	}
}
