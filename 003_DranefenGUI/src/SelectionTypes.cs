using System;

namespace Dranefen.GUI
{
	/// <summary>
	/// The selections types the GraphicTreeView can contain.
	/// <list type="">
	/// <item><description>None,       - </description></item>
	/// <item><description>Single      -  'Click' or 'ALT + Click'</description></item>
	/// <item><description>Multiple    -  'CTRL + Click'</description></item>
	/// <item><description>Range       -  'SHIFT + CLICK'</description></item>
	/// <item><description>MultiRange  -  'CRTL + SHIFT + CLICK'</description></item>
	/// </list>
	/// </summary>
	public enum SelectionTypes
	{
		/// <summary>
		/// Declared order differs from the summary list. Single is 0 and None is 4, so a zeroed
		/// field reads Single, not None.
		/// </summary>
		Single,
		Range,
		Multiple,
		MultipleRange,
		None
	}
}
