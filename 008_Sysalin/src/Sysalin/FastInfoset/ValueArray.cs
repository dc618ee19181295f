/*
 * Base for index-addressed value lists. It keeps the local entry count, the size of a read-only
 * list a subclass may layer beneath it, and the capacity limit that subclasses' resize methods
 * enforce.
 */
namespace Sysalin.FastInfoset
{
	using System;
	
	internal abstract class ValueArray
	{
		public const int DEFAULT_CAPACITY = 10;
		public static readonly int MAXIMUM_CAPACITY = Int32.MaxValue;
		
		internal int _size;
		internal int _readOnlyArraySize;
		internal int _maximumCapacity;
		
		protected ValueArray()
		{
		}
		
		public abstract void  setReadOnlyArray(ValueArray array, bool clear);
		
		public abstract void  Clear();
		
		public virtual int getSize()
		{
			return _size;
		}
		
		public virtual int getMaximumCapacity()
		{
			return _maximumCapacity;
		}
		
		public virtual void  setMaximumCapacity(int maximumCapacity)
		{
			_maximumCapacity = maximumCapacity;
		}
	}
}
