/*
 * Wires process-wide crash handling, command-line switch processing and single-instance detection
 * for the application. Initialize routes both the AppDomain and Windows Forms thread exception
 * events into HandleGlobalException. That method moves onto the UI thread of a sending control,
 * shows an exception dialog, records and sends a usage entry, and may end the process.
 * TryToLockInstance must run before IsInstanceRunning is read, because createdNew is only set
 * there. HandleArgument reads one switch at args[i] and may advance i past that switch's values.
 */
using System;
using Dranefen.GUI;
using Dranefen.Global.UsageStatistics;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace Dranefen.Global
{
    public class CommonApplicationHandler
    {
        /// <summary>
        /// Set only by the Mutex constructor in TryToLockInstance; it stays false before that, so
        /// IsInstanceRunning reads true until the lock has been attempted.
        /// </summary>
        private bool createdNew;

        private Mutex instanceLock;

        public void Initialize()
        {
            // Handlers are hooked only when no debugger is attached, so under a debugger
            // exceptions reach the debugger instead.
            if (!Debugger.IsAttached)
            {
                AppDomain.CurrentDomain.UnhandledException += OnAppDomainUnhandledException;
                // Windows Forms requires this mode to be set before the first window is created,
                // so Initialize has to run at startup.
                Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);
                Application.ThreadException += OnApplicationThreadException;
            }
        }

        private void OnAppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may not be an Exception; the cast then yields null, which is
            // replaced with ErrorMessageException below. canIgnore is false for these exceptions.
            HandleGlobalException(sender, e.ExceptionObject as Exception, false);
        }

        private void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // UI-thread exceptions pass canIgnore true.
            HandleGlobalException(sender, e.Exception, true);
        }

        public void HandleGlobalException(object sender, Exception ex, bool canIgnore)
        {
            Control control = sender as Control;
            // On a thread that does not own the control, the call re-enters this method through
            // Invoke with the same arguments, so the dialog runs on the control's thread.
            if (control != null && control.InvokeRequired)
            {
                control.Invoke(new ApplicationExceptionHandler(this.HandleGlobalException), new object[]
                {
                    sender, 
                    ex, 
                    canIgnore
                });
            }
            else
            {
                ExitExecution exitExecution = ExitExecution.No;
                try
                {
                    if (ex == null)
                    {
                        ex = new ErrorMessageException();
                    }
                    if (!Debugger.IsAttached)
                    {
                        bool flag = false;
                        // flag comes back true when the dialog chose to end the process, which
                        // selects WithCleanup.
                        MainApplication.ShowExceptionDialog(ex, ref flag, canIgnore);
                        if (flag)
                        {
                            exitExecution = ExitExecution.WithCleanup;
                        }
                        // The exception message is logged and sent whether or not the process is
                        // about to exit.
                        UsageStatisticsManager.AddUsageInformation(0, 0, 5, new UsageParameter[]
                        {
                            new UsageParameter(UsageStatisticsConstants.ExceptionParameterPrefix, ex.Message)
                        });
                        UsageStatisticsManager.SendUsageInformation(true);
                    }
                    else
                    {
                        throw ex;
                    }

                }
                finally
                {
                    // The finally block also runs if the dialog or the usage calls throw. The lock
                    // is released before Environment.Exit so that a new instance can acquire it,
                    // and only WithCleanup exits, with code -1.
                    if (exitExecution != ExitExecution.No)
                    {
                        this.ReleaseInstanceLock();
                    }
                    if (exitExecution == ExitExecution.WithCleanup)
                    {
                        Environment.Exit(-1);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for a recognised switch and false otherwise, leaving continueLoading
        /// unchanged in that case. Switches with values advance i so the caller skips them; for
        /// example, "--track-close 3 120 600" moves i forward by three. A missing value throws
        /// IndexOutOfRangeException, and a non-numeric one throws FormatException from int.Parse.
        /// </summary>
        public bool HandleArgument(string[] args, ref int i, ref bool continueLoading)
        {
            string argument = args[i].Trim();
            switch (argument)
            {
                case "--changeassoc":
                    {
                        FileAssociationDialog dialog = new FileAssociationDialog();
                        ApplyCommonSettings(dialog);
                        dialog.ShowDialog();
                        continueLoading = false;
                        return true;
                    }
                case "--regenerate-uniqueid":
                    {
                        MainApplication.Configuration.RegenerateUniqueID();
                        return true;
                    }
                case "--reset-usagestats":
                    {
                        UsageStatisticsManager.ClearUsageInformation();
                        return true;
                    }
                case "--submit-usagestats":
                    {
                        UsageStatisticsManager.SendUsageInformation();
                        return true;
                    }
                case "--track-autostart":
                    {
                        UsageStatisticsManager.AddUsageInformation(6, 0, 1);
                        // Consumes the value that follows the switch; only "1" adds the second
                        // entry.
                        if (args[++i].Trim() == "1")
                        {
                            UsageStatisticsManager.AddUsageInformation(6, 0, 4);
                        }
                        UsageStatisticsManager.SendUsageInformation(true);
                        MainApplication.Configuration.SaveConfiguration();
                        continueLoading = false;
                        return true;
                    }
                case "--track-close":
                    {
                        int openLinks = int.Parse(args[++i]);
                        int time = int.Parse(args[++i]);
                        int sessionTime = int.Parse(args[++i]);
                        UsageStatisticsManager.AddUsageInformation(6, 1, 1, new UsageParameter[]
                        {
                            new UsageParameter(UsageStatisticsConstants.OpenLinksParameter, openLinks.ToString()),
                            new UsageParameter(UsageStatisticsConstants.TimeParameter, time.ToString()),
                            new UsageParameter(UsageStatisticsConstants.SessionTimeParameter, sessionTime.ToString())
                        });
                        UsageStatisticsManager.SendUsageInformation(true);
                        MainApplication.Configuration.SaveConfiguration();
                        continueLoading = false;
                        return true;
                    }
                case "--track-uninstall":
                    {
                        MainApplication.OpenUninstallPage();
                        UsageStatisticsManager.AddUsageInformation(6, 0, 2);
                        UsageStatisticsManager.SendUsageInformation(true);
                        MainApplication.Configuration.SaveConfiguration();
                        continueLoading = false;
                        return true;
                    }
            }
            return false;
        }

        public void ReleaseInstanceLock()
        {
            if (this.instanceLock != null)
            {
                this.instanceLock.Close();
            }
        }

        public void TryToLockInstance()
        {
            // With initiallyOwned true, this process holds the mutex when createdNew comes back
            // true. The Global prefix shares the name across sessions; for example, ProductName
            // "DranefenX" gives "Global\X".
            this.instanceLock = new Mutex(true, string.Format("Global\\{0}", Application.ProductName.Replace("Dranefen", string.Empty)), out this.createdNew);
        }

        public void KeepLockAlive()
        {
            // Keeps the mutex referenced until this call, so it belongs after the main loop to
            // stop the mutex being collected and released early.
            GC.KeepAlive(this.instanceLock);
        }

        public bool IsInstanceRunning
        {
            get
            {
                // True when the named mutex already existed before TryToLockInstance.
                return !this.createdNew;
            }
        }

        private delegate void ApplicationExceptionHandler(object sender, Exception e, bool canIgnore);

        /// <summary>
        /// Shared look for dialogs opened from a switch: shown in the taskbar, centred, and tinted
        /// with the configured skin colour.
        /// </summary>
        private static void ApplyCommonSettings(SkinnedForm form)
        {
            form.ShowInTaskbar = true;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.SkinDesign.ApplyColorToAll(MainApplication.Configuration.SkinBaseColor);
        }
    }
}
