/*
 * Tree node for one directory. When the directory has subdirectories, the node gets a single
 * TempDirectoryNode child so the tree can show it as expandable before real children are added.
 * IsEmpty and ClearTempNodes both recognise that lone child.
 */
using System.IO;
using System.Windows.Forms;

namespace Dranefen.GUI
{
    public sealed class DirectoryNode : TreeNode
    {
        DirectoryInfo info;
        public bool Grayed;

        public DirectoryNode( DirectoryInfo info )
        {
            this.info = info;
            this.Text = info.Name;

            // Any exception while listing subdirectories is swallowed, and the node is left
            // without children.
            try
            {
                if( info.GetDirectories().Length > 0 )
                {
                    Nodes.Add( new TempDirectoryNode() );
                }
            }
            catch
            {
                //insufficent permissions, cannot get directories for this folder
            }
        }

        public DirectoryInfo Info
        {
            get { return info; }
        }

        public bool IsEmpty
        {
            get
            {
                // A node whose only child is the TempDirectoryNode counts as empty, as does a node
                // with no children.
                if( Nodes.Count == 1 && Nodes[0] is TempDirectoryNode )
                {
                    return true;
                }
                if( Nodes.Count == 0 )
                {
                    return true;
                }
                return false;
            }
        }

        public void ClearTempNodes()
        {
            // Clears only when the lone TempDirectoryNode is present; real children are never
            // removed.
            if( Nodes.Count == 1 && Nodes[0] is TempDirectoryNode )
            {
                Nodes.Clear();
            }
        }
    }
}
