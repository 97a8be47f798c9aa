/*
 * Runs a Windows Forms wizard that compares the installed product version with the server's newest
 * one, shows the target version and its change list, downloads the installer, checks it against an
 * MD5 hash, saves it, starts it and exits the application. The web constructor receives both
 * versions up front, and OnLoad loads the result page at once. The offline constructor leaves both
 * versions unset; LoadPage fetches them from the server when the checking page is selected, asking
 * for nightly or final releases depending on the checkbox. Selecting a page drives the work:
 * PanelsHost_SelectedPanelChanged calls LoadPage or DownloadFile. The StreamDownloader events
 * update the download page and, on finish, call SaveDownloadedFile, which shares targetVersion,
 * currentVersion and clientDownloader with the other methods.
 */
using System;
using System.Collections.Generic;
using Dranefen.General.Forms;
using global::Dranefen.Global;
using Dranefen.General.Threading;
using Dranefen.General.Networking;
using System.Diagnostics;
using Dranefen.General;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Dranefen.GUI;
using Dranefen.Global.UsageStatistics;
using System.ComponentModel;
using Panel = System.Windows.Forms.Panel;

namespace Dranefen.Update
{
	/// <summary>
	/// Contains the update wizard
	/// </summary>
	public sealed class UpdateWizard : WizardBase
	{
		#region Variables and properties

		#region Private variables

		/// <summary>
		/// Saves the UI thread
		/// </summary>
		private ThreadQueueManager tqmUIThread = new ThreadQueueManager( 1 );

		/// <summary>
		/// Saves wether the product was automatically located.
		/// </summary>
		private bool productAutoLocated = true;

		/// <summary>
		/// Saves the target version
		/// </summary>
		private ProductVersion targetVersion;

		/// <summary>
		/// Saves the current version
		/// </summary>
		private ProductVersion currentVersion;

		/// <summary>
		/// The current product version
		/// </summary>
		private SerializableVersion projectVersion;

		/// <summary>
		/// The current release stage
		/// </summary>
		private ReleaseStage projectStage;

		/// <summary>
		/// The product name
		/// </summary>
		private string strProjectName;

		/// <summary>
		/// Saves the application locations
		/// </summary>
		private ApplicationLocations applicationLocations;

		/// <summary>
		/// Wether to restart the companion after the update
		/// </summary>
		private bool restartAfterUpdate;

		/// <summary>
		/// Update server details
		/// </summary>
		private UpdateServerDetails serverDetails;

		/// <summary>
		/// The downloader
		/// </summary>
		private StreamDownloader clientDownloader;

		/// <summary>
		/// Disposed by Dispose only when it is non-null.
		/// </summary>
		private IContainer components;

		private Label lblLicense;

		private Panel panelLicense;

		private LinkLabel linkLabel2;

		private Label lblLicenseTitle;

		private Label lblMoreInfo;

		private HostedPanel hostedPanel1;

		private HostedPanel hostedPanel2;

		/// <summary>
		/// Shows the estimated time left as minutes and seconds.
		/// </summary>
		private Label label10;

		/// <summary>
		/// Shows download progress as a percentage from 0 to 100.
		/// </summary>
		private Dranefen.GUI.ProgressBar progressBar1;

		/// <summary>
		/// Status line of the download page; the downloader handlers check InvokeRequired on it
		/// before touching any control.
		/// </summary>
		private Label label6;

		private Panel panel3;

		private Dranefen.GUI.CheckBox chkNonFinal;

		/// <summary>
		/// Lists the target version's changes, one row per change with type and description.
		/// </summary>
		private ListView listView1;

		private ColumnHeader columnHeader1;

		private ColumnHeader columnHeader2;

		private Label label4;

		private Label label3;

		private Panel panel1;

		private Label label7;

		private Label label8;

		private Label label9;

		private Panel panel2;

		private Label label12;

		private LinkLabel linkLabel1;

		/// <summary>
		/// Shows the download speed, or the getting-ready text when no transfer is running.
		/// </summary>
		private Label label11;

		/// <summary>
		/// Inner host on the result page; selects hostedPanel3 for a message or hostedPanel1 for
		/// the manual download link.
		/// </summary>
		private Dranefen.GUI.PanelsHost panelsHost1;

		private HostedPanel hostedPanel4;

		private HostedPanel hostedPanel5;

		private Label label13;

		private Label label14;

		private LinkLabel linkLabel3;

		private HostedPanel hostedPanel3;

		private Label label15;

		private Label label16;

		private Label label17;

		private Label label18;

		private Label label19;

		/// <summary>
		/// Warning panel, shown only while the non-final checkbox is cleared.
		/// </summary>
		private Panel panel6;

		private Label label22;

		private Label label20;

		private Label label21;

		#endregion

		#endregion

		#region Constructors and destructors

		/// <summary>
		/// The constructor used for the web update
		/// </summary>
		/// <param name="targetVersion">The target version of the product</param>
		/// <param name="currentVersion">The current version of the product</param>
		/// <param name="applicationLocations">The locations of the application</param>
		/// <param name="serverDetails">Server details for the update site</param>
		/// <param name="restartAfterUpdate">Wether to restart the companion after the update</param>
		public UpdateWizard(
			ApplicationLocations applicationLocations,
			UpdateServerDetails serverDetails,
			ProductVersion currentVersion,
			ProductVersion targetVersion,
			bool restartAfterUpdate )
		{
			// Must run first, because the following lines write to chkNonFinal and label19.
			InitializeComponent();

			chkNonFinal.Checked = MainApplication.Configuration.CheckForNonFinalVersions;

			// Validate the version
			if ( currentVersion.Equals( targetVersion ) )
			{
				// Thrown before any field is set, so an equal pair of versions never produces a
				// usable wizard.
				throw new Exception( Strings.Get( ES.SERVER_VERSION_IS_THE_SAME ) );
			}
			this.restartAfterUpdate = restartAfterUpdate;
			this.applicationLocations = applicationLocations;

			this.currentVersion = currentVersion;
			this.targetVersion = targetVersion;
			this.serverDetails = serverDetails;

			this.strProjectName = this.currentVersion.ProductName;
			this.projectVersion = this.currentVersion.Version;
			this.projectStage = this.currentVersion.Stage;
			// Marks the versions as already known, so OnLoad calls LoadPage immediately and
			// LoadPage skips the server lookups.
			this.productAutoLocated = true;

			// Set initial texts
			UpdateInitialTexts( currentVersion.ProductName );
			// Replaces the designer's note text with the installed version and stage.
			label19.Text = GetVersionAndStage( projectVersion, projectStage );
		}

		/// <summary>
		/// The constructor used for the offline update
		/// </summary>
		/// <param name="applicationLocations">The locations of the application</param>
		/// <param name="serverDetails">Server details for the update site</param>
		/// <param name="restartAfterUpdate">Wether to restart the companion after the update</param>
		/// <param name="productName"></param>
		/// <param name="currentStage"></param>
		/// <param name="currentVersion"></param>
		public UpdateWizard(
			ApplicationLocations applicationLocations,
			UpdateServerDetails serverDetails,
			string productName,
			SerializableVersion currentVersion,
			ReleaseStage currentStage,
			bool restartAfterUpdate )
		{
			InitializeComponent();

			chkNonFinal.Checked = MainApplication.Configuration.CheckForNonFinalVersions;

			this.restartAfterUpdate = restartAfterUpdate;
			this.applicationLocations = applicationLocations;

			this.projectVersion = currentVersion;
			this.serverDetails = serverDetails;

			// The suffix is stripped only from the name sent to the server; the window title still
			// gets the full productName.
			this.strProjectName = productName.Replace( " - Location", string.Empty );
			this.projectStage = currentStage;
			// Leaves currentVersion and targetVersion null until LoadPage fetches them, so
			// anything that reads them must run after LoadPage.
			this.productAutoLocated = false;

			// Set initial texts
			UpdateInitialTexts( productName );
			label19.Text = GetVersionAndStage( currentVersion, this.projectStage );
		}

		private string GetVersionAndStage( SerializableVersion version, ReleaseStage stage )
		{
			// Adds a leading space; for example, version 1.2.0 with stage Final gives " 1.2.0
			// Final".
			return String.Format( " {0} {1}", version.ToString(), stage.ToString() );
		}

		private void UpdateInitialTexts( string productName )
		{
			this.Text = String.Format( "{0} Update", productName );
		}

		/// <summary>
		/// Downloads the new version
		/// </summary>
		private void DownloadFile()
		{
			// Navigation stays disabled for the whole transfer; the retry paths call this method
			// again and build a new downloader.
			NavigationEnabled = false;
			clientDownloader = new StreamDownloader( targetVersion.DirectDownloadUrl );
			clientDownloader.DownloadAborted += new EventHandler( clientDownloader_DownloadAborted );
			clientDownloader.DownloadFailed += new EventHandler<TransferFailedEventArgs>( clientDownloader_DownloadFailed );
			clientDownloader.DownloadFinished += new EventHandler( clientDownloader_DownloadFinished );
			clientDownloader.DownloadProgress += new EventHandler<TransferProgressEventArgs>( clientDownloader_DownloadProgress );
			clientDownloader.DownloadStarted += new EventHandler( clientDownloader_DownloadStarted );
			clientDownloader.BeginDownload();
		}

		/// <summary>
		/// Runs on the UI thread from clientDownloader_DownloadFinished and needs a finished
		/// clientDownloader plus a non-null targetVersion.
		/// </summary>
		private void SaveDownloadedFile()
		{
			string filePath = GetDownloadedFileLocation();

			FileStream fileStream = null;
			FileStream downloadedFileStream = null;

			try
			{
				// Delete the file if it already exists
				if ( File.Exists( filePath ) )
				{
					File.Delete( filePath );
				}

				downloadedFileStream = new FileStream( filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None );
				fileStream = downloadedFileStream;

				// The whole downloaded stream is copied through one buffer of its full length.
				int fileSize = (int)clientDownloader.DownloadedStream.Length;
				byte[] fileBuffer = new byte[ fileSize ];

				clientDownloader.DownloadedStream.Position = 0;
				clientDownloader.DownloadedStream.Read( fileBuffer, 0, fileSize );

				fileStream.Write( fileBuffer, 0, fileSize );

				// Closed and set to null before hashing, because the file was opened with
				// FileShare.None; the null also keeps the finally block from closing it twice.
				fileStream.Close();
				fileStream = null;

				// Maybe check for MD5 consistency
				bool exiting = false;
				// No hash check is done when the server gives no hash; the comparison ignores
				// case, so "AB12" matches "ab12".
				if ( !string.IsNullOrEmpty( this.targetVersion.InstallerMD5Hash ) )
				{
					// On a mismatch, Yes starts a fresh download and No closes the wizard; in both
					// cases the installer is not started.
					if ( this.targetVersion.InstallerMD5Hash.ToLower() != Cryptography.GetMD5HashFromFile( filePath ).ToLower() )
					{
						exiting = true;
						DialogResultType retval = MsgBox.Show( Strings.Get( ES.SERVER_INVALID_FILECHECK ), Strings.Get( ES.HEADER_INVALID_FILESIZE_CHECK ), MessageBoxButtons.YesNo, MessageBoxIcon.Error, this );

						if ( retval == DialogResultType.Yes )
						{
							DownloadFile();
						}
						else
						{
							this.Close();
						}
					}
				}

				// Finished!
				if ( !exiting )
				{
					// Update usage statistics
					UsageStatisticsManager.AddUsageInformation(
						6,
						0,
						3,
						new UsageParameter( Params.UpdateOldVersion, currentVersion.Version.ToString() ),
						new UsageParameter( Params.UpdateNewVersion, targetVersion.Version.ToString() )
					);

					// Statistics are sent before the configuration is saved, the installer is
					// started and the application exits.
					UsageStatisticsManager.SendUsageInformation( true );

					// Save the new non-final setting
					MainApplication.Configuration.SaveConfiguration();

					MsgBox.Show( Strings.Get( ES.SERVER_FILE_IS_OK ), Strings.Get( ES.HEADER_FILE_OK ), MessageBoxButtons.OK, MessageBoxIcon.Information, this );
					// Starts the saved installer with the server-supplied arguments, then ends
					// this application.
					Process.Start( filePath, targetVersion.InstallerArguments );
					Application.Exit();
				}
			}
			finally
			{
				// Reached only when an exception was thrown between opening and closing the file.
				if ( null != fileStream )
				{
					fileStream.Close();
				}
			}
		}

		private string GetDownloadedFileLocation()
		{
			// The installer is stored in an "Update" folder under the local configuration
			// directory.
			string directoryPath = Path.Combine( MainApplication.Configuration.LocalConfigurationDirectory.FullName, "Update" );
			// Uses the last segment of the download URL as the file name, so a URL ending in
			// /files/setup.exe gives setup.exe.
			string filePath = Path.Combine( directoryPath, Path.GetFileName( targetVersion.DirectDownloadUrl ) );

			if ( !Directory.Exists( directoryPath ) )
			{
				// The folder is created here, so callers can write to the path at once.
				Directory.CreateDirectory( directoryPath );
			}

			return filePath;
		}

		private void clientDownloader_DownloadStarted( object sender, EventArgs e )
		{
			if ( label6.InvokeRequired )
			{
				// Downloader events can arrive on another thread; the call is sent to the UI
				// thread with the same arguments, and the early return makes the body run only
				// there.
				label6.Invoke( new EventHandler( clientDownloader_DownloadStarted ), new[] { sender, e } );
				return;
			}

			label11.Text = Strings.Get( ES.UPDATER_DOWNLOAD_GETTING_READY );
			label10.Text = Strings.Get( ES.NUMBERSTRING_ZERO );
			progressBar1.Value = 0;
			label6.Text = Strings.Get( ES.UPDATER_DOWNLOADING_UPDATE_FILE );
		}

		private void clientDownloader_DownloadProgress( object sender, TransferProgressEventArgs e )
		{
			if ( progressBar1.InvokeRequired )
			{
				progressBar1.Invoke( new EventHandler<TransferProgressEventArgs>( clientDownloader_DownloadProgress ), new[] { sender, e } );
				return;
			}

			// Casting the percentage to int drops the fraction, so 42.9 shows as 42.
			progressBar1.Value = (int)e.ProgressPercents;
			// Speed is divided by 1000 and truncated; for example, 153600 shows as "153 kB/s".
			label11.Text = string.Format( "{0} kB/s", (int)( e.Speed / 1000 ) );
			// The remaining seconds become ticks of a DateTime so they can be formatted; 125
			// seconds shows as "02:05".
			label10.Text = ( new DateTime( e.SecondsLeft * TimeSpan.TicksPerSecond ) ).ToString( "mm:ss" );
			label6.Text = Strings.Get( ES.TRANSFER_PROGRESSING );
		}

		private void clientDownloader_DownloadFinished( object sender, EventArgs e )
		{
			if ( label6.InvokeRequired )
			{
				label6.Invoke( new EventHandler( clientDownloader_DownloadFinished ), new[] { sender, e } );
				return;
			}

			progressBar1.Value = 100;
			label11.Text = Strings.Get( ES.UPDATER_DOWNLOAD_GETTING_READY );
			label10.Text = Strings.Get( ES.NUMBERSTRING_ZERO );
			label6.Text = Strings.Get( ES.TRANSFER_COMPLETE );

			// Saving happens only after the labels show completion, and it runs on the UI thread.
			SaveDownloadedFile();
		}

		private void clientDownloader_DownloadFailed( object sender, TransferFailedEventArgs e )
		{
			if ( label6.InvokeRequired )
			{
				label6.Invoke( new EventHandler<TransferFailedEventArgs>( clientDownloader_DownloadFailed ), new[] { sender, e } );
				return;
			}

			progressBar1.Value = 0;
			label6.Text = Strings.Get( ES.TRANSFER_FAILED );
			label11.Text = Strings.Get( ES.UPDATER_DOWNLOAD_GETTING_READY );
			label10.Text = Strings.Get( ES.NUMBERSTRING_ZERO );

			// The error text takes the exception itself as argument 0 and its message as argument
			// 1.
			string strError = String.Format( Strings.Get( ES.FILETRANSFER_ERROR_TRANSFER_FAILED ), e.Exception, e.Exception.Message );
			DialogResult result = MessageBox.Show( this, strError, Strings.Get( ES.HEADER_ERROR_TRANSFER_FAILED ), MessageBoxButtons.YesNo, MessageBoxIcon.Error );
			// Yes retries with a new downloader; No closes the wizard.
			if ( result == DialogResult.Yes )
			{
				DownloadFile();
			}
			else
			{
				this.Close();
			}
		}

		private void clientDownloader_DownloadAborted( object sender, EventArgs e )
		{
			if ( label6.InvokeRequired )
			{
				label6.Invoke( new EventHandler( clientDownloader_DownloadAborted ), new[] { sender, e } );
				return;
			}

			progressBar1.Value = 0;
			label11.Text = Strings.Get( ES.UPDATER_DOWNLOAD_GETTING_READY );
			label10.Text = Strings.Get( ES.NUMBERSTRING_ZERO );
			label6.Text = Strings.Get( ES.TRANSFER_ABORTED );

			// Closing the form ends the wizard after an abort.
			this.Close();
		}

		/// <summary>
		/// Both the OnLoad path and the checking page call this; the server lookups run on the UI
		/// thread.
		/// </summary>
		private void LoadPage()
		{
			NavigationEnabled = false;
			this.Cursor = Cursors.AppStarting;
			// Lets the busy cursor and disabled navigation paint before the server calls block the
			// thread.
			Application.DoEvents();

			try
			{
				// Only the offline path queries the server; the web path reuses the versions given
				// to the constructor.
				if ( !productAutoLocated )
				{
					// Get the current version details
					this.currentVersion  = UpdateInfoManager.GetProductVersionDetails( serverDetails, strProjectName, projectVersion );

					// Get the latest version details
					this.targetVersion =
						UpdateInfoManager .GetLatestVersionDetails(
							serverDetails,
							strProjectName,
							( chkNonFinal.Checked ? ReleaseStage.Nightly : ReleaseStage.Final ) );
				}

				// A null target or one equal to the current version leads to the no-update page.
				if ( null == targetVersion || targetVersion.Equals( this.currentVersion ) )
				{
					// Application has no updates
					LoadNoUpdatesNeededPage( Strings.Get( ES.UPDATER_HEADER_NO_UPDATE_NEEDED ), Strings.Get( ES.UPDATER_NO_UPDATES_AVAILABLE ) );
				}
				else
				{
					// Populate the update page
					PopulateUpdatePage();

					// Determine wether the update is recommended or offerd
					bool recommended = ( currentVersion.Version.CompareTo( targetVersion.MinimumVersionRequired ) >= 0 );

					// Show the download address
					linkLabel2.Text = targetVersion.DirectDownloadUrl;

					// Show/hide required ui elements.
					panelLicense.Visible = !recommended;
					// If the current version is at least the target's MinimumVersionRequired (for
					// example, current 1.2 against minimum 1.0), Next is enabled and the
					// save-your-data note is shown; otherwise the note panel with the download
					// link is shown and Next stays disabled.
					lblMoreInfo.Visible = recommended;
					NextEnabled = recommended;

					// Move to next page
					PanelsHost.SelectedPanel = defaultPanel2;
					// Navigation is turned back on only in this branch; the no-update and error
					// pages set their own button states.
					NavigationEnabled = true;
				}
			}
			catch ( Exception ex )
			{
				// Any server or parsing error is shown as text on the result page instead of being
				// raised.
				string content = String.Format( Strings.Get( ES.SERVER_ERROR ), ex.Message );

				LoadNoUpdatesNeededPage( Strings.Get( ES.UPDATER_HEADER_NO_UPDATE_AVAILABLE ), content );
			}
			finally
			{
				// The cursor is reset on every path, including errors.
				this.Cursor = Cursors.Default;
			}
		}

		private void PopulateUpdatePage()
		{
			// Set the version texts.

			// Version that will be updated to.
			label14.Text =  GetVersionAndStage( this.targetVersion.Version, this.targetVersion.Stage );

			// Update the list view to display changes.
			listView1.Items.Clear();

			// A target without Meta or without Changes leaves the list empty.
			if ( null != this.targetVersion.Meta && null != this.targetVersion.Meta.Changes )
			{
				foreach ( VersionChange versionChange in this.targetVersion.Meta.Changes )
				{
					ListViewItem lvi = new ListViewItem( versionChange.ChangeType.ToString() );
					lvi.SubItems.Add( versionChange.Description );
					listView1.Items.Add( lvi );
				}
			}

			// Show more info panel.
			ShowMoreInfo( true );
		}

		/// <summary>
		/// Shows the result page with a message: the inner host shows hostedPanel3, and the outer
		/// host shows hostedPanel4 with the given header as its tab text.
		/// </summary>
		private void LoadNoUpdatesNeededPage( string header, string content )
		{
			panelsHost1.SelectedPanel = hostedPanel3;
			label12.Text = content;

			hostedPanel4.Text = header;

			PanelsHost.SelectedPanel = hostedPanel4;
			// Back and Close are disabled and only Next is enabled, so Next is the way to leave
			// this page.
			PreviousEnabled = false;
			NextEnabled = true;
			CloseEnabled = false;
		}

		private void LoadNoUpdatesNeededPage( string header, HostedPanel panel )
		{
			// Same as the message overload, but the caller chooses which inner panel to show.
			panelsHost1.SelectedPanel = panel;

			hostedPanel4.Text = header;

			PanelsHost.SelectedPanel = hostedPanel4;
			PreviousEnabled = false;
			NextEnabled = true;
			CloseEnabled = false;
		}

		private void LoadNoUpdatesNeededPage()
		{
			// Reads targetVersion, so it must not be called while targetVersion is null.
			linkLabel3.Text = this.targetVersion.DownloadPageUrl;
			string content = Strings.Get( ES.UPDATER_GUI_NO_UPDATE_AVAILABLE );
			LoadNoUpdatesNeededPage( "Download manually", content );
		}

		private void ShowMoreInfo( bool show )
		{
			// The link text names the opposite action: "hide" while the change list is shown.
			linkLabel1.Text = ( show ? Strings.Get( ES.DIALOGS_GENERAL_LOWERCASE_HIDE ) : Strings.Get( ES.INFO_GENERAL_LOWERCASE_MORE_INFORMATION ) );
			panel3.Visible = show;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Handles the form load event
		/// </summary>
		protected override void OnLoad( EventArgs e )
		{
			// After the base load, only the web path checks versions at once; the offline path
			// waits for the user to reach the checking page.
			base.OnLoad( e );

			// If it's a web-based update, load the update infor page
			if ( productAutoLocated )
			{
				LoadPage();
				// Disabled after LoadPage, so it overrides the button state that LoadPage sets.
				PreviousEnabled = false;
			}
		}

		protected override void OnFormClosing( FormClosingEventArgs e )
		{
			// A transfer is aborted only when the download page is selected.
			base.OnFormClosing( e );

			// Abort transfer
			if ( PanelsHost.SelectedPanel == hostedPanel2 )
			{
				// Depends on DownloadFile having created clientDownloader, which happens when
				// hostedPanel2 is selected.
				clientDownloader.BeginAbort();
			}
		}

		#endregion

		#region Handlers

		/// <summary>
		/// Selecting a page starts the work for it: hostedPanel5 checks for updates and
		/// hostedPanel2 starts the download.
		/// </summary>
		private void PanelsHost_SelectedPanelChanged( object sender, PanelsHost.HostedPanelEventArgs e )
		{
			// Update navigation
			if ( PanelsHost.SelectedPanel == defaultPanel1 )
			{
				NextEnabled = true;
			}

			// Load ui
			if ( PanelsHost.SelectedPanel == hostedPanel5 )
			{
				LoadPage();
			}
			else if ( PanelsHost.SelectedPanel == hostedPanel2 )
			{
				DownloadFile();
			}
		}

		private void checkBox1_CheckedChanged( object sender, EventArgs e )
		{
			// The warning panel shows only while non-final versions are excluded.
			this.panel6.Visible = !chkNonFinal.Checked;

			// Modify the check-for-non-final-versions regarding to this value.
			MainApplication.Configuration.CheckForNonFinalVersions = chkNonFinal.Checked;
		}

		private void linkLabel1_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
		{
			// Toggles the change list according to its current visibility.
			ShowMoreInfo( !this.panel3.Visible );
		}

		private void lnkHomepage_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
		{
			try
			{
				// Opens the direct download URL; linkLabel2 and linkLabel3 both use this handler,
				// and any exception it throws is ignored.
				Process.Start( targetVersion.DirectDownloadUrl );
			}
			catch
			{
			}
		}

		#endregion

		#region Disposal

		/// <summary>
		/// Disposes the components container when disposing, then lets the base form dispose the
		/// rest.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Designer generated code

		/// <summary>
		/// Builds the wizard pages; the SelectedPanelChanged hook here drives the page actions, and
		/// SetChildIndex sets the order of the pages in PanelsHost.
		/// </summary>
		private void InitializeComponent()
        {
            this.lblLicenseTitle = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label14 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblMoreInfo = new System.Windows.Forms.Label();
            this.hostedPanel2 = new Dranefen.GUI.HostedPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.progressBar1 = new Dranefen.GUI.ProgressBar();
            this.label6 = new System.Windows.Forms.Label();
            this.hostedPanel5 = new Dranefen.GUI.HostedPanel();
            this.label13 = new System.Windows.Forms.Label();
            this.hostedPanel4 = new Dranefen.GUI.HostedPanel();
            this.panelsHost1 = new Dranefen.GUI.PanelsHost();
            this.hostedPanel1 = new Dranefen.GUI.HostedPanel();
            this.linkLabel3 = new System.Windows.Forms.LinkLabel();
            this.label16 = new System.Windows.Forms.Label();
            this.hostedPanel3 = new Dranefen.GUI.HostedPanel();
            this.label12 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.chkNonFinal = new Dranefen.GUI.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.lblLicense = new System.Windows.Forms.Label();
            this.panelLicense = new System.Windows.Forms.Panel();
            this.label17 = new System.Windows.Forms.Label();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.label18 = new System.Windows.Forms.Label();
            this.PanelsHost.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxStep)).BeginInit();
            this.defaultPanel1.SuspendLayout();
            this.defaultPanel2.SuspendLayout();
            this.ContainerPanel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.hostedPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.hostedPanel5.SuspendLayout();
            this.hostedPanel4.SuspendLayout();
            this.panelsHost1.SuspendLayout();
            this.hostedPanel1.SuspendLayout();
            this.hostedPanel3.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panelLicense.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelsHost
            // 
            this.PanelsHost.Controls.Add(this.hostedPanel5);
            this.PanelsHost.Controls.Add(this.hostedPanel2);
            this.PanelsHost.Controls.Add(this.hostedPanel4);
            this.PanelsHost.Location = new System.Drawing.Point(160, 38);
            this.PanelsHost.Size = new System.Drawing.Size(380, 310);
            this.PanelsHost.SelectedPanelChanged += new Dranefen.GUI.PanelsHost.SelectedPanelChangedHandler(PanelsHost_SelectedPanelChanged);
            this.PanelsHost.Controls.SetChildIndex(this.hostedPanel4, 0);
            this.PanelsHost.Controls.SetChildIndex(this.hostedPanel2, 0);
            this.PanelsHost.Controls.SetChildIndex(this.defaultPanel2, 0);
            this.PanelsHost.Controls.SetChildIndex(this.hostedPanel5, 0);
            this.PanelsHost.Controls.SetChildIndex(this.defaultPanel1, 0);
            // 
            // pictureboxStep
            // 
            this.pictureboxStep.Image = global::Dranefen.Update.Resources.WizardSidebar;
            this.pictureboxStep.Size = new System.Drawing.Size(150, 348);
            this.pictureboxStep.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            // 
            // defaultPanel1
            // 
            this.defaultPanel1.Controls.Add(this.panel6);
            this.defaultPanel1.Controls.Add(this.chkNonFinal);
            this.defaultPanel1.Controls.Add(this.label4);
            this.defaultPanel1.Controls.Add(this.label19);
            this.defaultPanel1.Controls.Add(this.label3);
            this.defaultPanel1.Controls.Add(this.lblLicenseTitle);
            this.defaultPanel1.Controls.Add(this.label15);
            this.defaultPanel1.Size = new System.Drawing.Size(380, 310);
            this.defaultPanel1.Text = "Intro";
            // 
            // defaultPanel2
            // 
            this.defaultPanel2.Controls.Add(this.panel3);
            this.defaultPanel2.Controls.Add(this.linkLabel1);
            this.defaultPanel2.Controls.Add(this.panelLicense);
            this.defaultPanel2.Controls.Add(this.lblMoreInfo);
            this.defaultPanel2.Controls.Add(this.label14);
            this.defaultPanel2.Controls.Add(this.label7);
            this.defaultPanel2.Size = new System.Drawing.Size(380, 310);
            this.defaultPanel2.Text = "Update";
            // 
            // ContainerPanel
            // 
            this.ContainerPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.ContainerPanel.Size = new System.Drawing.Size(540, 380);
            // 
            // lblLicenseTitle
            // 
            this.lblLicenseTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLicenseTitle.Location = new System.Drawing.Point(0, 0);
            this.lblLicenseTitle.Name = "lblLicenseTitle";
            this.lblLicenseTitle.Size = new System.Drawing.Size(380, 40);
            this.lblLicenseTitle.TabIndex = 0;
            this.lblLicenseTitle.Text = "Welcome to the update wizard! Please choose wether you want to use the latest re" +
                "lease or wether you want to include nightly builds into the version check.";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.listView1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 69);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(380, 144);
            this.panel3.TabIndex = 3;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(380, 144);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Change Type";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Details";
            this.columnHeader2.Width = 222;
            // 
            // linkLabel1
            // 
            this.linkLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabel1.Location = new System.Drawing.Point(0, 46);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(380, 23);
            this.linkLabel1.TabIndex = 0;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "More information about the update";
            this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // label14
            // 
            this.label14.Dock = System.Windows.Forms.DockStyle.Top;
            this.label14.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label14.Location = new System.Drawing.Point(0, 23);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(380, 23);
            this.label14.TabIndex = 1;
            this.label14.Text = "<Version>";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.Dock = System.Windows.Forms.DockStyle.Top;
            this.label7.Location = new System.Drawing.Point(0, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(380, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "An improved version is available";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMoreInfo
            // 
            this.lblMoreInfo.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblMoreInfo.Location = new System.Drawing.Point(0, 287);
            this.lblMoreInfo.Name = "lblMoreInfo";
            this.lblMoreInfo.Size = new System.Drawing.Size(380, 23);
            this.lblMoreInfo.TabIndex = 1;
            this.lblMoreInfo.Text = "Make sure to save unsaved data before you continue";
            this.lblMoreInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // hostedPanel2
            // 
            this.hostedPanel2.Controls.Add(this.panel2);
            this.hostedPanel2.Image = null;
            this.hostedPanel2.Location = new System.Drawing.Point(0, 0);
            this.hostedPanel2.Name = "hostedPanel2";
            this.hostedPanel2.Size = new System.Drawing.Size(380, 310);
            this.hostedPanel2.TabFontColor = System.Drawing.Color.Empty;
            this.hostedPanel2.Text = "Downloading update...";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.progressBar1);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Location = new System.Drawing.Point(6, 129);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(367, 51);
            this.panel2.TabIndex = 16;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(367, 19);
            this.panel1.TabIndex = 17;
            // 
            // label11
            // 
            this.label11.Dock = System.Windows.Forms.DockStyle.Left;
            this.label11.Location = new System.Drawing.Point(41, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(144, 19);
            this.label11.TabIndex = 16;
            this.label11.Text = Strings.Get(ES.UPDATER_DOWNLOAD_GETTING_READY);
            // 
            // label8
            // 
            this.label8.Dock = System.Windows.Forms.DockStyle.Left;
            this.label8.Location = new System.Drawing.Point(0, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(41, 19);
            this.label8.TabIndex = 16;
            this.label8.Text = "Speed:";
            // 
            // label9
            // 
            this.label9.Dock = System.Windows.Forms.DockStyle.Right;
            this.label9.Location = new System.Drawing.Point(256, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(60, 19);
            this.label9.TabIndex = 16;
            this.label9.Text = "01:00";
            // 
            // label10
            // 
            this.label10.Dock = System.Windows.Forms.DockStyle.Right;
            this.label10.Location = new System.Drawing.Point(316, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(51, 19);
            this.label10.TabIndex = 16;
            this.label10.Text = Strings.Get(ES.NUMBERSTRING_ZERO);
            // 
            // progressBar1
            // 
            this.progressBar1.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Location = new System.Drawing.Point(0, 15);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.ProgressWrap = Dranefen.GUI.TextureWrapMode.TileX;
            this.progressBar1.Pushed = false;
            this.progressBar1.Size = new System.Drawing.Size(367, 14);
            this.progressBar1.TabIndex = 13;
            this.progressBar1.TabStop = false;
            this.progressBar1.Text = "progressBar1";
            this.progressBar1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.progressBar1.TweenType = Dranefen.General.Tween.TweenType.Sinusoidial;
            this.progressBar1.Value = 0;
            this.progressBar1.ValueFormat = "Value";
            // 
            // label6
            // 
            this.label6.AutoEllipsis = true;
            this.label6.Dock = System.Windows.Forms.DockStyle.Top;
            this.label6.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label6.Location = new System.Drawing.Point(0, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(367, 15);
            this.label6.TabIndex = 11;
            this.label6.Text = "Connecting...";
            // 
            // hostedPanel5
            // 
            this.hostedPanel5.Controls.Add(this.label13);
            this.hostedPanel5.Image = null;
            this.hostedPanel5.Location = new System.Drawing.Point(0, 0);
            this.hostedPanel5.Name = "hostedPanel5";
            this.hostedPanel5.Size = new System.Drawing.Size(380, 310);
            this.hostedPanel5.TabFontColor = System.Drawing.Color.Empty;
            this.hostedPanel5.Text = "Checking for updates...";
            // 
            // label13
            // 
            this.label13.Cursor = System.Windows.Forms.Cursors.Default;
            this.label13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label13.Location = new System.Drawing.Point(0, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(380, 310);
            this.label13.TabIndex = 0;
            this.label13.Text = "Please do not shut down your computer and do not close this window!";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // hostedPanel4
            // 
            this.hostedPanel4.Controls.Add(this.panelsHost1);
            this.hostedPanel4.Controls.Add(this.label22);
            this.hostedPanel4.Image = null;
            this.hostedPanel4.Location = new System.Drawing.Point(0, 0);
            this.hostedPanel4.Name = "hostedPanel4";
            this.hostedPanel4.Size = new System.Drawing.Size(380, 310);
            this.hostedPanel4.TabFontColor = System.Drawing.Color.Empty;
            this.hostedPanel4.Text = "Update information";
            // 
            // panelsHost1
            // 
            this.panelsHost1.Controls.Add(this.hostedPanel1);
            this.panelsHost1.Controls.Add(this.hostedPanel3);
            this.panelsHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelsHost1.Location = new System.Drawing.Point(0, 0);
            this.panelsHost1.Name = "panelsHost1";
            this.panelsHost1.SelectedIndex = 0;
            this.panelsHost1.SelectedPanel = this.hostedPanel1;
            this.panelsHost1.Size = new System.Drawing.Size(380, 288);
            this.panelsHost1.TabIndex = 1;
            // 
            // hostedPanel1
            // 
            this.hostedPanel1.Controls.Add(this.linkLabel3);
            this.hostedPanel1.Controls.Add(this.label16);
            this.hostedPanel1.Image = null;
            this.hostedPanel1.Location = new System.Drawing.Point(0, 0);
            this.hostedPanel1.Name = "hostedPanel1";
            this.hostedPanel1.Size = new System.Drawing.Size(380, 288);
            this.hostedPanel1.TabFontColor = System.Drawing.Color.Empty;
            this.hostedPanel1.Text = "Checking for updates...";
            // 
            // linkLabel3
            // 
            this.linkLabel3.AutoSize = true;
            this.linkLabel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabel3.Location = new System.Drawing.Point(0, 97);
            this.linkLabel3.Name = "linkLabel3";
            this.linkLabel3.Size = new System.Drawing.Size(176, 13);
            this.linkLabel3.TabIndex = 0;
            this.linkLabel3.TabStop = true;
            this.linkLabel3.Text = "Download a newer version";
            this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHomepage_LinkClicked);
            // 
            // label16
            // 
            this.label16.Dock = System.Windows.Forms.DockStyle.Top;
            this.label16.Location = new System.Drawing.Point(0, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(380, 97);
            this.label16.TabIndex = 0;
            this.label16.Text = "You can download Clanner manually for each product on the homepage.";
            // 
            // hostedPanel3
            // 
            this.hostedPanel3.Controls.Add(this.label12);
            this.hostedPanel3.Image = null;
            this.hostedPanel3.Location = new System.Drawing.Point(0, 0);
            this.hostedPanel3.Name = "hostedPanel3";
            this.hostedPanel3.Size = new System.Drawing.Size(380, 288);
            this.hostedPanel3.TabFontColor = System.Drawing.Color.Empty;
            this.hostedPanel3.Text = "Checking for updates...";
            // 
            // label12
            // 
            this.label12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label12.Location = new System.Drawing.Point(0, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(380, 288);
            this.label12.TabIndex = 2;
            this.label12.Text = Strings.Get(ES.UPDATER_NO_UPDATES_AVAILABLE);
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label22
            // 
            this.label22.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label22.Location = new System.Drawing.Point(0, 288);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(380, 22);
            this.label22.TabIndex = 3;
            this.label22.Text = "Nightly builds are often bleeding edge and not tested much. Some simple things ca" +
                "n hurt your companion. Please go back via the back button.";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label15
            // 
            this.label15.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label15.Location = new System.Drawing.Point(0, 287);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(380, 23);
            this.label15.TabIndex = 5;
            this.label15.Text = "If you cannot run an update as described, you can download the latest package.";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkNonFinal
            // 
            this.chkNonFinal.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
            this.chkNonFinal.Checked = true;
            this.chkNonFinal.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNonFinal.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkNonFinal.Location = new System.Drawing.Point(0, 120);
            this.chkNonFinal.Name = "chkNonFinal";
            this.chkNonFinal.Pushed = false;
            this.chkNonFinal.Size = new System.Drawing.Size(185, 17);
            this.chkNonFinal.SkinPath = "Graphics/Button";
            this.chkNonFinal.TabIndex = 0;
            this.chkNonFinal.Text = "Include non-final versions";
            this.chkNonFinal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkNonFinal.ThreeState = false;
            this.chkNonFinal.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.checkBox1_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Location = new System.Drawing.Point(0, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(380, 17);
            this.label3.TabIndex = 7;
            this.label3.Text = "Providing the non-final option is enabled in your product\'s configuration file.";
            // 
            // label4
            // 
            this.label4.Dock = System.Windows.Forms.DockStyle.Top;
            this.label4.Location = new System.Drawing.Point(0, 88);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(380, 32);
            this.label4.TabIndex = 8;
            this.label4.Text = "To update your software, please select one of the available sources below.";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label19
            // 
            this.label19.Dock = System.Windows.Forms.DockStyle.Top;
            this.label19.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label19.Location = new System.Drawing.Point(0, 57);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(380, 31);
            this.label19.TabIndex = 9;
            this.label19.Text = "Note: This is a web-based update. No information about you or your installation i" +
                "s collected other than your product version.";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.label20);
            this.panel6.Controls.Add(this.label21);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 137);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(380, 41);
            this.panel6.TabIndex = 11;
            this.panel6.Visible = false;
            // 
            // label20
            // 
            this.label20.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label20.Location = new System.Drawing.Point(58, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(322, 41);
            this.label20.TabIndex = 11;
            this.label20.Text = "Please close your companion before running this update. Otherwise, unexpected thi" +
                "ngs might happen.";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label21
            // 
            this.label21.Dock = System.Windows.Forms.DockStyle.Left;
            this.label21.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label21.ForeColor = System.Drawing.Color.Red;
            this.label21.Location = new System.Drawing.Point(0, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(58, 41);
            this.label21.TabIndex = 12;
            this.label21.Text = "WARNING!";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLicense
            // 
            this.lblLicense.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLicense.Location = new System.Drawing.Point(69, 0);
            this.lblLicense.Name = "lblLicense";
            this.lblLicense.Size = new System.Drawing.Size(311, 28);
            this.lblLicense.TabIndex = 5;
            this.lblLicense.Text = "Some text will be displayed here, such as the license agreement for the product.";
            // 
            // panelLicense
            // 
            this.panelLicense.Controls.Add(this.label17);
            this.panelLicense.Controls.Add(this.linkLabel2);
            this.panelLicense.Controls.Add(this.lblLicense);
            this.panelLicense.Controls.Add(this.label18);
            this.panelLicense.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelLicense.Location = new System.Drawing.Point(0, 213);
            this.panelLicense.Name = "panelLicense";
            this.panelLicense.Size = new System.Drawing.Size(380, 74);
            this.panelLicense.TabIndex = 6;
            // 
            // label17
            // 
            this.label17.Dock = System.Windows.Forms.DockStyle.Top;
            this.label17.Location = new System.Drawing.Point(69, 45);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(311, 27);
            this.label17.TabIndex = 8;
            this.label17.Text = "Or visit one of the following pages for more information.";
            // 
            // linkLabel2
            // 
            this.linkLabel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.linkLabel2.Location = new System.Drawing.Point(69, 28);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(311, 17);
            this.linkLabel2.TabIndex = 0;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "Download a newer version";
            this.linkLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHomepage_LinkClicked);
            // 
            // label18
            // 
            this.label18.Dock = System.Windows.Forms.DockStyle.Left;
            this.label18.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
            this.label18.ForeColor = System.Drawing.Color.Red;
            this.label18.Location = new System.Drawing.Point(0, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(69, 74);
            this.label18.TabIndex = 6;
            this.label18.Text = "Note:";
            // 
            // UpdateWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(550, 412);
            this.Name = "UpdateWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update";
            this.PanelsHost.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureboxStep)).EndInit();
            this.defaultPanel1.ResumeLayout(false);
            this.defaultPanel1.PerformLayout();
            this.defaultPanel2.ResumeLayout(false);
            this.ContainerPanel.ResumeLayout(false);
            this.ContainerPanel.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.hostedPanel2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.hostedPanel5.ResumeLayout(false);
            this.hostedPanel4.ResumeLayout(false);
            this.panelsHost1.ResumeLayout(false);
            this.hostedPanel1.ResumeLayout(false);
            this.hostedPanel1.PerformLayout();
            this.hostedPanel3.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panelLicense.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion
	}
}
