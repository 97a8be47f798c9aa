using System;

namespace Dranefen.General.Threading
{
    /// <summary>
    /// How ThreadQueueManager.Abort stops its jobs. Queued jobs are always dropped; Soft only sets
    /// the job's State.Abort flag, every other value aborts the running threads.
    /// </summary>
    [Flags]
    public enum AbortMethods
    {
        Soft = 1,
        Aggresive = 2,
        Normally = Aggresive,
        QueuedThreads = 4,
        PrimaryThreads = 8,
        ActiveAndQueued = QueuedThreads | PrimaryThreads
    }
}
