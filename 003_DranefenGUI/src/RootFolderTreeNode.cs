using System;
using System.IO;
using System.Threading;
using Dranefen.General;

namespace Dranefen.GUI
{
  public sealed class RootFolderTreeNode : BaseFolderTreeNode
  {
    #region Constructor

    public RootFolderTreeNode(string path, string[] patterns, ThreadPriority loadingPriority) : base(path, patterns)
    {
      this.LoadingPriority = loadingPriority;

      // Only change events whose path equals this root's path schedule a refresh.
      contentChanged
        = delegate(object sender, ContentChangedEventArgs e)
        { if (e.Path == Path) this.ScheduleRefresh(e.EventArgs); };
      FileSystemWatchers.FileSystemContentChanged += contentChanged;
      FileSystemWatchers.Add(path);
    }

    EventHandler<ContentChangedEventArgs> contentChanged;

    /// <summary>
    /// Stops loading and refreshing from disk changes, for a root taken out of its tree (the tree
    /// nodes it would fill or refresh are gone).
    /// </summary>
    internal void StopFollowingDisk()
    {
      AbortLoading();
      FileSystemWatchers.FileSystemContentChanged -= contentChanged;
      if (refreshTimer != null) refreshTimer.Dispose();
      refreshTimer = null;
      // The loaders of the children stop too: their events would reach a tree that is gone.
      lock (this) if (ChildNodes != null)
        foreach (ChildFolderTreeNode node in ChildNodes)
          if (node != null) node.StopLoadingChildren();
    }

    #endregion

    #region Loading

    #region Fields

    private static int refreshDelay = 1000;  // global prior time interval delay, in ms

    #endregion

    public ThreadPriority LoadingPriority
    {
      get { return threadPriority; }
      set { threadPriority = value; }
    }

    bool aborting;
    ThreadPriority threadPriority;
    Thread loadingThread = null;

    public void BeginLoading()
    {
      this.BeginLoading(false);
    }

    public void BeginLoading(bool force)
    {
      bool beginLoad = false;

      // The check and the state change happen under one lock, so two concurrent callers cannot
      // both start a load unless force is set.
      lock (this)
      if (LoadingState == NodeLoadingState.Unloaded || force)
      {
        LoadingState = NodeLoadingState.StartedLoadingChildren;  // Let others know we have started load
        beginLoad = true;
      }

      if (beginLoad)
      {
        // An earlier loader is aborted and given up to 3 seconds to finish before the replacement
        // starts.
        if (loadingThread != null)
        {
          loadingThread.Abort();
          loadingThread.Join(3000);
          loadingThread = null;
        }

        // Children are built only when InitNode succeeds for this node.
        loadingThread = new Thread(new ParameterizedThreadStart(delegate { if (InitNode(this)) this.CreateChildren(this, 0); }));
        loadingThread.Priority = threadPriority;
        loadingThread.Start();
      }
    }

    public void AbortLoading()
    {
      // A second AbortLoading call made while one is in progress returns immediately.
      lock (this) if (aborting) return; else aborting = true;

      if (loadingThread != null)
      {
        loadingThread.Abort();
        loadingThread.Join(3000);
        loadingThread = null;

        // After the abort, every child node that was already created has its loader stopped.
        lock (this) if (ChildNodes != null)
          foreach (ChildFolderTreeNode node in ChildNodes)
            if (node != null) node.StopLoadingChildren();
      }

      aborting = false;
    }

    int maxLoadingDepth;
    public int MaxLoadingDepth
    {
      get { return maxLoadingDepth; }
      set { maxLoadingDepth = value; }
    }

    bool loadEmptyFolders = false;

    public bool LoadEmptyFolders
    {
      get { return loadEmptyFolders; }
      set { loadEmptyFolders = value; }
    }

    #endregion

    #region Methods

    #region FileSystemEvents

    private void ScheduleRefresh(FileSystemEventArgs e)
    {
      if (refreshTimer != null) refreshTimer.Dispose();
      // Each new event replaces the pending timer, so a burst of changes causes one refresh 1000
      // ms after the last one; -1 makes the timer fire only once.
      refreshTimer = new System.Threading.Timer(new TimerCallback(this.RefreshTimerElapsed), e, refreshDelay, -1);
    }

    System.Threading.Timer refreshTimer;
    private void RefreshTimerElapsed(object state)
    {
      // The timer is disposed before refreshing, so a later event schedules a fresh one.
      if (refreshTimer != null)
      {
        refreshTimer.Dispose();
        refreshTimer = null;
      }

      this.RefreshNode(this);
    }

    #endregion

    #endregion
  }
}
