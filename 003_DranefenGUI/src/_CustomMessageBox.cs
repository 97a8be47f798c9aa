using System.Windows.Forms;

namespace Dranefen
{
	/// <summary>
	/// The message box form as its callers on other threads see it: showing it modally and asking
	/// whether a call must first be passed to its thread.
	/// </summary>
	internal interface _CustomMessageBox
	{
		void ShowModal(IWin32Window owner);

		bool IsInvokeRequired();
	}
}
