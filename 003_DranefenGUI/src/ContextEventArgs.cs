using System.ComponentModel;
using System.Drawing;

namespace Dranefen.GUI
{
	/// <summary>
	/// Raised before a context menu opens at the mouse location; a handler sets Cancel to keep it
	/// closed.
	/// </summary>
	public class ContextEventArgs : CancelEventArgs
	{
		private readonly Point mouseLocation;

		public ContextEventArgs(Point mouseLocation)
		{
			this.mouseLocation = mouseLocation;
		}

		public Point MouseLocation
		{
			get { return this.mouseLocation; }
		}
	}
}
