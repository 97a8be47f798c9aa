using System;

namespace Dranefen.GUI
{
    /// <summary>
    /// Used to hold node related event data.
    /// </summary>
    public class TreeNodeEventArgs : EventArgs
    {
        private BaseFolderTreeNode node = null;

		/// <summary>
		/// Initializes a new TreeNodeEventArgs class.
		/// </summary>
		/// <param name="node">The node the event relates to.</param>
        public TreeNodeEventArgs(BaseFolderTreeNode node)
        {
            // The node is stored as given; null is not rejected.
            this.node = node;
        }

		/// <summary>
		/// The BaseFolderTreeNode for the event.
		/// </summary>
        public BaseFolderTreeNode Node
        {
            get { return this.node; }
        }
    }


    /// <summary>
    /// Used to hold node failure related event data.
    /// </summary>
    public sealed class TreeNodeFailureEventArgs : TreeNodeEventArgs
    {
        /// <summary>
        /// This class keeps its own copy of the node, which its Node property returns; it is given
        /// the same reference that is passed to the base constructor.
        /// </summary>
        private BaseFolderTreeNode node = null;
        private Exception error = null;

		/// <summary>
		/// Initializes a new TreeNodeFailureEventArgs class.
		/// </summary>
		/// <param name="node">The node the event relates to</param>
		/// <param name="error">The exception thrown that caused the failure.</param>
        public TreeNodeFailureEventArgs(BaseFolderTreeNode node, Exception error) :
            base(node)
        {
            this.node = node;
            // The error is stored as given and may be null.
            this.error = error;
        }

		/// <summary>
		/// The BaseFolderTreeNode for the event.
		/// </summary>
        public BaseFolderTreeNode Node
        {
            // This property hides the base Node property, so it is the one used when the object is
            // typed as TreeNodeFailureEventArgs.
            get { return this.node; }
        }

		/// <summary>
		/// Gets the exception thrown that caused the node failure.
		/// </summary>
        public Exception Error
        {
            get { return this.error; }
        }
    }
}
