using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// The mouse pointers of the image view, by purpose: Default, Hand (moving the view), Select,
	/// AddSelection, RemoveSelection and MoveSelection (selection tools). Each is the system pointer
	/// that shows the purpose.
	/// </summary>
	public static class CustomCursors
	{
		/// <summary>
		/// The names FromName knows.
		/// </summary>
		public static readonly string[] CursorsList = new string[]
		{
			"Default", "Hand", "Select", "AddSelection", "RemoveSelection", "MoveSelection"
		};

		public static Cursor Default
		{
			get { return Cursors.Default; }
		}

		public static Cursor Hand
		{
			get { return Cursors.Hand; }
		}

		public static Cursor Select
		{
			get { return Cursors.Cross; }
		}

		public static Cursor AddSelection
		{
			get { return Cursors.Cross; }
		}

		public static Cursor RemoveSelection
		{
			get { return Cursors.No; }
		}

		public static Cursor MoveSelection
		{
			get { return Cursors.SizeAll; }
		}

		/// <summary>
		/// The pointer of the given name; an unknown name gives the default pointer.
		/// </summary>
		public static Cursor FromName(string name)
		{
			switch (name)
			{
				case "Hand": return Hand;
				case "Select": return Select;
				case "AddSelection": return AddSelection;
				case "RemoveSelection": return RemoveSelection;
				case "MoveSelection": return MoveSelection;
				default: return Default;
			}
		}
	}
}
