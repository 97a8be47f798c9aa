namespace Dranefen.GUI
{
    /// <summary>
    /// Nodes can request things at different times. This enum is used to
    /// indticate which type data a note is having at hand.
    /// </summary>
    public enum NodeLoadingState
    {
        /// <summary>
        /// Unloaded is 0, so a freshly zeroed state reads Unloaded.
        /// </summary>
        Unloaded,
        MetaOnly,
        ClosestChildrenLoaded,
        StartedLoadingChildren,
        Full
    }
}
