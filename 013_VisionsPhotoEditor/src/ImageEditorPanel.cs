/*
 * Defines the main editing panel's control fields and image-editing state, along with how the
 * panel is built and disposed. Three constructors chain into one: the parameterless one supplies a
 * new VirtualHost, and the single-argument one passes no image path, so every instance is finished
 * by the two-argument constructor. That constructor hands the host to the base panel, runs
 * InitializeComponent and then InitializeBase, and only afterwards opens an image. It opens one
 * only when the given path is non-empty and names an existing file. Dispose releases the
 * components container and then defers to the base class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Dranefen.GUI;
using Dranefen.General;
using Dranefen.PluginsInterface;
using Dranefen.Global;
using System.IO;
using Dranefen.PluginServices.Filtering;
using Dranefen.PluginServices.Artwork;

/// <summary>
/// Represents the main application panel of Visions++.
/// </summary>
public sealed partial class ImageEditorPanel : BaseApplicationPanel
{
    #region Instance Members

    #region Fields

    /// <summary>
    /// Container that Dispose releases. It may remain null, so Dispose checks it before use.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel mainPanel;
    private Dranefen.GUI.Button actionButton;
    private PanelsHost contentHost;
    private HostedPanel contentPanel;
    private Label titleLabel;
    private AdvancedPictureBox imageBox;
    private System.Windows.Forms.Panel imageArea;
    private System.Windows.Forms.Panel sidebarPanel;
    private System.Windows.Forms.Panel toolPanel;
    private TableLayoutPanel layoutTable;
    private Dranefen.GUI.PictureBox logoBox;
    private Dranefen.GUI.PictureBox iconBox;
    private Dranefen.GUI.PictureBox previewIcon;
    private System.Windows.Forms.Panel leftPanel;
    private HostedPanel filterHost;
    private System.Windows.Forms.Panel filterArea;
    private IconButton zoomInButton;
    private IconButton zoomOutButton;
    private IconButton fitButton;
    private ContextMenuStrip imageMenu;
    private ToolStripMenuItem saveMenuItem;
    private ToolStripMenuItem copyMenuItem;
    private ToolStripMenuItem pasteMenuItem;
    private ToolStripMenuItem deleteMenuItem;
    private ToolStripMenuItem rotateMenuItem;
    private ToolStripMenuItem flipMenuItem;
    private ToolStripMenuItem cropMenuItem;
    private System.Windows.Forms.SaveFileDialog saveDialog;
    private PanelsHost effectsHost;
    private HostedPanel effectsPanel;
    private HostedPanel previewHost;
    private System.Windows.Forms.Panel previewArea;
    private IconButton undoButton;
    private IconButton redoButton;
    private IconButton resetButton;
    private IconButton applyButton;
    private IconButton cancelButton;
    private System.Windows.Forms.Panel buttonBar;
    private IconButton nextButton;
    private IconButton previousButton;
    private TaskPanel taskPane;
    private IconButton helpButton;
    private Dranefen.GUI.Components.ToolTip tooltip;
    private LinkLabel websiteLink;
    private ToolStripMenuItem openMenuItem;
    private ToolStripMenuItem exportMenuItem;
    private ToolStripMenuItem printMenuItem;
    private ToolStripSeparator menuSeparator;
    private System.Windows.Forms.Panel optionsPanel;
    private System.Windows.Forms.Panel trackerPanel;
    private NumericUpDown frameNumeric;
    private IconButton resizeButton;
    private ToolStripMenuItem recentMenuItem;
    private ToolStripSeparator recentSeparator;
    private System.Windows.Forms.Panel histogramArea;
    private System.Windows.Forms.Panel controlsArea;
    private PanelsHost mainPanelsHost;
    private HostedPanel toolsPanel;
    private System.Windows.Forms.Panel toolsArea;
    private IconButton acceptButton;
    private IconButton discardButton;
    private PanelsHost rightHost;
    private Dranefen.GUI.ProgressBar progressBar;
    private Label frameLabel;
    private System.Windows.Forms.PictureBox thumbnailBox;
    private ZoomControlBox zoomBox;
    private System.Windows.Forms.Panel histogramPanel;
    private ImageHistogramControl histogramControl;
    private SimplePanel brightnessPanel;
    private Dranefen.GUI.CheckBox gridCheck;
    private Dranefen.GUI.CheckBox alphaCheck;
    private Dranefen.GUI.CheckBox blueCheck;
    private Dranefen.GUI.CheckBox greenCheck;
    private Dranefen.GUI.Panel colorPanel;
    private ContextMenuStrip colorMenu;
    private ToolStripMenuItem resetColorMenuItem;
    private Dranefen.GUI.Panel levelsPanel;
    private SimplePanel curvesPanel;
    private Label valueLabel;
    private Dranefen.GUI.Button browseButton;
    private Dranefen.GUI.Button clearButton;
    private IconButton expandButton;
    private Separator topSeparator;
    private Dranefen.GUI.Controls.ControlHider controlHider;
    private ToolStripMenuItem histogramMenuItem;
    private ContextMenuStrip buttonMenu;
    private ToolStripMenuItem addLayerMenuItem;
    private ToolStripMenuItem removeLayerMenuItem;
    private Separator layerSeparator;
    private System.Windows.Forms.Panel layersArea;
    private System.Windows.Forms.Panel layerListPanel;
    private System.Windows.Forms.Panel layerButtonsPanel;
    private Separator bottomSeparator;
    private ContextMenuStrip historyMenu;
    private ToolStripMenuItem clearHistoryMenuItem;
    private ToolStripMenuItem saveHistoryMenuItem;
    private System.Windows.Forms.Panel historyArea;
    private IconButton historyButton;
    private System.Windows.Forms.Panel footerPanel;
    private Label footerLabel;
    private Label sizeLabel;
    private System.Windows.Forms.Panel infoPanel;
    private System.Windows.Forms.Panel infoArea;
    private System.Windows.Forms.Panel dimensionsPanel;
    private System.Windows.Forms.Panel pluginArea;
    private IconButton pluginButton;
    private System.Windows.Forms.Panel pluginPanel;
    private ToolStripSeparator pluginSeparator;
    private ToolStripMenuItem pluginMenuItem;
    private ToolStripMenuItem settingsMenuItem;
    private System.Windows.Forms.Panel settingsPanel;
    private IconButton settingsButton;
    private IconButton aboutButton;
    private IconButton exitButton;
    private System.Windows.Forms.Panel bottomPanel;
    private LinkLabel homeLink;
    private HostedPanel firstHost;
    private PluginPanel firstState;
    private HostedPanel resizePanel;
    private PluginPanel secondState;
    private HostedPanel rotatePanel;
    private PluginPanel thirdState;
    private HostedPanel filterPanel;
    private PluginPanel fourthState;
    private HostedPanel fifthHost;
    private SimplePanel overlayPanel;
    private Separator firstSeparator;
    private Separator secondSeparator;
    private EventHandler idleHandler;
    private ExifEditorPanel renderer;
    private bool isBusy;
    private System.Drawing.Bitmap originalImage;
    private bool isDirty;
    private System.Drawing.Bitmap overlayBitmap;
    private PreviewEnabledPluginBase activePlugin;
    private PluginParameters pluginParameters;
    private string currentFilePath;
    private ImageFormat imageFormat;
    private string displayName;
    private System.Drawing.Bitmap currentBitmap;
    private System.Drawing.Bitmap resultImage;
    private ImageUndoStack currentFrame;
    private ImageUndoStack[] frames;
    private string printTitle;
    private bool isProcessing;
    private ArtworkProcessor artworkProcessor;
    private FilterProcessor filterProcessor;
    private PreviewEnabledPluginBase currentPlugin;
    private PluginSettingsEditor settingsEditor;
    private int frameIndex;
    private int frameCount;
    private OnIdleCommand idleCommand;
    private int currentFrame2;
    private bool isAnimated;
    private FrameDimension frameDimension;
    private bool isZoomed;
    private System.Drawing.Bitmap[] frameBitmaps;
    private AdvancedPictureBox.SelectionTypes selectionMode;
    private EventHandler zoomChangedHandler;
    private StringFormat textFormat;
    private string displayName2;
    #endregion

    /// <summary>
    /// Both scale values start at 1.0, the neutral factor, and keep that value until other code
    /// changes them.
    /// </summary>
    private double scaleFactor = 1.0;
    private double previewScale = 1.0;
    /// <summary>
    /// Captured once, when the instance is created, from the primary screen's working area, which
    /// excludes taskbars and docked toolbars. Later resolution or monitor changes are not reflected
    /// in this value.
    /// </summary>
    private Size screenSize = Screen.PrimaryScreen.WorkingArea.Size;
    /// <summary>
    /// Also captured at construction, in local time, so it holds the moment this panel instance was
    /// created.
    /// </summary>
    private DateTime startTime = DateTime.Now;
    #region Plumbing

    /// <summary>
    /// Maps a Guid to its PluginSettingsEditor. A new, empty dictionary is created for each panel,
    /// so a freshly constructed panel holds no editors and every lookup on it misses.
    /// </summary>
    private Dictionary<Guid, PluginSettingsEditor> pluginSettings = new Dictionary<Guid, PluginSettingsEditor>();

    #endregion

    /// <summary>
    /// Starts at 1f, a neutral ratio, until other code assigns a value.
    /// </summary>
    private float aspectRatio = 1f;

    #endregion

    /// <summary>
    /// Supplies a new VirtualHost, so the panel can be constructed without being given an
    /// IApplicationHost. It passes no image, so no file is opened.
    /// </summary>
    public ImageEditorPanel()
        : this(new VirtualHost(), null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the ImageEditorPanel class.
    /// </summary>
    /// <param name="host"></param>
    public ImageEditorPanel(IApplicationHost host)
        : this(host, null)
    {
    }

    /// <summary>
    /// Static, so a single SessionState object is shared by every ImageEditorPanel instance.
    /// Replacing or changing it affects all of them, including panels created before the change.
    /// </summary>
    public static SessionState Settings = new SessionState();

    /// <summary>
    /// Initializes a new instance of the ImageEditorPanel class.
    /// </summary>
    /// <param name="host"></param>
    /// <param name="image"></param>
    public ImageEditorPanel(IApplicationHost host, string image)
        : base(host)
    {
        // Runs first in the constructor body, ahead of InitializeBase and ahead of any attempt to
        // open an image.
        InitializeComponent();

        // Runs second, so an image is opened only after both initialisation calls have completed.
        InitializeBase();

        // IsNullOrEmpty screens out null and "" before the file system is queried. File.Exists
        // returns false rather than throwing for a missing file or an unusable path, so a bad path
        // just means no image is opened during construction. For example, with image = null the
        // first test fails and File.Exists is never called.
        if (!String.IsNullOrEmpty(image) && File.Exists(image))
        {
            // Opens the image only after the path has passed both checks above.
            OpenImage(image);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The container is disposed only on the explicit Dispose path, when disposing is true.
        // During finalization, other managed objects may already have been collected, so they are
        // left alone.
        if (disposing && (components != null))
        {
            // Releases the objects registered in the container together, rather than disposing
            // each field one by one.
            components.Dispose();
        }
        // Called in every case, after the container has been handled, so the base panel always
        // gets to release its own resources whether disposing is true or false.
        base.Dispose(disposing);
    }
}
