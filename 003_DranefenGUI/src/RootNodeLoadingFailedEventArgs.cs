/*
 * Immutable event data that pairs a root folder tree node with the exception reported for its
 * failed load, both set once in the constructor.
 */
using System;

namespace Dranefen.GUI
{
 public sealed class RootNodeLoadingFailedEventArgs : EventArgs
 {
  private RootFolderTreeNode root;
  private Exception error;

  public RootNodeLoadingFailedEventArgs(RootFolderTreeNode root, Exception error)
  {
   this.root = root;
   this.error = error;
  }

  public Exception Error
  {
   get
   {
    return error;
   }
  }

  public RootFolderTreeNode Root
  {
   get
   {
    return root;
   }
  }
 }
}
