namespace Dranefen.GUI
{
	public partial class GraphicTreeNode
	{
		public GraphicTreeNode(string text)
			: this()
		{
			this.text = text;
		}

		public GraphicTreeNode(GraphicTreeNode parent, string text)
			: this(parent)
		{
			this.text = text;
		}
	}
}
