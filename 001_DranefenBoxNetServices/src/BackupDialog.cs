using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;

using Dranefen.General;
using Dranefen.General.Networking;
using Dranefen.GUI;

namespace Dranefen.BoxNetServices
{
	/// <summary>
	/// Representes the dialog for backing up files to Box.net
	/// </summary>
	public class BackupDialog : SkinnedForm
	{
		private const string PrivateFolderId = "0";
		private const string TypeFolder = "folder";

		private System.ComponentModel.IContainer components;
		private Dranefen.GUI.ProgressBar prb;
        private Dranefen.GUI.Button cbt;
        private System.Windows.Forms.LinkLabel lbui;
        private System.Windows.Forms.Label lbbackup;
        private System.Windows.Forms.PictureBox imgup;
        private System.Windows.Forms.Label lblstatus;

		private BoxNetConnector _boxNetConn;
		private Thread _thread;
		private string[] _files;
		private string _backupFolderId;
		private bool _backupFolderCreated;
		private bool _running;
		private int _currentStep = 0;
		private int _nextStep = 0;
		private BackupReport _report;

		private delegate void _CleanUpHandler();
		private delegate void _OnEndHandler();
		private delegate void _OnCloseHandler(DialogResult code);
		private delegate void _SetStatusHandler(string message, int progress);

		#region Constructor
		/// <summary>
		/// Constructor for single or multiple locations pattern base backups; also receives the recursive flag
		/// </summary>
		/// <param name="folders">Folders to backup</param>
		/// <param name="patterns">File patterns to be searched in them</param>
		/// <param name="includeSubfolders">True to backup all subdirectories</param>
		public BackupDialog(string[] folders, string[] patterns, bool includeSubfolders) : this(ConstructFileList(folders, patterns, includeSubfolders)) { }

		/// <summary>
		/// Constructor for single or multiple locations pattern base backups; also receives the recursive flag
		/// </summary>
		/// <param name="folder">Folder to backup</param>
		/// <param name="patterns">File patterns to be searched in it</param>
		/// <param name="includeSubfolders">True to backup all subdirectories</param>
		public BackupDialog(string folder, string[] patterns, bool includeSubfolders) : this(Files.ListFilesRawToArray(folder, patterns, includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)) { }

		/// <summary>
		/// Constructor for list of files backup
		/// </summary>
		/// <param name="files">Files to backup</param>
		public BackupDialog(string[] files)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			// authenticate
			_boxNetConn = BoxNetConfiguration.Instance.CurrentConnector;
			
			// files to backup
			_files = files;

			_backupFolderId = PrivateFolderId;
			_backupFolderCreated = false;

			_InitReport(new BackupReport());

			//
			// Event initialization must be at the end of constructor
			//
			this.FormClosing += new FormClosingEventHandler(OnClosing);
		}
		#endregion

		#region Dispose method
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupDialog));
			this.prb = new Dranefen.GUI.ProgressBar();
			this.cbt = new Dranefen.GUI.Button();
			this.lbui = new System.Windows.Forms.LinkLabel();
			this.imgup = new System.Windows.Forms.PictureBox();
			this.lbbackup = new System.Windows.Forms.Label();
			this.lblstatus = new System.Windows.Forms.Label();
			this.ContainerPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgup)).BeginInit();
			this.SuspendLayout();
			// 
			// ContainerPanel
			// 
			this.ContainerPanel.Controls.Add(this.imgup);
			this.ContainerPanel.Controls.Add(this.cbt);
			this.ContainerPanel.Controls.Add(this.lbui);
			this.ContainerPanel.Controls.Add(this.lblstatus);
			this.ContainerPanel.Controls.Add(this.prb);
			this.ContainerPanel.Controls.Add(this.lbbackup);
			this.ContainerPanel.Cursor = System.Windows.Forms.Cursors.AppStarting;
			this.ContainerPanel.Size = new System.Drawing.Size(483, 76);
			// 
			// prb
			// 
			this.prb.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.prb.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.prb.Location = new System.Drawing.Point(6, 28);
			this.prb.Name = "prb";
			this.prb.ProgressWrap = Dranefen.GUI.TextureWrapMode.Tiled;
			this.prb.Pushed = false;
			this.prb.Size = new System.Drawing.Size(470, 14);
			this.prb.TabIndex = 1;
			this.prb.TabStop = false;
			this.prb.Text = "Backup...";
			this.prb.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.prb.TweenType = Dranefen.General.Tween.TweenType.Linear;
			this.prb.Value = 0;
			this.prb.ValueFormat = "{0} %";
			// 
			// cbt
			// 
			this.cbt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cbt.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
			this.cbt.Image = null;
			this.cbt.Location = new System.Drawing.Point(395, 48);
			this.cbt.Name = "cbt";
			this.cbt.Size = new System.Drawing.Size(80, 22);
			this.cbt.SkinPath = global::Dranefen.BoxNetServices.Resources.sttL2;
			this.cbt.TabIndex = 1;
			this.cbt.Text = "C&ancel";
			this.cbt.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.cbt.Click += new EventHandler( cbt_Click );
			// 
			// lbui
			// 
			this.lbui.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lbui.AutoSize = true;
			this.lbui.LinkArea = new System.Windows.Forms.LinkArea(0, 26);
			this.lbui.Location = new System.Drawing.Point(340, 10);
			this.lbui.Name = "lbui";
			this.lbui.Size = new System.Drawing.Size(136, 13);
			this.lbui.TabIndex = 0;
			this.lbui.TabStop = true;
			this.lbui.Text = "Show it in the Web Interface...";
			this.lbui.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lbui.Visible = false;
			this.lbui.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lbui_LinkClicked);
			// 
			// imgup
			// 
			this.imgup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.imgup.Image = global::Dranefen.BoxNetServices.Resources.BoxNetLogo;
			this.imgup.Location = new System.Drawing.Point(59, 48);
			this.imgup.Name = "imgup";
			this.imgup.Size = new System.Drawing.Size(36, 21);
			this.imgup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.imgup.TabIndex = 4;
			this.imgup.TabStop = false;
			// 
			// lbbackup
			// 
			this.lbbackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lbbackup.AutoSize = true;
			this.lbbackup.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.lbbackup.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.lbbackup.Location = new System.Drawing.Point(5, 54);
			this.lbbackup.Name = "lbbackup";
			this.lbbackup.Size = new System.Drawing.Size(54, 12);
			this.lbbackup.TabIndex = 5;
			this.lbbackup.Text = "Backup To:";
			this.lbbackup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lblstatus
			// 
			this.lblstatus.Location = new System.Drawing.Point(6, 10);
			this.lblstatus.Name = "lblstatus";
			this.lblstatus.Size = new System.Drawing.Size(323, 13);
			this.lblstatus.TabIndex = 1;
			this.lblstatus.Text = "Ready to backup...";
			// 
			// BackupDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CanSize = false;
			this.ClientSize = new System.Drawing.Size(493, 108);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "BackupDialog";
			this.ShowIcon = true;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Uploading Files...";
			this.ContainerPanel.ResumeLayout(false);
			this.ContainerPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.imgup)).EndInit();
			this.ResumeLayout(false);
        }
		#endregion

		#region Result Public Properties
		/// <summary>
		/// Report on  the backup procedure
		/// </summary>
		public BackupReport Report
		{
			get
			{
				return _report;
			}
		}
		/// <summary>
        /// Creates a report container and initializes internal fields
		/// </summary>
		/// <param name="report"></param>
		private void _InitReport(BackupReport report)
		{
			_report = report;
		}
		/// <summary>
		/// Constructs the file list
		/// </summary>
		/// <param name="folders">Pattern list per folder</param>
		/// <param name="patterns">Pattern list used for all</param>
		/// <param name="includeSubfolders">True to also look in subfolders</param>
		/// <returns>Array of strings with all the file paths</returns>
		private static string[] ConstructFileList(string[] folders, string[] patterns, bool includeSubfolders)
		{
			List<string> files = new List<string>();

            foreach (string folder in folders)
			{
				files.AddRange(Files.ListFilesRaw(folder, patterns, includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
			}

			return files.ToArray();
		}
		#endregion

		#region Cancel the dialog's operation before closing
		/// <summary>
		/// Called when the form is about to close
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnClosing(object sender, FormClosingEventArgs e)
		{
			// if thread is running, stop it
			bool flag = false;
			// _running is written from the worker thread, so reads and writes go through the same
			// lock.
			lock(this)
			{
				if (_running == true)
					flag = true;
			}
			
			if (flag == true)
			{
				DialogResultType result = MsgBox.Show(
						"Do you really want to stop uploading files?",
						"Stop Uploading?",
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Exclamation,
						MessageBoxDefaultButton.Button2,
						this);

				switch (result)
				{
					case DialogResultType.Yes:
						// abort the thread and wait for it to cancel, then clean up
						_thread.Abort();
						_thread.Join(3000);
						_CleanUp();
						this.DialogResult = DialogResult.Cancel;
						break;
					default:
						// Re-enables the button that cbt_Click disabled, since the close was
						// refused (a question closed unanswered refuses it too: the upload goes on).
						cbt.Enabled = true;	// allow clicking this when thread is stil alive (it should stop soon)
						e.Cancel = true;
						break;
				}
			}
		}
		#endregion

		#region OnLoad, when suthentication is missing
		/// <summary>
		/// Event on form loaded
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// if token is empty or null, open the dialog to create a token
			if (BoxNetConfiguration.Instance.CurrentAuthKey == null || BoxNetConfiguration.Instance.CurrentAuthKey == "")
			{
				bool success = false;
				AuthenticationDialog authenticationDialog = new AuthenticationDialog();
				DialogResult result = authenticationDialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					success = true;
					// save the token
					BoxNetConfiguration.Instance.CurrentAuthKey = authenticationDialog.AuthToken.AuthTokenString;
					BoxNetConfiguration.Instance.CurrentAccountTitle = authenticationDialog.AuthToken.User.Email;

					// force update connector
					_boxNetConn = BoxNetConfiguration.Instance.CurrentConnector;
				}

				if ( ! success )
				{
					// The dialog closes as cancelled without starting the worker, so _thread stays
					// null and OnClosing never touches it.
					DialogResult = DialogResult.Cancel;
					this.Close();
					return;
				}
			}

			// running from the start, so that a close before the worker gets going asks to stop it
			lock(this)
			{
				_running = true;
			}
			_thread = new Thread(new ThreadStart(BackupWithReport));
			_thread.Start();
		}
		#endregion

        #region Backup
        /// <summary>
		/// backups all files into a new dated folder and
		/// fills the report
		/// </summary>
		private void BackupWithReport()
		{
			try
			{
				_currentStep = 0;
				Report.TotalFiles = _files.Length;

				// prepare backup location
				lock(this)
				{
					_running = true;
				}
				
				_SetStatus("Checking root folder...", 0);
				_backupFolderId = _PrepareTopFolder(_PrepareVisionsFolder());
				// Set only after the dated folder exists, so _CleanUp never deletes anything when
				// setup fails earlier.
				_backupFolderCreated = true;

				_SetStatus("Creating upload folders...", 0);
                TreeEngine tree = new TreeEngine(_boxNetConn, _backupFolderId);
				Dictionary<string, SoapFolder> folderMap = tree.EnsureDownloadTargetFolders(_files);
			
				Report.TargetUrl = _boxNetConn.GetPrivateFolderUrl(_backupFolderId);

				// enable the url link and change the cancel button to ok
				InvokeManager.Generic.InvokeMethod(this, _OnSuccess);
						
				// upload files and wait for completion of each upload, make reports
				for (int i = 0; i < _files.Length; i++)
				{
					string file = _files[i];
				
					FileStream stream = null;
					try
					{
						// Progress slice for this file as integer percents of the whole run, e.g.
						// 3 files: file 0 spans 0 to 33, file 1 spans 33 to 66, file 2 spans 66 to
						// 100.
						_currentStep = (i * 100) / _files.Length;
						_nextStep = ((i + 1) * 100) / _files.Length;

						_SetStatus(string.Format("Uploading {0}...", Path.GetFileName(file)), _currentStep);
							
						string folder = Path.GetDirectoryName(file);

						stream = File.OpenRead(file);

						// folderMap is keyed by the file's directory as returned by
						// Path.GetDirectoryName, so the keys from EnsureDownloadTargetFolders have
						// to match that form or this lookup throws.
						BoxNetFileUploader fileUploader = new BoxNetFileUploader(_boxNetConn, stream, Path.GetFileName(file), UploadMode.Upload, folderMap[folder].FolderId, true);
						fileUploader.UploadProgress += new EventHandler<TransferProgressEventArgs>(OnUploadProgress);
						fileUploader.UploadPhotoAndWait();
					}
					catch (Exception ex)
					{
                        // A thread abort from closing the dialog must not be answered with the
                        // Abort/Retry/Ignore box; it is rethrown to the outer handler.
                        if (!(ex is ThreadAbortException))
                        {
                            DialogResultType result = MsgBox.Show(string.Format("Failed to upload file: {0}\n{1}", Path.GetFileName(file), ex.Message), "BoxNetServices Error", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, this);
                            switch (result)
                            {
                                case DialogResultType.Abort:
                                    // FatalException is caught by the outer handler, which skips
                                    // the error box and cleanup but still closes with Cancel, so
                                    // the folder already created stays.
                                    throw new FatalException();
                                case DialogResultType.Retry:
                                    // retry counter
                                    i--;
                                    break;
                                case DialogResultType.Ignore:
                                    // no op, hence this failure
                                    Report.TotalFailed++;
                                    break;
                            }
                        }
                        else
                            throw;
					}
					finally
					{
						// Closed in finally so a failed or retried upload does not keep the local
						// file open.
						if (stream != null)
							stream.Close();
					}
				}

				// finished
				string status = "Upload succeeded!";
				if (Report.TotalFailed > 0)
				{
					status += string.Format(" {0} files uploaded, {1} failed.", Report.TotalFiles - Report.TotalFailed, Report.TotalFailed);
				}
                else
                {
                    status += " All files uploaded successfully!";
                }

				_SetStatus(status, 100);
               
				_OnEnd();
			}
			catch (Exception ex)
			{
				// clear the running flag so this can be closed
				lock(this)
				{
					_running = false;
				}

				// Abort and FatalException come from a user decision, so they get no error box and
				// the uploaded folder is kept; other errors delete it. An abort that breaks off a
				// web call can arrive as that call's error.
				bool aborted = ex is ThreadAbortException || (Thread.CurrentThread.ThreadState & ThreadState.AbortRequested) != 0;
				if (!aborted && !(ex is FatalException))
				{
					MsgBox.Show(string.Format("Error uploading files:\n\n{0}", ex.Message), "BoxNetServices Error", MessageBoxButtons.OK, MessageBoxIcon.Error, this);
					_CleanUp();
				}

				// if abort, hide all, it will be closed (aborted) shortly
                if (!aborted)
				    _OnClose(DialogResult.Cancel);
			}
			finally
			{
				// clear the running flag so this can be closed
				lock(this)
				{
					_running = false;
				}
			}
		}
        #endregion

        #region Progress Events
        /// <summary>
		/// Update relative progress
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnUploadProgress(object sender, TransferProgressEventArgs e)
		{
			// Maps the uploader's 0-100 percent into the current file's slice, e.g. 50% of the
			// 33-66 slice gives 33 + 50 * 33 / 100 = 49.
			this._SetStatus((int)(_currentStep + (e.ProgressPercents * (_nextStep - _currentStep) / 100f)));
		}
		#endregion

		#region After Upload
		/// <summary>
		/// Called when upload finished
		/// </summary>
		private void _OnEnd()
		{
			if (InvokeRequired)
			{
				this.Invoke(new _OnEndHandler(_OnEnd));
				return;
			}

			ContainerPanel.Cursor = Cursors.Default;
			cbt.Text = "OK";
		}
		#endregion

		#region On Success
		/// <summary>
		/// Enable url button
		/// </summary>
		private void _OnSuccess()
		{
			lbui.Visible = true;
		}
		#endregion

		#region CleanUp temporary files
		/// <summary>
		/// Delete temporary folder
		/// </summary>
		private void _CleanUp()
		{
			if (InvokeRequired)
			{
				this.Invoke(new _CleanUpHandler(_CleanUp));
				return;
			}

			try
			{
				// Without this and the id check, the id still equals the root folder id and the
				// delete would target the account's top folder.
				if (_backupFolderCreated == true)	// to avoid deleting All Files!
				{
					if (_backupFolderId != PrivateFolderId)
						_boxNetConn.Delete(TypeFolder, _backupFolderId);
				}
				
				_backupFolderCreated = false;
				_backupFolderId = PrivateFolderId;
			}
			catch(Exception ex)
			{
				MsgBox.Show(string.Format("Failed to delete your errored backup file folder.\n{0}\nYou can remove it safely using the Web Interface.", ex.Message), "BoxNetServices Error", MessageBoxButtons.OK, MessageBoxIcon.Information, this);
			}
		}
		#endregion

		#region OnClose
		/// <summary>
		/// Clos the form, from the tread, with the proper status (return)
		/// </summary>
		/// <param name="code">Return Code</param>
		private void _OnClose(DialogResult code)
		{
			if (InvokeRequired)
			{
				this.Invoke(new _OnCloseHandler(_OnClose), code);
				return;
			}

			// clear the running flag so this can be closed
			lock(this)
			{
				_running = false;
			}

			this.DialogResult = code;
			this.Close();
		}
		#endregion

		#region Status Update
		/// <summary>
		/// Updates only the progress bar value
		/// </summary>
		/// <param name="progress">Progress percentage</param>
		private void _SetStatus(int progress)
		{
			_SetStatus(null, progress);
		}

		/// <summary>
		/// Updates the progress bar and status label when possible
		/// </summary>
		/// <param name="message">Message text</param>
		/// <param name="progress">Progress percentage</param>
		private void _SetStatus(string message, int progress)
		{
			if (InvokeRequired)
			{
				// BeginInvoke does not wait, so progress events from the worker never block on the
				// UI thread.
				this.BeginInvoke(new _SetStatusHandler(_SetStatus), message, progress);
				return;
			}

			// A null or empty message keeps the current label text and updates only the bar.
			if (!string.IsNullOrEmpty(message))
				lblstatus.Text = message;

			prb.Value = progress;
		}

		/// <summary>
        /// Creates a private folder inside a target folder to backup the
		/// files, named after the current date
		/// </summary>
		/// <param name="parentId">Id of Parent Folder to create folder in</param>
		private string _PrepareTopFolder(string parentId)
		{
			// create a folder for today's backup
			DateTime now = DateTime.Now;
			string name = BoxNetConfiguration.Instance.FormatName(now);
			SoapFolder folder = _boxNetConn.CreateFolder(parentId, name, 0);
			
			return folder.FolderId;
		}
		#endregion

		/// <summary>
		/// Zero root folder creation
		/// </summary>
		/// <returns>Zero root folder id</returns>
		private string _PrepareVisionsFolder()
		{
			// get the tree of 0 for finding folder Visions
			FolderTree tree = _boxNetConn.GetAccountTree(0, new string[] { "onelevel", "nofiles", "nozip" });

			// check existence of visions folder, create if missing
			Folder visions = tree.GetFolder(BoxNetConfiguration.Instance.VisionsBackupRoot, false);
			if (visions == null)
			{
				// Created directly under the root folder id; the new id is stored in the settings,
				// while an existing folder's id is returned without being stored.
				SoapFolder folder = _boxNetConn.CreateFolder(PrivateFolderId, BoxNetConfiguration.Instance.VisionsBackupRoot, 0);
				BoxNetConfiguration.Instance.VisionsBackupRootId = folder.FolderId;
				_boxNetConn.SetDescription(TypeFolder, folder.FolderId, "Files backup using Dranefen Visions plugin for Box.net.");
				return folder.FolderId;
			}
			else
				return visions.Id;
		}

		#region Event Handlers
		/// <summary>
		/// cancels the operation
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cbt_Click(object sender, EventArgs e)
		{
			cbt.Enabled = false;
			this.Close();
		}
		/// <summary>
		/// return the folder id of backup folder (must call it after BackupWithReport is executed)
		/// </summary>
		public string BackupFolderId
		{
			get
			{
				return _backupFolderId;
			}
		}
		/// <summary>
		/// opens link in web browser
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lbui_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(Report.TargetUrl);
			}
			catch(Exception ex)
			{
				MsgBox.Show(string.Format("Failed to open a web browser on the target folder link.\n{0}", ex.Message), "BoxNetServices Error", MessageBoxButtons.OK, MessageBoxIcon.Error, this);
			}
		}
		#endregion
	}

	#region BackupReport
	/// <summary>
	/// Filled by the worker thread and read by the caller after the dialog closes.
	/// </summary>
	public sealed class BackupReport
	{
		public int TotalFiles;
		public int TotalFailed;
		public string TargetUrl;
	}
	#endregion
}
