using System.Windows.Forms;

namespace Dranefen.GUI
{
	partial class ImageFoldersTreeView
	{
		partial class ImagesFolderDoubleClickNodeEventArgs
		{
			public ImagesFolderDoubleClickNodeEventArgs(ImagesFolderNode node, MouseEventArgs mouseEventArgs)
				: base(node, mouseEventArgs)
			{
			}
		}
	}
}
