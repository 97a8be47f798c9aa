using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Dranefen.GUI.Editors;

namespace Dranefen.GUI.Design
{
	/// <summary>
	/// Smart tag of a HostedPanel: picks the page its host shows.
	/// </summary>
	public class HostedPanelDesignerActionList : DesignerActionList
	{
		private readonly HostedPanel hostedPanel;

		public HostedPanelDesignerActionList(HostedPanel hostedPanel)
			: base(hostedPanel)
		{
			this.hostedPanel = hostedPanel;
		}

		public HostedPanel HostedPanel
		{
			get { return hostedPanel; }
		}

		[Editor(typeof(HostedPanelsEditor), typeof(UITypeEditor))]
		public HostedPanel SelectedPanel
		{
			get { return hostedPanel.Host != null ? hostedPanel.Host.SelectedPanel : null; }
			set
			{
				if (hostedPanel.Host != null)
					TypeDescriptor.GetProperties(hostedPanel.Host)["SelectedPanel"].SetValue(hostedPanel.Host, value);
			}
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			items.Add(new DesignerActionPropertyItem("SelectedPanel", "Selected panel"));
			return items;
		}
	}
}
