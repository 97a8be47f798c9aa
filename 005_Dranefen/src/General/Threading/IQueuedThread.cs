namespace Dranefen.General.Threading
{
    /// <summary>
    /// A job of the ThreadQueueManager, as handed to its event handlers.
    /// </summary>
    public interface IQueuedThread
    {
    }
}
