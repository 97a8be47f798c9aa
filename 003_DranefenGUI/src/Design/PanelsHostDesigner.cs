using System.Windows.Forms.Design;

namespace Dranefen.GUI.Design
{
	/// <summary>
	/// Design-time support: the control holds child controls dropped on it in the designer.
	/// </summary>
	public class PanelsHostDesigner : ParentControlDesigner
	{
	}
}
