/*
 * Installs a prepared update session: it runs pre-process commands, applies each update entry to a
 * file or registry value, and then either queues the post-process commands for LoaderUpdater.exe
 * and launches it, or runs them in this process. Run drives the whole sequence, and each entry
 * passes through BackupTargetObject. That method takes an in-memory backup through IRestorable and
 * then calls DownloadVersionFile or SetRegistryEntry. A file is either written in place or staged
 * as a numbered file in a temp backup folder with a pending-action record, and the count of those
 * records names the next staged file. The records are serialized to XML before the updater starts.
 * A Cancel decision or an abort request rolls the processed entries back in reverse order.
 * Listeners set a handling mode on the failure event arguments to continue, retry or cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using Dranefen.General;
using Dranefen.General.Networking;
using Dranefen.GUI;
using Dranefen.Update;

/// <summary>
/// Events are kept in private delegate fields and exposed through Add/Remove method pairs instead
/// of C# event accessors; each On... method raises exactly one of them.
/// </summary>
internal sealed class UpdateManager
{
#region Member Variables

    /// <summary>
    /// Handlers are attached only through the Add.../Remove... methods below. A field is null while
    /// it has no subscribers.
    /// </summary>
    private EventHandler                                    Started;
    private EventHandler<ProgressEventArgs>                 OverallProgressed;
    private EventHandler                                    Aborted;
    private EventHandler<ProgressFailedEventArgs>           Failed;
    private EventHandler                                    Completed;

    private EventHandler                                    RollbackStarted;
    private EventHandler<ProgressEventArgs>                 RollbackProgressed;
    private EventHandler<ProgressFailedEventArgs>           RollbackFailed;
    private EventHandler                                    RollbackCompleted;

    private EventHandler<ItemUpdateEventArgs>               ItemRollbackStarting;
    private EventHandler<ItemProgressFailedEventArgs>       ItemRollbackFailed;
    private EventHandler<ItemUpdateEventArgs>               ItemRolledBack;

    private EventHandler<ItemUpdateEventArgs>               ItemUpdating;
    private EventHandler<ItemUpdateProgressEventArgs>       ItemDownloadProgressed;
    private EventHandler<ItemProgressFailedEventArgs>       ItemUpdateFailed;
    private EventHandler<ItemUpdateEventArgs>               ItemUpdated;

    private EventHandler<CommandResultEventArgs>            CommandExecuted;
    private EventHandler<CommandEventArgs>                  CommandExecuting;
    private EventHandler<CancelEventArgs>                   Finalizing;

    /// <summary>
    /// Static, so every instance shares it. The staged downloads (numbered .tbp files) and
    /// PendingActions.xml are written to this folder under the user's temp path, and
    /// InitialisePendingActions deletes its files at the start of each Run.
    /// </summary>
    private static readonly string  BackupDirectory = Path.Combine(Path.GetTempPath(), @"WELDEZO_Update_Backup");

    private ManualResetEvent        m_mreSuspend    = new ManualResetEvent(true);
    /// <summary>
    /// The constructor overwrites this value. When true, Run takes the restart branch and
    /// LaunchUpdater starts the updater even if no pending actions were recorded; it is also stored
    /// in the PendingActions record.
    /// </summary>
    private bool                    m_Restart       = true;
    /// <summary>
    /// Held in a field rather than a local so RequestAbort, called while Run is busy, can reach the
    /// download in progress. DownloadFile replaces it for every file and it is not cleared
    /// afterwards, so it may refer to a finished download.
    /// </summary>
    private StreamDownloader        m_Downloader;

    private UpdateSession           m_Session;
    /// <summary>
    /// Set to Running while Run works and to Aborting by RequestAbort; every return path of Run
    /// sets it back to Idle.
    /// </summary>
    private RunningState            m_State;
    /// <summary>
    /// Null until Run calls InitialisePendingActions. Its Count also serves as the number of the
    /// next staged backup file, so each added action moves GetNextBackupsPath on to the next name.
    /// </summary>
    private PendingActions          m_PendingActions;
    private UpdateServerDetails     m_UpdateServerDetails;

#endregion

    /// <summary>
    /// Only stores its arguments. No folder, file or process is touched until Run.
    /// </summary>
    public UpdateManager(UpdateSession session, UpdateServerDetails serverDetails, bool restart)
    {
        m_Restart               = restart;
        m_Session               = session;
        m_UpdateServerDetails   = serverDetails;
    }

#region Event Handlers

    /// <summary>
    /// Lock-free subscribe: read the current delegate, build a combined one, and publish it with
    /// Interlocked.CompareExchange only if the field still holds the value that was read. If
    /// another thread changed the field meanwhile, the loop retries with the newer value, so
    /// concurrent calls lose no handler. Every Add/Remove pair below follows this pattern.
    /// </summary>
    public void AddStarted                  (EventHandler                               e) { EventHandler                               localStarted                = Started;                EventHandler                               prev;   do { prev = localStarted;                EventHandler                               next =   (EventHandler)                               Delegate.Combine(prev, e); localStarted                = System.Threading.Interlocked.CompareExchange(ref Started,                next, prev); } while (localStarted                != prev); }
    /// <summary>
    /// Uses the same compare-and-swap loop with Delegate.Remove. Removing a handler that was never
    /// added leaves the field unchanged, and removing the last handler sets the field to null.
    /// </summary>
    public void RemoveStarted               (EventHandler                               e) { EventHandler                               localStarted                = Started;                EventHandler                               prev;   do { prev = localStarted;                EventHandler                               next =   (EventHandler)                               Delegate.Remove(prev, e);  localStarted                = System.Threading.Interlocked.CompareExchange(ref Started,                next, prev); } while (localStarted                != prev); }

    public void AddOverallProgressed        (EventHandler<ProgressEventArgs>            e) { EventHandler<ProgressEventArgs>            localOverallProgressed      = OverallProgressed;      EventHandler<ProgressEventArgs>            prev;   do { prev = localOverallProgressed;      EventHandler<ProgressEventArgs>            next =   (EventHandler<ProgressEventArgs>)            Delegate.Combine(prev, e); localOverallProgressed      = System.Threading.Interlocked.CompareExchange(ref OverallProgressed,      next, prev); } while (localOverallProgressed      != prev); }
    public void RemoveOverallProgressed     (EventHandler<ProgressEventArgs>            e) { EventHandler<ProgressEventArgs>            localOverallProgressed      = OverallProgressed;      EventHandler<ProgressEventArgs>            prev;   do { prev = localOverallProgressed;      EventHandler<ProgressEventArgs>            next =   (EventHandler<ProgressEventArgs>)            Delegate.Remove(prev, e);  localOverallProgressed      = System.Threading.Interlocked.CompareExchange(ref OverallProgressed,      next, prev); } while (localOverallProgressed      != prev); }

    public void AddAborted                  (EventHandler                               e) { EventHandler                               localAborted                = Aborted;                EventHandler                               prev;   do { prev = localAborted;                EventHandler                               next =   (EventHandler)                               Delegate.Combine(prev, e); localAborted                = System.Threading.Interlocked.CompareExchange(ref Aborted,                next, prev); } while (localAborted                != prev); }
    public void RemoveAborted               (EventHandler                               e) { EventHandler                               localAborted                = Aborted;                EventHandler                               prev;   do { prev = localAborted;                EventHandler                               next =   (EventHandler)                               Delegate.Remove(prev, e);  localAborted                = System.Threading.Interlocked.CompareExchange(ref Aborted,                next, prev); } while (localAborted                != prev); }

    public void AddFailed                   (EventHandler<ProgressFailedEventArgs>      e) { EventHandler<ProgressFailedEventArgs>      localFailed                 = Failed;                 EventHandler<ProgressFailedEventArgs>      prev;   do { prev = localFailed;                 EventHandler<ProgressFailedEventArgs>      next =   (EventHandler<ProgressFailedEventArgs>)      Delegate.Combine(prev, e); localFailed                 = System.Threading.Interlocked.CompareExchange(ref Failed,                 next, prev); } while (localFailed                 != prev); }
    public void RemoveFailed                (EventHandler<ProgressFailedEventArgs>      e) { EventHandler<ProgressFailedEventArgs>      localFailed                 = Failed;                 EventHandler<ProgressFailedEventArgs>      prev;   do { prev = localFailed;                 EventHandler<ProgressFailedEventArgs>      next =   (EventHandler<ProgressFailedEventArgs>)      Delegate.Remove(prev, e);  localFailed                 = System.Threading.Interlocked.CompareExchange(ref Failed,                 next, prev); } while (localFailed                 != prev); }

    public void AddCompleted                (EventHandler                               e) { EventHandler                               localCompleted              = Completed;              EventHandler                               prev;   do { prev = localCompleted;              EventHandler                               next =   (EventHandler)                               Delegate.Combine(prev, e); localCompleted              = System.Threading.Interlocked.CompareExchange(ref Completed,              next, prev); } while (localCompleted              != prev); }
    public void RemoveCompleted             (EventHandler                               e) { EventHandler                               localCompleted              = Completed;              EventHandler                               prev;   do { prev = localCompleted;              EventHandler                               next =   (EventHandler)                               Delegate.Remove(prev, e);  localCompleted              = System.Threading.Interlocked.CompareExchange(ref Completed,              next, prev); } while (localCompleted              != prev); }

    public void AddRollbackStarted          (EventHandler                               e) { EventHandler                               localRollbackStarted        = RollbackStarted;        EventHandler                               prev;   do { prev = localRollbackStarted;        EventHandler                               next =   (EventHandler)                               Delegate.Combine(prev, e); localRollbackStarted        = System.Threading.Interlocked.CompareExchange(ref RollbackStarted,        next, prev); } while (localRollbackStarted        != prev); }
    public void RemoveRollbackStarted       (EventHandler                               e) { EventHandler                               localRollbackStarted        = RollbackStarted;        EventHandler                               prev;   do { prev = localRollbackStarted;        EventHandler                               next =   (EventHandler)                               Delegate.Remove(prev, e);  localRollbackStarted        = System.Threading.Interlocked.CompareExchange(ref RollbackStarted,        next, prev); } while (localRollbackStarted        != prev); }

    public void AddRollbackProgressed       (EventHandler<ProgressEventArgs>            e) { EventHandler<ProgressEventArgs>            localRollbackProgressed     = RollbackProgressed;     EventHandler<ProgressEventArgs>            prev;   do { prev = localRollbackProgressed;     EventHandler<ProgressEventArgs>            next =   (EventHandler<ProgressEventArgs>)            Delegate.Combine(prev, e); localRollbackProgressed     = System.Threading.Interlocked.CompareExchange(ref RollbackProgressed,     next, prev); } while (localRollbackProgressed     != prev); }
    public void RemoveRollbackProgressed    (EventHandler<ProgressEventArgs>            e) { EventHandler<ProgressEventArgs>            localRollbackProgressed     = RollbackProgressed;     EventHandler<ProgressEventArgs>            prev;   do { prev = localRollbackProgressed;     EventHandler<ProgressEventArgs>            next =   (EventHandler<ProgressEventArgs>)            Delegate.Remove(prev, e);  localRollbackProgressed     = System.Threading.Interlocked.CompareExchange(ref RollbackProgressed,     next, prev); } while (localRollbackProgressed     != prev); }

    public void AddRollbackFailed           (EventHandler<ProgressFailedEventArgs>      e) { EventHandler<ProgressFailedEventArgs>      localRollbackFailed         = RollbackFailed;         EventHandler<ProgressFailedEventArgs>      prev;   do { prev = localRollbackFailed;         EventHandler<ProgressFailedEventArgs>      next =   (EventHandler<ProgressFailedEventArgs>)      Delegate.Combine(prev, e); localRollbackFailed         = System.Threading.Interlocked.CompareExchange(ref RollbackFailed,         next, prev); } while (localRollbackFailed         != prev); }
    public void RemoveRollbackFailed        (EventHandler<ProgressFailedEventArgs>      e) { EventHandler<ProgressFailedEventArgs>      localRollbackFailed         = RollbackFailed;         EventHandler<ProgressFailedEventArgs>      prev;   do { prev = localRollbackFailed;         EventHandler<ProgressFailedEventArgs>      next =   (EventHandler<ProgressFailedEventArgs>)      Delegate.Remove(prev, e);  localRollbackFailed         = System.Threading.Interlocked.CompareExchange(ref RollbackFailed,         next, prev); } while (localRollbackFailed         != prev); }

    public void AddRollbackCompleted        (EventHandler                               e) { EventHandler                               localRollbackCompleted      = RollbackCompleted;      EventHandler                               prev;   do { prev = localRollbackCompleted;      EventHandler                               next =   (EventHandler)                               Delegate.Combine(prev, e); localRollbackCompleted      = System.Threading.Interlocked.CompareExchange(ref RollbackCompleted,      next, prev); } while (localRollbackCompleted      != prev); }
    public void RemoveRollbackCompleted     (EventHandler                               e) { EventHandler                               localRollbackCompleted      = RollbackCompleted;      EventHandler                               prev;   do { prev = localRollbackCompleted;      EventHandler                               next =   (EventHandler)                               Delegate.Remove(prev, e);  localRollbackCompleted      = System.Threading.Interlocked.CompareExchange(ref RollbackCompleted,      next, prev); } while (localRollbackCompleted      != prev); }

    public void AddItemRollbackStarting     (EventHandler<ItemUpdateEventArgs>          e) { EventHandler<ItemUpdateEventArgs>          localItemRollbackStarting   = ItemRollbackStarting;   EventHandler<ItemUpdateEventArgs>          prev;   do { prev = localItemRollbackStarting;   EventHandler<ItemUpdateEventArgs>          next =   (EventHandler<ItemUpdateEventArgs>)          Delegate.Combine(prev, e); localItemRollbackStarting   = System.Threading.Interlocked.CompareExchange(ref ItemRollbackStarting,   next, prev); } while (localItemRollbackStarting   != prev); }
    public void RemoveItemRollbackStarting  (EventHandler<ItemUpdateEventArgs>          e) { EventHandler<ItemUpdateEventArgs>          localItemRollbackStarting   = ItemRollbackStarting;   EventHandler<ItemUpdateEventArgs>          prev;   do { prev = localItemRollbackStarting;   EventHandler<ItemUpdateEventArgs>          next =   (EventHandler<ItemUpdateEventArgs>)          Delegate.Remove(prev, e);  localItemRollbackStarting   = System.Threading.Interlocked.CompareExchange(ref ItemRollbackStarting,   next, prev); } while (localItemRollbackStarting   != prev); }

    public void AddItemRollbackFailed       (EventHandler<ItemProgressFailedEventArgs>  e) { EventHandler<ItemProgressFailedEventArgs>  localItemRollbackFailed     = ItemRollbackFailed;     EventHandler<ItemProgressFailedEventArgs>  prev;   do { prev = localItemRollbackFailed;     EventHandler<ItemProgressFailedEventArgs>  next =   (EventHandler<ItemProgressFailedEventArgs>)  Delegate.Combine(prev, e); localItemRollbackFailed     = System.Threading.Interlocked.CompareExchange(ref ItemRollbackFailed,     next, prev); } while (localItemRollbackFailed     != prev); }
    public void RemoveItemRollbackFailed    (EventHandler<ItemProgressFailedEventArgs>  e) { EventHandler<ItemProgressFailedEventArgs>  localItemRollbackFailed     = ItemRollbackFailed;     EventHandler<ItemProgressFailedEventArgs>  prev;   do { prev = localItemRollbackFailed;     EventHandler<ItemProgressFailedEventArgs>  next =   (EventHandler<ItemProgressFailedEventArgs>)  Delegate.Remove(prev, e);  localItemRollbackFailed     = System.Threading.Interlocked.CompareExchange(ref ItemRollbackFailed,     next, prev); } while (localItemRollbackFailed     != prev); }

    public void AddItemRolledBack           (EventHandler<ItemUpdateEventArgs>          e) { EventHandler<ItemUpdateEventArgs>          localItemRolledBack         = ItemRolledBack;         EventHandler<ItemUpdateEventArgs>          prev;   do { prev = localItemRolledBack;         EventHandler<ItemUpdateEventArgs>          next =   (EventHandler<ItemUpdateEventArgs>)          Delegate.Combine(prev, e); localItemRolledBack         = System.Threading.Interlocked.CompareExchange(ref ItemRolledBack,         next, prev); } while (localItemRolledBack         != prev); }
    public void RemoveItemRolledBack        (EventHandler<ItemUpdateEventArgs>          e) { EventHandler<ItemUpdateEventArgs>          localItemRolledBack         = ItemRolledBack;         EventHandler<ItemUpdateEventArgs>          prev;   do { prev = localItemRolledBack;         EventHandler<ItemUpdateEventArgs>          next =   (EventHandler<ItemUpdateEventArgs>)          Delegate.Remove(prev, e);  localItemRolledBack         = System.Threading.Interlocked.CompareExchange(ref ItemRolledBack,         next, prev); } while (localItemRolledBack         != prev); }

    public void AddItemUpdating             (EventHandler<ItemUpdateEventArgs>          e) { EventHandler<ItemUpdateEventArgs>          localItemUpdating           = ItemUpdating;           EventHandler<ItemUpdateEventArgs>          prev;   do { prev = localItemUpdating;           EventHandler<ItemUpdateEventArgs>          next =   (EventHandler<ItemUpdateEventArgs>)          Delegate.Combine(prev, e); localItemUpdating           = System.Threading.Interlocked.CompareExchange(ref ItemUpdating,           next, prev); } while (localItemUpdating           != prev); }
    public void RemoveItemUpdating          (EventHandler<ItemUpdateEventArgs>          e) { EventHandler<ItemUpdateEventArgs>          localItemUpdating           = ItemUpdating;           EventHandler<ItemUpdateEventArgs>          prev;   do { prev = localItemUpdating;           EventHandler<ItemUpdateEventArgs>          next =   (EventHandler<ItemUpdateEventArgs>)          Delegate.Remove(prev, e);  localItemUpdating           = System.Threading.Interlocked.CompareExchange(ref ItemUpdating,           next, prev); } while (localItemUpdating           != prev); }

    public void AddItemDownloadProgressed   (EventHandler<ItemUpdateProgressEventArgs>  e) { EventHandler<ItemUpdateProgressEventArgs>  localItemDownloadProgressed = ItemDownloadProgressed; EventHandler<ItemUpdateProgressEventArgs>  prev;   do { prev = localItemDownloadProgressed; EventHandler<ItemUpdateProgressEventArgs>  next =   (EventHandler<ItemUpdateProgressEventArgs>)  Delegate.Combine(prev, e); localItemDownloadProgressed = System.Threading.Interlocked.CompareExchange(ref ItemDownloadProgressed, next, prev); } while (localItemDownloadProgressed != prev); }
    public void RemoveItemDownloadProgressed(EventHandler<ItemUpdateProgressEventArgs>  e) { EventHandler<ItemUpdateProgressEventArgs>  localItemDownloadProgressed = ItemDownloadProgressed; EventHandler<ItemUpdateProgressEventArgs>  prev;   do { prev = localItemDownloadProgressed; EventHandler<ItemUpdateProgressEventArgs>  next =   (EventHandler<ItemUpdateProgressEventArgs>)  Delegate.Remove(prev, e);  localItemDownloadProgressed = System.Threading.Interlocked.CompareExchange(ref ItemDownloadProgressed, next, prev); } while (localItemDownloadProgressed != prev); }

    public void AddItemUpdateFailed         (EventHandler<ItemProgressFailedEventArgs>  e) { EventHandler<ItemProgressFailedEventArgs>  localItemUpdateFailed       = ItemUpdateFailed;       EventHandler<ItemProgressFailedEventArgs>  prev;   do { prev = localItemUpdateFailed;       EventHandler<ItemProgressFailedEventArgs>  next =   (EventHandler<ItemProgressFailedEventArgs>)  Delegate.Combine(prev, e); localItemUpdateFailed       = System.Threading.Interlocked.CompareExchange(ref ItemUpdateFailed,       next, prev); } while (localItemUpdateFailed       != prev); }
    public void RemoveItemUpdateFailed      (EventHandler<ItemProgressFailedEventArgs>  e) { EventHandler<ItemProgressFailedEventArgs>  localItemUpdateFailed       = ItemUpdateFailed;       EventHandler<ItemProgressFailedEventArgs>  prev;   do { prev = localItemUpdateFailed;       EventHandler<ItemProgressFailedEventArgs>  next =   (EventHandler<ItemProgressFailedEventArgs>)  Delegate.Remove(prev, e);  localItemUpdateFailed       = System.Threading.Interlocked.CompareExchange(ref ItemUpdateFailed,       next, prev); } while (localItemUpdateFailed       != prev); }

    public void AddItemUpdated              (EventHandler<ItemUpdateEventArgs>          e) { EventHandler<ItemUpdateEventArgs>          localItemUpdated            = ItemUpdated;            EventHandler<ItemUpdateEventArgs>          prev;   do { prev = localItemUpdated;            EventHandler<ItemUpdateEventArgs>          next =   (EventHandler<ItemUpdateEventArgs>)          Delegate.Combine(prev, e); localItemUpdated            = System.Threading.Interlocked.CompareExchange(ref ItemUpdated,            next, prev); } while (localItemUpdated            != prev); }
    public void RemoveItemUpdated           (EventHandler<ItemUpdateEventArgs>          e) { EventHandler<ItemUpdateEventArgs>          localItemUpdated            = ItemUpdated;            EventHandler<ItemUpdateEventArgs>          prev;   do { prev = localItemUpdated;            EventHandler<ItemUpdateEventArgs>          next =   (EventHandler<ItemUpdateEventArgs>)          Delegate.Remove(prev, e);  localItemUpdated            = System.Threading.Interlocked.CompareExchange(ref ItemUpdated,            next, prev); } while (localItemUpdated            != prev); }

    public void AddCommandExecuted          (EventHandler<CommandResultEventArgs>       e) { EventHandler<CommandResultEventArgs>       localCommandExecuted        = CommandExecuted;        EventHandler<CommandResultEventArgs>       prev;   do { prev = localCommandExecuted;        EventHandler<CommandResultEventArgs>       next =   (EventHandler<CommandResultEventArgs>)       Delegate.Combine(prev, e); localCommandExecuted        = System.Threading.Interlocked.CompareExchange(ref CommandExecuted,        next, prev); } while (localCommandExecuted        != prev); }
    public void RemoveCommandExecuted       (EventHandler<CommandResultEventArgs>       e) { EventHandler<CommandResultEventArgs>       localCommandExecuted        = CommandExecuted;        EventHandler<CommandResultEventArgs>       prev;   do { prev = localCommandExecuted;        EventHandler<CommandResultEventArgs>       next =   (EventHandler<CommandResultEventArgs>)       Delegate.Remove(prev, e);  localCommandExecuted        = System.Threading.Interlocked.CompareExchange(ref CommandExecuted,        next, prev); } while (localCommandExecuted        != prev); }

    public void AddCommandExecuting         (EventHandler<CommandEventArgs>             e) { EventHandler<CommandEventArgs>             localCommandExecuting       = CommandExecuting;       EventHandler<CommandEventArgs>             prev;   do { prev = localCommandExecuting;       EventHandler<CommandEventArgs>             next =   (EventHandler<CommandEventArgs>)             Delegate.Combine(prev, e); localCommandExecuting       = System.Threading.Interlocked.CompareExchange(ref CommandExecuting,       next, prev); } while (localCommandExecuting       != prev); }
    public void RemoveCommandExecuting      (EventHandler<CommandEventArgs>             e) { EventHandler<CommandEventArgs>             localCommandExecuting       = CommandExecuting;       EventHandler<CommandEventArgs>             prev;   do { prev = localCommandExecuting;       EventHandler<CommandEventArgs>             next =   (EventHandler<CommandEventArgs>)             Delegate.Remove(prev, e);  localCommandExecuting       = System.Threading.Interlocked.CompareExchange(ref CommandExecuting,       next, prev); } while (localCommandExecuting       != prev); }

    public void AddFinalizing               (EventHandler<CancelEventArgs>              e) { EventHandler<CancelEventArgs>              localFinalizing             = Finalizing;             EventHandler<CancelEventArgs>              prev;   do { prev = localFinalizing;             EventHandler<CancelEventArgs>              next =   (EventHandler<CancelEventArgs>)              Delegate.Combine(prev, e); localFinalizing             = System.Threading.Interlocked.CompareExchange(ref Finalizing,             next, prev); } while (localFinalizing             != prev); }
    public void RemoveFinalizing            (EventHandler<CancelEventArgs>              e) { EventHandler<CancelEventArgs>              localFinalizing             = Finalizing;             EventHandler<CancelEventArgs>              prev;   do { prev = localFinalizing;             EventHandler<CancelEventArgs>              next =   (EventHandler<CancelEventArgs>)              Delegate.Remove(prev, e);  localFinalizing             = System.Threading.Interlocked.CompareExchange(ref Finalizing,             next, prev); } while (localFinalizing             != prev); }

    /// <summary>
    /// The sender argument is ignored, and each raiser passes this manager as the sender. When
    /// there are no subscribers the field is null and nothing is raised.
    /// </summary>
    private void OnStarted(object sender, System.EventArgs e)                                                                       { if (Started               != null) Started(              this, e); }
    private void OnOverallProgressed(object sender, ProgressEventArgs e)                                                            { if (OverallProgressed     != null) OverallProgressed(    this, e); }
    private void OnCompleted(object sender, System.EventArgs e)                                                                     { if (Completed             != null) Completed(            this, e); }
    private void OnFailed(object sender, ProgressFailedEventArgs e)                                                                 { if (Failed                != null) Failed(               this, e); }
    private void OnAborted(object sender, System.EventArgs e)                                                                       { if (Aborted               != null) Aborted(              this, e); }
    private void OnRollbackStarted(object sender, System.EventArgs e)                                                               { if (RollbackStarted       != null) RollbackStarted(      this, e); }
    private void OnRollbackProgressed(object sender, ProgressEventArgs e)                                                           { if (RollbackProgressed    != null) RollbackProgressed(   this, e); }
    private void OnRollbackCompleted(object sender, System.EventArgs e)                                                             { if (RollbackCompleted     != null) RollbackCompleted(    this, e); }
    private void OnRollbackFailed(object sender, ProgressFailedEventArgs e)                                                         { if (RollbackFailed        != null) RollbackFailed(       this, e); }
    private void OnItemUpdating(object sender, ItemUpdateEventArgs e)                                                               { if (ItemUpdating          != null) ItemUpdating(         this, e); }
    private void OnItemUpdateFailed(object sender, ItemProgressFailedEventArgs e)                                                   { if (ItemUpdateFailed      != null) ItemUpdateFailed(     this, e); }
    private void OnItemUpdated(object sender, ItemUpdateEventArgs e)                                                                { if (ItemUpdated           != null) ItemUpdated(          this, e); }
    private void OnItemRollbackStarting(object sender, ItemUpdateEventArgs e)                                                       { if (ItemRollbackStarting  != null) ItemRollbackStarting( this, e); }
    private void OnItemRollbackFailed(object sender, ItemProgressFailedEventArgs e)                                                 { if (ItemRollbackFailed    != null) ItemRollbackFailed(   this, e); }
    private void OnItemRolledBack(object sender, ItemUpdateEventArgs e)                                                             { if (ItemRolledBack        != null) ItemRolledBack(       this, e); }
    private void OnItemDownloadProgressed(object sender, ItemUpdateProgressEventArgs e)                                             { if (ItemDownloadProgressed != null) ItemDownloadProgressed(this, e); }
    private void OnFinalizing(object sender, CancelEventArgs e)                                                                     { if (Finalizing            != null) Finalizing(           this, e); }
    private void OnCommandExecuted(object sender, CommandResultEventArgs e)                                                         { if (CommandExecuted       != null) CommandExecuted(      this, e); }
    private void OnCommandExecuting(object sender, CommandEventArgs e)                                                              { if (CommandExecuting      != null) CommandExecuting(     this, e); }
#endregion

    /// <summary>
    /// Performs the whole update synchronously on the calling thread and reports outcomes through
    /// the Failed, Aborted and Completed events rather than a return value. The steps run in a
    /// fixed order: pre-process commands, then every entry by index, then either the restart path
    /// or the post-process commands.
    /// </summary>
    public void Run()
    {
        Exception ex = null;
        UpdateEntry vo = null;

        // Checked before the state changes or Started is raised, so a missing LoaderUpdater.exe
        // beside the application surfaces as an exception with no events.
        if (!UpdateManager.UpdaterExists())                             { throw new Exception("No pending updates are waiting to be installed."); }
        m_State = RunningState.Running;
        OnStarted(this, System.EventArgs.Empty);                        // Notify that we've started

        // Must run before any entry is processed. It creates the m_PendingActions that
        // DownloadFile, BackupFile and GetNextBackupsPath use, and it empties the backup folder so
        // that staged file numbers start in a clean folder.
        InitialisePendingActions();                                     // Create a pending actions object

        //
        // First execute pre-process commands
        //
        try
        {
            // ExecuteCommands throws only when a listener picks Cancel for a failed command; it
            // handles Continue and Retry internally.
            ExecuteCommands(this.m_Session.GetUpdateInfo().PreprocessCommands, CommandType.Pre);
        }
        catch (Exception e)
        {
            ex = e;

            // No entry has been processed yet, yet the count of all entries is passed. This writes
            // nothing for files: RestoreBackup only calls IRestorable.Restore, and
            // VersionFile.Restore writes only if its own Backup captured a copy earlier.
            RestoreBackups(m_Session.GetUpdateItems().Count);           // Restore backups (all items)

            m_State = RunningState.Idle;                                // Mark state as idle
            OnFailed(this, new ProgressFailedEventArgs(ex));            // Notify listeners that the update failed
            return;                                                     // Don't continue
        }

        //
        // Then actually process the updateables
        //
        for(int i = 0; i < m_Session.GetUpdateItems().Count; i++)      // Iterate through each update item
        {
            // The processing, progress report and abort check for an entry share one try, so a
            // Cancel thrown from BackupTargetObject reaches the catch below with i still pointing
            // at the failing entry.
            try
            {
                vo = m_Session.GetUpdateItems()[i];                     // Get a reference to the updateable
                OnItemUpdating(this, new ItemUpdateEventArgs(vo.GetTarget())); // Notify listeners what is being processed

                // Takes the entry's backup and applies the entry. When listeners choose Continue
                // for a failed item, this returns normally and the loop moves on to the next
                // entry.
                BackupTargetObject(vo);                                 // Backup the target object to a temporary directory

                // Progress is reported after the item is applied, as the index against the last
                // index. With 5 entries, the third reports (2, 4) and the last reports (4, 4).
                OnOverallProgressed(this,new ProgressEventArgs(vo.GetTarget(), i, m_Session.GetUpdateItems().Count - 1)); // Notify listeners about the progress

                // An abort is only seen between entries. A download in flight is ended by
                // RequestAbort itself, and the loop then reaches this check once that item
                // returns.
                if (m_State == RunningState.Aborting)                   // Check if update has been cancelled
                {
                    // i + 1 includes the entry just applied. With i = 2, entries 2, 1 and 0 are
                    // rolled back in that order.
                    RestoreBackups(i + 1);                              // Restore backups for all successfully processed items
                    m_State = RunningState.Idle;                        // Mark state as idle
                    OnAborted(this, System.EventArgs.Empty);            // Notify listeners that update was cancelled
                    return;                                             // Don't continue
                }
            }
            catch (Exception e)                             // Catch any exceptions that occur while doing the update
            {
                ex = e;

                // i + 1 includes the failing entry, whose IRestorable.Backup already ran before
                // the failure, so any partial change to it is restored as well.
                RestoreBackups(i + 1);                                  // Restore backups for all successfully processed items

                m_State = RunningState.Idle;                            // Mark state as idle
                OnFailed(this, new ProgressFailedEventArgs(ex));        // Notify listeners that the update failed
                return;                                                 // Don't continue
            }
        }

        // A restart is needed when entries were staged as pending actions or when the constructor
        // asked for one. In this branch the post-process commands are not run now; they go into
        // the pending record instead.
        if (HasPendingActions() || m_Restart)                           // Check if an application restart is required
        {
            // add post-process commands to pending actions
            foreach (ExternalCommand cmd in m_Session.GetUpdateInfo().PostprocessCommands)
                m_PendingActions.AddPendingCommand(cmd);                // Add the post-process commands so they're executed after the restart

            // Written before Finalizing is raised, so the file is in place before LaunchUpdater
            // can run, whether it is called just below or later by the owner.
            SavePendingActions();                                       // Save the pending actions to disk

            // Cancel starts out false; a Finalizing listener sets it to postpone the launch.
            CancelEventArgs e = new CancelEventArgs();                  // Create arguments

            OnFinalizing(this, e);                                      // Notify listeners that the WELDEZO client is about to restart

            // If the launch is postponed, the owner has to call LaunchUpdater later. Run still
            // goes on to raise Completed.
            if (!e.Cancel)                                              // Check if the listeners want to be given time to do something else before restart
            {
                LaunchUpdater();                                        // Restart the WELDEZO client
            }
        }
        //
        // If the WELDEZO client is not restarting after this update
        //
        else
        {
            // Then execute the post-process commands
            try
            {
                // Post-process commands run in this process only when nothing was staged and no
                // restart was requested.
                ExecuteCommands(this.m_Session.GetUpdateInfo().PostprocessCommands, CommandType.Post);
            }
            catch (Exception e)
            {
                ex = e;

                // The full count is passed because every entry has been applied by the time the
                // post-process commands run.
                RestoreBackups(m_Session.GetUpdateItems().Count);   // Restore backups for all successfully processed items

                m_State = RunningState.Idle;                        // Mark state as idle
                OnFailed(this, new ProgressFailedEventArgs(ex));    // Notify listeners that the update failed
                return;                                             // Don't continue
            }
        }

        // Completed is raised before the state returns to Idle, so a Completed handler that calls
        // GetState still sees Running.
        OnCompleted(this, System.EventArgs.Empty);                  // Notify listeners that all went well
        m_State = RunningState.Idle;                                // Mark state as idle
    }

    /// <summary>
    /// Runs commands in array order, raising CommandExecuting before each one and CommandExecuted
    /// after it. A failure is caught and passed to listeners in the result arguments, and the
    /// HandlingMode they set there decides the next step. An empty array does nothing.
    /// </summary>
    private void ExecuteCommands(ExternalCommand[] Commands, CommandType Type)
    {
        ExternalCommand Cmd;
        Exception ex;
        CommandResultEventArgs e;

        for(int i=0;i<Commands.Length;i++)
        {
            Cmd = Commands[i];                                          // Get a reference to the command in focus of the array

            OnCommandExecuting(this, new CommandEventArgs(Type, Cmd));  // Let listeners know a new command is being executed

            // Reset for each command, so a success after an earlier failure is reported without an
            // exception.
            ex = null;                                                  // Make sure exception field contains no references

            try
            {
                Cmd.Execute();                                          // Execute the command
            }
            catch (Exception exc)
            {
                ex = exc;                                               // Save the exception
            }

            // Built after the attempt, so listeners see the exception, or null on success. They
            // set HandlingMode on this same object, and the switch below reads it.
            e = new CommandResultEventArgs(Type, Cmd, ex);              // Create a command result event args object

            OnCommandExecuted(this, e);                                 // Let listeners know the command has been executed and the result

            // HandlingMode is consulted only on failure; after a success the loop simply moves on.
            if (ex != null)                                             // Check if an exception was thrown when executing the command
            {
                switch (e.HandlingMode)                                 // Check if the listeners want the command to cancel, retry or continue
                {
                    case UpdateErrorHandlingMode.Continue:              // Do nothing, just continue
                        break;
                    case UpdateErrorHandlingMode.Retry:
                        // Decrementing i makes the loop's i++ land on the same command. A failure
                        // at i = 3 sets i to 2, the next iteration runs command 3 again and raises
                        // both events again. This repeats for as long as listeners keep choosing
                        // Retry.
                        i--;
                        break;
                    case UpdateErrorHandlingMode.Cancel:
                        // The original exception is kept as the InnerException. Run's catch blocks
                        // turn this into a rollback and a Failed event.
                        throw new Exception("A pre-process command failed to execute.",ex);
                }
            }
        }
    }

    /// <summary>
    /// Marks the update as aborting and aborts the download if a file is currently downloading
    /// </summary>
    public void RequestAbort()
    {
        // Only sets a flag. Run notices it after the current entry finishes, then rolls back and
        // raises Aborted.
        m_State = RunningState.Aborting;                                // Set the state to indicate that everything is shutting down

        // BeginAbort ends the synchronous download in DownloadFile with Aborted set, and
        // DownloadFile then returns without writing anything.
        if (m_Downloader != null)                                       // Check if the downloader is assigned
            m_Downloader.BeginAbort();                                  // Abort download
    }

    /// <summary>
    /// Tries to restart the application if an update is pending
    /// </summary>
    public void LaunchUpdater()
    {
        // Public, so the owner can start the updater after postponing it in Finalizing. It uses
        // the same condition as Run, so with no pending actions and no restart requested it does
        // nothing.
        Exception ex = null;
        
        if (HasPendingActions() || m_Restart)                           // Check if an application restart is required
        {
            try
            {
                // Looks for the updater beside the application's own executable, the same path
                // that UpdaterExists checks.
                Process.Start(Path.Combine(Application.StartupPath, @"LoaderUpdater.exe"));   // Start the LoaderUpdater
            }
            catch (Exception e)
            {
                ex = e;

                // If the updater cannot be started, all entries are rolled back before the wrapped
                // exception propagates. m_State is not changed here.
                RestoreBackups(m_Session.GetUpdateItems().Count);       // Restore backups for all successfully processed items

                throw new Exception("Error while trying to start LoaderUpdater.", ex);
            }
        }
    }

    /// <summary>
    /// Static, so it needs no instance. Run calls it first and refuses to start when the file is
    /// missing.
    /// </summary>
    public static bool UpdaterExists()
    {
        return File.Exists(Path.Combine(Application.StartupPath, @"LoaderUpdater.exe"));    // Check if LoaderUpdater is downloaded
    }

    private void InitialisePendingActions()
    {
        // The record captures the ids of processes running this executable, the session's
        // application startup path and main module, and the restart flag, for serialization by
        // SavePendingActions.
        m_PendingActions = new PendingActions(GetProcessIDs(), m_Session.GetApplicationDetails().StartupPath, m_Session.GetApplicationDetails().MainModule, m_Restart);

        // Creates the folder if it is missing; otherwise deletes every file in it and in its
        // subfolders, and the subfolders themselves remain. A file that cannot be deleted throws
        // out of Run after Started has been raised but before the pre-process commands.
        if (!Directory.Exists(BackupDirectory))
        {
            Directory.CreateDirectory(BackupDirectory);
        }
        else
        {
            foreach (string file in Directory.GetFiles(BackupDirectory, @"*", SearchOption.AllDirectories))
                File.Delete(file);
        }
    }

    /// <summary>
    /// Gets an array of all process ids running the current main module (used by the loader updater which must wait for the processes to close)
    /// </summary>
    private int[] GetProcessIDs()
    {
        // Collects the current process id plus the ids of every other process whose main module
        // has the same full path, that is, other running instances of this executable.
        List<int> Ids = new List<int>();                                        // Create a list to store all the process ids
        string ModulePath = Process.GetCurrentProcess().MainModule.FileName;    // Get the full path of the main module
        Process[] Processes = Process.GetProcesses();                           // Get all processes

        // Added first, so the current process is included even if reading its own entry in the
        // loop below fails. The Contains check then keeps it from being added a second time.
        Ids.Add(Process.GetCurrentProcess().Id);                                // Add the id of the current process

        foreach (Process p in Processes)
        {
            // Reading MainModule of another process can throw, for example for system processes or
            // processes the caller may not inspect, so such processes are skipped.
            try
            {
                // Plain string equality, so paths that differ only in letter case are treated as
                // different executables.
                if (p.MainModule.FileName == ModulePath && !Ids.Contains(p.Id)) // Check if the module path matches and the ids within the list doesn't already contain the value
                {
                    Ids.Add(p.Id); 
                }
            }
            catch { }                                                           // Catch any exceptions that occur while reading the process's MainModule property
        }

        // The current process comes first, followed by the others in the order
        // Process.GetProcesses returned them.
        return Ids.ToArray();
    }

    private void SavePendingActions()
    {
        // Serializes the whole PendingActions object to PendingActions.xml in the backup folder.
        // FileMode.Create replaces any file from an earlier save, and FileShare.None blocks other
        // readers until Close.
        XmlSerializer XmlSer = new XmlSerializer(typeof(PendingActions));
        FileStream XmlFs = new FileStream(Path.Combine(BackupDirectory, "PendingActions.xml"), FileMode.Create, FileAccess.Write, FileShare.None);

        XmlSer.Serialize(XmlFs, m_PendingActions);

        XmlFs.Close();
    }

    /// <summary>
    /// Gets the absolute path of the next backup file
    /// </summary>
    /// <returns>A path of the next backup file relative to the backup directory</returns>
    private string GetNextBackupsPath()
    {
        // The number is the count of actions recorded so far, so it names the next slot: with two
        // actions recorded, the path ends in 2.tbp. Two calls with no action added in between
        // return the same path.
        return Path.Combine(BackupDirectory, string.Format("{0}.tbp",m_PendingActions.Count));
    }

    /// <summary>
    /// Takes the in-memory backup, applies the entry and reports the outcome for the item. It
    /// returns normally on success or when listeners choose Continue, and throws only when they
    /// choose Cancel.
    /// </summary>
    private void BackupTargetObject(UpdateEntry updateItem)
    {
        // The backup call sits outside the try, so an exception from Backup skips ItemUpdateFailed
        // and goes straight to Run's catch. VersionFile.Backup catches its own errors and in that
        // case simply keeps no backup.
        if (updateItem.GetTarget() is IRestorable)
        {
            (updateItem.GetTarget() as IRestorable).Backup(updateItem.GetState());
        }

        try
        {
            // A target that is neither a file nor a registry value is left unchanged but still
            // raises ItemUpdated.
            if (updateItem.GetTarget() is VersionFile)                  // Check if the versionable object refers to a file
            {
                DownloadVersionFile(updateItem);                        // Download the file specified
            }
            else if (updateItem.GetTarget() is VersionRegistryValue)    // Check if the versionable object refers to a registry entry
            {
                SetRegistryEntry(updateItem);                           // Set the registry entry specified
            }

            OnItemUpdated(this, new ItemUpdateEventArgs(updateItem.GetTarget()));
        }
        catch (Exception e)
        {
            // Listeners set HandlingMode on these arguments during the event, and the switch reads
            // it afterwards.
            ItemProgressFailedEventArgs ItemArgs = new ItemProgressFailedEventArgs(updateItem.GetTarget(), e);

            OnItemUpdateFailed(this, ItemArgs);

            switch (ItemArgs.HandlingMode)                              // Check if the listeners want the command to cancel, retry or continue
            {
                case UpdateErrorHandlingMode.Continue:                  // Do nothing, just continue
                    break;
                case UpdateErrorHandlingMode.Retry:
                    // Retry reruns the whole method, including Backup. VersionFile.Backup does
                    // nothing once it holds a copy, so the first captured content of the file is
                    // kept. The recursion repeats for as long as listeners choose Retry.
                    BackupTargetObject(updateItem);
                    break;
                case UpdateErrorHandlingMode.Cancel:
                    // Cancel propagates to Run's catch, which rolls back entries 0 through the
                    // current one.
                    throw new Exception("A pre-process command failed to execute.", e);
            }
        }
    }

    /// <summary>
    /// Downloads, uncompresses and stores a file item
    /// </summary>
    /// <param name="file"></param>
    private void DownloadVersionFile(UpdateEntry file)
    {
        // Called only for VersionFile targets, so the cast yields the file entry itself.
        VersionFile remoteFile = file.GetTarget() as VersionFile;   // Convert the Versionable object to VersionFile which it is
        
        // The lock test runs before any change, and its result is stored on the entry; this method
        // does not read it back.
        file.SetLocked(FileIsLockedForReading(remoteFile.FullName));    // Remember whether the target file is locked

        //
        // If the file has a Modified state and the file exist locally its hash is compared to the remote hash
        // If the file doesn't exists of the remote hash is different; make a backup of the local file and then redownload the file
        //

        switch(file.GetState())
        {
        // An Unchanged entry is downloaded only when its target file is missing; an existing file
        // is left as it is.
        case VersionObjectState.Unchanged:
            if (!File.Exists(remoteFile.FullName))
            {
                DownloadFile(remoteFile, file.GetBackup());
            }

            break;
        // For a Deleted entry, the file is either removed now or, when staged, only a delete
        // action is recorded.
        case VersionObjectState.Deleted:
            BackupFile(remoteFile, file.GetBackup());
            break;
        // For an Updated entry, the file is fetched again only when the hash check below finds the
        // local copy missing or different.
        case VersionObjectState.Updated:

            string localHash = "";

            if (File.Exists(remoteFile.LocalPath))                      // Check if the file exists locally
            {
                localHash = Cryptography.GetMD5HashFromFile(remoteFile.LocalPath);   // Read the local hash
            }

            // An empty local hash means no local file was found, and that forces the download just
            // as a differing hash does.
            if (string.IsNullOrEmpty(localHash) || localHash != remoteFile.MD5Hash) // Check if local file doesn't exist or if local hash is different from remote hash
            {
                // When staged, the two calls take consecutive slots: with 0 actions recorded, the
                // delete action takes 0.tbp, and the download is written to 1.tbp with a restore
                // action. When not staged, the old file is deleted and the new one is written in
                // its place.
                BackupFile(remoteFile, file.GetBackup());
                DownloadFile(remoteFile, file.GetBackup());
            }

            break;
        // Added entries are downloaded without checking whether a file already exists at the
        // target.
        case VersionObjectState.Added:
            DownloadFile(remoteFile, file.GetBackup());
            break;
        }
    }

    /// <summary>
    /// Downloads, uncompresses and stores a file item
    /// </summary>
    private void DownloadFile(VersionFile remoteFile, bool makeBackup)
    {
        // Builds the download URL from the session settings plus the file's DownloadPath and Name.
        string fileUrl = UpdatesUrlFactory.GetFileDownloadUrl(m_Session.GetSettings(), remoteFile.DownloadPath, remoteFile.Name);

        //
        // Download the file specified
        //
        m_Downloader = new StreamDownloader(m_UpdateServerDetails.GetRequest(fileUrl));    // Create the downloader
        // The tag lets the progress handler below tell from the sender alone which file it is
        // reporting on.
        m_Downloader.Tag = remoteFile;                                  // Assign a tag to keep reference when displaying events

        // Each new downloader gets its own handler, which turns transfer progress into
        // ItemDownloadProgressed with byte counts, speed and remaining time.
        m_Downloader.DownloadProgress += delegate(object sender, TransferProgressEventArgs e)
        {
            OnItemDownloadProgressed(this, new ItemUpdateProgressEventArgs((sender as StreamDownloader).Tag as VersionFile, e.CurrentByte, e.TotalBytes, e.Speed, e.SecondsLeft));
        };

        // According to its comment, passing true makes this call block until the download finishes
        // or is aborted, so the result is checked straight after.
        m_Downloader.BeginDownload(true);                               // Download the file in synchronious mode

        // An aborted download writes nothing, skips verification and records no pending action.
        // BackupTargetObject then still reports the item as updated, and Run's abort check rolls
        // back.
        if (m_Downloader.Aborted) return;                               // Don't continue if we've been cancelled

        // Guards the MemoryStream casts below.
        if (m_Downloader.DownloadedStream == null)  { throw new Exception("The file is was downloaded is not available."); }

        //
        // Make sure that all directories exists
        //
        if (!Directory.Exists(remoteFile.LocalPath))                        // Check if directory doesn't exist
        {
            // LocalPath is the target folder. It is created, along with any missing parents,
            // before anything is written into it.
            Directory.CreateDirectory(remoteFile.LocalPath);                // Create it
        }

        //
        // Save MemoryStream to file OR directly to its target location, if uncompressed
        //
        string targetPath = null;
        
        // When staged, the file goes into the backup folder under the next numbered name instead
        // of its target path, and the target itself is left untouched.
        if (makeBackup)
        {
            targetPath = GetNextBackupsPath();
        }
        else
        {
            targetPath = remoteFile.FullName;
        }

        //
        // Write the downloaded file to the download
        //
        if (remoteFile.Compressed)
        {
            // Compressed payloads are first written to a randomly named temp file because
            // Decompress takes a source file path and a target file path. The temp file is removed
            // afterwards.
            string tempFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            FileStream fs = new FileStream(tempFile, FileMode.Create, FileAccess.Write, FileShare.None);

            (m_Downloader.DownloadedStream as MemoryStream).WriteTo(fs);

            fs.Close();

            Dranefen.General.Compression.Compressor.Decompress(tempFile, targetPath, remoteFile.CompressionMethod);

            if (File.Exists(tempFile))
                File.Delete(tempFile);
        }
        else
        {
            // FileMode.Create fully overwrites an existing target or staged file.
            FileStream fs = new FileStream(targetPath, FileMode.Create, FileAccess.Write, FileShare.None);

            (m_Downloader.DownloadedStream as MemoryStream).WriteTo(fs);

            fs.Close();
        }

        // Verification runs on the final, decompressed file, so the published hash describes the
        // content after decompression. A mismatch deletes the file and throws to
        // BackupTargetObject.
        VerifyDownloadedFile(remoteFile, targetPath);                   // Make sure the stored file matches the published hash
        
        if (makeBackup)
        {
            // The restore action is recorded only after the staged file passes verification, and
            // adding it moves the next backup number on by one.
            m_PendingActions.AddPendingFileAction(new PendingFileAction("restore", targetPath, remoteFile.Name, remoteFile.LocalPath));
        }
    }

    /// <summary>
    /// Checks a written file against the published hash; on a mismatch the file is removed so that
    /// no unverified content stays on disk.
    /// </summary>
    private void VerifyDownloadedFile(VersionFile remoteFile, string path)
    {
        // Files published without a hash are accepted without a check.
        if (string.IsNullOrEmpty(remoteFile.MD5Hash)) return;

        string storedHash = Cryptography.GetMD5HashFromFile(path);

        // The comparison ignores case, so a hash written in upper-case or lower-case hex matches
        // the same digest.
        if (!string.Equals(storedHash, remoteFile.MD5Hash, StringComparison.OrdinalIgnoreCase))
        {
            if (File.Exists(path))
                File.Delete(path);

            throw new Exception("The downloaded file does not match the expected hash.");
        }
    }

    /// <summary>
    /// Despite its name, this either deletes the local target now or, when staged, records a delete
    /// action and leaves the file alone.
    /// </summary>
    private void BackupFile(VersionFile remoteFile, bool makeBackup)
    {
        if (makeBackup)
        {
            // The numbered path is only a slot: no file is written there, but the action still
            // uses up a number, which shifts the name of the next staged file.
            m_PendingActions.AddPendingFileAction(new PendingFileAction("delete", GetNextBackupsPath(), remoteFile.Name, remoteFile.LocalPath));
            return;
        }

        // Local file exists, delete it
        if (File.Exists(remoteFile.FullName))
        {
            // File.Delete fails on read-only files, so the read-only bit is cleared first. Setting
            // Normal also drops any other attributes the file had.
            if ((File.GetAttributes(remoteFile.FullName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                File.SetAttributes(remoteFile.FullName, FileAttributes.Normal);
            }

            File.Delete(remoteFile.FullName);
        }
    }

    /// <summary>
    /// Reports whether the file can be opened for reading and writing while sharing both. A missing
    /// file counts as not locked.
    /// </summary>
    private bool FileIsLockedForReading(string file)
    {
        if (!File.Exists(file)) return false;

        FileStream fs = null;

        try
        {
            // Any failure to open, including denied access, is reported as locked.
            fs = new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            return false;
        }
        catch
        {
            return true;
        }
        finally
        {
            // The probe handle is closed in finally, after the return value has been chosen, so
            // the check itself leaves no handle open.
            if (fs != null) fs.Close();
        }
    }

    /// <summary>
    /// Sets the value of a registry item
    /// </summary>
    /// <param name="registry">The registry item to set</param>
    private void SetRegistryEntry(UpdateEntry registry)
    {
        // Registry entries are always applied directly; the staging used for files does not apply
        // to them.
        VersionRegistryValue remoteRegistry = registry.GetTarget() as VersionRegistryValue;

        switch (registry.GetState())
        {
            // An Unchanged entry sets the value only when it is missing, so an existing value
            // keeps whatever data it holds.
            case VersionObjectState.Unchanged:
                if (!remoteRegistry.Exists)
                    remoteRegistry.SetValue();
                break;
            // DeleteValue also removes the key when DeleteKeyIfEmpty is set and the key is left
            // with no values or subkeys.
            case VersionObjectState.Deleted:
                remoteRegistry.DeleteValue();
                break;
            // Updated and Added both write the configured value, creating the key first when it
            // does not exist.
            case VersionObjectState.Updated:
                remoteRegistry.SetValue();
                break;
            case VersionObjectState.Added:
                remoteRegistry.SetValue();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Releases the in-memory backup of every entry, not just the ones that were rolled back. For a
    /// VersionFile this disposes the captured stream and clears its flag, so a later Restore on it
    /// writes nothing.
    /// </summary>
    private void RemoveAllBackups()
    {
        for (int i = 0; i < m_Session.GetUpdateItems().Count; i++)
        {
            UpdateEntry v = m_Session.GetUpdateItems()[i];

            if (v.GetTarget() is IRestorable)
            {
                (v.GetTarget() as IRestorable).RemoveBackup(v.GetState());
            }
        }
    }

    /// <summary>
    /// Rolls back entries numItems - 1 down to 0 and then releases all backups. It reports through
    /// the rollback events rather than by throwing, because a failed item is caught here.
    /// </summary>
    private void RestoreBackups(int numItems)
    {
        // RollbackStarted is raised on every call, even when no entry ends up being restored.
        OnRollbackStarted(this, System.EventArgs.Empty);          // Notify the owner that we are about to start

        bool completed = true;                                    // Keep track of whether all went well

        // Walks backwards so the latest change is undone first, the reverse of the order in which
        // entries were applied.
        for (int i = numItems - 1; i >= 0; i--)
        {
            UpdateEntry vo = m_Session.GetUpdateItems()[i];

            // DownloadFile and BackupFile staged the files of entries whose GetBackup() is true in
            // the backup folder instead of writing them in place. Only the other entries are
            // restored here.
            if (!vo.GetBackup())                                // Check if backup should not be performed
            {
                try
                {
                    RestoreBackup(vo);                          // Restore the backup

                    // Counts the entries visited from the end: with numItems = 3, i = 2 reports 1
                    // of 3 and i = 0 reports 3 of 3. Skipped entries send no report, so the count
                    // can jump.
                    int NumRestored = numItems - i;
                    OnRollbackProgressed(this, new ProgressEventArgs(vo.GetTarget(), NumRestored, numItems));  // Notify about the progress made
                }
                catch(Exception ex)
                {
                    // A Cancel from RestoreBackup stops the loop. Entries with lower indices stay
                    // as they are, RollbackFailed is raised, and RollbackCompleted is not.
                    completed = false;
                    OnRollbackFailed(this, new ProgressFailedEventArgs(ex));
                    break;
                }
            }
        }

        // Backups are released whether or not the rollback finished.
        RemoveAllBackups();

        if (completed)
        {
            OnRollbackCompleted(this, System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// Calls IRestorable.Restore for the entry and reports per item. Like BackupTargetObject, it
    /// lets listeners Continue, Retry through a recursive call, or Cancel, and it throws only on
    /// Cancel.
    /// </summary>
    private void RestoreBackup(UpdateEntry vo)
    {
        Exception ex;
        ItemProgressFailedEventArgs ItemArgs;

        // Raised again on each retry, because a retry re-enters this method.
        OnItemRollbackStarting(this, new ItemUpdateEventArgs(vo.GetTarget()));
        
        try
        {
            if (vo.GetTarget() is IRestorable)
            {
                (vo.GetTarget() as IRestorable).Restore(vo.GetState());
            }

            // A target that does not implement IRestorable is reported as rolled back without any
            // change.
            OnItemRolledBack(this, new ItemUpdateEventArgs(vo.GetTarget()));
        }
        catch (Exception e)
        {
            ex = e;
            ItemArgs = new ItemProgressFailedEventArgs(vo.GetTarget(), ex);
            OnItemRollbackFailed(this, ItemArgs);

            switch (ItemArgs.HandlingMode)                      // Check if the listeners want the command to cancel, retry or continue
            {
                case UpdateErrorHandlingMode.Continue:          // Do nothing, just continue
                    break;
                case UpdateErrorHandlingMode.Retry:
                    // A retry uses the same backup, since VersionFile.Restore does not discard it.
                    // Retries repeat for as long as listeners choose Retry.
                    RestoreBackup(vo);
                    break;
                case UpdateErrorHandlingMode.Cancel:
                    throw new Exception("A process rollback failed to execute.", ex);
            }
        }
    }

    /// <summary>
    /// Indicates the current running state
    /// </summary>
    public RunningState GetState()
    {
        return m_State;
    }

    /// <summary>
    /// Gets a reference to the update session
    /// </summary>
    public UpdateSession GetSession()
    {
        return m_Session;
    }

    /// <summary>
    /// Indicates if there are pending actions to be carried out
    /// </summary>
    public bool HasPendingActions()
    {
        // Returns false before Run has created the record, so until then the restart condition
        // depends only on m_Restart.
        if (this.m_PendingActions != null)
        {
            return this.m_PendingActions.Count > 0;
        }
        else
        {
            return false;
        }
    }
}
