using System;
using System.Windows.Forms;

namespace TemplateTool
{
	/// <summary>
	/// Shows the wait cursor until disposed, then the cursor there was before.
	/// </summary>
	public sealed class WaitCursor : IDisposable
	{
		private readonly Cursor previous;

		public WaitCursor()
		{
			previous = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			Cursor.Current = previous;
		}
	}
}
