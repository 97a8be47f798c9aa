/*
 * Runs an artwork plug-in over an image in a progress dialog. The constructor builds an artwork
 * processor over the image and subscribes seven handlers to its events. OnShown then starts Apply
 * once. Each handler updates the overall bar, the per-step bar or the step label, first re-posting
 * itself to the UI thread when raised from another thread. On finishing, the processor's bitmap is
 * kept for ResultImage and the dialog closes with OK. On abort it closes with Abort, and
 * ResultImage stays null.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using static Dranefen.General.Tween;
using Dranefen.GUI;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Artwork;
using Dranefen.PluginServices;
using Dranefen.PluginServices.Artwork;
using Dranefen.PluginServices.Filtering;
using Dranefen.Global;

#endregion

namespace VisionsPhotoEditor
{
   /// <summary>
   /// A form that applies artworks
   /// </summary>
   public sealed class ArtworkProgressForm : SkinnedForm
   {
      #region Private variables

      /// <summary>
      /// Created in the constructor over the input image. Its events drive every progress update,
      /// and its Bitmap becomes the result once it finishes.
      /// </summary>
      private   ArtworkProcessor       _artworkProcessor    = null;      //artwork processor
      private   ArtworkPluginBase      _artworkPlugin       = null;      //artwork plug-in
      private   PluginParameters       _pluginParameters    = null;      //plug-in parameters
      /// <summary>
      /// Passed unchanged to Apply to limit where the artwork is applied.
      /// </summary>
      private   Rectangle[]            _areas               = null;      //areas

      /// <summary>
      /// Makes starting one-shot: read and set under lock(this) in OnShown, so a second Shown event
      /// cannot call Apply again.
      /// </summary>
      private   bool                   _applied             = false;     //are the changes applied?
      /// <summary>
      /// Stays null until artworkFinished copies the processor's bitmap, so ResultImage returns
      /// null after an abort.
      /// </summary>
      private   Bitmap                 _bitmap              = null;      //the resulting image

      private   IContainer                  components        = null;
      private   Dranefen.GUI.Button            _cancelButton;
      private   Dranefen.GUI.ProgressBar       _progressBar;
      private   Dranefen.GUI.ProgressBar       _stepProgressBar;
      private   System.Windows.Forms.Label  _stepTitleLabel;
      private   System.Windows.Forms.Label  _stepLabel;

      #endregion

      #region Constructors

      /// <summary>Initializes a new instance of the <see cref="ArtworkProgressForm"/> class.</summary>
      /// <param name="image">The image to which the artwork will be applied.</param>
      /// <param name="artworkPlugin">The artwork plug-in.</param>
      /// <param name="parameters">The plug-in parameters.</param>
      /// <param name="areas">An array containing the areas.</param>
      public ArtworkProgressForm(Bitmap image, ArtworkPluginBase artworkPlugin, PluginParameters parameters, Rectangle[] areas)
      {
         // The controls must exist before the handlers below are subscribed, because every handler
         // writes to them.
         InitializeComponent();
         _artworkPlugin          = artworkPlugin;
         _pluginParameters       = parameters;
         _areas                  = areas;
         _artworkProcessor       = new ArtworkProcessor(image); //create the artwork processor
         // The worker thread count comes from the application configuration, not from the caller.
         _artworkProcessor.TotalThreads = MainApplication.Configuration.TotalThreads;
         // All handlers are attached here in the constructor, before OnShown calls Apply, so the
         // started and step events reach the form.
         _artworkProcessor.ArtworkStarted      += artworkStarted;
         _artworkProcessor.ArtworkProgress     += artworkProgress;
         _artworkProcessor.ArtworkFinished     += artworkFinished;
         _artworkProcessor.ArtworkAborted      += artworkAborted;
         _artworkProcessor.ArtworkStepStarted  += artworkStepStarted;
         _artworkProcessor.ArtworkStepProgress += artworkStepProgress;
         _artworkProcessor.ArtworkStepFinished += artworkStepFinished;
      }

      #endregion
      #region Artwork events

      /// <summary>Invoked when the artwork step has finished.</summary>
      /// <param name="sender">The artwork processor.</param>
      /// <param name="e">The event arguments.</param>
      private void artworkStepFinished(object sender, ArtworkStepEventArgs e)
      {
         // Processor events may arrive on a non-UI thread. In that case the handler queues itself
         // on the UI thread with the same arguments and returns, so controls are only touched
         // there. BeginInvoke does not wait, so the raising thread is not held up.
         if (InvokeRequired)
         {
            BeginInvoke(new EventHandler<ArtworkStepEventArgs>(artworkStepFinished), new object[] { sender, e });
            return;
         }
         // Forces the step bar to full at the end of a step, even when the last progress report
         // was below 100.
         _stepProgressBar.Value = 100;
      }

      /// <summary>Invoked when the artwork step has progressed.</summary>
      /// <param name="sender">The artwork processor.</param>
      /// <param name="e">The event arguments.</param>
      private void artworkStepProgress(object sender, ArtworkStepProgressEventArgs e)
      {
         if (InvokeRequired)
         {
            BeginInvoke(new EventHandler<ArtworkStepProgressEventArgs>(artworkStepProgress), new object[] { sender, e });
            return;
         }
         // The cast truncates, so 99.7 percent shows as 99 until artworkStepFinished sets 100.
         _stepProgressBar.Value = (int)e.ProgressPercents;
      }

      /// <summary>Invoked when a new artwork step has started.</summary>
      /// <param name="sender">The artwork processor.</param>
      /// <param name="e">The event arguments.</param>
      private void artworkStepStarted(object sender, ArtworkStepEventArgs e)
      {
         if (InvokeRequired)
         {
            BeginInvoke(new EventHandler<ArtworkStepEventArgs>(artworkStepStarted), new object[] { sender, e });
            return;
         }
         // The step bar restarts at zero for each step. The title is replaced only when a step
         // object is supplied; otherwise the previous title stays.
         _stepProgressBar.Value = 0;
         if (e.Step != null) _stepTitleLabel.Text = e.Step.Title;
      }

      /// <summary>Invoked when the artwork was aborted.</summary>
      /// <param name="sender">The artwork processor.</param>
      /// <param name="e">The event arguments.</param>
      private void artworkAborted(object sender, EventArgs e)
      {
         if (InvokeRequired)
         {
            BeginInvoke(new EventHandler(artworkAborted), new object[] { sender, e });
            return;
         }
         // Disabled first so that no further cancel request can be made while the dialog closes.
         _cancelButton.Enabled = false;
         _stepTitleLabel.Text  = StringTable.bop(-1715477509);
         // The Abort result tells the caller that no image was produced, because _bitmap was never
         // assigned.
         DialogResult          = DialogResult.Abort;
         Close();
      }

      /// <summary>Invoked when the artwork has finished.</summary>
      /// <param name="sender">The artwork processor.</param>
      /// <param name="e">The event arguments.</param>
      private void artworkFinished(object sender, EventArgs e)
      {
         if (InvokeRequired)
         {
            BeginInvoke(new EventHandler(artworkFinished), new object[] { sender, e });
            return;
         }
         _progressBar.Value   = 100;
         _stepTitleLabel.Text = StringTable.bop(-1715477524);
         _cancelButton.Enabled = false;
         // The result is taken before Close, so ResultImage already holds it when the caller sees
         // DialogResult.OK.
         _bitmap = _artworkProcessor.Bitmap;
         DialogResult = DialogResult.OK;
         Close();
      }

      /// <summary>Invoked when the artwork has progressed.</summary>
      /// <param name="sender">The artwork processor.</param>
      /// <param name="e">The event arguments.</param>
      private void artworkProgress(object sender, ProgressEventArgs e)
      {
         if (InvokeRequired)
         {
            BeginInvoke(new EventHandler<ProgressEventArgs>(artworkProgress), new object[] { sender, e });
            return;
         }
         // Drives the overall bar, which is separate from the per-step bar handled above.
         _progressBar.Value = (int)e.ProgressPercents;
      }

      /// <summary>Invoked when the artwork has started.</summary>
      /// <param name="sender">The artwork processor.</param>
      /// <param name="e">The event arguments.</param>
      private void artworkStarted(object sender, EventArgs e)
      {
         if (InvokeRequired)
         {
            BeginInvoke(new EventHandler(artworkStarted), new object[] { sender, e });
            return;
         }
         _progressBar.Value   = 0;
         _stepTitleLabel.Text = StringTable.bop(-1715475942);
         // Cancel becomes available only once processing has started; the designer creates the
         // button disabled.
         _cancelButton.Enabled = true;
      }

      #endregion

      /// <summary>Raises the <see cref="E:System.Windows.Forms.Form.Shown"/> event.</summary>
      /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
      protected override void OnShown(EventArgs e)
      {
         base.OnShown(e);
         // The lock together with _applied keeps concurrent or repeated Shown calls from starting
         // the artwork twice.
         lock (this)
         {
            if (!_applied)
            {
               _artworkProcessor.Apply(_artworkPlugin, _pluginParameters, _areas, 1);
               _applied = true;
            }
         }
      }

      /// <summary>Gets the artwork result.</summary>
      /// <returns>If succeeded, the resulting image. Otherwise <see langword="null"/>.</returns>
      public Bitmap ResultImage()
      {
         return _bitmap;
      }

      /// <summary>Invoked when the plug-in form was cancelled.</summary>
      /// <param name="sender">The button.</param>
      /// <param name="e">The event arguments.</param>
      private void cancelButton_Click(object sender, EventArgs e)
      {
         // The button is disabled and the processor is asked to abort. Closing the dialog is left
         // to the aborted handler rather than done here.
         if (_artworkProcessor != null)
         {
            _cancelButton.Enabled = false;
            _artworkProcessor.Abort();
         }
         else Close();
      }

      #region IDisposable Members

      /// <summary>Clean up any resources being used.</summary>
      /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
      protected override void Dispose(bool disposing)
      {
         // Only designer components are disposed here; the result bitmap is not, since ResultImage
         // hands it to the caller.
         if (disposing)
            if (components != null) components.Dispose ();
         base.Dispose (disposing);
      }

      #endregion

      #region Designer generated code

      /// <summary>Creates and lays out the form's controls.</summary>
      private void InitializeComponent()
      {
         _progressBar     = new Dranefen.GUI.ProgressBar();
         _cancelButton    = new Dranefen.GUI.Button();
         _stepProgressBar = new Dranefen.GUI.ProgressBar();
         _stepTitleLabel  = new System.Windows.Forms.Label();
         _stepLabel       = new System.Windows.Forms.Label();
         ContainerPanel.SuspendLayout();
         SuspendLayout();
         //
         // ContainerPanel
         //
         ContainerPanel.Controls.Add(_stepTitleLabel);
         ContainerPanel.Controls.Add(_stepLabel);
         ContainerPanel.Controls.Add(_stepProgressBar);
         ContainerPanel.Controls.Add(_cancelButton);
         ContainerPanel.Controls.Add(_progressBar);
         ContainerPanel.Size = new Size(390, 76);
         //
         // _progressBar
         //
         _progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         _progressBar.Location = new Point(3, 32);
         _progressBar.Name = StringTable.bop(-1715477552);
         _progressBar.ProgressWrap = Dranefen.GUI.TextureWrapMode.Tile;
         _progressBar.Pushed = false;
         _progressBar.Size = new Size(380, 14);
         _progressBar.TabIndex = 0;
         _progressBar.TabStop = false;
         _progressBar.Text = StringTable.bop(-1715476253);
         _progressBar.TextAlign = ContentAlignment.MiddleCenter;
         _progressBar.TweenType = TweenType.EaseInOut;
         _progressBar.Value = 0;
         _progressBar.ValueFormat = StringTable.bop(-1715476246);
         //
         // _cancelButton
         //
         _cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
         _cancelButton.DialogResult = DialogResult.None;
         _cancelButton.Enabled = false;
         _cancelButton.Image = ImageResources.GetImage08();
         _cancelButton.Location = new Point(303, 48);
         _cancelButton.Name = StringTable.bop(-1715477577);
         _cancelButton.Size = new Size(80, 24);
         _cancelButton.SkinPath = StringTable.bop(-1715476279);
         _cancelButton.TabIndex = 1;
         _cancelButton.Text = StringTable.bop(-1715477599);
         _cancelButton.TextAlign = ContentAlignment.MiddleCenter;
         _cancelButton.Click += new EventHandler(cancelButton_Click);
         //
         // _stepProgressBar
         //
         _stepProgressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         _stepProgressBar.Location = new Point(3, 17);
         _stepProgressBar.Name = StringTable.bop(-1715477613);
         _stepProgressBar.ProgressWrap = Dranefen.GUI.TextureWrapMode.Tile;
         _stepProgressBar.Pushed = false;
         _stepProgressBar.Size = new Size(380, 14);
         _stepProgressBar.TabIndex = 2;
         _stepProgressBar.TabStop = false;
         _stepProgressBar.Text = StringTable.bop(-1715476253);
         _stepProgressBar.TextAlign = ContentAlignment.MiddleCenter;
         _stepProgressBar.TweenType = TweenType.EaseInOut;
         _stepProgressBar.Value = 0;
         _stepProgressBar.ValueFormat = StringTable.bop(-1715476246);
         //
         // _stepTitleLabel
         //
         _stepTitleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         _stepTitleLabel.Location = new Point(76, 2);
         _stepTitleLabel.Name = StringTable.bop(-1715477621);
         _stepTitleLabel.Size = new Size(307, 14);
         _stepTitleLabel.TabIndex = 4;
         _stepTitleLabel.Text = StringTable.bop(-1715477914);
         //
         // _stepLabel
         //
         _stepLabel.Location = new Point(3, 2);
         _stepLabel.Name = StringTable.bop(-1715474615);
         _stepLabel.Size = new Size(73, 14);
         _stepLabel.TabIndex = 3;
         _stepLabel.Text = StringTable.bop(-1715477929);
         //
         // ArtworkProgressForm
         //
         AutoScaleDimensions = new SizeF(6F, 13F);
         AutoScaleMode = AutoScaleMode.Font;
         CancelButton = _cancelButton;
         CanClose = false;
         CanSize = false;
         ClientSize = new Size(400, 108);
         Cursor = Cursors.AppStarting;
         Font = new Font(StringTable.bop(-1715474570), 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
         MaximumSize = new Size(1290, 745);
         Name = StringTable.bop(-1715477949);
         ShowInTaskbar = false;
         StartPosition = FormStartPosition.CenterParent;
         Text = StringTable.bop(-1715477958);
         ContainerPanel.ResumeLayout(false);
         ResumeLayout(false);
      }

      #endregion
   }
}
