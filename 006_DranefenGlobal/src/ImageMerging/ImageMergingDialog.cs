/*
 * Turns a list of frame files into one multiframe image while showing progress. On load it checks
 * the frames, builds a save dialog from the mergers MergersFactory returns, and picks a merger by
 * file extension or by the chosen filter. A worker thread then opens the output with the first
 * frame, appends the others, saves and closes. Progress, closing and errors are passed back to the
 * UI thread through Invoke. The worker and the cancel prompt both use the merger only while
 * holding locker, so a cancel can only happen between merger calls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using Dranefen.GUI;

namespace Dranefen.Global.ImageMerging {
    /// <summary>This dialog maintains the process of saving multiframe image</summary>
    public class ImageMergingDialog : SkinnedForm{
        // Safe inter-thread access lock
        private object locker = new object();

        // private members: components
        private System.ComponentModel.IContainer components1;
        private Dranefen.GUI.ProgressBar pb;
        private Dranefen.GUI.Button bCancel;

        // members
        private string filename;
        /// <summary>
        /// Set in AskForOutputFile before the worker starts; the worker and AskForCancel both use
        /// it.
        /// </summary>
        private IImageMerger Merger;
        private IList<string> images;
        private Thread worker;
        /// <summary>
        /// Filled by CreateSaveFileDialog; AllMergers[i] matches save-dialog filter i + 1, because
        /// FilterIndex counts from one.
        /// </summary>
        private IImageMerger[] AllMergers;

        // state
        private bool mergingStarted;

        /// <summary>Ctor</summary>
        /// <param name="outputFormat">Format to save</param>
        /// <param name="frames">Frame files to add to multiframe image</param>
        public ImageMergingDialog(ImageFormat outputFormat, IList<String> frames) {
            this.images = frames;
            // The thread is only created here; StartWork starts it once an output file and a
            // merger are chosen.
            worker = new Thread(new ParameterizedThreadStart(this.MergeImages));
            this.mergingStarted = false;
            InitializeComponent();
        }

        // Overridings
        /// <summary>Overrided. Performs resourse cleaning up.</summary>
        protected override void Dispose(bool disposing) {
            if(disposing) {
                if(components1 != null) {
                    components1.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>Overrided. Starts process of saving file to multiframe image.
        /// Shows save file dialog.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            // At least two frames are required, so a single path is treated like none.
            if(this.images == null || this.images.Count < 2) { // No images specified
                MsgBox.Show("No image selected", "No image", 
                    MessageBoxButtons.OK, MessageBoxIcon.Information, this);
                this.OperationFinished(DialogResult.Cancel);
                return;
            }

            try {
                this.AskForOutputFile(this.CreateSaveFileDialog());
            } catch(Exception ex) {
                this.ShowErrorMessage(ex);
            }
        }

        /// <summary>Asks for output file</summary>
        private void AskForOutputFile(SaveFileDialog dlg) {
            if(dlg.ShowDialog(this) != DialogResult.OK) {
                this.OperationFinished(DialogResult.Cancel);
                return;
            }
            try {
                // A matching extension wins: "out.tif" gives ".tif", which "*.tif" contains.
                // Otherwise FromExtension throws and the merger at the selected filter position is
                // used, so FilterIndex 1 gives AllMergers[0].
                try { this.Merger = MergersFactory.FromExtension(Path.GetExtension(dlg.FileName)); }
                catch { this.Merger = this.AllMergers[dlg.FilterIndex - 1]; }
                this.filename = dlg.FileName;
                this.StartWork();
            } catch(IndexOutOfRangeException) { // Select filter index throws IndexOutOfRange when no filter selected
                MsgBox.Show("Please, select image output format", "Output image format", 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, this);
                this.AskForOutputFile(dlg);
                return;
            }
        }

        private SaveFileDialog CreateSaveFileDialog() {
            this.AllMergers = MergersFactory.GetAll();
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.AddExtension = true;
            string strFilter = null;
            // With the single TIFF merger this builds "TIFF Images(*.tif)|*.tif|All(*.*)|*.*".
            for(int i = 0; i < this.AllMergers.Length; ++i) {
                if(i != 0)
                    strFilter += "|";
                strFilter += String.Format("{0}({1})|{1}", this.AllMergers[i].ExtensionsTitle, this.AllMergers[i].Extensions);
            }
            strFilter += "|All(*.*)|*.*";
            dlg.Filter = strFilter;
            dlg.CheckPathExists = true;
            dlg.OverwritePrompt = true;
            dlg.DefaultExt = this.AllMergers[0].DefaultExtension;
            dlg.FilterIndex = 0;
            // The suggested name is the folder of the first frame: "C:\scans\batch1\p1.png" gives
            // "batch1".
            dlg.FileName = String.Format("{0}", Path.GetFileNameWithoutExtension(Path.GetDirectoryName(this.images[0])));
            dlg.Title = "Save";
            return dlg;
        }



        /// <summary>Starts save job in new thread</summary>
        private void StartWork() {
            // MergeImages ignores its state argument.
            this.worker.Start(null); // Start worker thread
        }


        /// <summary>This method is the core of functionality. Adds frames to multiframe image file.</summary>
        private void MergeImages(object state) {
            // While this is true, a user close asks for confirmation. It is reset only after a
            // successful save.
            this.mergingStarted = true;
            try {
                ChangeProgressBarValue(0);
                lock(this.locker) {
                    // The first frame creates and opens the output file. Each merger call holds
                    // locker, so AskForCancel cannot cancel the merger in the middle of a call.
                    this.Merger.Initialize(this.filename, Image.FromFile(this.images[0]) as Bitmap);
                }
                for(int i = 1; i < this.images.Count; ++i) {
                    // Integer percent before each frame: with 4 images this gives 25, 50 and 75,
                    // then 100 after Save.
                    ChangeProgressBarValue(i * 100 / this.images.Count);
                    lock(this.locker) {
                        this.Merger.AddImage(Image.FromFile(this.images[i]) as Bitmap);
                    }
                }
                lock(this.locker) {
                    this.Merger.Save();
                }
                ChangeProgressBarValue(100);
                this.mergingStarted = false;
                this.OperationFinished(DialogResult.OK);
            } catch(Exception e) {
                // An abort from a cancel or a non-user close ends the job silently; any other
                // error is shown. The finally block always closes the merger's file.
                if(!(e is ThreadAbortException))
                    this.ShowErrorMessage(e);
            } finally {
                this.Merger.Close();
            }
        }




        // Auxilary shy methods
        /// <summary>Changes progress bar value. Method supports cross-thread calling.</summary>
        /// <param name="val">Value to progress bar</param>
        private void ChangeProgressBarValue(int val) {
            // Called from the worker, this re-runs itself on the UI thread, and Invoke blocks the
            // worker until that finishes.
            if(this.InvokeRequired) {
                this.Invoke(new ChangeProgressBarValueDelegate(this.ChangeProgressBarValue), new object[] { val });
                return;
            }
            // Only values strictly between 0 and 100 count as running. At 0 and 100 the cursor is
            // reset and Cancel is disabled.
            bool bIsProgress = val > 0 && val < 100;
            this.Cursor = bIsProgress ? Cursors.AppStarting : Cursors.Default;
            this.bCancel.Enabled = bIsProgress;
            this.pb.Value = val;
        }

        private delegate void ChangeProgressBarValueDelegate(int val);


        /// <summary>Finished all the job. Performs dialog closing.</summary>
        private void OperationFinished(DialogResult result) {
            if(this.InvokeRequired) {
                this.Invoke(new OperationFinishedDelegate(this.OperationFinished), new object[] { result });
                return;
            }
            // The result is set before Close, so the caller of ShowDialog receives it.
            this.DialogResult = result;
            this.Close();
        }

        private delegate void OperationFinishedDelegate(DialogResult result);

        /// <summary>Shows error messagebox to user and closes dialog with unsuccessful code</summary>
        /// <param name="e">Error to show</param>
        private void ShowErrorMessage(Exception e) {
            if(this.InvokeRequired) {
                this.Invoke(new ShowErrorMessageDelegate(this.ShowErrorMessage), new object[] { e });
                return;
            }
            // After the message the dialog closes with Cancel, whether the error came from the UI
            // thread or the worker.
            MsgBox.Show(String.Format("Error while making merged image: {0}", e.Message), 
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, this);
            this.OperationFinished(DialogResult.Cancel);
        }

        private delegate void ShowErrorMessageDelegate(Exception e);

        /// <summary>Ask for cancel. Shows messagebox where user interacts.</summary>
        private bool AskForCancel() {
            // Holding locker while the question is open makes the worker wait at its next merger
            // call until the user answers. Yes cancels the merger, which closes the file and may
            // delete it, then aborts the worker.
            lock(this.locker) {
                this.bCancel.Enabled = false;
                DialogResultType needsCancel = MsgBox.Show("Are you sure you wanna cancel current operation?", 
                    "Cancel operation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, this);
                if(needsCancel == DialogResultType.Yes) {
                    this.Merger.Cancel();
                    if(this.worker != null)
                        this.worker.Abort();
                    return true;
                } else
                    return false;
            }
        }

        /// <summary>This method is handler for FormClosing event; asks if user needs to cancel merging</summary>
        private void TheDialog_FormClosing(object sender, FormClosingEventArgs e) {
            // For close reasons other than the user, the worker is aborted without asking and the
            // close goes ahead.
            if(e.CloseReason != CloseReason.UserClosing) // Not user closing
                if(this.worker != null) {
                    this.worker.Abort();
                    return;
                }
            // A user close during merging needs confirmation; answering No keeps the dialog open.
            if(this.mergingStarted)
                if(!AskForCancel())
                    e.Cancel = true;
        }

		#region Designer generated code
		/// <summary>
		/// Cancel starts disabled and is the form's CancelButton with a Cancel result. Only
		/// ChangeProgressBarValue enables it, while merging is running.
		/// </summary>
		private void InitializeComponent() {
            this.pb = new Dranefen.GUI.ProgressBar();
            this.bCancel = new Dranefen.GUI.Button();
		    this.ContainerPanel.SuspendLayout();
		    this.SuspendLayout();
            // ContainerPanel
            // 
            this.ContainerPanel.Controls.Add(this.bCancel);
            this.ContainerPanel.Controls.Add(this.pb);
            this.ContainerPanel.Size = new System.Drawing.Size(381, 51);
            // 
            // pb
            // 
            this.pb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.pb.BaseColor = System.Drawing.Color.FromArgb(((byte)(20)), ((byte)(20)), ((byte)(20)));
            this.pb.Location = new System.Drawing.Point(3, 6);
            this.pb.Name = "pb";
            this.pb.ProgressWrap = ((Dranefen.GUI.TextureWrapMode)(0));
            this.pb.Pushed = false;
            this.pb.Size = new System.Drawing.Size(375, 14);
            this.pb.TabIndex = 1;
            this.pb.TabStop = false;
            this.pb.Text = "%1%";
            this.pb.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.pb.TweenType = ((Dranefen.General.Tween.TweenType)(2));
            this.pb.Value = 0;
            this.pb.ValueFormat = "{0}%";
            // 
            // bCancel
            // 
            this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bCancel.BaseColor = System.Drawing.Color.FromArgb(((byte)(20)), ((byte)(20)), ((byte)(20)));
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Enabled = false;
            this.bCancel.Image = null;
            this.bCancel.Location = new System.Drawing.Point(297, 24);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(80, 22);
            this.bCancel.SkinPath = "CloseButton";
            this.bCancel.TabIndex = 0;
            this.bCancel.Text = "Cancel";
            this.bCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ImageMergingDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.CanSize = false;
            this.ClientSize = new System.Drawing.Size(391, 83);
            this.Name = "ImageMergingDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Saving multiframe image";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TheDialog_FormClosing);
            this.ContainerPanel.ResumeLayout(false);
            this.ContainerPanel.PerformLayout();
            this.ResumeLayout(false);
		}
		#endregion


    }
}
