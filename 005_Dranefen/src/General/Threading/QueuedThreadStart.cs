namespace Dranefen.General.Threading
{
    /// <summary>
    /// The work method of a queued job; it receives the job's state (parameters and abort flag).
    /// </summary>
    public delegate void QueuedThreadStart(QueuedThreadState state);
}
