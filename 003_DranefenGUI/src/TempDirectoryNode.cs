using System.Windows.Forms;

namespace Dranefen.GUI
{
	/// <summary>
	/// The empty child a DirectoryNode holds until its subfolders are loaded, so the tree shows an
	/// expand sign.
	/// </summary>
	public sealed class TempDirectoryNode : TreeNode
	{
	}
}
