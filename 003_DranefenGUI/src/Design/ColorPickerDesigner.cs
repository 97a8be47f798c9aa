using System.Windows.Forms.Design;

namespace Dranefen.GUI.Design
{
	/// <summary>
	/// Design-time support of the colour picker: a plain control without children.
	/// </summary>
	public class ColorPickerDesigner : ControlDesigner
	{
	}
}
