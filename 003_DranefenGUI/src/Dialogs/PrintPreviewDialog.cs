/*
 * Shows images in a print preview, lets the user choose which pages to print and sends them to a
 * printer. The SetImage overloads take file paths, in-memory images or opaque keys and build imgs,
 * with one PrintItem per frame of each image. Preview and printing share a single PrintPage
 * handler. During UpdatePreview, where isPreviewing is set, it draws the item at ix. While
 * printing, it draws printingitemssequence[printIndex] and advances printIndex. The handler first
 * asks the optional ImageRequestHandler for a bitmap, falls back to decoding the item itself, and
 * fits the result inside the margin or page bounds. A background thread fills the selection page
 * with check boxes whose state feeds selectedPrintingitems, which Print turns into the page
 * sequence; SetImage has to run before Show or ShowDialog, because both refuse to open on an empty
 * list.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Threading;
using Dranefen.GUI.Dialogs;
using Dranefen.General;
using Dranefen.Thumbnails;

namespace Dranefen.GUI.Dialogs
{
    /// <summary>
    /// Represents a print preview dialog.
    /// </summary>
    public sealed class PrintPreviewDialog : SkinnedForm
    {
        /// <summary>
        /// Occurs when an image is required for preview.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="ImageRequestEventArgs"/> that contains the event data</param>
        public delegate void ImageRequestHandler(object sender, ImageRequestEventArgs e);

        /// <summary>
        /// Represents an image request event arguments.
        /// </summary>
        public class ImageRequestEventArgs : EventArgs
        {
            /// <summary>
            /// Key looked up in info by the item's Source or ImagePath; it stays null when no
            /// mapping was registered for that item.
            /// </summary>
            private object imageKey;
            private int frame;
            private int imageIndex;
            private bool isPreview;
            private Bitmap bitmap;
            /// <summary>
            /// Starts true, so after drawing, the PrintPage handler disposes the supplied Image
            /// unless the handler sets this to false.
            /// </summary>
            private bool disposeOnFinish = true;

            /// <summary>
            /// Initializes a new instance of the image request event arguments.
            /// </summary>
            public ImageRequestEventArgs(object imageKey, int frame, int imageIndex, bool isPreview)
            {
                // The identifying values have private setters and are fixed here; a handler can
                // only write Image and DisposeOnFinish.
                this.ImageKey = imageKey;
                this.Frame = frame;
                this.ImageIndex = imageIndex;
                this.IsPreview = isPreview;
            }

            /// <summary>
            /// Image's key / path.
            /// </summary>
            public object ImageKey
            {
                get
                {
                    return this.imageKey;
                }
                private set
                {
                    this.imageKey = value;
                }
            }

            /// <summary>
            /// Gif frame.
            /// </summary>
            public int Frame
            {
                get
                {
                    return this.frame;
                }
                private set
                {
                    this.frame = value;
                }
            }

            /// <summary>
            /// Index.
            /// </summary>
            public int ImageIndex
            {
                get
                {
                    return this.imageIndex;
                }
                private set
                {
                    this.imageIndex = value;
                }
            }

            /// <summary>
            /// Whether the request is made in preview or while printing.
            /// </summary>
            public bool IsPreview
            {
                get
                {
                    return this.isPreview;
                }
                private set
                {
                    this.isPreview = value;
                }
            }

            /// <summary>
            /// The image to preview.
            /// </summary>
            public Bitmap Image
            {
                get
                {
                    return this.bitmap;
                }
                // When the handler leaves this null, the PrintPage handler falls back to decoding
                // the item's Source or file path itself.
                set
                {
                    this.bitmap = value;
                }
            }

            /// <summary>
            /// Identifies whether you would like this class to auto dispose the image after it's drawn to the preview dialog.
            /// If false, the dialog will not dispose the image, you must call Dispose manually to release its memory.
            /// Default value is True.
            /// </summary>
            public bool DisposeOnFinish
            {
                get
                {
                    return this.disposeOnFinish;
                }
                set
                {
                    this.disposeOnFinish = value;
                }
            }
        }

        /// <summary>
        /// Represents a single image in the dialog.
        /// </summary>
        private sealed class PrintItem
        {
            /// <summary>
            /// Stays false until setAutoSize runs; the PrintPage handler uses it to compute sizes
            /// only on the first draw of each item.
            /// </summary>
            private bool autoConfig;
            private Image img;
            /// <summary>
            /// Index of the frame within the source image that this item prints.
            /// </summary>
            private int num;
            /// <summary>
            /// For the key-only SetImage overload this holds the string index used as a key in
            /// info, not a file path.
            /// </summary>
            private string path;
            private float x;
            private float y;
            private float defActualX;
            private float defActualY;
            private float horizontalRes;
            private float verticalRes;
            /// <summary>
            /// Starts true, so new items fit inside the margin bounds, which matches the auto check
            /// box being checked initially.
            /// </summary>
            private bool usePage = true;

            /// <summary>
            /// Initializes a new item from an image.
            /// </summary>
            public PrintItem(Image source, int gifFrame)
            {
                // In-memory variant: path stays null, so the PrintPage handler looks up info by
                // the Source reference.
                this.img = source;
                this.num = gifFrame;
            }

            /// <summary>
            /// Initializes a new item from an image path.
            /// </summary>
            public PrintItem(string imagePath, int gifFrame)
            {
                // Path variant: img stays null, and the image is reopened from this path on every
                // draw when the dialog is in path mode.
                this.path = imagePath;
                this.num = gifFrame;
            }

            /// <summary>
            /// Image.
            /// </summary>
            public Image Source
            {
                get
                {
                    return this.img;
                }
            }

            /// <summary>
            /// Gif frame.
            /// </summary>
            public int Frame
            {
                get
                {
                    return this.num;
                }
            }

            /// <summary>
            /// Source image path.
            /// </summary>
            public string ImagePath
            {
                get
                {
                    return this.path;
                }
            }

            /// <summary>
            /// Whether the current settings are automatic.
            /// </summary>
            public bool Auto
            {
                get
                {
                    return this.autoConfig;
                }
            }

            /// <summary>
            /// X size.
            /// </summary>
            public float X
            {
                get
                {
                    return this.x;
                }
            }

            /// <summary>
            /// Sets the X size.
            /// </summary>
            public void SetX(float size)
            {
                this.x = size;
            }

            /// <summary>
            /// Y size.
            /// </summary>
            public float Y
            {
                get
                {
                    return this.y;
                }
            }

            /// <summary>
            /// Sets the Y size.
            /// </summary>
            public void SetY(float size)
            {
                this.y = size;
            }

            /// <summary>
            /// Whether to print without margin.
            /// </summary>
            public bool UseMargin
            {
                get
                {
                    // The inverse of usePage, so it is true when the item is set to fill the whole
                    // page bounds.
                    return !this.usePage;
                }
            }

            /// <summary>
            /// Whether the image will be printed within the given page margins.
            /// </summary>
            public bool UseMarginBounds
            {
                get
                {
                    return this.usePage;
                }
            }

            /// <summary>
            /// Sets value that indicates whether the image will be printed within the given page margins when used the default automatic settings.
            /// </summary>
            public void setUsePageMargins(bool value)
            {
                // Called for the current item by _auto_CheckedChanged and for every item by
                // ApplySettings.
                this.usePage = value;
            }

            /// <summary>
            /// Default actual size in Xs.
            /// </summary>
            public float ActualPrintedSizeX
            {
                get
                {
                    return this.defActualX;
                }
            }

            /// <summary>
            /// Sets the default actual size in Xs.
            /// </summary>
            private void setActualPrintedSizeX(float size)
            {
                this.defActualX = size;
            }

            /// <summary>
            /// Default actual size in Ys.
            /// </summary>
            public float ActualPrintedSizeY
            {
                get
                {
                    return this.defActualY;
                }
            }

            /// <summary>
            /// Sets the default actual size in Ys.
            /// </summary>
            private void setActualPrintedSizeY(float size)
            {
                this.defActualY = size;
            }

            /// <summary>
            /// DPI on X axis.
            /// </summary>
            public float HorizontalResolution
            {
                get
                {
                    return this.horizontalRes;
                }
            }

            /// <summary>
            /// Sets the DPI on X axis.
            /// </summary>
            private void setHorizontalResolution(float resolution)
            {
                this.horizontalRes = resolution;
            }

            /// <summary>
            /// DPI on Y axis.
            /// </summary>
            public float VerticalResolution
            {
                get
                {
                    return this.verticalRes;
                }
            }

            /// <summary>
            /// Sets the DPI on Y axis.
            /// </summary>
            private void setVerticalResolution(float resolution)
            {
                this.verticalRes = resolution;
            }

            /// <summary>
            /// Generate positioning values.
            /// </summary>
            /// <param name="def"><para>Size of the image.</para><para>DPI values can be set if given size is a physical unit.</para></param>
            /// <param name="horizontalResolution">DPI on X axis.</param>
            /// <param name="verticalResolution">DPI on Y axis.</param>
            public void setAutoSize(SizeF def, float horizontalResolution, float verticalResolution)
            {
                // Forwards width and height unchanged to the float overload.
                this.setAutoSize(def.Width, def.Height, horizontalResolution, verticalResolution);
            }

            /// <summary>
            /// Generate positioning values.
            /// </summary>
            /// <param name="xdef">Size of the image on X axis.</param>
            /// <param name="ydef">Size of the image on Y axis.</param>
            /// <param name="horizontalResolution">DPI on X axis.</param>
            /// <param name="verticalResolution">DPI on Y axis.</param>
            public void setAutoSize(float xdef, float ydef, float horizontalResolution, float verticalResolution)
            {
                // X and the actual printed size receive the same width, and Y and its actual size
                // the same height. For a 600x400 pixel bitmap at 300 dpi, the PrintPage handler
                // passes 2 by 1.333, because it divides the pixel size by the resolution.
                float loc = xdef;
                float width = xdef;
                SetX(loc);
                setActualPrintedSizeX(width);
                float height = ydef;
                float height2 = ydef;
                SetY(height);
                setActualPrintedSizeY(height2);
                setHorizontalResolution(horizontalResolution);
                setVerticalResolution(verticalResolution);
                // Marks the item as configured, so the PrintPage handler skips this step and the
                // check box sync on later draws.
                autoConfig = true;
            }
        }

        /// <summary>
        /// Disposed in Dispose when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private PrintPreviewControl previewControl;
        private GroupBox previewGroup;
        private Button cancelButt;
        private Button pSetButt;
        private Button printButt;
        /// <summary>
        /// The one PrintDocument shared by the preview control, the page setup dialog and printing;
        /// its PrintPage event does all of the drawing.
        /// </summary>
        private PrintDocument prevDoc;
        private System.Windows.Forms.PageSetupDialog pageSetups;
        private CheckBox auto;
        private GroupBox optionsCont;
        private Button selNoneButt;
        private Button selAllButt;
        private PanelsHost optionsPane;
        private HostedPanel optionsFrst;
        private HostedPanel optionsSec;
        /// <summary>
        /// Holds one CheckedPictureBox per item, added in item order, so a box's position in
        /// Controls doubles as its zero-based item index.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel selectedItems;
        private Button prevC;
        /// <summary>
        /// One-based page number shown to the user; the idle callback subtracts one to get ix.
        /// </summary>
        private System.Windows.Forms.NumericUpDown printIndexer;
        private System.Windows.Forms.Label pgNumLabel;
        private System.Windows.Forms.Label selectedItemsCount;
        private System.Windows.Forms.Label selectionHint;
        private System.Windows.Forms.Panel optionsHolder;
        private System.Windows.Forms.Panel resizePane;

        /// <summary>
        /// Interval, in milliseconds, between preview updates.
        /// </summary>
        private int update = 50;
        private string docName = string.Empty;
        /// <summary>
        /// One entry per printable page, that is one per image frame; ix, printingitemssequence and
        /// selectedPrintingitems all index into it.
        /// </summary>
        private List<PrintItem> imgs = new List<PrintItem>();
        /// <summary>
        /// Zero-based indices checked on the selection page; the add and remove helpers keep it
        /// free of duplicates.
        /// </summary>
        private List<int> selectedPrintingitems = new List<int>();
        /// <summary>
        /// Zero-based indices, in print order, that Print builds from the chosen print range and
        /// the PrintPage handler walks through.
        /// </summary>
        private List<int> printingitemssequence = new List<int>();
        /// <summary>
        /// A default object to preserve mutual-exclusion synchronization.
        /// </summary>
        private object lockobj = new object();
        /// <summary>
        /// Zero-based index of the item currently shown in the preview.
        /// </summary>
        private int ix;
        /// <summary>
        /// Image will not reload when true.
        /// </summary>
        private bool sLock;
        /// <summary>
        /// Set while the code changes controls itself, so the check box and page number handlers
        /// return early instead of reacting.
        /// </summary>
        private bool ignoreChange;
        /// <summary>
        /// Polled by the loader loop once per item so it can stop early.
        /// </summary>
        private bool cancelAsyncSelection;
        private Thread loaderThread;
        /// <summary>
        /// Set when the selection thumbnails have been started; fastUpdate clears it so a new image
        /// list gets loaded again.
        /// </summary>
        private bool loadingEnded;
        /// <summary>
        /// Image size divided by its resolution, recomputed on every draw and handed to
        /// setAutoSize.
        /// </summary>
        private SizeF physSize;
        /// <summary>
        /// Bounds reported by the most recent PrintPage call, exposed through MarginBounds and
        /// PageBounds; they are empty until the first page is drawn.
        /// </summary>
        private Rectangle margin;
        private Rectangle page;
        private Size selImgSize = new Size(128, 128);
        private Font font;
        /// <summary>
        /// Position in printingitemssequence of the next page to print.
        /// </summary>
        private int printIndex;
        /// <summary>
        /// True only while UpdatePreview runs ComputePreview, so the PrintPage handler draws a
        /// single page at ix.
        /// </summary>
        private bool isPreviewing;
        /// <summary>
        /// True when items were built from file paths: images are opened from disk on each draw,
        /// and selection thumbnails come from ThumbnailsManager.
        /// </summary>
        private bool usingThumbPaths;
        /// <summary>
        /// Created lazily by BeginUpdatePreview to merge bursts of refresh requests into one
        /// UpdatePreview call.
        /// </summary>
        private OnIdleCommand cmd;
        /// <summary>
        /// Separate 200 ms idle command that delays reacting to the page number box until the user
        /// stops changing it.
        /// </summary>
        private OnIdleCommand cmdNumAsync;
        /// <summary>
        /// Set while a box is being added, so the SelectionChanged event raised by setting Selected
        /// does not edit selectedPrintingitems.
        /// </summary>
        private bool ignoreImageFrames;
        private ImageRequestHandler imageRequest;
        /// <summary>
        /// Maps an Image reference, file path or index string to the caller's key; the dictionary
        /// and key-list overloads of SetImage fill it.
        /// </summary>
        private Dictionary<object, object> info = new Dictionary<object, object>();
        /// <summary>
        /// Builds the controls and sets a 12-point generic sans-serif font as the initial
        /// DocumentNameFont.
        /// </summary>
        public PrintPreviewDialog()
        {
            this.InitializeComponent();
            this.font = new Font(FontFamily.GenericSansSerif, 12.0f);
        }

        /// <summary>
        /// Takes custom action, disposes resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose, not from the finalizer
            // path.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out two hosted panels. The first holds the preview and an options strip with the
        /// auto check box and page number box; the second holds the selection grid. prevC switches
        /// between the two panels. It also wires the PrintPage, page number, check box and button
        /// events, and layout is suspended until every control is configured.
        /// </summary>
        private void InitializeComponent()
        {
            this.previewControl = new PrintPreviewControl();
            this.prevDoc = new PrintDocument();
            this.previewGroup = new GroupBox();
            this.optionsHolder = new System.Windows.Forms.Panel();
            this.optionsCont = new GroupBox();
            this.resizePane = new System.Windows.Forms.Panel();
            this.printIndexer = new System.Windows.Forms.NumericUpDown();
            this.pgNumLabel = new System.Windows.Forms.Label();
            this.auto = new CheckBox();
            this.pSetButt = new Button();
            this.cancelButt = new Button();
            this.pageSetups = new System.Windows.Forms.PageSetupDialog();
            this.prevC = new Button();
            this.selNoneButt = new Button();
            this.selAllButt = new Button();
            this.optionsPane = new PanelsHost();
            this.optionsFrst = new HostedPanel();
            this.optionsSec = new HostedPanel();
            this.selectedItemsCount = new System.Windows.Forms.Label();
            this.selectedItems = new System.Windows.Forms.FlowLayoutPanel();
            this.selectionHint = new System.Windows.Forms.Label();
            this.printButt = new Button();
            this.ContainerPanel.SuspendLayout();
            this.previewGroup.SuspendLayout();
            this.optionsHolder.SuspendLayout();
            this.optionsCont.SuspendLayout();
            this.resizePane.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.printIndexer).BeginInit();
            this.optionsPane.SuspendLayout();
            this.optionsFrst.SuspendLayout();
            this.optionsSec.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContainerPanel
            // 
            this.ContainerPanel.Controls.Add(this.pSetButt);
            this.ContainerPanel.Controls.Add(this.prevC);
            this.ContainerPanel.Controls.Add(this.cancelButt);
            this.ContainerPanel.Controls.Add(this.printButt);
            this.ContainerPanel.Controls.Add(this.optionsPane);
            this.ContainerPanel.Size = new Size(478, 492);
            // 
            // previewControl
            // 
            this.previewControl.Dock = DockStyle.Fill;
            this.previewControl.Document = this.prevDoc;
            this.previewControl.Location = new Point(0, 0);
            this.previewControl.Name = r.fs(-1841982167);
            this.previewControl.PageInfo = null;
            this.previewControl.Size = new Size(478, 407);
            this.previewControl.TabIndex = 0;
            this.previewControl.Text = r.fs(-1841982152);
            // 
            // prevDoc
            // 
            this.prevDoc.DocumentName = r.fs(-1841984441);
            this.prevDoc.PrintPage += new PrintPageEventHandler(this._prevDoc_PrintPage);
            // 
            // previewGroup
            // 
            this.previewGroup.CaptionColor = Color.FromArgb(20, 20, 20);
            this.previewGroup.Controls.Add(this.previewControl);
            this.previewGroup.Controls.Add(this.optionsHolder);
            this.previewGroup.Dock = DockStyle.Fill;
            this.previewGroup.Location = new Point(0, 0);
            this.previewGroup.Name = r.fs(-1841981987);
            this.previewGroup.Size = new Size(478, 461);
            this.previewGroup.TabIndex = 2;
            this.previewGroup.Text = r.fs(-1841981987);
            // 
            // optionsHolder
            // 
            this.optionsHolder.Controls.Add(this.optionsCont);
            this.optionsHolder.Dock = DockStyle.Bottom;
            this.optionsHolder.Location = new Point(0, 407);
            this.optionsHolder.Name = r.fs(-1841981969);
            this.optionsHolder.Size = new Size(478, 54);
            this.optionsHolder.TabIndex = 1;
            // 
            // optionsCont
            // 
            this.optionsCont.CaptionColor = Color.FromArgb(20, 20, 20);
            this.optionsCont.Controls.Add(this.resizePane);
            this.optionsCont.Controls.Add(this.auto);
            this.optionsCont.Dock = DockStyle.Fill;
            this.optionsCont.Location = new Point(0, 0);
            this.optionsCont.Name = r.fs(-1841981958);
            this.optionsCont.Size = new Size(478, 54);
            this.optionsCont.TabIndex = 1;
            this.optionsCont.Text = r.fs(-1841982070);
            // 
            // resizePane
            // 
            this.resizePane.Controls.Add(this.printIndexer);
            this.resizePane.Controls.Add(this.pgNumLabel);
            this.resizePane.Location = new Point(364, 17);
            this.resizePane.Name = r.fs(-1841982052);
            this.resizePane.Size = new Size(98, 26);
            this.resizePane.TabIndex = 14;
            // 
            // printIndexer
            // 
            this.printIndexer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.printIndexer.Location = new Point(41, 3);
            this.printIndexer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.printIndexer.Name = r.fs(-1841982040);
            this.printIndexer.Size = new Size(54, 20);
            this.printIndexer.TabIndex = 0;
            this.printIndexer.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.printIndexer.ValueChanged += new EventHandler(this._indField_ValueChanged);
            // 
            // pgNumLabel
            // 
            this.pgNumLabel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pgNumLabel.AutoSize = true;
            this.pgNumLabel.Location = new Point(5, 5);
            this.pgNumLabel.Name = r.fs(-1841982025);
            this.pgNumLabel.Size = new Size(35, 13);
            this.pgNumLabel.TabIndex = 12;
            this.pgNumLabel.Text = r.fs(-1841982903);
            // 
            // auto
            // 
            this.auto.BaseColor = Color.FromArgb(20, 20, 20);
            this.auto.Checked = true;
            this.auto.CheckState = CheckState.Checked;
            this.auto.Location = new Point(7, 22);
            this.auto.Name = r.fs(-1841982883);
            this.auto.Pushed = false;
            this.auto.Size = new Size(110, 17);
            this.auto.SkinPath = r.fs(-1841983957);
            this.auto.TabIndex = 12;
            this.auto.Text = r.fs(-1841982875);
            this.auto.TextAlign = ContentAlignment.MiddleLeft;
            this.auto.ThreeState = false;
            this.auto.CheckedChanged += new CheckBox.CheckedChangedHandler(this._auto_CheckedChanged);
            // 
            // pSetButt
            // 
            this.pSetButt.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.pSetButt.BaseColor = Color.FromArgb(20, 20, 20);
            this.pSetButt.Image = null;
            this.pSetButt.Location = new Point(3, 466);
            this.pSetButt.Name = r.fs(-1841982962);
            this.pSetButt.Size = new Size(89, 22);
            this.pSetButt.SkinPath = r.fs(-1841985912);
            this.pSetButt.TabIndex = 1;
            this.pSetButt.Text = r.fs(-1841982949);
            this.pSetButt.TextAlign = ContentAlignment.MiddleCenter;
            this.pSetButt.Click += new EventHandler(this._pSetButt_Click);
            // 
            // cancelButt
            // 
            this.cancelButt.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cancelButt.BaseColor = Color.FromArgb(20, 20, 20);
            this.cancelButt.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButt.Image = c.du();
            this.cancelButt.Location = new Point(308, 466);
            this.cancelButt.Name = r.fs(-1841985800);
            this.cancelButt.Size = new Size(80, 22);
            this.cancelButt.SkinPath = r.fs(-1841985912);
            this.cancelButt.TabIndex = 3;
            this.cancelButt.Text = r.fs(-1841986090);
            this.cancelButt.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // pageSetups
            // 
            this.pageSetups.Document = this.prevDoc;
            // 
            // prevC
            // 
            this.prevC.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.prevC.BaseColor = Color.FromArgb(20, 20, 20);
            this.prevC.Image = null;
            this.prevC.Location = new Point(95, 466);
            this.prevC.Name = r.fs(-1841982934);
            this.prevC.Size = new Size(89, 22);
            this.prevC.SkinPath = r.fs(-1841985912);
            this.prevC.TabIndex = 2;
            this.prevC.Text = r.fs(-1841982924);
            this.prevC.TextAlign = ContentAlignment.MiddleCenter;
            this.prevC.Click += new EventHandler(this._prevC_Click);
            // 
            // selNoneButt
            // 
            this.selNoneButt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.selNoneButt.BaseColor = Color.FromArgb(20, 20, 20);
            this.selNoneButt.Image = null;
            this.selNoneButt.Location = new Point(419, 3);
            this.selNoneButt.Name = r.fs(-1841982783);
            this.selNoneButt.Size = new Size(55, 22);
            this.selNoneButt.SkinPath = r.fs(-1841985912);
            this.selNoneButt.TabIndex = 2;
            this.selNoneButt.Text = r.fs(-1841982739);
            this.selNoneButt.TextAlign = ContentAlignment.MiddleCenter;
            this.selNoneButt.Click += new EventHandler(this._selNone_Click);
            // 
            // selAllButt
            // 
            this.selAllButt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.selAllButt.BaseColor = Color.FromArgb(20, 20, 20);
            this.selAllButt.Image = null;
            this.selAllButt.Location = new Point(362, 3);
            this.selAllButt.Name = r.fs(-1841982750);
            this.selAllButt.Size = new Size(55, 22);
            this.selAllButt.SkinPath = r.fs(-1841985912);
            this.selAllButt.TabIndex = 1;
            this.selAllButt.Text = r.fs(-1841982833);
            this.selAllButt.TextAlign = ContentAlignment.MiddleCenter;
            this.selAllButt.Click += new EventHandler(this._selAll_Click);
            // 
            // optionsPane
            // 
            this.optionsPane.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.optionsPane.Controls.Add(this.optionsFrst);
            this.optionsPane.Controls.Add(this.optionsSec);
            this.optionsPane.Location = new Point(0, 0);
            this.optionsPane.Name = r.fs(-1841982843);
            this.optionsPane.SelectedIndex = 0;
            this.optionsPane.SelectedPanel = this.optionsFrst;
            this.optionsPane.Size = new Size(478, 461);
            this.optionsPane.TabIndex = 0;
            // 
            // optionsFrst
            // 
            this.optionsFrst.Controls.Add(this.previewGroup);
            this.optionsFrst.Image = null;
            this.optionsFrst.Location = new Point(0, 0);
            this.optionsFrst.Name = r.fs(-1841982825);
            this.optionsFrst.Size = new Size(478, 461);
            this.optionsFrst.TabFontColor = Color.Empty;
            this.optionsFrst.Text = r.fs(-1841985646);
            // 
            // optionsSec
            // 
            this.optionsSec.Controls.Add(this.selectedItemsCount);
            this.optionsSec.Controls.Add(this.selAllButt);
            this.optionsSec.Controls.Add(this.selNoneButt);
            this.optionsSec.Controls.Add(this.selectedItems);
            this.optionsSec.Controls.Add(this.selectionHint);
            this.optionsSec.Image = null;
            this.optionsSec.Location = new Point(0, 0);
            this.optionsSec.Name = r.fs(-1841982809);
            this.optionsSec.Size = new Size(478, 461);
            this.optionsSec.TabFontColor = Color.Empty;
            this.optionsSec.Text = r.fs(-1841986481);
            // 
            // selectedItemsCount
            // 
            this.selectedItemsCount.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.selectedItemsCount.Location = new Point(3, 8);
            this.selectedItemsCount.Name = r.fs(-1841982795);
            this.selectedItemsCount.Size = new Size(353, 13);
            this.selectedItemsCount.TabIndex = 3;
            this.selectedItemsCount.Text = r.fs(-1841982628);
            // 
            // selectedItems
            // 
            this.selectedItems.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.selectedItems.AutoScroll = true;
            this.selectedItems.Location = new Point(3, 29);
            this.selectedItems.Name = r.fs(-1841982640);
            this.selectedItems.Size = new Size(472, 425);
            this.selectedItems.TabIndex = 0;
            // 
            // selectionHint
            // 
            this.selectionHint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.selectionHint.AutoSize = true;
            this.selectionHint.Location = new Point(661, 8);
            this.selectionHint.Name = r.fs(-1841986738);
            this.selectionHint.Size = new Size(40, 13);
            this.selectionHint.TabIndex = 4;
            this.selectionHint.Text = r.fs(-1841982595);
            // 
            // printButt
            // 
            this.printButt.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.printButt.BaseColor = Color.FromArgb(20, 20, 20);
            this.printButt.Image = c.eb();
            this.printButt.Location = new Point(394, 466);
            this.printButt.Name = r.fs(-1841982705);
            this.printButt.Size = new Size(80, 22);
            this.printButt.SkinPath = r.fs(-1841985912);
            this.printButt.TabIndex = 0;
            this.printButt.Text = r.fs(-1841982720);
            this.printButt.TextAlign = ContentAlignment.MiddleLeft;
            this.printButt.Click += new EventHandler(this._printButt_Click);
            // 
            // PrintPreviewDialog
            // 
            this.AcceptButton = this.printButt;
            this.CancelButton = this.cancelButt;
            this.CanSize = false;
            this.ClientSize = new Size(488, 524);
            this.Name = r.fs(-1841982700);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = r.fs(-1841982720);
            this.ContainerPanel.ResumeLayout(false);
            this.ContainerPanel.PerformLayout();
            this.previewGroup.ResumeLayout(false);
            this.optionsHolder.ResumeLayout(false);
            this.optionsCont.ResumeLayout(false);
            this.optionsCont.PerformLayout();
            this.resizePane.ResumeLayout(false);
            this.resizePane.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.printIndexer).EndInit();
            this.optionsPane.ResumeLayout(false);
            this.optionsFrst.ResumeLayout(false);
            this.optionsSec.ResumeLayout(false);
            this.optionsSec.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Gets or sets the name of the document to display while printing the document.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string DocumentName
        {
            get
            {
                return this.docName;
            }
            set
            {
                // Also names the PrintDocument and sets the window caption, which gets the value
                // appended when it is non-empty and a fixed title otherwise.
                this.docName = value;
                this.prevDoc.DocumentName = value;
                if (!string.IsNullOrEmpty(value))
                {
                    this.Text = r.fs(-1841982661) + value;
                }
                else
                {
                    this.Text = r.fs(-1841982720);
                }
                // Schedules a refresh; this does nothing while the form is hidden, and OnShown
                // draws the first preview itself.
                this.BeginUpdatePreview();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog is allow printing settings to be set.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool ShowOptions
        {
            get
            {
                // Hides only the options group, which also contains the page number box.
                return this.optionsCont.Visible;
            }
            set
            {
                this.optionsCont.Visible = value;
            }
        }

        /// <summary>
        /// Gets the size of the margins on a page in hundredths of an inch.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Rectangle MarginBounds
        {
            get
            {
                // Holds whatever the last PrintPage call recorded; it reads as empty before any
                // page has been drawn.
                return this.margin;
            }
        }

        /// <summary>
        /// Gets the size of the page in hundredths of an inch.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Rectangle PageBounds
        {
            get
            {
                return this.page;
            }
        }

        /// <summary>
        /// Gets or sets the time interval, in milliseconds, between each image loading.
        /// </summary>
        [System.ComponentModel.DefaultValue(50)]
        public int PreviewUpdateInterval
        {
            get
            {
                return this.update;
            }
            set
            {
                // Also pushed into an existing idle command, so the new interval takes effect
                // without recreating it.
                this.update = value;
                if (this.cmd != null)
                {
                    this.cmd.Interval = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets preview's drawed file name's display font.
        /// </summary>
        public Font DocumentNameFont
        {
            get
            {
                return this.font;
            }
            set
            {
                this.font = value;
            }
        }

        private int previewCount
        {
            get
            {
                // Counts frames, not files: one three-frame GIF gives three.
                return this.imgs.Count;
            }
        }

        /// <summary>
        /// Gets or sets image selected printing item's size.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Size SelectionPreviewBoxSize
        {
            get
            {
                return this.selImgSize;
            }
            set
            {
                this.selImgSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the printer settings.
        /// </summary>
        public PrinterSettings PrinterSettings
        {
            get
            {
                // Reads and writes the shared PrintDocument's settings directly.
                return this.prevDoc.PrinterSettings;
            }
            set
            {
                this.prevDoc.PrinterSettings = value;
            }
        }

        /// <summary>
        /// Gets the default page settings from the object.
        /// </summary>
        public PageSettings PageSettings
        {
            get
            {
                // The PrintDocument's default page settings, which the page setup dialog edits.
                return this.prevDoc.DefaultPageSettings;
            }
        }

        private void startChangeIgnore()
        {
            // Pair with stopChangeIgnore, ideally in try/finally as sync does, so the flag is
            // always cleared.
            this.ignoreChange = true;
        }

        private void stopChangeIgnore()
        {
            this.ignoreChange = false;
        }

        private void startLock()
        {
            // While sLock is set, BeginUpdatePreview returns without scheduling; stopLock(true)
            // clears it and queues one refresh.
            this.sLock = true;
        }

        private void stopLock()
        {
            this.stopLock(true);
        }

        private void stopLock(bool updateAfter)
        {
            this.sLock = false;
            if (updateAfter)
            {
                this.BeginUpdatePreview();
            }
        }

        /// <summary>
        /// Copies the current item's margin flag into the check box. ignoreChange stops
        /// _auto_CheckedChanged from writing the value back to every item and rebuilding the
        /// preview. The finally block clears the flag even when currI throws.
        /// </summary>
        private void sync()
        {
            this.startChangeIgnore();
            try
            {
                this.auto.Checked = this.currI().UseMarginBounds;
            }
            finally
            {
                this.stopChangeIgnore();
            }
        }

        /// <summary>
        /// Page numbers are one-based: with five items, 0 and 6 are rejected and 1 through 5
        /// accepted.
        /// </summary>
        private bool isValidPage(int number)
        {
            if (number < 1)
            {
                return false;
            }
            return number <= this.previewCount;
        }
        /// <summary>
        /// Returns a new bitmap holding one frame, which the caller owns and must dispose.
        /// SelectActiveFrame changes the active frame of the shared source as a side effect. The
        /// resolution is copied so that size-in-inches math on the copy matches the source. A frame
        /// index at or past the frame count yields null.
        /// </summary>
        private Bitmap img(Image source, int frame)
        {
            if (source == null)
            {
                return null;
            }
            System.Drawing.Imaging.FrameDimension d = new System.Drawing.Imaging.FrameDimension(source.FrameDimensionsList[0]);
            int count = source.GetFrameCount(d);
            if (frame < count)
            {
                source.SelectActiveFrame(d, frame);
                Bitmap bmp = new Bitmap(source.Width, source.Height);
                bmp.SetResolution(source.HorizontalResolution, source.VerticalResolution);
                // Draws at the origin without scaling, so the copy has the source's pixel size.
                using (Graphics g = Graphics.FromImage(bmp)) g.DrawImageUnscaled(source, Point.Empty);
                return bmp;
            }
            return null;
        }
        private void clearSelectedPrintingItems()
        {
            // Disposes only the thumbnail bitmaps; the boxes stay in Controls until
            // resetSelectedItems removes them.
            foreach (CheckedPictureBox c in this.selectedItems.Controls)
            {
                c.Image.Dispose();
                c.Image = null;
            }
        }
        /// <summary>
        /// Disables the selection controls and shows a loading message; the loader thread turns
        /// them back on when it finishes.
        /// </summary>
        private void startLoader()
        {
            this.cancelAsyncSelection = false;
            this.selectedItemsCount.Text = r.fs(-1841982484);
            this.selectedItems.Enabled = false;
            this.selAllButt.Enabled = false;
            this.selNoneButt.Enabled = false;
            loaderThread = new Thread(loadingSelectedPrintingItems);
            loaderThread.Start();
        }

        /// <summary>
        /// Runs on the loader thread. Boxes are created here but added to the form through
        /// InvokeManager, which runs the add on the form's thread. It only builds anything when
        /// there is more than one item, which is also the only case where fastUpdate shows prevC.
        /// </summary>
        private void loadingSelectedPrintingItems()
        {
            if (this.imgs.Count > 1)
            {
                int cur = 0;
                for (int i = 0; i < this.imgs.Count; i++)
                {
                    if (this.cancelAsyncSelection)
                    {
                        return;
                    }
                    CheckedPictureBox box = new CheckedPictureBox();
                    // The box's position in Controls is used as its item index, which holds
                    // because boxes are appended in item order.
                    box.SelectionChanged += new EventHandler(delegate(object sender, EventArgs e)
                    {
                        // Ignores the event raised while addImageToSelectionList sets Selected to
                        // true.
                        if (this.ignoreImageFrames)
                        {
                            return;
                        }
                        int index = this.selectedItems.Controls.IndexOf(sender as CheckedPictureBox);
                        CheckedPictureBox box2 = this.selectedItems.Controls[index] as CheckedPictureBox;
                        if (box2.Selected)
                        {
                            this.addPrintingItemToSelecteditems(index);
                        }
                        else
                        {
                            this.removePrintingItemFromSelecteditems(index);
                        }
                    });
                    // Passes the box and its zero-based position; addImageToSelectionList runs the
                    // rest on the form's thread.
                    InvokeManager.Generic.InvokeMethod(this, new ParameterizedInvokeHandler(this.addImageToSelectionList), new object[] { box, cur });
                    // The percentage counts items before this one: with 12 items, cur 3 shows 25.
                    // It peaks at 91 for 12 items before the final count message replaces it.
                    int per = (int)((float)cur / (float)this.imgs.Count * 100.0f);
                    InvokeManager.SetText(this.selectedItemsCount, r.fs(-1841982469) + per.ToString() + r.fs(-1841986696));
                    cur++;
                }
                // cur now equals the number of boxes added.
                InvokeManager.SetText(this.selectedItemsCount, string.Format(r.fs(-1841982583), cur));
                InvokeManager.SetEnabled(this.selectedItems, true);
                InvokeManager.SetEnabled(this.selAllButt, true);
                InvokeManager.SetEnabled(this.selNoneButt, true);
            }
        }

        /// <summary>
        /// param[1] is zero-based; index is one-based and becomes the box's label, for example
        /// position 0 is shown as "1".
        /// </summary>
        private void addImageToSelectionList(object[] param)
        {
            CheckedPictureBox box = param[0] as CheckedPictureBox;
            int index = ((int)param[1]) + 1;
            PrintItem im = this.imgs[index - 1];
            this.ignoreImageFrames = true;
            box.Size = this.SelectionPreviewBoxSize;
            box.WrapMode = ThumbnailFitTypes.NoGrow;
            if (this.usingThumbPaths)
            {
                // Copies the cached thumbnail file into a new Bitmap, so the box owns an
                // independent image that clearSelectedPrintingItems can dispose.
                box.Image = new Bitmap(ThumbnailsManager.GetThumbnail(im.ImagePath, this.SelectionPreviewBoxSize, im.Frame).ThumbnailPath);
            }
            else
            {
                // Copies the item's frame, so the box never holds the caller's own image.
                box.Image = this.img(this.imgs[index - 1].Source, this.imgs[index - 1].Frame);
            }
            // Boxes start checked to match selectAll, which fastUpdate runs for multi-item lists.
            box.Selected = true;
            box.ImageName = index.ToString();
            this.selectedItems.Controls.Add(box);
            this.ignoreImageFrames = false;
        }

        private void resetSelectedItems()
        {
            this.selectedItems.Controls.Clear();
        }

        /// <summary>
        /// Sets the cancel flag for the loop, then aborts the thread and waits for it to end before
        /// the caller changes the box list.
        /// </summary>
        private void stopLoader()
        {
            if (this.loaderThread != null)
            {
                this.cancelAsyncSelection = true;
                this.loaderThread.Abort();
                this.loaderThread.Join();
            }
        }

        private PrintItem currI()
        {
            // Throws when ix is outside imgs, for example when the list is empty.
            return this.imgs[this.ix];
        }

        private void fastUpdate()
        {
            this.fastUpdate(true);
        }

        /// <summary>
        /// Resets the dialog after a new image list. It throws on an empty list, and each SetImage
        /// caller catches that and clears imgs. It stops any loader, removes the old boxes and
        /// returns to the first page. The key-only overload passes false, which hides prevC and so
        /// the selection page.
        /// </summary>
        private void fastUpdate(bool syncControls)
        {
            if (this.imgs.Count == 0)
            {
                throw new Exception(r.fs(-1841982576));
            }
            this.startChangeIgnore();
            this.printIndex = 0;
            this.ix = 0;
            this.loadingEnded = false;
            this.stopLoader();
            this.resetSelectedItems();
            if (syncControls)
            {
                this.prevC.Text = r.fs(-1841982536);
                // Preview toggle, label and page number box are shown only when there is more than
                // one page.
                this.prevC.Visible = this.pgNumLabel.Visible = this.printIndexer.Visible = this.previewCount > 1;
            }
            else
            {
                this.prevC.Visible = false;
            }
            if (this.previewCount > 1)
            {
                this.resizePane.Visible = true;
                // Maximum is set before Value, and ignoreChange keeps ValueChanged from starting
                // the idle command.
                this.printIndexer.Maximum = this.previewCount;
                this.printIndexer.Value = 1;
            }
            else
            {
                this.resizePane.Visible = false;
            }
            if (this.previewCount > 1)
            {
                // Every item starts selected, matching the boxes that addImageToSelectionList
                // creates checked.
                this.selectAll();
            }
            this.stopChangeIgnore();
            // Suspend and resume together force a layout pass over the controls whose visibility
            // just changed.
            this.SuspendLayout();
            this.ResumeLayout(true);
        }

        private bool checkbeforeshow()
        {
            // An empty list shows an error box, and the form is not opened.
            if (this.imgs.Count == 0)
            {
                DialogResultType result = MsgBox.Show(r.fs(-1841983416), r.fs(-1841983286), MessageBoxButtons.OK,
                    MessageBoxIcon.Error, this);
                return false;
            }
            return true;
        }

        private void _auto_CheckedChanged(object sender, EventArgs e)
        {
            if (this.ignoreChange)
            {
                return;
            }
            // Stores the flag on the current item, then ApplySettings copies it to every item, so
            // the check box acts on the whole job.
            this.currI().setUsePageMargins(this.auto.Checked);
            this.ApplySettings(this.currI().UseMarginBounds);
            this.BeginUpdatePreview();
        }

        private void _printButt_Click(object sender, EventArgs e)
        {
            this.Print();
        }

        private void _selAll_Click(object sender, System.EventArgs e)
        {
            // Rebuilds the list as 0 to n-1 in order, then checks each box. Each box's event
            // re-adds its index, which the add helper ignores as already present. The button stays
            // disabled until the loader has added every box.
            this.selectAll();
            for (int i = 0; i < this.previewCount; i++)
            {
                CheckedPictureBox b = this.selectedItems.Controls[i] as CheckedPictureBox;
                b.Selected = true;
            }
        }

        private void _selNone_Click(object sender, System.EventArgs e)
        {
            // Empties the list first; the remove calls from the box events then find nothing to
            // remove.
            this.clearSelection();
            for (int i = 0; i < this.previewCount; i++)
            {
                CheckedPictureBox b = this.selectedItems.Controls[i] as CheckedPictureBox;
                b.Selected = false;
            }
        }

        private void _pSetButt_Click(object sender, System.EventArgs e)
        {
            // Shows metric margins when the current region uses the metric system.
            if (System.Globalization.RegionInfo.CurrentRegion.IsMetric)
            {
                this.pageSetups.EnableMetric = true;
            }
            else
            {
                this.pageSetups.EnableMetric = false;
            }
            this.pageSetups.Document = this.prevDoc;
            // On cancel nothing changes; on OK the edited settings are copied back and the preview
            // is redrawn with the new paper and margins.
            if (this.pageSetups.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            this.prevDoc.PrinterSettings = this.pageSetups.PrinterSettings;
            this.BeginUpdatePreview();
        }

        private void _prevC_Click(object sender, EventArgs e)
        {
            // Switches between the preview and selection panels and relabels the button. The
            // thumbnail loader starts only on the first switch after each new image list.
            if (this.optionsPane.SelectedPanel == this.optionsFrst)
            {
                this.prevC.Text = r.fs(-1841983275);
                this.optionsPane.SelectedPanel = this.optionsSec;
                if (!this.loadingEnded)
                {
                    this.loadingEnded = true;
                    this.startLoader();
                }
            }
            else
            {
                this.prevC.Text = r.fs(-1841982924);
                this.optionsPane.SelectedPanel = this.optionsFrst;
            }

        }

        private void _prevDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            // With no items the page stays blank.
            if (this.imgs.Count == 0)
            {
                return;
            }
            // Preview draws the page chosen in the page number box; printing draws the next entry
            // of the print sequence.
            int cur = this.isPreviewing ? this.ix : this.printingitemssequence[printIndex];
            PrintItem tab = this.imgs[cur];
            Image src = null;
            Image mem = null;
            ImageRequestEventArgs arg = null;
            /** Request outer decoder for an image. **/
            if (this.imageRequest != null)
            {
                // Source is checked first. Key-only items have no Source, so their index string is
                // looked up as a path. An unmapped item sends a null key.
                object id = null;
                if (tab.Source != null)
                {
                    this.info.TryGetValue(tab.Source, out id);
                }
                else if (!string.IsNullOrEmpty(tab.ImagePath))
                {
                    this.info.TryGetValue(tab.ImagePath, out id);
                }
                // cur is zero-based, and IsPreview tells the handler whether this draw is for the
                // screen or the printer.
                arg = new ImageRequestEventArgs(id, tab.Frame, cur, this.isPreviewing);
                this.imageRequest(this, arg);
                if (arg.Image != null)
                {
                    // A handler image takes priority over internal decoding.
                    mem = arg.Image;
                }
            }
            /** Else, an internal decoder will be used. **/
            if (mem == null)
            {
                if (this.usingThumbPaths)
                {
                    // Opens the file again on every draw; the bitmap is disposed at the end of
                    // this method.
                    src = new Bitmap(tab.ImagePath);
                }
                else
                {
                    src = tab.Source;
                }
                // Key-only items have no Source, so unless the handler supplied an image, mem
                // stays null here.
                mem = this.img(src, tab.Frame);
            }
            /** If no image loaded, cancel. **/
            if (mem == null)
            {
                // Nothing was loaded: the page stays blank and printIndex does not advance.
                return;
            }
            /** Image's origional printed size. **/
            physSize = new SizeF(mem.PhysicalDimension.Width / mem.HorizontalResolution, mem.PhysicalDimension.Height / mem.VerticalResolution);
            /** If tab has not the image's default values, create them. **/
            if (!tab.Auto)
            {
                // Runs once per item, on its first draw.
                tab.setAutoSize(physSize, mem.HorizontalResolution, mem.VerticalResolution);
                /** While previewing, update the margin/page option according to given value. **/
                if (this.isPreviewing)
                {
                    // Sent through InvokeManager so the check box is updated on the form's thread.
                    Dranefen.General.InvokeManager.Generic.InvokeMethod(this, new Dranefen.General.InvokeHandler(this.sync));
                }
            }
            /** Selected document's printing area. **/
            Rectangle a3;
            try
            {
                // Recorded for the MarginBounds and PageBounds properties; both are in hundredths
                // of an inch.
                page = e.PageBounds;
                margin = e.MarginBounds;
                decimal pddpix = (decimal)e.Graphics.DpiX;
                decimal pddpiy = (decimal)e.Graphics.DpiY;
                // Chooses the area from the item's flag, so the auto check box switches between
                // fitting to the margins and fitting to the whole page.
                a3 = tab.UseMarginBounds ? e.MarginBounds : e.PageBounds;
                Size size = Size.Empty;
                // xz and yz are the image-to-area ratios, and the image is scaled up or down to
                // touch the area on its limiting side. For an area 650x900 and an image 2000x1000,
                // the image is relatively wider, so the else branch divides by xz=3.077 and gives
                // 650x325.
                float xz = (float)mem.Width / (float)a3.Width;
                float yz = (float)mem.Height / (float)a3.Height;
                // For an image 1000x2000 in the same 650x900 area, 0.722 exceeds 0.5, so height
                // limits: yz=2.222 and the size is 450x900.
                if (((float)a3.Width / (float)a3.Height) > ((float)mem.Width / (float)mem.Height))
                {
                    size = new Size((int)Math.Round((double)(mem.Width / yz)), (int)Math.Round((double)(mem.Height / yz)));
                }
                else
                {
                    size = new Size((int)Math.Round((double)(mem.Width / xz)), (int)Math.Round((double)(mem.Height / xz)));
                }
                // Centers the image with integer halves. The 650x325 case gets x offset 0 and y
                // offset 287, each added to the area's top-left corner.
                int subtraction1 = a3.Width - size.Width;
                int x2 = subtraction1 / 2;
                int subtraction2 = a3.Height - size.Height;
                int y2 = subtraction2 / 2;
                Point p1 = new Point(x2 + a3.Left, y2 + a3.Top);
                e.Graphics.DrawImage(mem, new Rectangle(p1, size));
                a3 = new Rectangle(p1, size);
            }
            catch
            {
                // Any failure while drawing prints an error message centered on the page, and the
                // job moves on to the next page.
                StringFormat format = new StringFormat();
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                Font f = new Font(FontFamily.GenericSansSerif, 20);
                e.Graphics.DrawString(r.fs(-1841982516), f, new SolidBrush(System.Drawing.Color.Black), e.PageBounds, format);
                format.Dispose();
                f.Dispose();
            }
            // Advanced even after a drawing failure, so one bad page does not stop the rest.
            this.printIndex++;
            if (this.isPreviewing)
            {
                // The preview always renders exactly one page.
                e.HasMorePages = false;
            }
            else
            {
                // For a sequence [0, 2, 4], printIndex becomes 1 and 2 with more pages, then 3
                // ends the job and resets to 0 for the next print.
                e.HasMorePages = (this.printIndex <= this.printingitemssequence.Count - 1);
                if (this.printIndex > this.printingitemssequence.Count - 1)
                {
                    this.printIndex = 0;
                }
            }
            /** Dispose of the images loaded from file paths. **/
            if (this.usingThumbPaths)
            {
                // Releases the bitmap opened from disk for this draw.
                Dranefen.General.Memory.DisposeObject(src);
            }
            // Internally decoded copies are always freed here; a handler's image is left to its
            // DisposeOnFinish flag.
            if (arg == null || !object.ReferenceEquals(mem, arg.Image))
            {
                Dranefen.General.Memory.DisposeObject(mem);
            }
            if (this.imageRequest != null)
            {
                if (arg != null && arg.DisposeOnFinish)
                {
                    // Released unless the handler chose to keep its image.
                    Dranefen.General.Memory.DisposeObject(arg.Image);
                }
            }
        }

        private void _indField_ValueChanged(object sender, EventArgs e)
        {
            if (this.ignoreChange)
            {
                return;
            }
            // Created once; each change calls Touch, so only a pause of 200 ms triggers the
            // callback.
            if (this.cmdNumAsync == null)
            {
                this.cmdNumAsync = new OnIdleCommand(200);
                this.cmdNumAsync.Idle += new EventHandler(delegate(object target, EventArgs arg)
                {
                    // The callback runs through InvokeManager so the form state is changed on its
                    // own thread.
                    InvokeManager.Generic.InvokeMethod(this, new InvokeHandler(delegate()
                    {
                        // Converts the one-based page number to a zero-based index.
                        this.ix = (int)printIndexer.Value - 1;
                        // Items already sized sync the check box here; unsized items are synced by
                        // the PrintPage handler on their first draw.
                        if (currI().Auto)
                        {
                            this.sync();
                        }
                        this.BeginUpdatePreview();
                    }));
                });
            }
            this.cmdNumAsync.Touch();
            return;
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Called by the system after the form is shown for the first time.
        /// </summary>
        protected override void OnShown(System.EventArgs e)
        {
            // BeginUpdatePreview does nothing while the form is hidden, so the first preview is
            // drawn here directly after the first panel is selected.
            this.optionsPane.SelectedPanel = this.optionsFrst;
            this.UpdatePreview();
            base.OnShown(e);
        }

        /// <summary>
        /// Called by the system before the form is closed.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Stops the loader before disposing thumbnails, so it adds no new boxes meanwhile. It
            // then drops the items and recomputes the preview over the empty list, which the
            // PrintPage handler leaves blank.
            this.stopLoader();
            this.clearSelectedPrintingItems();
            this.resetSelectedItems();
            this.imgs.Clear();
            this.UpdatePreview();
            base.OnClosing(e);
        }

        private void addPrintingItemToSelecteditems(int ItemIndex)
        {
            // Adding an index already present does nothing.
            if (!this.selectedPrintingitems.Contains(ItemIndex))
            {
                this.selectedPrintingitems.Add(ItemIndex);
            }
        }

        private void removePrintingItemFromSelecteditems(int ItemIndex)
        {
            // Removing an absent index does nothing.
            if (this.selectedPrintingitems.Contains(ItemIndex))
            {
                this.selectedPrintingitems.Remove(ItemIndex);
            }
        }

        private void selectAll()
        {
            // Fills 0 to n-1 in order, so a full selection prints in page order.
            this.selectedPrintingitems.Clear();
            for (int i = 0; i < this.previewCount; i++)
            {
                this.selectedPrintingitems.Add(i);
            }
        }
        private void clearSelection()
        {
            this.selectedPrintingitems.Clear();
        }
        #region Events & Methods

        #region Set Image

        /// <summary>
        /// Sets the image list for preview with their file path(s).
        /// This way the image will be loaded automaticly while the form is showing or printing and disposed when you close it.
        /// Supports animated GIFs.
        /// </summary>
        /// <param name="path">Absolute file path(s) to image file(s).</param>
        public void SetImage(string path)
        {
            // Wraps the single path in a list and uses the list overload.
            List<string> src = new List<string>();
            src.Add(path);
            SetImage(src);
        }

        /// <summary>
        /// Sets the image list for preview with their file path(s).
        /// This way the image will be loaded automaticly while the form is showing or printing and disposed when you close it.
        /// Supports animated GIFs.
        /// </summary>
        /// <param name="paths">Absolute file path(s) to image file(s).</param>
        public void SetImage(List<string> paths)
        {
            SetImage(paths, null);
        }

        /// <summary>
        /// Sets the image list for preview with their file path(s).
        /// This way the image will be loaded automaticly while the form is showing or printing and disposed when you close it.
        /// Supports animated GIFs.
        /// </summary>
        /// <param name="paths">Absolute file path(s) to image file(s).</param>
        /// <param name="handler">Handler to raise while the print preview dialog is trying to draw an image.</param>
        public void SetImage(List<string> paths, ImageRequestHandler handler)
        {
            try
            {
                // The path overloads switch the dialog to path mode: images are reopened from disk
                // on each draw.
                this.imgs.Clear();
                bool usePaths = true;
                this.usingThumbPaths = usePaths;
                foreach (string fPath in paths)
                {
                    string path = fPath;
                    // Paths that do not exist are skipped without an error.
                    if (File.Exists(path))
                    {
                        FileStream fs = null;
                        Image img = null;
                        try
                        {
                            fs = File.OpenRead(path);
                            // Opened only to count frames, and disposed in the finally block;
                            // validation of the full image data is skipped.
                            img = Image.FromStream(fs, true, false);
                            // Frames are counted along the first frame dimension: a five-frame GIF
                            // adds five items with frames 0 to 4.
                            int c = img.GetFrameCount(new System.Drawing.Imaging.FrameDimension(img.FrameDimensionsList[0]));
                            for (int a = 0; a < c; a++) this.imgs.Add(new PrintItem(path, a));
                        }
                        catch
                        {
                            // Rethrown after the finally block disposes the stream and image, so
                            // the outer catch clears the list.
                            throw;
                        }
                        finally
                        {
                            Dranefen.General.Memory.DisposeObject(fs);
                            Dranefen.General.Memory.DisposeObject(img);
                        }
                    }
                }
                // The handler is stored before fastUpdate, which throws and leads to
                // clearResources when no file produced an item.
                this.imageRequest = handler;
                this.fastUpdate();
            }
            catch
            {
                // Any failure leaves an empty list, and Show and ShowDialog then refuse to open.
                this.clearResources();
            }
        }

        /// <summary>
        /// Sets the image list for preview with their file path(s).
        /// This way the image will be loaded automaticly while the form is showing or printing and disposed when you close it.
        /// Supports animated GIFs (doesn't works in the selection page).
        /// </summary>
        /// <param name="thumbnailsPaths">Item(s) Key mapped to absolute file path of the printing thumbnail(s).</param>
        /// <param name="handler">Handler to raise while the print preview dialog is trying to draw an image.</param>
        public void SetImage(Dictionary<object, string> thumbnailsPaths, ImageRequestHandler handler)
        {
            this.info.Clear();
            foreach (KeyValuePair<object, string> item in thumbnailsPaths)
            {
                // Stored reversed, from path to the caller's key, because the PrintPage handler
                // looks up by path.
                this.info.Add(item.Value, item.Key);
            }

            // Paths follow the dictionary's enumeration order, which sets the page order.
            List<string> paths = new List<string>(thumbnailsPaths.Values);
            SetImage(paths, handler);
        }

        /// <summary>
        /// Sets the image list for preview.
        /// This way the image will be disposed while you close the form.
        /// Supports animated GIFs.
        /// </summary>
        /// <param name="image">The image to print.</param>
        public void SetImage(Image image)
        {
            List<Image> list = new List<Image>();
            list.Add(image);
            SetImage(list);
        }

        /// <summary>
        /// Sets the image list for preview.
        /// This way the image will be disposed while you close the form.
        /// Supports animated GIFs.
        /// </summary>
        /// <param name="images">The images to print.</param>
        public void SetImage(List<Image> images)
        {
            SetImage(images, null);
        }

        /// <summary>
        /// Sets the image list for preview.
        /// This way the image will be disposed while you close the form.
        /// Supports animated GIFs.
        /// </summary>
        /// <param name="images">The images to print.</param>
        /// <param name="handler">Handler to raise while the print preview dialog is trying to draw an image.</param>
        public void SetImage(List<Image> images, ImageRequestHandler handler)
        {
            try
            {
                this.imgs.Clear();
                bool usePaths = false;
                // Items hold the caller's Image objects directly; each draw copies a frame from
                // them.
                this.usingThumbPaths = usePaths;
                foreach (Image i in images)
                {
                    // Null entries are skipped; if every entry is null, fastUpdate throws and the
                    // list is cleared.
                    if (i == null)
                    {
                        continue;
                    }
                    int c = i.GetFrameCount(new System.Drawing.Imaging.FrameDimension(i.FrameDimensionsList[0]));
                    for (int a = 0; a < c; a++) this.imgs.Add(new PrintItem(i, a));
                }
                this.imageRequest = handler;
                this.fastUpdate();
            }
            catch
            {
                this.clearResources();
            }
        }

        /// <summary>
        /// Sets the image list for preview.
        /// This way the image will be disposed while you close the form.
        /// Supports animated GIFs (doesn't works in the selection page).
        /// </summary>
        /// <param name="thumbnails">Item(s) Key mapped to printing image(s).</param>
        /// <param name="handler">Handler to raise while the print preview dialog is trying to draw an image.</param>
        public void SetImage(Dictionary<object, Image> thumbnails, ImageRequestHandler handler)
        {
            this.info.Clear();
            foreach (KeyValuePair<object, Image> item in thumbnails)
            {
                // Keyed by the Image reference, which is how the PrintPage handler finds the
                // caller's key for an item's Source.
                this.info.Add(item.Value, item.Key);
            }

            List<Image> loaded = new List<Image>(thumbnails.Values);
            SetImage(loaded, handler);
        }

        /// <summary>
        /// Sets the image list for preview.
        /// You can get information about each printing page in the print method, using PrintPreviewDialog.ImageRequestHandler delegate.
        /// Using this method disables preview & selection page options.
        /// </summary>
        /// <param name="keys">A list contains page keys for reference.</param>
        /// <param name="handler">Handler to raise while the print preview dialog is trying to draw an image.</param>
        public void SetImage(List<object> keys, ImageRequestHandler handler)
        {
            try
            {
                this.info.Clear();
                this.imgs.Clear();
                int i = 0;
                foreach (object obj in keys)
                {
                    // Each key gets its position as a string, "0", "1" and so on, which serves
                    // both as the item's path and as the lookup key into info.
                    string hash = i.ToString();
                    this.info.Add(hash, obj);
                    // Each key gives one single-frame item with no Source, so the handler has to
                    // supply every image.
                    this.imgs.Add(new PrintItem(hash, 0));
                    i++;
                }
                // Path mode stays off so the index string is never opened as a file.
                this.usingThumbPaths = false;
                this.imageRequest = handler;
                // Passing false hides the selection toggle for key-only lists.
                this.fastUpdate(false);
            }
            catch
            {
                this.clearResources();
            }
        }

        private void clearResources()
        {
            // Drops the items only; info and the handler are left as they were.
            this.imgs.Clear();
        }

        #endregion

        #region Update

        /// <summary>
        /// Requests asynchronous update of the preview.
        /// </summary>
        public void BeginUpdatePreview()
        {
            // Does nothing while locked or hidden.
            if (this.sLock || !this.Visible)
            {
                return;
            }
            // The idle command is created lazily with the current interval.
            if (this.cmd == null)
                this.cmd = new OnIdleCommand(this.update, new EventHandler(delegate(object sender, EventArgs e)
                {
                    this.UpdatePreview();
                }));
            // Touch restarts the idle wait, so a burst of calls leads to one UpdatePreview after a
            // quiet period of update milliseconds.
            this.cmd.Touch();
        }

        /// <summary>
        /// Updates the preview.
        /// Generates the flipping thumbnails again.
        /// </summary>
        public void UpdatePreview()
        {
            /** Preserve mutual-exclusion synchronization. **/
            object __lockobj = lockobj;
            // The monitor keeps two updates from overlapping, and isPreviewing is set only for the
            // duration of ComputePreview.
            System.Threading.Monitor.Enter(__lockobj);
            try
            {
                this.isPreviewing = true;
                // Renders the preview by raising the document's PrintPage through the preview
                // control.
                this.previewControl.ComputePreview();
                this.isPreviewing = false;
                return;
            }
            finally
            {
                System.Threading.Monitor.Exit(__lockobj);
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Applies printing settings to all actions.
        /// </summary>
        /// <param name="usePageMargins">Bool value dictating whether to use original margins for print out.</param>
        public void ApplySettings(bool usePageMargins)
        {
            if (imgs == null)
            {
                return;
            }
            // Sets the flag on every item; the check box itself is not updated here.
            foreach (PrintItem item in this.imgs)
            {
                item.setUsePageMargins(usePageMargins);
            }
        }

        #endregion

        #region Printing

        /// <summary>
        /// Prints out the print job.
        /// </summary>
        public void Print()
        {
            // Seeded with the document's printer settings, so the chosen printer and range are
            // written back into them.
            System.Windows.Forms.PrintDialog printDialog = new System.Windows.Forms.PrintDialog();
            printDialog.PrinterSettings = this.prevDoc.PrinterSettings;
            // Page ranges are offered only for multi-page jobs, and the Selection choice only when
            // at least one page is checked.
            printDialog.AllowSomePages = this.previewCount > 1;
            printDialog.AllowSelection = this.previewCount > 1 && this.selectedPrintingitems.Count > 0;
            // Selection is preselected only for a partial selection: with 5 pages and 2 checked it
            // is Selection, and with all 5 checked it is All Pages.
            bool non = printDialog.AllowSelection && this.selectedPrintingitems.Count > 0 && this.selectedPrintingitems.Count < this.previewCount;
            if (non)
            {
                printDialog.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.Selection;
            }
            else
            {
                printDialog.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.AllPages;
            }
            if (printDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                bool corrupted = false;
                // Rebuilt on each print from the range chosen in the dialog.
                this.printingitemssequence.Clear();
                switch (printDialog.PrinterSettings.PrintRange)
                {
                    case PrintRange.AllPages:
                        for (int i = 0; i < this.previewCount; i++)
                        {
                            this.printingitemssequence.Add(i);
                        }
                        break;
                    case PrintRange.Selection:
                        // Pages print in the order they sit in the selection list: ascending after
                        // Select All, and otherwise in the order they were checked after that.
                        foreach (int index in this.selectedPrintingitems)
                        {
                            this.printingitemssequence.Add(index);
                        }
                        break;
                    case PrintRange.SomePages:
                        // Both ends are validated against the page count, then converted to
                        // zero-based indices: From 2 To 4 prints items 1, 2 and 3.
                        if (this.isValidPage(printDialog.PrinterSettings.FromPage) && this.isValidPage(printDialog.PrinterSettings.ToPage))
                        {
                            for (int i = printDialog.PrinterSettings.FromPage - 1; i < printDialog.PrinterSettings.ToPage; i++)
                            {
                                this.printingitemssequence.Add(i);
                            }
                        }
                        else
                        {
                            MsgBox.Show(string.Format(r.fs(-1841983326), 1, this.previewCount), r.fs(-1841985820), MessageBoxButtons.OK,
                                MessageBoxIcon.Hand, this);
                            // After the error message the dialog stays open and nothing is
                            // printed.
                            corrupted = true;
                        }
                        break;
                }
                if (corrupted)
                {
                    return;
                }
                // Starts from the first entry of the sequence, prints, then closes the dialog.
                this.printIndex = 0;
                this.prevDoc.Print();
                this.Close();
            }
        }

        #endregion

        #region Show

        /// <summary>
        /// Shows the dialog box with current parameters.
        /// </summary>
        public new void Show()
        {
            // Shows without an owner through the checked overload.
            this.Show(null);
        }

        /// <summary>
        /// As <see cref="Show()"/>, but requires a specific owner.
        /// </summary>
        public new void Show(IWin32Window owner)
        {
            // Refuses to open with an empty image list and shows an error box instead.
            if (!this.checkbeforeshow())
            {
                return;
            }
            base.Show(owner);
        }

        #endregion

        #region ShowDialog

        /// <summary>
        /// Shows the dialog box with current parameters as a dialog.
        /// </summary>
        public new void ShowDialog()
        {
            this.ShowDialog(null);
        }

        /// <summary>
        /// As <see cref="ShowDialog()"/>, but requires a specific owner.
        /// </summary>
        public new void ShowDialog(IWin32Window owner)
        {
            // Same empty-list check as Show, before the modal dialog opens.
            if (!this.checkbeforeshow())
            {
                return;
            }
            base.ShowDialog(owner);
        }

        #endregion

        #endregion
    }
}
