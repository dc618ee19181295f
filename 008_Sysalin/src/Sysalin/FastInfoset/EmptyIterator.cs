/*
 * Shared enumerator over nothing: MoveNext is always false and Current is null, while remove and
 * Reset throw NotSupportedException.
 */
namespace Sysalin.FastInfoset
{
	using System;
	
	internal class EmptyIterator : System.Collections.IEnumerator
	{
		/// <summary>
		/// Holds no state, so one instance serves all callers.
		/// </summary>
		public static readonly EmptyIterator instance = new EmptyIterator();
		
		public virtual System.Object Current
		{
			get
			{
				return null;
			}
			
		}
		
		private EmptyIterator()
		{
		}
		
		public static EmptyIterator getInstance()
		{
			return instance;
		}
		
		public virtual bool MoveNext()
		{
			return false;
		}
		
		public void  remove()
		{
			throw new System.NotSupportedException(CommonResourceBundle.GetString("message_emptyIterator"));
		}

        public void Reset()
        {
            throw new System.NotSupportedException();
        }
	}
}
