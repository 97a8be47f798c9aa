/*
 * Checks for and installs product updates through an update wizard, either on demand, from a
 * command-line switch, or from a background check at startup. CheckForUpdates starts a
 * low-priority thread that runs Check, which compares the server's latest version with the running
 * one. Any dialog that results is sent back to the owner control's UI thread before it is shown.
 * The update check interval and the error-display setting are read from, and written back to,
 * MainApplication.Configuration.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using Dranefen.GUI;
using Dranefen.Global;
using Dranefen.General;

namespace Dranefen.Update
{
    public static class UpdateUtils
    {
        #region | Private Variables |

        /// <summary>
        /// Holds the thread started by the most recent CheckForUpdates call and is overwritten on
        /// each call.
        /// </summary>
        private static Thread _thread;

        #endregion

        #region | Public Utility Functions |

        public static UpdateWizard GetUpdateWizardInstance(string productName, SerializableVersion version, ReleaseStage stage, bool restartWhenDone)
        {
            return new UpdateWizard(ApplicationLocations.FromRunningApplication(), GetUpdateServerDetails(), productName, version, stage, restartWhenDone);
        }
        public static UpdateWizard GetUpdateWizardInstance(ProductVersion currentVersion, ProductVersion targetVersion, bool restartWhenDone)
        {
            return new UpdateWizard(ApplicationLocations.FromRunningApplication(), GetUpdateServerDetails(), currentVersion, targetVersion, restartWhenDone);
        }

        /// <summary>
        /// Every wizard and check uses the same server details: the services base URL, two values
        /// wrapped as SecureString, and the "UpdateFiles" name.
        /// </summary>
        private static UpdateServerDetails GetUpdateServerDetails()
        {
            return new UpdateServerDetails(MainApplication.ServicesBaseUrl, Cryptography.StringToSecureString("updates"), Cryptography.StringToSecureString("<update-password>"), "UpdateFiles");
        }

        public static void ShowUpdateWizard(string productName, SerializableVersion version, ReleaseStage stage, System.Windows.Forms.Control owner)
        {
            UpdateWizard dialog = UpdateUtils.GetUpdateWizardInstance(productName, version, stage, true);

            dialog.ShowDialog(owner);
        }

        public static void CheckForUpdates(System.Windows.Forms.Control owner)
        {
            if (MainApplication.Configuration.CheckForUpdates)
            {
                // The owner control travels to Check as the thread's object argument.
                UpdateUtils._thread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(Check));
                UpdateUtils._thread.Priority = System.Threading.ThreadPriority.Lowest;
                UpdateUtils._thread.Start(owner);
            }
        }

        private static void Check(object o)
        {
            System.Windows.Forms.Control owner = o as System.Windows.Forms.Control;

            UpdateServerDetails server = UpdateUtils.GetUpdateServerDetails();

            // MinValue means no check has ever been made. Otherwise, with a 7-day wait and a last
            // check 8 days ago, Days is 8 and 8 >= 7, so the check runs.
            if (MainApplication.Configuration.LastUpdateCheck == DateTime.MinValue || System.DateTime.Now.Subtract(MainApplication.Configuration.LastUpdateCheck).Days >= MainApplication.Configuration.DaysToWaitTillNextUpdateCheck)
            {
                // The time is stored before the server is contacted, so a failed check still
                // postpones the next one.
                MainApplication.Configuration.LastUpdateCheck = System.DateTime.Now;
                try
                {
                    // get the latest version for this product
                    ReleaseStage stage = (MainApplication.Configuration.CheckForNonFinalVersions) ? ReleaseStage.Beta : ReleaseStage.Final;
                    ProductVersion latestVersion = UpdateInfoManager.GetLatestVersionDetails(server, Application.ProductName, stage);
                    if (latestVersion != null)
                    {
                        ProductVersion currentVersion = UpdateInfoManager.GetProductVersionDetails(server, Application.ProductName, new Dranefen.Update.SerializableVersion(Application.ProductVersion));
                        // The wizard appears whenever the versions differ, and not only when the
                        // latest one is newer. If the server has no record of the running version,
                        // nothing is shown.
                        if (currentVersion != null && (!latestVersion.Version.Equals(currentVersion.Version)))
                        {
                            UpdateUtils.ShowUpdateWizard(owner, latestVersion, currentVersion);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    UpdateUtils.ShowErrorMessage(owner, ex);
                }
            }
        }

        private static void ShowErrorMessage(System.Windows.Forms.Control owner, System.Exception ex)
        {
            // Check runs off the UI thread, so the call is queued onto the owner's thread. There
            // it re-enters this method and takes the else branch.
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(new UpdateUtils._ShowErrorMessage(UpdateUtils.ShowErrorMessage), new object[] { owner, ex });
            }
            else
            {
                if (!owner.IsDisposed && MainApplication.Configuration.ShowUpdateCheckErrors)
                {
                    Dranefen.GUI.DialogResultType result = Dranefen.GUI.MsgBox.Show(string.Format("There was an error checking for a new version.{0}Would you like to check later?", ex.Message), "Error", MessageBoxButtons.OK, "Don't check again", false, true, null, MessageBoxIcon.Exclamation, owner);
                    // A No result turns off error messages for all later checks.
                    if (result == DialogResultType.No)
                    {
                        MainApplication.Configuration.ShowUpdateCheckErrors = false;
                    }
                }
            }
        }

        private delegate void _ShowErrorMessage(System.Windows.Forms.Control owner, System.Exception ex);

        /// <summary>
        /// Uses the same marshalling pattern as ShowErrorMessage. Note that the wizard factory
        /// takes the current version first and the target second.
        /// </summary>
        private static void ShowUpdateWizard(System.Windows.Forms.Control owner, ProductVersion latestVersion, ProductVersion currentVersion)
        {
            if (owner.InvokeRequired)
            {
                owner.BeginInvoke(new UpdateUtils._ShowUpdateWizard(UpdateUtils.ShowUpdateWizard), new object[] { owner, latestVersion, currentVersion });
            }
            else
            {
                UpdateWizard dialog = GetUpdateWizardInstance(currentVersion, latestVersion, true);
                dialog.ShowDialog(owner);
            }
        }

        private delegate void _ShowUpdateWizard(System.Windows.Forms.Control owner, ProductVersion latestVersion, ProductVersion currentVersion);

        public static ReleaseStage StageFromString(string stage)
        {
            // A null or empty stage means Final. Other names are parsed case-insensitively, and a
            // name that does not match a ReleaseStage member makes Enum.Parse throw.
            return (string.IsNullOrEmpty(stage)) ? ReleaseStage.Final : (ReleaseStage)Enum.Parse(typeof(ReleaseStage), stage, true);
        }

        /// <summary>
        /// Returns whether args[i] was recognised. The argument is trimmed but matched
        /// case-sensitively, and i is left unchanged.
        /// </summary>
        public static bool HandleCmdLineArgument(string[] args, ref int i, ref bool continueLoading)
        {
            bool matched = true;

            string arg = args[i].Trim();
            switch (arg)
            {
                case "/standalone":
                    continueLoading = false;
                    // Runs the wizard as the main form, blocking until it closes, with
                    // restartWhenDone false. continueLoading is set first so that the caller skips
                    // normal startup.
                    Application.Run(GetUpdateWizardInstance(Application.ProductName, new SerializableVersion(Application.ProductVersion), StageFromString(MainApplication.ApplicationStage), false));
                    break;
                default:
                    matched = false;
                    break;
            }

            return matched;
        }

        #endregion
    }
}
