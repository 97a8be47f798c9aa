using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace Dranefen.GUI.Design
{
	/// <summary>
	/// Designer of a HostedPanel: a container whose smart tag selects the host's page.
	/// </summary>
	public class HostedPanelDesigner : ScrollableControlDesigner
	{
		private DesignerActionListCollection actionLists;

		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (actionLists == null)
				{
					actionLists = new DesignerActionListCollection();
					actionLists.Add(new HostedPanelDesignerActionList((HostedPanel)Component));
				}
				return actionLists;
			}
		}
	}
}
