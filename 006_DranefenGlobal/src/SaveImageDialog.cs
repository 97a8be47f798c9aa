/*
 * Shows a dialog that lets the user pick an output format and encoder settings for one or more
 * bitmaps, and previews the result. The constructor scales the first page into `rendered`, builds
 * the parameter panel for the target format, then fills the format combo while `isLoading` keeps
 * the combo's change handler from running. Each change of format, page or setting encodes
 * `rendered` into `previewStream` and decodes it back into the preview, so the preview shows the
 * chosen encoding's effect. OK or Enter asks before overwriting an existing file, stores the
 * parameters and closes with DialogResult.OK; the public properties then expose the chosen format,
 * codec, parameters and path.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.GUI.Components;
using Dranefen.GUI.Controls;
using Dranefen.Imaging;
using Dranefen.ImageTypes;
using Dranefen.Thumbnails;
using Dranefen.General;
using Dranefen.General.Imaging;
using Panel = System.Windows.Forms.Panel;
using PictureBox = System.Windows.Forms.PictureBox;

namespace Dranefen.Global
{
	public sealed class SaveImageDialog : SkinnedForm
	{
		private System.ComponentModel.IContainer components;

		//Gui
		private Panel bottomPanel;
		private Dranefen.GUI.Button btnOK;
		private Dranefen.GUI.Button btnCancel;

		private Panel topPanel;
		private PictureBox picPreview;
		private NumericUpDown numImage;
		private Label lblOf;
		private Label lblNImage;

		private Panel controlsPanel;
		private IconButton btnSettings;
		private Panel formatPanel;
		private Panel checkboxPanel;
		private Dranefen.GUI.CheckBox cbAutoext;
		private Panel comboPanel;
		private System.Windows.Forms.ComboBox imgCombo;
		private System.Windows.Forms.Label lblType;

		private Dranefen.GUI.Components.ToolTip toolTip;
		private Panel panel1;
		private Panel extendedPanel;

		public Control ExtendedConfiguration;
		private Panel saveasPanel;
		private Label lblSaveAs;
		private TextBox txtSaveAs;
		private Dranefen.GUI.Button btnBrowse;
		private VisionsSharer visionsSharer1;
		private Label lblMessage;

		//Data
		private ImageFormat targetFormat;
		private Bitmap rendered;
		private ImageTypeParameters imageParamsPanel;
		private MemoryStream previewStream;
		private bool autoext = true;
		private bool isLoading;
		private Bitmap[] images;
		private string targetText = string.Empty;
		private bool showSaveAs;

		//Code
		public SaveImageDialog(Bitmap[] bitmaps, ImageFormat targetFormat, bool showAutoExtension)
		{
			InitializeComponent();

			if (bitmaps == null || bitmaps.Length == 0) throw new ArgumentNullException("There are no bitmaps to save.");

			// With the checkbox hidden the extension fix is forced on, so the user cannot turn it
			// off.
			if (!showAutoExtension)
			{
				cbAutoext.Checked = true;
				checkboxPanel.Visible = false;
			}

			this.images = bitmaps;
			Label l = lblNImage;
			NumericUpDown n = numImage;
			Label lblof = lblOf;
			// The page selector appears only for more than one bitmap; its values are 1-based, so
			// three bitmaps give the range 1 to 3 and the label "of 3".
			bool b = bitmaps.Length > 1;

			lblof.Visible = b;
			l.Visible = n.Visible = b;

			numImage.Maximum = bitmaps.Length;
			lblOf.Text = string.Format("of {0}", numImage.Maximum.ToString());

			// With no requested format, the first page's own format picks the initial selection.
			if (targetFormat != null) this.targetFormat = targetFormat;
			else this.targetFormat = images[0].RawFormat;

			// The preview always works from a scaled copy of the current page, never from the full
			// bitmap.
			this.rendered = CreateScaledBitmap(images[0]);
			// Must be set before AddSupportedFilesCollection, which sets SelectedIndex and would
			// otherwise run imgCombo_SelectedIndexChanged before setup is done; that method clears
			// the flag.
			this.isLoading = true;

			this.RecreateParamsPanel();
			this.AddSupportedFilesCollection();
			// This tests the parameter, not the field. A raw format that GetTypeIndex does not
			// recognise selects index 0, so the combo's real selection is read back and, if it
			// differs, becomes the target and the parameter panel is rebuilt.
			if (targetFormat == null)
			{
				ImageFormat shown = Dranefen.General.Imaging.Extensions.SupportedImageFormats[((ImageFormatObject)imgCombo.SelectedItem).Title];
				if (shown.Guid != this.targetFormat.Guid)
				{
					this.targetFormat = shown;
					this.RecreateParamsPanel();
				}
			}
		}

		#region Gui

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wires the handlers for page number, OK, settings, auto-extension, format combo, browse
		/// and key press; OK has no DialogResult of its own, so the dialog returns OK only through
		/// TrySave.
		/// </summary>
		private void InitializeComponent()
		{
			this.bottomPanel = new Panel();
			this.lblNImage = new Label();
			this.lblOf = new Label();
			this.numImage = new NumericUpDown();
			this.btnCancel = new Dranefen.GUI.Button();
			this.btnOK = new Dranefen.GUI.Button();
			this.topPanel = new System.Windows.Forms.Panel();
			this.lblMessage = new System.Windows.Forms.Label();
			this.picPreview = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.controlsPanel = new System.Windows.Forms.Panel();
			this.btnSettings = new Dranefen.GUI.IconButton();
			this.checkboxPanel = new System.Windows.Forms.Panel();
			this.cbAutoext = new Dranefen.GUI.CheckBox();
			this.comboPanel = new System.Windows.Forms.Panel();
			this.imgCombo = new System.Windows.Forms.ComboBox();
			this.lblType = new System.Windows.Forms.Label();
			this.formatPanel = new System.Windows.Forms.Panel();
			this.toolTip = new Dranefen.GUI.Components.ToolTip();
			this.extendedPanel = new System.Windows.Forms.Panel();
			this.saveasPanel = new System.Windows.Forms.Panel();
			this.lblSaveAs = new System.Windows.Forms.Label();
			this.txtSaveAs = new System.Windows.Forms.TextBox();
			this.btnBrowse = new Dranefen.GUI.Button();
			this.visionsSharer1 = new Dranefen.GUI.Controls.VisionsSharer();
			ContainerPanel.SuspendLayout();
			bottomPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.numImage).BeginInit();
			topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this.picPreview).BeginInit();
			controlsPanel.SuspendLayout();
			checkboxPanel.SuspendLayout();
			comboPanel.SuspendLayout();
			formatPanel.SuspendLayout();
			extendedPanel.SuspendLayout();
			saveasPanel.SuspendLayout();
			this.SuspendLayout();
			this.ContainerPanel.Controls.Add(this.extendedPanel);
			this.ContainerPanel.Controls.Add(this.saveasPanel);
			this.ContainerPanel.Controls.Add(this.formatPanel);
			this.ContainerPanel.Controls.Add(this.controlsPanel);
			this.ContainerPanel.Controls.Add(this.bottomPanel);
			this.ContainerPanel.Size = new System.Drawing.Size(640, 468);
			this.toolTip.SetToolTip(this.ContainerPanel, "");
			bottomPanel.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			bottomPanel.Controls.Add(this.visionsSharer1);
			bottomPanel.Controls.Add(this.lblNImage);
			bottomPanel.Controls.Add(this.lblOf);
			bottomPanel.Controls.Add(this.numImage);
			bottomPanel.Controls.Add(this.btnCancel);
			bottomPanel.Controls.Add(this.btnOK);
			bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			bottomPanel.Location = new System.Drawing.Point(0, 438);
			bottomPanel.Name = "bottomPanel";
			bottomPanel.Size = new System.Drawing.Size(640, 30);
			bottomPanel.TabIndex = 1;
			this.toolTip.SetToolTip(bottomPanel, "");
			this.lblNImage.AutoSize = true;
			this.lblNImage.Location = new System.Drawing.Point(152, 9);
			this.lblNImage.Name = "lblNImage";
			this.lblNImage.Size = new System.Drawing.Size(31, 13);
			this.lblNImage.TabIndex = 4;
			this.lblNImage.Text = "Page";
			this.toolTip.SetToolTip(this.lblNImage, "");
			this.lblOf.AutoSize = true;
			this.lblOf.Location = new System.Drawing.Point(226, 9);
			this.lblOf.Name = "lblOf";
			this.lblOf.Size = new System.Drawing.Size(26, 13);
			this.lblOf.TabIndex = 3;
			this.lblOf.Text = "of 1";
			this.toolTip.SetToolTip(this.lblOf, "");
			this.numImage.Location = new System.Drawing.Point(184, 7);
			this.numImage.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numImage.Name = "numImage";
			this.numImage.Size = new System.Drawing.Size(42, 20);
			this.numImage.TabIndex = 2;
			this.toolTip.SetToolTip(this.numImage, "");
			this.numImage.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.numImage.ValueChanged += new EventHandler(numImage_ValueChanged);
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = null;
			this.btnCancel.Location = new System.Drawing.Point(494, 5);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(70, 22);
			this.btnCancel.SkinPath = "SaveImageDialog";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.btnCancel, "");
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.btnOK.Image = null;
			this.btnOK.Location = new System.Drawing.Point(567, 5);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(70, 22);
			this.btnOK.SkinPath = "SaveImageDialog";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.btnOK, "");
			this.btnOK.Click += new EventHandler(btnOK_Click);
			this.topPanel.Controls.Add(this.lblMessage);
			this.topPanel.Controls.Add(this.picPreview);
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.topPanel.Location = new System.Drawing.Point(0, 0);
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new System.Drawing.Size(640, 316);
			this.topPanel.TabIndex = 0;
			this.toolTip.SetToolTip(this.topPanel, "");
			this.lblMessage.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblMessage.Location = new System.Drawing.Point(18, 16);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(607, 286);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Unable to build preview";
			this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.lblMessage, "");
			this.lblMessage.Visible = false;
			this.picPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.picPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.picPreview.Location = new System.Drawing.Point(7, 6);
			this.picPreview.Name = "picPreview";
			this.picPreview.Size = new System.Drawing.Size(626, 304);
			this.picPreview.TabIndex = 0;
			this.picPreview.TabStop = false;
			this.toolTip.SetToolTip(this.picPreview, "");
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Location = new System.Drawing.Point(0, 2);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(604, 56);
			this.panel1.TabIndex = 0;
			this.toolTip.SetToolTip(this.panel1, "");
			this.controlsPanel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.controlsPanel.Controls.Add(this.btnSettings);
			this.controlsPanel.Controls.Add(this.panel1);
			this.controlsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.controlsPanel.Location = new System.Drawing.Point(0, 378);
			this.controlsPanel.Name = "controlsPanel";
			this.controlsPanel.Size = new System.Drawing.Size(640, 60);
			this.controlsPanel.TabIndex = 1;
			this.toolTip.SetToolTip(this.controlsPanel, "");
			this.btnSettings.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.btnSettings.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.btnSettings.Image = ((System.Drawing.Image)(Dranefen.GlobalConfiguration.ui.GetObject("btnSettings.Image")));
			this.btnSettings.Location = new System.Drawing.Point(604, 0);
			this.btnSettings.Name = "btnSettings";
			this.btnSettings.ShadowEnabled = ExpandedBoolean.True;
			this.btnSettings.Size = new System.Drawing.Size(32, 32);
			this.btnSettings.SkinPath = "SaveImageDialog";
			this.btnSettings.TabIndex = 1;
			this.btnSettings.Text = "iconButton1";
			this.btnSettings.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.btnSettings, "");
			this.btnSettings.Click += new EventHandler(btnSettings_Click);
			this.checkboxPanel.Controls.Add(this.cbAutoext);
			this.checkboxPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.checkboxPanel.Location = new System.Drawing.Point(457, 0);
			this.checkboxPanel.Name = "checkboxPanel";
			this.checkboxPanel.Size = new System.Drawing.Size(183, 31);
			this.checkboxPanel.TabIndex = 1;
			this.toolTip.SetToolTip(this.checkboxPanel, "");
			this.cbAutoext.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.cbAutoext.Checked = true;
			this.cbAutoext.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbAutoext.Location = new System.Drawing.Point(7, 7);
			this.cbAutoext.Name = "cbAutoext";
			this.cbAutoext.Pushed = false;
			this.cbAutoext.Size = new System.Drawing.Size(174, 17);
			this.cbAutoext.SkinPath = "Components/Inputs/Checkboxes/Auto";
			this.cbAutoext.TabIndex = 0;
			this.cbAutoext.Text = "Automatically fix extension";
			this.cbAutoext.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cbAutoext.ThreeState = false;
			this.toolTip.SetToolTip(this.cbAutoext, "");
			this.cbAutoext.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(cbAutoext_CheckedChanged);
			this.comboPanel.Controls.Add(this.imgCombo);
			this.comboPanel.Controls.Add(this.lblType);
			this.comboPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboPanel.Location = new System.Drawing.Point(0, 0);
			this.comboPanel.Name = "comboPanel";
			this.comboPanel.Size = new System.Drawing.Size(457, 31);
			this.comboPanel.TabIndex = 0;
			this.toolTip.SetToolTip(this.comboPanel, "");
			this.imgCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.imgCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.imgCombo.FormattingEnabled = true;
			this.imgCombo.Location = new System.Drawing.Point(51, 5);
			this.imgCombo.Name = "imgCombo";
			this.imgCombo.Size = new System.Drawing.Size(400, 21);
			this.imgCombo.TabIndex = 0;
			this.toolTip.SetToolTip(this.imgCombo, "");
			this.imgCombo.SelectedIndexChanged += new EventHandler(imgCombo_SelectedIndexChanged);
			this.lblType.AutoSize = true;
			this.lblType.Location = new System.Drawing.Point(4, 8);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(45, 13);
			this.lblType.TabIndex = 1;
			this.lblType.Text = "Format:";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip.SetToolTip(this.lblType, "");
			this.formatPanel.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.formatPanel.Controls.Add(this.comboPanel);
			this.formatPanel.Controls.Add(this.checkboxPanel);
			this.formatPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.formatPanel.Location = new System.Drawing.Point(0, 347);
			this.formatPanel.Name = "formatPanel";
			this.formatPanel.Size = new System.Drawing.Size(640, 31);
			this.formatPanel.TabIndex = 4;
			this.toolTip.SetToolTip(this.formatPanel, "");
			this.extendedPanel.Controls.Add(this.topPanel);
			this.extendedPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.extendedPanel.Location = new System.Drawing.Point(0, 31);
			this.extendedPanel.Name = "extendedPanel";
			this.extendedPanel.Size = new System.Drawing.Size(640, 316);
			this.extendedPanel.TabIndex = 2;
			this.toolTip.SetToolTip(this.extendedPanel, "");
			this.saveasPanel.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
			this.saveasPanel.Controls.Add(this.lblSaveAs);
			this.saveasPanel.Controls.Add(this.txtSaveAs);
			this.saveasPanel.Controls.Add(this.btnBrowse);
			this.saveasPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.saveasPanel.Location = new System.Drawing.Point(0, 0);
			this.saveasPanel.Name = "saveasPanel";
			this.saveasPanel.Size = new System.Drawing.Size(640, 31);
			this.saveasPanel.TabIndex = 0;
			this.toolTip.SetToolTip(this.saveasPanel, "");
			this.saveasPanel.Visible = false;
			this.lblSaveAs.AutoSize = true;
			this.lblSaveAs.Location = new System.Drawing.Point(4, 8);
			this.lblSaveAs.Name = "lblSaveAs";
			this.lblSaveAs.Size = new System.Drawing.Size(53, 13);
			this.lblSaveAs.TabIndex = 2;
			this.lblSaveAs.Text = "Save as:";
			this.lblSaveAs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip.SetToolTip(this.lblSaveAs, "");
			this.txtSaveAs.Location = new System.Drawing.Point(63, 5);
			this.txtSaveAs.Name = "txtSaveAs";
			this.txtSaveAs.ReadOnly = true;
			this.txtSaveAs.Size = new System.Drawing.Size(487, 20);
			this.txtSaveAs.TabIndex = 0;
			this.toolTip.SetToolTip(this.txtSaveAs, "");
			this.btnBrowse.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.btnBrowse.Image = null;
			this.btnBrowse.Location = new System.Drawing.Point(556, 4);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(80, 22);
			this.btnBrowse.SkinPath = "SaveImageDialog";
			this.btnBrowse.TabIndex = 1;
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.btnBrowse, "");
			this.btnBrowse.Click += new EventHandler(btnBrowse_Click);
			this.visionsSharer1.Location = new System.Drawing.Point(4, 3);
			this.visionsSharer1.Name = "visionsSharer1";
			this.visionsSharer1.Size = new System.Drawing.Size(125, 24);
			this.visionsSharer1.TabIndex = 5;
			this.toolTip.SetToolTip(this.visionsSharer1, "");
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.CanSize = false;
			this.ClientSize = new System.Drawing.Size(650, 500);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(1290, 745);
			this.Name = "SaveImageDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Save image";
			this.KeyPress += new KeyPressEventHandler(SaveImageDialog_KeyPress);
			ContainerPanel.ResumeLayout(false);
			bottomPanel.ResumeLayout(false);
			bottomPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this.numImage).EndInit();
			topPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this.picPreview).EndInit();
			controlsPanel.ResumeLayout(false);
			controlsPanel.PerformLayout();
			checkboxPanel.ResumeLayout(false);
			checkboxPanel.PerformLayout();
			comboPanel.ResumeLayout(false);
			comboPanel.PerformLayout();
			formatPanel.ResumeLayout(false);
			extendedPanel.ResumeLayout(false);
			saveasPanel.ResumeLayout(false);
			saveasPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Docks a supplied control along the right edge of the preview area, beside the
		/// fill-docked preview panel, with layout suspended while it is inserted.
		/// </summary>
		public void SetExtendedConfiguration(System.Windows.Forms.Control configUserControl)
		{
			configUserControl.Dock = System.Windows.Forms.DockStyle.Right;
			configUserControl.BackColor = System.Drawing.Color.FromArgb(235, 235, 235);
			this.extendedPanel.SuspendLayout();
			this.extendedPanel.Controls.Add(configUserControl);
			this.extendedPanel.Controls.SetChildIndex(configUserControl, 2);
			this.extendedPanel.ResumeLayout(true);
		}

		/// <summary>
		/// The target size is the preview box clamped to the source, so small images are never
		/// enlarged. Example: a 400x1000 source in a 626x304 box gives a 400x304 fit, and ratio =
		/// min(1.565, 0.304) = 0.304 picks HighQualityBilinear; below 0.25 bicubic is used.
		/// </summary>
		private Bitmap CreateScaledBitmap(Bitmap source)
		{
			Size size = this.picPreview.Size;
			size.Height = Math.Min(source.Height, size.Height);
			size.Width = Math.Min(source.Width, size.Width);

			ThumbnailAttributes resizeOptions = new ThumbnailAttributes(size, ThumbnailFitTypes.Fit)
			{ LeaveEmptyRegions = false };

			double ratio = Math.Min((double)picPreview.Width / source.Width, (double)picPreview.Height / source.Height);

			if(ratio < 0.25) resizeOptions.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
			else if(ratio < 0.5) resizeOptions.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
			else resizeOptions.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

			resizeOptions.BackgroundBrush = new SolidBrush(picPreview.BackColor);


			return ThumbnailCreator.FromImage(source, resizeOptions);
		}

		private void imageParamsPanel_SettingChanged(object sender, EventArgs e)
		{
			UpdatePreview();
		}

		/// <summary>
		/// The stream stays open while the preview is shown because an Image made by
		/// Image.FromStream needs its stream for its lifetime; it is closed only here or when
		/// replaced.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);

			//Destrói os recursos da imagem renderizada.
			if (previewStream != null) previewStream.Close();
		}

		/// <summary>
		/// Encodes a copy of `rendered` so the scaled page is not changed, using the panel's codec
		/// and parameters when it has any and the format's default encoder otherwise. On any
		/// failure the preview is cleared and the error text is shown instead.
		/// </summary>
		private void UpdatePreview()
		{
			if(previewStream != null) previewStream.Close();

			try
			{
				Dranefen.General.InvokeManager.SetVisible(this.lblMessage, false);

				previewStream = new MemoryStream();
				Bitmap tempBmp = Dranefen.Imaging.ImagingHelpers.FastImageCopy(rendered);

				if(imageParamsPanel.Parameters != null)
					tempBmp.Save(previewStream, imageParamsPanel.Codec, imageParamsPanel.Parameters);
				else
					tempBmp.Save(previewStream, targetFormat);

				this.picPreview.BackgroundImage = Image.FromStream(previewStream);
			}
			catch (Exception ex)
			{
				this.picPreview.BackgroundImage = null;
				Dranefen.General.InvokeManager.SetText(this.lblMessage, "Unable to create preview: " + ex.Message);
				Dranefen.General.InvokeManager.SetVisible(this.lblMessage, true);
			}
		}

		/// <summary>
		/// The old panel is removed and disposed first. Only JPEG gets a visible quality panel and
		/// the controls row; other formats get a panel built from the format's codec that is never
		/// added to the form, and the row is hidden. Needs a non-null targetFormat.
		/// </summary>
		private void RecreateParamsPanel()
		{
			int index = this.panel1.Controls.IndexOf(this.imageParamsPanel);
			if (index > -1)
			{
				this.panel1.Controls.RemoveAt(index);
				imageParamsPanel.Dispose();
			}

			bool visibleBtn = false;
			
			if (targetFormat.Guid == ImageFormat.Jpeg.Guid)
			{
				this.imageParamsPanel = new JPEGQualityParamsPanel();
				visibleBtn = true;
			}
			else this.imageParamsPanel = new ImageTypeParameters(Dranefen.Imaging.ImagingHelpers.GetCodecFromFormat(targetFormat));

			this.controlsPanel.Visible = visibleBtn;
			if (visibleBtn)
			{
				this.imageParamsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
				imageParamsPanel.SettingChanged += new EventHandler(imageParamsPanel_SettingChanged);
				this.panel1.Controls.Add(imageParamsPanel);
			}
		}

		/// <summary>
		/// Maps a format to a combo index, which relies on the order of
		/// GetSupportedImageFilesTitles; any format not listed here returns 0.
		/// </summary>
		public static int GetTypeIndex(ImageFormat format)
		{
			if (format.Guid == ImageFormat.Tiff.Guid) return 3;
			if (format.Guid == ImageFormat.Bmp.Guid) return 2;
			if (format.Guid == ImageFormat.Png.Guid) return 1;
			if (format.Guid == ImageFormat.Gif.Guid) return 4;
			return 0;
		}

		public ImageFormat TargetFormat { get { return targetFormat; } }
		public ImageCodecInfo Codec { get { return (imageParamsPanel == null) ? null : imageParamsPanel.Codec; } }
		public EncoderParameters Parameters { get { return (imageParamsPanel == null) ? null : imageParamsPanel.Parameters; } }
		public bool HasSettings { get { return (imageParamsPanel == null) ? false : imageParamsPanel.HasSettings; } }
		public bool AutoExtension { get { return autoext; } }
		[System.ComponentModel.DefaultValue("")]
		public string SaveAs { get { return targetText; } set { targetText = value; txtSaveAs.Text = value; } }
		[System.ComponentModel.DefaultValue(false)]
		public bool ShowSaveAs { get { return showSaveAs; } set { showSaveAs = value; saveasPanel.Visible = value; } }

		/// <summary>
		/// The old panel's event calls are reset before RecreateParamsPanel disposes it.
		/// </summary>
		private void imgCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (isLoading) return;

			ImageFormatObject selItem = imgCombo.SelectedItem as ImageFormatObject;
			this.targetFormat = Dranefen.General.Imaging.Extensions.SupportedImageFormats[selItem.Title];
			if (this.AutoExtension)
			{
				try
				{
					// For example "photo.png" becomes "photo.jpg"; exceptions here, such as from a
					// path with invalid characters, leave SaveAs unchanged.
					this.SaveAs = Path.ChangeExtension(this.SaveAs, selItem.Extensions[0]);
				}
				catch { }
			}

			if (imageParamsPanel != null) imageParamsPanel.ResetEventCalls();
			this.RecreateParamsPanel();
			this.UpdatePreview();
		}

		private void btnSettings_Click(object sender, EventArgs e)
		{
			if (imageParamsPanel != null) imageParamsPanel.ResetSettings();
		}

		private void cbAutoext_CheckedChanged(object sender, EventArgs e)
		{
			autoext = cbAutoext.Checked;
			if (this.AutoExtension)
			{
				try
				{
					this.SaveAs = Path.ChangeExtension(this.SaveAs, ((ImageFormatObject)imgCombo.SelectedItem).Extensions[0]);
				}
				catch { }
			}
		}

		protected override void OnShown(EventArgs e)
		{
			this.UpdatePreview();
			base.OnShown(e);
		}

		/// <summary>
		/// Converts the 1-based page number to an array index and disposes the previous scaled
		/// bitmap before replacing it.
		/// </summary>
		private void numImage_ValueChanged(object sender, EventArgs e)
		{
			if (rendered != null) rendered.Dispose();
			rendered = CreateScaledBitmap(images[(int)(this.numImage.Value - 1)]);
			this.UpdatePreview();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			this.TrySave();
		}

		/// <summary>
		/// Declining the overwrite leaves the dialog open. Parameters are saved before closing so
		/// they reflect the settings at confirmation; an empty SaveAs does not exist on disk and so
		/// passes the check.
		/// </summary>
		private void TrySave()
		{
			bool save = true;

			if (File.Exists(this.SaveAs))
			{
				DialogResultType dlg = MsgBox.Show(
					"This file already exists on folder. Do you want to replace it?",
					"File exists",
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Question, this);

				if (dlg != DialogResultType.OK) save = false;
			}

			if (save && imageParamsPanel != null)
			{
				imageParamsPanel.SaveCurrentParameters();
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}
		}

		/// <summary>
		/// The file dialog's own overwrite prompt is off because TrySave asks instead; the filter
		/// pairs the combo's text with the selected format's patterns.
		/// </summary>
		private void btnBrowse_Click(object sender, EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.OverwritePrompt = false;
			sfd.CheckPathExists = true;

			ImageFormatObject selItem = imgCombo.SelectedItem as ImageFormatObject;

			string exts = Dranefen.General.Imaging.Extensions.GetFormatExtensions(selItem.Title, string.Empty, string.Empty, " (", "*.)");
			string formatString = string.Format("{0}|{1}", this.imgCombo.Text, exts);

			sfd.Filter = formatString;
			sfd.FileName = txtSaveAs.Text;
			sfd.AddExtension = cbAutoext.Checked;

			if (sfd.ShowDialog() == DialogResult.OK)
			{
				this.SaveAs = sfd.FileName;
			}

			sfd.Dispose();
		}

		/// <summary>
		/// Enter confirms like OK; KeyPreview lets the form see the key before the focused control
		/// does.
		/// </summary>
		private void SaveImageDialog_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				e.Handled = true;
				this.TrySave();
			}
		}
		#endregion Gui

		/// <summary>
		/// Adds one combo item per supported title, then selects the item for targetFormat and ends
		/// the loading phase.
		/// </summary>
		private void AddSupportedFilesCollection()
		{
			string[] extensions = Dranefen.General.Imaging.Extensions.GetSupportedImageFilesTitles();
			foreach (string item in extensions)
			{
				this.imgCombo.Items.Add(new ImageFormatObject(item,
																Dranefen.General.Imaging.Extensions.GetFormatExtensions(item),
																Dranefen.General.Imaging.Extensions.GetFormatExtensionsArray(item)));
			}
			imgCombo.SelectedIndex = GetTypeIndex(targetFormat);
			isLoading = false;
		}
	}
}
