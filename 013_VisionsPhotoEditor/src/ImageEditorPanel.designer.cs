using Dranefen.General;
using Dranefen.PluginServices;
using Dranefen.Global;
using System.Drawing;
using System.Windows.Forms;

public sealed partial class ImageEditorPanel : BaseApplicationPanel
{
    #region Windows Form Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        Region region1 = new Region();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageEditorPanel));
        this.leftPanel = new System.Windows.Forms.Panel();
        this.imageArea = new System.Windows.Forms.Panel();
        this.sidebarPanel = new System.Windows.Forms.Panel();
        this.imageMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.openMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.menuSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.copyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.pasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.pluginSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.pluginMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.settingsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.recentSeparator = new System.Windows.Forms.ToolStripSeparator();
        this.rotateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.flipMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.cropMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.recentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.histogramMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.toolPanel = new System.Windows.Forms.Panel();
        this.layoutTable = new System.Windows.Forms.TableLayoutPanel();
        this.logoBox = new Dranefen.GUI.PictureBox();
        this.iconBox = new Dranefen.GUI.PictureBox();
        this.saveDialog = new System.Windows.Forms.SaveFileDialog();
        this.colorMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.resetColorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.effectsHost = new Dranefen.GUI.PanelsHost();
        this.effectsPanel = new Dranefen.GUI.HostedPanel();
        this.controlsArea = new System.Windows.Forms.Panel();
        this.progressBar = new Dranefen.GUI.ProgressBar();
        this.curvesPanel = new Dranefen.GUI.SimplePanel();
        this.browseButton = new Dranefen.GUI.Button();
        this.clearButton = new Dranefen.GUI.Button();
        this.valueLabel = new System.Windows.Forms.Label();
        this.imageBox = new Dranefen.GUI.AdvancedPictureBox();
        this.previewArea = new System.Windows.Forms.Panel();
        this.pluginPanel = new System.Windows.Forms.Panel();
        this.sizeLabel = new System.Windows.Forms.Label();
        this.footerLabel = new System.Windows.Forms.Label();
        this.settingsPanel = new System.Windows.Forms.Panel();
        this.helpButton = new Dranefen.GUI.IconButton();
        this.cancelButton = new Dranefen.GUI.IconButton();
        this.resizeButton = new Dranefen.GUI.IconButton();
        this.applyButton = new Dranefen.GUI.IconButton();
        this.expandButton = new Dranefen.GUI.IconButton();
        this.historyArea = new System.Windows.Forms.Panel();
        this.infoPanel = new System.Windows.Forms.Panel();
        this.historyButton = new Dranefen.GUI.IconButton();
        this.infoArea = new System.Windows.Forms.Panel();
        this.dimensionsPanel = new System.Windows.Forms.Panel();
        this.pluginArea = new System.Windows.Forms.Panel();
        this.pluginButton = new Dranefen.GUI.IconButton();
        this.footerPanel = new System.Windows.Forms.Panel();
        this.layerSeparator = new Dranefen.GUI.Separator();
        this.bottomSeparator = new Dranefen.GUI.Separator();
        this.filterArea = new System.Windows.Forms.Panel();
        this.layersArea = new System.Windows.Forms.Panel();
        this.layerListPanel = new System.Windows.Forms.Panel();
        this.zoomBox = new Dranefen.GUI.ZoomControlBox();
        this.trackerPanel = new System.Windows.Forms.Panel();
        this.frameLabel = new System.Windows.Forms.Label();
        this.frameNumeric = new System.Windows.Forms.NumericUpDown();
        this.optionsPanel = new System.Windows.Forms.Panel();
        this.layerButtonsPanel = new System.Windows.Forms.Panel();
        this.redoButton = new Dranefen.GUI.IconButton();
        this.undoButton = new Dranefen.GUI.IconButton();
        this.topSeparator = new Dranefen.GUI.Separator();
        this.buttonBar = new System.Windows.Forms.Panel();
        this.zoomInButton = new Dranefen.GUI.IconButton();
        this.zoomOutButton = new Dranefen.GUI.IconButton();
        this.nextButton = new Dranefen.GUI.IconButton();
        this.previousButton = new Dranefen.GUI.IconButton();
        this.resetButton = new Dranefen.GUI.IconButton();
        this.fitButton = new Dranefen.GUI.IconButton();
        this.histogramArea = new System.Windows.Forms.Panel();
        this.mainPanelsHost = new Dranefen.GUI.PanelsHost();
        this.toolsPanel = new Dranefen.GUI.HostedPanel();
        this.rightHost = new Dranefen.GUI.PanelsHost();
        this.firstHost = new Dranefen.GUI.HostedPanel();
        this.firstState = new PluginPanel();
        this.resizePanel = new Dranefen.GUI.HostedPanel();
        this.secondState = new PluginPanel();
        this.rotatePanel = new Dranefen.GUI.HostedPanel();
        this.thirdState = new PluginPanel();
        this.filterPanel = new Dranefen.GUI.HostedPanel();
        this.fourthState = new PluginPanel();
        this.taskPane = new Dranefen.GUI.TaskPanel();
        this.mainPanel = new System.Windows.Forms.Panel();
        this.actionButton = new Dranefen.GUI.Button();
        this.contentHost = new Dranefen.GUI.PanelsHost();
        this.contentPanel = new Dranefen.GUI.HostedPanel();
        this.titleLabel = new System.Windows.Forms.Label();
        this.filterHost = new Dranefen.GUI.HostedPanel();
        this.fifthHost = new Dranefen.GUI.HostedPanel();
        this.overlayPanel = new Dranefen.GUI.SimplePanel();
        this.toolsArea = new System.Windows.Forms.Panel();
        this.firstSeparator = new Dranefen.GUI.Separator();
        this.acceptButton = new Dranefen.GUI.IconButton();
        this.discardButton = new Dranefen.GUI.IconButton();
        this.aboutButton = new Dranefen.GUI.IconButton();
        this.exitButton = new Dranefen.GUI.IconButton();
        this.settingsButton = new Dranefen.GUI.IconButton();
        this.bottomPanel = new System.Windows.Forms.Panel();
        this.secondSeparator = new Dranefen.GUI.Separator();
        this.controlHider = new Dranefen.GUI.Controls.ControlHider();
        this.histogramPanel = new System.Windows.Forms.Panel();
        this.levelsPanel = new Dranefen.GUI.Panel();
        this.histogramControl = new Dranefen.GUI.ImageHistogramControl();
        this.brightnessPanel = new Dranefen.GUI.SimplePanel();
        this.colorPanel = new Dranefen.GUI.Panel();
        this.alphaCheck = new Dranefen.GUI.CheckBox();
        this.gridCheck = new Dranefen.GUI.CheckBox();
        this.blueCheck = new Dranefen.GUI.CheckBox();
        this.greenCheck = new Dranefen.GUI.CheckBox();
        this.homeLink = new System.Windows.Forms.LinkLabel();
        this.previewHost = new Dranefen.GUI.HostedPanel();
        this.thumbnailBox = new System.Windows.Forms.PictureBox();
        this.websiteLink = new System.Windows.Forms.LinkLabel();
        this.previewIcon = new Dranefen.GUI.PictureBox();
        this.tooltip = new Dranefen.GUI.Components.ToolTip();
        this.buttonMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.addLayerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.removeLayerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.historyMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.clearHistoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.saveHistoryMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.imageMenu.SuspendLayout();
        this.layoutTable.SuspendLayout();
        this.colorMenu.SuspendLayout();
        this.effectsHost.SuspendLayout();
        this.effectsPanel.SuspendLayout();
        this.controlsArea.SuspendLayout();
        this.curvesPanel.SuspendLayout();
        this.previewArea.SuspendLayout();
        this.pluginPanel.SuspendLayout();
        this.settingsPanel.SuspendLayout();
        this.infoPanel.SuspendLayout();
        this.dimensionsPanel.SuspendLayout();
        this.filterArea.SuspendLayout();
        this.layersArea.SuspendLayout();
        this.trackerPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.frameNumeric)).BeginInit();
        this.layerButtonsPanel.SuspendLayout();
        this.histogramArea.SuspendLayout();
        this.mainPanelsHost.SuspendLayout();
        this.toolsPanel.SuspendLayout();
        this.rightHost.SuspendLayout();
        this.firstHost.SuspendLayout();
        this.resizePanel.SuspendLayout();
        this.rotatePanel.SuspendLayout();
        this.filterPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.taskPane)).BeginInit();
        this.taskPane.SuspendLayout();
        this.mainPanel.SuspendLayout();
        this.contentHost.SuspendLayout();
        this.contentPanel.SuspendLayout();
        this.fifthHost.SuspendLayout();
        this.toolsArea.SuspendLayout();
        this.bottomPanel.SuspendLayout();
        this.histogramPanel.SuspendLayout();
        this.levelsPanel.SuspendLayout();
        this.brightnessPanel.SuspendLayout();
        this.colorPanel.SuspendLayout();
        this.previewHost.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.thumbnailBox)).BeginInit();
        this.buttonMenu.SuspendLayout();
        this.historyMenu.SuspendLayout();
        this.SuspendLayout();
        // 
        // leftPanel
        // 
        this.leftPanel.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        this.leftPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.leftPanel.Location = new System.Drawing.Point(0, 0);
        this.leftPanel.Name = "emptyPageMessagePanel";
        this.leftPanel.Size = new System.Drawing.Size(496, 405);
        this.leftPanel.TabIndex = 8;
        this.tooltip.SetToolTip(this.leftPanel, "");
        // 
        // imageArea
        // 
        this.imageArea.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        this.imageArea.Dock = System.Windows.Forms.DockStyle.Fill;
        this.imageArea.Location = new System.Drawing.Point(0, 0);
        this.imageArea.Name = "fx";
        this.imageArea.Size = new System.Drawing.Size(496, 205);
        this.imageArea.TabIndex = 8;
        this.tooltip.SetToolTip(this.imageArea, "");
        // 
        // sidebarPanel
        //
        this.sidebarPanel.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        this.sidebarPanel.Location = new System.Drawing.Point(0, 0);
        this.sidebarPanel.Name = "fg";
        this.sidebarPanel.Size = new System.Drawing.Size(520, 305);
        this.sidebarPanel.TabIndex = 8;
        this.tooltip.SetToolTip(this.sidebarPanel, "");
        // 
        // imageMenu
        // 
        this.imageMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.openMenuItem,
        this.exportMenuItem,
        this.printMenuItem,
        this.menuSeparator,
        this.saveMenuItem,
        this.settingsMenuItem,
        this.recentSeparator,
        this.rotateMenuItem,
        this.recentMenuItem,
        this.histogramMenuItem});
        this.imageMenu.Name = "dt_imageContainer";
        this.imageMenu.Size = new System.Drawing.Size(182, 192);
        this.tooltip.SetToolTip(this.imageMenu, "");
        // 
        // openMenuItem
        // 
        this.openMenuItem.Enabled = false;
        this.openMenuItem.Image = ImageResources.GetImage13();
        this.openMenuItem.Name = "dt3";
        this.openMenuItem.Size = new System.Drawing.Size(181, 22);
        this.openMenuItem.Text = "Proprietà immagine...";
        this.openMenuItem.Click += new System.EventHandler(this.HandleCropButtonClick);
        // 
        // exportMenuItem
        // 
        this.exportMenuItem.Image = ImageResources.GetImage46();
        this.exportMenuItem.Name = "dt4";
        this.exportMenuItem.Size = new System.Drawing.Size(181, 22);
        this.exportMenuItem.Text = "Annulla";
        this.exportMenuItem.Click += new System.EventHandler(this.HandleResizeToolClick);
        // 
        // printMenuItem
        // 
        this.printMenuItem.Image = ImageResources.GetImage48();
        this.printMenuItem.Name = "dt5";
        this.printMenuItem.Size = new System.Drawing.Size(181, 22);
        this.printMenuItem.Text = "Ripeti";
        this.printMenuItem.Click += new System.EventHandler(this.HandleRotateButtonClick);
        // 
        // menuSeparator
        // 
        this.menuSeparator.Name = "dt6";
        this.menuSeparator.Size = new System.Drawing.Size(178, 6);
        // 
        // saveMenuItem
        // 
        this.saveMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.copyMenuItem,
        this.pasteMenuItem,
        this.deleteMenuItem,
        this.pluginSeparator,
        this.pluginMenuItem});
        this.saveMenuItem.Image = ImageResources.GetImage40();
        this.saveMenuItem.Name = "dt7";
        this.saveMenuItem.Size = new System.Drawing.Size(181, 22);
        this.saveMenuItem.Text = "Modifica";
        // 
        // copyMenuItem
        // 
        this.copyMenuItem.Name = "dt8";
        this.copyMenuItem.ShortcutKeyDisplayString = "Ctrl+Maiusc+W";
        this.copyMenuItem.Size = new System.Drawing.Size(221, 22);
        this.copyMenuItem.Text = "Usa Occhi Rossi";
        this.copyMenuItem.Click += new System.EventHandler(this.SelectAllClick);
        // 
        // pasteMenuItem
        // 
        this.pasteMenuItem.Name = "dt9";
        this.pasteMenuItem.ShortcutKeyDisplayString = "Ctrl+Maiusc+G";
        this.pasteMenuItem.Size = new System.Drawing.Size(221, 22);
        this.pasteMenuItem.Text = "Usa Occhi Verdi";
        this.pasteMenuItem.Click += new System.EventHandler(this.DeselectClick);
        // 
        // deleteMenuItem
        // 
        this.deleteMenuItem.Name = "dt10";
        this.deleteMenuItem.ShortcutKeyDisplayString = "Ctrl+Maiusc+B";
        this.deleteMenuItem.Size = new System.Drawing.Size(221, 22);
        this.deleteMenuItem.Text = "Usa Occhi Blu";
        this.deleteMenuItem.Click += new System.EventHandler(this.InvertSelectionClick);
        // 
        // pluginSeparator
        // 
        this.pluginSeparator.Name = "dt11";
        this.pluginSeparator.Size = new System.Drawing.Size(218, 6);
        // 
        // pluginMenuItem
        // 
        this.pluginMenuItem.Checked = true;
        this.pluginMenuItem.CheckOnClick = true;
        this.pluginMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
        this.pluginMenuItem.Name = StringTable.bop(-1715477475);
        this.pluginMenuItem.ShortcutKeyDisplayString = StringTable.bop(-1715477254);
        this.pluginMenuItem.Size = new System.Drawing.Size(221, 22);
        this.pluginMenuItem.Text = StringTable.bop(-1715477267);
        this.pluginMenuItem.Click += new System.EventHandler(this.OnTransformToggled);
        // 
        // settingsMenuItem
        // 
        this.settingsMenuItem.Image = ImageResources.GetImage54();
        this.settingsMenuItem.Name = "dt13";
        this.settingsMenuItem.Size = new System.Drawing.Size(181, 22);
        this.settingsMenuItem.Text = "Strumenti";
        this.settingsMenuItem.Click += new System.EventHandler(this.OnResizeClicked);
        // 
        // recentSeparator
        // 
        this.recentSeparator.Name = "dt14";
        this.recentSeparator.Size = new System.Drawing.Size(178, 6);
        // 
        // rotateMenuItem
        // 
        this.rotateMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.flipMenuItem,
        this.cropMenuItem});
        this.rotateMenuItem.Enabled = false;
        this.rotateMenuItem.Name = "dt15";
        this.rotateMenuItem.Size = new System.Drawing.Size(181, 22);
        this.rotateMenuItem.Text = "Cancella...";
        // 
        // flipMenuItem
        // 
        this.flipMenuItem.Enabled = false;
        this.flipMenuItem.Image = ImageResources.GetImage56();
        this.flipMenuItem.Name = StringTable.bop(-1715471510);
        this.flipMenuItem.ShortcutKeyDisplayString = StringTable.bop(-1715471548);
        this.flipMenuItem.Size = new System.Drawing.Size(144, 22);
        this.flipMenuItem.Text = StringTable.bop(-1715471561);
        this.flipMenuItem.Click += new System.EventHandler(this.OnFlipClicked);
        // 
        // cropMenuItem
        // 
        this.cropMenuItem.Enabled = false;
        this.cropMenuItem.Image = ImageResources.GetImage42();
        this.cropMenuItem.Name = StringTable.bop(-1715471557);
        this.cropMenuItem.ShortcutKeyDisplayString = StringTable.bop(-1715471595);
        this.cropMenuItem.Size = new System.Drawing.Size(144, 22);
        this.cropMenuItem.Text = StringTable.bop(-1715471592);
        this.cropMenuItem.Click += new System.EventHandler(this.OnCropClicked);
        // 
        // recentMenuItem
        // 
        this.recentMenuItem.CheckOnClick = true;
        this.recentMenuItem.Name = "dt16";
        this.recentMenuItem.Size = new System.Drawing.Size(181, 22);
        this.recentMenuItem.Text = "Rinomina...";
        this.recentMenuItem.Click += new System.EventHandler(this.ToggleImageTracker);
        // 
        // histogramMenuItem
        // 
        this.histogramMenuItem.CheckOnClick = true;
        this.histogramMenuItem.Name = "dt17";
        this.histogramMenuItem.Size = new System.Drawing.Size(181, 22);
        this.histogramMenuItem.Text = "Copia...";
        this.histogramMenuItem.Click += new System.EventHandler(this.OnResetViewClicked);
        // 
        // toolPanel
        // 
        this.toolPanel.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        this.toolPanel.Location = new System.Drawing.Point(8, 8);
        this.toolPanel.Name = "pt";
        this.toolPanel.Size = new System.Drawing.Size(200, 100);
        this.toolPanel.TabIndex = 0;
        this.tooltip.SetToolTip(this.toolPanel, "");
        // 
        // layoutTable
        // 
        this.layoutTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.layoutTable.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        this.layoutTable.ColumnCount = 3;
        this.layoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.layoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.layoutTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.layoutTable.Controls.Add(this.logoBox, 1, 1);
        this.layoutTable.Controls.Add(this.iconBox, 1, 0);
        this.layoutTable.Location = new System.Drawing.Point(0, 0);
        this.layoutTable.Name = "Pr";
        this.layoutTable.RowCount = 2;
        this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.layoutTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.layoutTable.Size = new System.Drawing.Size(200, 100);
        this.layoutTable.TabIndex = 0;
        this.tooltip.SetToolTip(this.layoutTable, "");
        // 
        // logoBox
        // 
        this.logoBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.logoBox.Image = ((System.Drawing.Bitmap)(null));
        this.logoBox.ImageBackground = Dranefen.GUI.PictureBox.ImageBackgroundOptions.Transparent;
        this.logoBox.Location = new System.Drawing.Point(0, 20);
        this.logoBox.Margin = new System.Windows.Forms.Padding(0);
        this.logoBox.Name = "ft";
        this.logoBox.PictureHorizontalAlignment = Dranefen.Thumbnails.HorizontalAlignmentTypes.Center;
        this.logoBox.PictureVerticalAlignment = Dranefen.Thumbnails.VerticalAlignmentTypes.CenterOrBottomOrLeft;
        this.logoBox.PictureWrap = Dranefen.GUI.PictureBox.ImageFitTypes.Resize;
        this.logoBox.Pushed = false;
        this.logoBox.SeparatorHeight = 3;
        this.logoBox.Size = new System.Drawing.Size(83, 80);
        this.logoBox.TabIndex = 0;
        this.logoBox.Text = "Visualizzata";
        this.logoBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.logoBox.TextBoxSize = new System.Drawing.Size(83, 20);
        this.tooltip.SetToolTip(this.logoBox, "");
        // 
        // iconBox
        // 
        this.iconBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.iconBox.Image = ((System.Drawing.Bitmap)(null));
        this.iconBox.ImageBackground = Dranefen.GUI.PictureBox.ImageBackgroundOptions.Transparent;
        this.iconBox.Location = new System.Drawing.Point(0, 0);
        this.iconBox.Margin = new System.Windows.Forms.Padding(0);
        this.iconBox.Name = "Pr";
        this.iconBox.PictureHorizontalAlignment = Dranefen.Thumbnails.HorizontalAlignmentTypes.Center;
        this.iconBox.PictureVerticalAlignment = Dranefen.Thumbnails.VerticalAlignmentTypes.CenterOrBottomOrLeft;
        this.iconBox.PictureWrap = Dranefen.GUI.PictureBox.ImageFitTypes.Resize;
        this.iconBox.Pushed = false;
        this.iconBox.SeparatorHeight = 3;
        this.iconBox.Size = new System.Drawing.Size(83, 20);
        this.iconBox.TabIndex = 0;
        this.iconBox.Text = "In Editazione";
        this.iconBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.iconBox.TextBoxSize = new System.Drawing.Size(83, 20);
        this.tooltip.SetToolTip(this.iconBox, "");
        // 
        // saveDialog
        // 
        this.saveDialog.Filter = "Tutti i file immagine *.gif *.tiff *.jpg *.bmp *.visions *.png|*.gif;*.jpg;*.jpeg;" +
            "*.bmp;*.png;*.tif;*.tiff;*.visions;*.raw";
        // 
        // colorMenu
        // 
        this.colorMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.resetColorMenuItem});
        this.colorMenu.Name = "it";
        this.colorMenu.ShowImageMargin = false;
        this.colorMenu.Size = new System.Drawing.Size(177, 26);
        this.tooltip.SetToolTip(this.colorMenu, "");
        // 
        // resetColorMenuItem
        // 
        this.resetColorMenuItem.Name = "it1";
        this.resetColorMenuItem.ShortcutKeyDisplayString = "Backspace";
        this.resetColorMenuItem.Size = new System.Drawing.Size(176, 22);
        this.resetColorMenuItem.Text = "Chiudi immagine";
        this.resetColorMenuItem.Click += new System.EventHandler(this.OnHistogramClosed);
        // 
        // effectsHost
        // 
        this.effectsHost.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        this.effectsHost.Controls.Add(this.effectsPanel);
        this.effectsHost.Controls.Add(this.previewHost);
        this.effectsHost.Dock = System.Windows.Forms.DockStyle.Fill;
        this.effectsHost.Location = new System.Drawing.Point(0, 0);
        this.effectsHost.Name = "gn";
        this.effectsHost.SelectedIndex = 0;
        this.effectsHost.SelectedPanel = this.effectsPanel;
        this.effectsHost.Size = new System.Drawing.Size(1000, 500);
        this.effectsHost.TabIndex = 9;
        this.tooltip.SetToolTip(this.effectsHost, "");
        // 
        // effectsPanel
        // 
        this.effectsPanel.Controls.Add(this.controlsArea);
        this.effectsPanel.Controls.Add(this.histogramArea);
        this.effectsPanel.Image = ((System.Drawing.Bitmap)(null));
        this.effectsPanel.Location = new System.Drawing.Point(0, 0);
        this.effectsPanel.Name = "dl5";
        this.effectsPanel.Size = new System.Drawing.Size(1000, 500);
        this.effectsPanel.TabFontColor = System.Drawing.Color.Empty;
        this.tooltip.SetToolTip(this.effectsPanel, "");
        // 
        // controlsArea
        // 
        this.controlsArea.Controls.Add(this.progressBar);
        this.controlsArea.Controls.Add(this.curvesPanel);
        this.controlsArea.Controls.Add(this.imageBox);
        this.controlsArea.Controls.Add(this.previewArea);
        this.controlsArea.Controls.Add(this.filterArea);
        this.controlsArea.Dock = System.Windows.Forms.DockStyle.Fill;
        this.controlsArea.Location = new System.Drawing.Point(378, 0);
        this.controlsArea.Name = "ho";
        this.controlsArea.Size = new System.Drawing.Size(622, 500);
        this.controlsArea.TabIndex = 15;
        this.tooltip.SetToolTip(this.controlsArea, "");
        // 
        // progressBar
        // 
        this.progressBar.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.progressBar.Location = new System.Drawing.Point(0, 442);
        this.progressBar.Name = "hv";
        this.progressBar.ProgressWrap = Dranefen.GUI.TextureWrapMode.Stretched;
        this.progressBar.Pushed = false;
        this.progressBar.Size = new System.Drawing.Size(622, 14);
        this.progressBar.TabIndex = 15;
        this.progressBar.TabStop = false;
        this.progressBar.Text = "Generazione Anteprime...";
        this.progressBar.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.tooltip.SetToolTip(this.progressBar, "");
        this.progressBar.TweenType = Dranefen.General.Tween.TweenType.Linear;
        this.progressBar.Value = 0;
        this.progressBar.ValueFormat = "#0";
        this.progressBar.Visible = false;
        // 
        // curvesPanel
        // 
        this.curvesPanel.BackColor = System.Drawing.Color.LemonChiffon;
        this.curvesPanel.BottomBorderColor = System.Drawing.Color.LightGray;
        this.curvesPanel.Controls.Add(this.browseButton);
        this.curvesPanel.Controls.Add(this.clearButton);
        this.curvesPanel.Controls.Add(this.valueLabel);
        this.curvesPanel.DefaultBorderColor = System.Drawing.Color.LightGray;
        this.curvesPanel.Dock = System.Windows.Forms.DockStyle.Top;
        this.curvesPanel.LeftBorderColor = System.Drawing.Color.LightGray;
        this.curvesPanel.Location = new System.Drawing.Point(0, 50);
        this.curvesPanel.Name = "il";
        this.curvesPanel.Padding = new System.Windows.Forms.Padding(1);
        this.curvesPanel.RightBorderColor = System.Drawing.Color.LightGray;
        this.curvesPanel.Size = new System.Drawing.Size(622, 28);
        this.curvesPanel.TabIndex = 17;
        this.tooltip.SetToolTip(this.curvesPanel, "");
        this.curvesPanel.TopBorderColor = System.Drawing.Color.LightGray;
        // 
        // browseButton
        // 
        this.browseButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.browseButton.BaseColor = System.Drawing.Color.Red;
        this.browseButton.BaseColorType = Dranefen.GUI.SkinType.Bar;
        this.browseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.browseButton.ForeColor = System.Drawing.Color.Maroon;
        this.browseButton.Image = null;
        this.browseButton.Location = new System.Drawing.Point(508, 4);
        this.browseButton.Name = "vg";
        this.browseButton.Size = new System.Drawing.Size(54, 20);
        this.browseButton.SkinPath = "skin_buttonsLight";
        this.browseButton.TabIndex = 19;
        this.browseButton.Text = "Tutte";
        this.browseButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.tooltip.SetToolTip(this.browseButton, "");
        this.browseButton.Click += new System.EventHandler(this.OnBrowseClicked);
        // 
        // clearButton
        // 
        this.clearButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
        this.clearButton.BaseColor = System.Drawing.Color.Lime;
        this.clearButton.BaseColorType = Dranefen.GUI.SkinType.Bar;
        this.clearButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.clearButton.ForeColor = System.Drawing.Color.DarkGreen;
        this.clearButton.Image = null;
        this.clearButton.Location = new System.Drawing.Point(564, 4);
        this.clearButton.Name = "vh";
        this.clearButton.Size = new System.Drawing.Size(54, 20);
        this.clearButton.SkinPath = "skin_buttonsLight";
        this.clearButton.TabIndex = 19;
        this.clearButton.Text = "Nessuna";
        this.clearButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.tooltip.SetToolTip(this.clearButton, "");
        this.clearButton.Click += new System.EventHandler(this.OnClearClicked);
        // 
        // valueLabel
        // 
        this.valueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
        this.valueLabel.AutoSize = true;
        this.valueLabel.Location = new System.Drawing.Point(8, 8);
        this.valueLabel.Name = "vi";
        this.valueLabel.Size = new System.Drawing.Size(56, 13);
        this.valueLabel.TabIndex = 18;
        this.valueLabel.Text = "Seleziona:";
        this.tooltip.SetToolTip(this.valueLabel, "");
        // 
        // imageBox
        // 
        this.imageBox.AllowDrop = true;
        this.imageBox.AllowSelectionTransform = true;
        this.imageBox.Cursor = System.Windows.Forms.Cursors.Default;
        this.imageBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.imageBox.ImageContextMenu = this.imageMenu;
        this.imageBox.Location = new System.Drawing.Point(0, 50);
        this.imageBox.Name = "fq";
        this.imageBox.Selection = region1;
        this.imageBox.Size = new System.Drawing.Size(622, 406);
        this.imageBox.TabIndex = 5;
        this.tooltip.SetToolTip(this.imageBox, "");
        this.imageBox.ZoomEnabled = true;
        this.imageBox.ZoomSteps = 0.25F;
        this.imageBox.SelectionChanged += new System.EventHandler(this.UpdateSelectionControls);
        this.imageBox.AllowSelectionTransformChanged += new System.EventHandler(this.OnTransformMenuChecked);
        this.imageBox.ImageChanged += new System.EventHandler(this.OnHistogramShown);
        this.imageBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnImageDropped);
        this.imageBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragOverImage);
        this.imageBox.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaintOverlay);
        // 
        // previewArea
        // 
        this.previewArea.Controls.Add(this.pluginPanel);
        this.previewArea.Controls.Add(this.settingsPanel);
        this.previewArea.Controls.Add(this.infoPanel);
        this.previewArea.Controls.Add(this.dimensionsPanel);
        this.previewArea.Controls.Add(this.footerPanel);
        this.previewArea.Controls.Add(this.layerSeparator);
        this.previewArea.Dock = System.Windows.Forms.DockStyle.Top;
        this.previewArea.Location = new System.Drawing.Point(0, 0);
        this.previewArea.Name = "gq";
        this.previewArea.Size = new System.Drawing.Size(622, 50);
        this.previewArea.TabIndex = 9;
        this.tooltip.SetToolTip(this.previewArea, "");
        // 
        // pluginPanel
        // 
        this.pluginPanel.Controls.Add(this.sizeLabel);
        this.pluginPanel.Controls.Add(this.footerLabel);
        this.pluginPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.pluginPanel.Location = new System.Drawing.Point(264, 0);
        this.pluginPanel.Name = "Pr";
        this.pluginPanel.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
        this.pluginPanel.Size = new System.Drawing.Size(199, 49);
        this.pluginPanel.TabIndex = 19;
        this.tooltip.SetToolTip(this.pluginPanel, "");
        // 
        // sizeLabel
        // 
        this.sizeLabel.AutoEllipsis = true;
        this.sizeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.sizeLabel.Location = new System.Drawing.Point(3, 26);
        this.sizeLabel.Name = "jk";
        this.sizeLabel.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
        this.sizeLabel.Size = new System.Drawing.Size(196, 23);
        this.sizeLabel.TabIndex = 19;
        this.sizeLabel.Text = "label3";
        this.tooltip.SetToolTip(this.sizeLabel, "");
        // 
        // footerLabel
        // 
        this.footerLabel.AutoEllipsis = true;
        this.footerLabel.Dock = System.Windows.Forms.DockStyle.Top;
        this.footerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
        this.footerLabel.Location = new System.Drawing.Point(3, 0);
        this.footerLabel.Name = "jj";
        this.footerLabel.Size = new System.Drawing.Size(196, 26);
        this.footerLabel.TabIndex = 20;
        this.footerLabel.Text = "label2";
        this.footerLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
        this.tooltip.SetToolTip(this.footerLabel, "");
        // 
        // settingsPanel
        // 
        this.settingsPanel.Controls.Add(this.helpButton);
        this.settingsPanel.Controls.Add(this.cancelButton);
        this.settingsPanel.Controls.Add(this.resizeButton);
        this.settingsPanel.Controls.Add(this.applyButton);
        this.settingsPanel.Controls.Add(this.expandButton);
        this.settingsPanel.Controls.Add(this.historyArea);
        this.settingsPanel.Dock = System.Windows.Forms.DockStyle.Left;
        this.settingsPanel.Location = new System.Drawing.Point(0, 0);
        this.settingsPanel.Name = "ju";
        this.settingsPanel.Size = new System.Drawing.Size(264, 49);
        this.settingsPanel.TabIndex = 21;
        this.tooltip.SetToolTip(this.settingsPanel, "");
        // 
        // helpButton
        // 
        this.helpButton.BaseColor = System.Drawing.Color.Empty;
        this.helpButton.Image = ImageResources.GetImage59();
        this.helpButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.helpButton.Location = new System.Drawing.Point(158, 1);
        this.helpButton.Name = "ha";
        this.helpButton.Size = new System.Drawing.Size(50, 46);
        this.helpButton.SkinPath = "skin_buttonsLight";
        this.helpButton.TabIndex = 5;
        this.helpButton.Text = "Riesamina";
        this.helpButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.helpButton, "Aggiorna l\'anteprima del contenuto.");
        this.helpButton.Click += new System.EventHandler(this.OnMenuButtonClicked);
        // 
        // cancelButton
        // 
        this.cancelButton.BaseColor = System.Drawing.Color.Empty;
        this.cancelButton.Image = ImageResources.GetImage51();
        this.cancelButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.cancelButton.Location = new System.Drawing.Point(54, 1);
        this.cancelButton.Name = "gv";
        this.cancelButton.Size = new System.Drawing.Size(50, 46);
        this.cancelButton.SkinPath = "skin_buttonsLight";
        this.cancelButton.TabIndex = 3;
        this.cancelButton.Text = "Visualizza";
        this.cancelButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.cancelButton, "Visualizza e seleziona cartella specificata.");
        this.cancelButton.Click += new System.EventHandler(this.ShowExportMenu);
        // 
        // resizeButton
        // 
        this.resizeButton.BaseColor = System.Drawing.Color.Empty;
        this.resizeButton.Image = ImageResources.GetImage38();
        this.resizeButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.resizeButton.Location = new System.Drawing.Point(106, 1);
        this.resizeButton.Name = "hk";
        this.resizeButton.Size = new System.Drawing.Size(50, 46);
        this.resizeButton.SkinPath = "skin_buttonsLight";
        this.resizeButton.TabIndex = 7;
        this.resizeButton.Text = "Rinomina";
        this.resizeButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.resizeButton, "Rinomina la cartella corrente.");
        this.resizeButton.Click += new System.EventHandler(this.OnPrintMenuClicked);
        // 
        // applyButton
        // 
        this.applyButton.BaseColor = System.Drawing.Color.Empty;
        this.applyButton.Image = ImageResources.GetImage32();
        this.applyButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.applyButton.Location = new System.Drawing.Point(2, 1);
        this.applyButton.Name = "gu";
        this.applyButton.Size = new System.Drawing.Size(50, 46);
        this.applyButton.SkinPath = "skin_buttonsLight";
        this.applyButton.TabIndex = 2;
        this.applyButton.Text = "Elimina";
        this.applyButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.applyButton, "Elimina il contenuto e la cartella stessa.");
        this.applyButton.Click += new System.EventHandler(this.OnRefreshRequested);
        // 
        // expandButton
        // 
        this.expandButton.BaseColor = System.Drawing.Color.Empty;
        this.expandButton.Image = ImageResources.GetImage07();
        this.expandButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.expandButton.Location = new System.Drawing.Point(210, 1);
        this.expandButton.Name = "iq";
        this.expandButton.Size = new System.Drawing.Size(50, 46);
        this.expandButton.SkinPath = "skin_buttonsLight";
        this.expandButton.TabIndex = 10;
        this.expandButton.Text = "Su";
        this.expandButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.expandButton, "Rinomina la cartella corrente.");
        this.expandButton.Click += new System.EventHandler(this.OnBackupClicked);
        // 
        // historyArea
        // 
        this.historyArea.BackColor = System.Drawing.Color.DarkGray;
        this.historyArea.Location = new System.Drawing.Point(262, 4);
        this.historyArea.Name = "jg";
        this.historyArea.Size = new System.Drawing.Size(1, 40);
        this.historyArea.TabIndex = 14;
        this.tooltip.SetToolTip(this.historyArea, "");
        // 
        // infoPanel
        // 
        this.infoPanel.Controls.Add(this.historyButton);
        this.infoPanel.Controls.Add(this.infoArea);
        this.infoPanel.Dock = System.Windows.Forms.DockStyle.Right;
        this.infoPanel.Location = new System.Drawing.Point(463, 0);
        this.infoPanel.Name = StringTable.bop(-1715470548);
        this.infoPanel.Size = new System.Drawing.Size(54, 49);
        this.infoPanel.TabIndex = 20;
        this.tooltip.SetToolTip(this.infoPanel, "");
        // 
        // historyButton
        // 
        this.historyButton.BaseColor = System.Drawing.Color.Empty;
        this.historyButton.Image = ImageResources.GetImage12();
        this.historyButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.historyButton.Location = new System.Drawing.Point(3, 0);
        this.historyButton.Name = "jh";
        this.historyButton.Size = new System.Drawing.Size(50, 46);
        this.historyButton.SkinPath = "skin_buttonsLight";
        this.historyButton.TabIndex = 17;
        this.historyButton.Text = "Riesamina";
        this.historyButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.historyButton, "Aggiorna l\'anteprima del contenuto della cartella.");
        this.historyButton.Click += new System.EventHandler(this.OnCloseClicked);
        // 
        // infoArea
        // 
        this.infoArea.BackColor = System.Drawing.Color.DarkGray;
        this.infoArea.Location = new System.Drawing.Point(1, 3);
        this.infoArea.Name = StringTable.bop(-1715470357);
        this.infoArea.Size = new System.Drawing.Size(1, 40);
        this.infoArea.TabIndex = 20;
        this.tooltip.SetToolTip(this.infoArea, "");
        // 
        // dimensionsPanel
        // 
        this.dimensionsPanel.Controls.Add(this.pluginArea);
        this.dimensionsPanel.Controls.Add(this.pluginButton);
        this.dimensionsPanel.Dock = System.Windows.Forms.DockStyle.Right;
        this.dimensionsPanel.Location = new System.Drawing.Point(517, 0);
        this.dimensionsPanel.Name = "jn";
        this.dimensionsPanel.Size = new System.Drawing.Size(105, 49);
        this.dimensionsPanel.TabIndex = 19;
        this.tooltip.SetToolTip(this.dimensionsPanel, "");
        this.dimensionsPanel.Visible = false;
        // 
        // pluginArea
        // 
        this.pluginArea.BackColor = System.Drawing.Color.DarkGray;
        this.pluginArea.Location = new System.Drawing.Point(1, 3);
        this.pluginArea.Name = "jo";
        this.pluginArea.Size = new System.Drawing.Size(1, 40);
        this.pluginArea.TabIndex = 20;
        this.tooltip.SetToolTip(this.pluginArea, "");
        // 
        // pluginButton
        // 
        this.pluginButton.BaseColor = System.Drawing.Color.Empty;
        this.pluginButton.Image = ImageResources.GetImage60();
        this.pluginButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.pluginButton.Location = new System.Drawing.Point(3, 0);
        this.pluginButton.Name = "jp";
        this.pluginButton.Size = new System.Drawing.Size(100, 46);
        this.pluginButton.SkinPath = "skin_buttonsLight";
        this.pluginButton.TabIndex = 19;
        this.pluginButton.Text = "Deseleziona";
        this.pluginButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.pluginButton, "Deseleziona");
        this.pluginButton.Click += new System.EventHandler(this.OnRestartClicked);
        // 
        // footerPanel
        // 
        this.footerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.footerPanel.BackColor = System.Drawing.Color.DarkGray;
        this.footerPanel.Location = new System.Drawing.Point(570, 5);
        this.footerPanel.Name = "ji";
        this.footerPanel.Size = new System.Drawing.Size(1, 40);
        this.footerPanel.TabIndex = 18;
        this.tooltip.SetToolTip(this.footerPanel, "");
        // 
        // layerSeparator
        // 
        this.layerSeparator.Angle = 0F;
        this.layerSeparator.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.layerSeparator.FarColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.layerSeparator.Location = new System.Drawing.Point(0, 49);
        this.layerSeparator.Name = "Line";
        this.layerSeparator.NearColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.layerSeparator.Size = new System.Drawing.Size(622, 1);
        this.layerSeparator.TabIndex = 11;
        this.layerSeparator.Text = "Line";
        this.tooltip.SetToolTip(this.layerSeparator, "");
        // 
        // bottomSeparator
        // 
        this.bottomSeparator.Angle = 0F;
        this.bottomSeparator.Dock = System.Windows.Forms.DockStyle.Right;
        this.bottomSeparator.FarColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.bottomSeparator.Location = new System.Drawing.Point(377, 0);
        this.bottomSeparator.Name = "jc";
        this.bottomSeparator.NearColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.bottomSeparator.Size = new System.Drawing.Size(1, 500);
        this.bottomSeparator.TabIndex = 18;
        this.bottomSeparator.Text = "jc";
        this.tooltip.SetToolTip(this.bottomSeparator, "");
        // 
        // filterArea
        // 
        this.filterArea.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
        this.filterArea.Controls.Add(this.layersArea);
        this.filterArea.Controls.Add(this.trackerPanel);
        this.filterArea.Controls.Add(this.layerButtonsPanel);
        this.filterArea.Controls.Add(this.topSeparator);
        this.filterArea.Controls.Add(this.buttonBar);
        this.filterArea.Controls.Add(this.zoomInButton);
        this.filterArea.Controls.Add(this.zoomOutButton);
        this.filterArea.Controls.Add(this.nextButton);
        this.filterArea.Controls.Add(this.previousButton);
        this.filterArea.Controls.Add(this.resetButton);
        this.filterArea.Controls.Add(this.fitButton);
        this.filterArea.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.filterArea.Location = new System.Drawing.Point(0, 456);
        this.filterArea.Name = "ga";
        this.filterArea.Size = new System.Drawing.Size(622, 44);
        this.filterArea.TabIndex = 7;
        this.tooltip.SetToolTip(this.filterArea, "");
        // 
        // layersArea
        // 
        this.layersArea.Controls.Add(this.layerListPanel);
        this.layersArea.Controls.Add(this.zoomBox);
        this.layersArea.Dock = System.Windows.Forms.DockStyle.Right;
        this.layersArea.Location = new System.Drawing.Point(312, 1);
        this.layersArea.Name = StringTable.bop(-1715470796);
        this.layersArea.Size = new System.Drawing.Size(190, 43);
        this.layersArea.TabIndex = 18;
        this.tooltip.SetToolTip(this.layersArea, "");
        // 
        // layerListPanel
        // 
        this.layerListPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.layerListPanel.BackColor = System.Drawing.Color.DarkGray;
        this.layerListPanel.Location = new System.Drawing.Point(189, 5);
        this.layerListPanel.Name = StringTable.bop(-1715470810);
        this.layerListPanel.Size = new System.Drawing.Size(1, 32);
        this.layerListPanel.TabIndex = 16;
        this.tooltip.SetToolTip(this.layerListPanel, "");
        // 
        // zoomBox
        // 
        this.zoomBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.zoomBox.Location = new System.Drawing.Point(3, 8);
        this.zoomBox.Name = StringTable.bop(-1715470807);
        this.zoomBox.Size = new System.Drawing.Size(182, 27);
        this.zoomBox.TabIndex = 15;
        this.tooltip.SetToolTip(this.zoomBox, "");
        this.zoomBox.ZoomableControl = this.imageBox;
        // 
        // trackerPanel
        // 
        this.trackerPanel.Controls.Add(this.frameLabel);
        this.trackerPanel.Controls.Add(this.frameNumeric);
        this.trackerPanel.Controls.Add(this.optionsPanel);
        this.trackerPanel.Dock = System.Windows.Forms.DockStyle.Right;
        this.trackerPanel.Location = new System.Drawing.Point(502, 1);
        this.trackerPanel.Name = StringTable.bop(-1715470845);
        this.trackerPanel.Size = new System.Drawing.Size(47, 43);
        this.trackerPanel.TabIndex = 14;
        this.tooltip.SetToolTip(this.trackerPanel, "");
        this.trackerPanel.Visible = false;
        // 
        // frameLabel
        // 
        this.frameLabel.Location = new System.Drawing.Point(1, 26);
        this.frameLabel.Name = StringTable.bop(-1715470593);
        this.frameLabel.Size = new System.Drawing.Size(44, 13);
        this.frameLabel.TabIndex = 5;
        this.frameLabel.Text = StringTable.bop(-1715470614);
        this.frameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.tooltip.SetToolTip(this.frameLabel, "");
        // 
        // frameNumeric
        // 
        this.frameNumeric.Location = new System.Drawing.Point(4, 3);
        this.frameNumeric.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.frameNumeric.Name = StringTable.bop(-1715470628);
        this.frameNumeric.Size = new System.Drawing.Size(37, 21);
        this.frameNumeric.TabIndex = 4;
        this.tooltip.SetToolTip(this.frameNumeric, "");
        this.frameNumeric.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.frameNumeric.ValueChanged += new System.EventHandler(this.OnFrameNumberEdited);
        // 
        // optionsPanel
        // 
        this.optionsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.optionsPanel.BackColor = System.Drawing.Color.DarkGray;
        this.optionsPanel.Location = new System.Drawing.Point(45, 6);
        this.optionsPanel.Name = StringTable.bop(-1715470644);
        this.optionsPanel.Size = new System.Drawing.Size(1, 32);
        this.optionsPanel.TabIndex = 13;
        this.tooltip.SetToolTip(this.optionsPanel, "");
        // 
        // layerButtonsPanel
        // 
        this.layerButtonsPanel.Controls.Add(this.redoButton);
        this.layerButtonsPanel.Controls.Add(this.undoButton);
        this.layerButtonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
        this.layerButtonsPanel.Location = new System.Drawing.Point(549, 1);
        this.layerButtonsPanel.Name = StringTable.bop(-1715470657);
        this.layerButtonsPanel.Size = new System.Drawing.Size(73, 43);
        this.layerButtonsPanel.TabIndex = 17;
        this.tooltip.SetToolTip(this.layerButtonsPanel, "");
        // 
        // redoButton
        // 
        this.redoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.redoButton.BaseColor = System.Drawing.Color.Empty;
        this.redoButton.Enabled = false;
        this.redoButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
        this.redoButton.Image = ImageResources.GetImage57();
        this.redoButton.Location = new System.Drawing.Point(4, 6);
        this.redoButton.Name = StringTable.bop(-1715470674);
        this.redoButton.Size = new System.Drawing.Size(32, 32);
        this.redoButton.SkinPath = "skin_buttonsLight";
        this.redoButton.TabIndex = 0;
        this.redoButton.Text = StringTable.bop(-1715470704);
        this.redoButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.tooltip.SetToolTip(this.redoButton, "");
        this.redoButton.Click += new System.EventHandler(this.OnRedoClicked);
        this.redoButton.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnEditHelpRequested);
        // 
        // undoButton
        // 
        this.undoButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.undoButton.BaseColor = System.Drawing.Color.Empty;
        this.undoButton.Enabled = false;
        this.undoButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
        this.undoButton.Image = ImageResources.GetImage43();
        this.undoButton.Location = new System.Drawing.Point(38, 6);
        this.undoButton.Name = StringTable.bop(-1715470718);
        this.undoButton.Size = new System.Drawing.Size(32, 32);
        this.undoButton.SkinPath = "skin_buttonsLight";
        this.undoButton.TabIndex = 1;
        this.undoButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.tooltip.SetToolTip(this.undoButton, "");
        this.undoButton.Click += new System.EventHandler(this.OnUndoClicked);
        this.undoButton.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnFileHelpRequested);
        // 
        // topSeparator
        // 
        this.topSeparator.Angle = 0F;
        this.topSeparator.Dock = System.Windows.Forms.DockStyle.Top;
        this.topSeparator.FarColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.topSeparator.Location = new System.Drawing.Point(0, 0);
        this.topSeparator.Name = StringTable.bop(-1715470988);
        this.topSeparator.NearColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.topSeparator.Size = new System.Drawing.Size(622, 1);
        this.topSeparator.TabIndex = 16;
        this.topSeparator.Text = StringTable.bop(-1715470988);
        this.tooltip.SetToolTip(this.topSeparator, "");
        // 
        // buttonBar
        // 
        this.buttonBar.BackColor = System.Drawing.Color.DarkGray;
        this.buttonBar.Location = new System.Drawing.Point(105, 6);
        this.buttonBar.Name = StringTable.bop(-1715471005);
        this.buttonBar.Size = new System.Drawing.Size(1, 32);
        this.buttonBar.TabIndex = 12;
        this.tooltip.SetToolTip(this.buttonBar, "");
        // 
        // zoomInButton
        // 
        this.zoomInButton.BaseColor = System.Drawing.Color.Empty;
        this.zoomInButton.ButtonsGroupMember = true;
        this.zoomInButton.EnablePushState = true;
        this.zoomInButton.Image = ImageResources.GetImage10();
        this.zoomInButton.Location = new System.Drawing.Point(69, 6);
        this.zoomInButton.Name = "gb";
        this.zoomInButton.Size = new System.Drawing.Size(32, 32);
        this.zoomInButton.SkinPath = "skin_buttonsLight";
        this.zoomInButton.TabIndex = 2;
        this.zoomInButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.zoomInButton, "Visualizza in maniera manuale i filtri per visualizzazione.");
        this.zoomInButton.Click += new System.EventHandler(this.HandleEllipseSelectClick);
        // 
        // zoomOutButton
        // 
        this.zoomOutButton.BaseColor = System.Drawing.Color.Empty;
        this.zoomOutButton.ButtonsGroupMember = true;
        this.zoomOutButton.EnablePushState = true;
        this.zoomOutButton.Image = ImageResources.GetImage41();
        this.zoomOutButton.Location = new System.Drawing.Point(36, 6);
        this.zoomOutButton.Name = "gc";
        this.zoomOutButton.Pushed = true;
        this.zoomOutButton.Size = new System.Drawing.Size(32, 32);
        this.zoomOutButton.SkinPath = "skin_buttonsLight";
        this.zoomOutButton.TabIndex = 2;
        this.zoomOutButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.zoomOutButton, "Visualizza in ordine alfabetico i filtri per visualizzazione.");
        this.zoomOutButton.Click += new System.EventHandler(this.HandleRectangleSelectClick);
        // 
        // nextButton
        // 
        this.nextButton.BaseColor = System.Drawing.Color.Empty;
        this.nextButton.Image = ImageResources.GetImage49();
        this.nextButton.Location = new System.Drawing.Point(246, 6);
        this.nextButton.Name = "gx";
        this.nextButton.Size = new System.Drawing.Size(72, 32);
        this.nextButton.SkinPath = "skin_buttonsLight";
        this.nextButton.TabIndex = 2;
        this.nextButton.Text = "Visualizzazione";
        this.nextButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.tooltip.SetToolTip(this.nextButton, "Mostra cartelle nella sezione Filtri per visualizzazione.");
        this.nextButton.Click += new System.EventHandler(this.HandleRotateMenuClick);
        // 
        // previousButton
        // 
        this.previousButton.BaseColor = System.Drawing.Color.Empty;
        this.previousButton.Image = ImageResources.GetImage47();
        this.previousButton.Location = new System.Drawing.Point(174, 6);
        this.previousButton.Name = "gy";
        this.previousButton.Size = new System.Drawing.Size(70, 32);
        this.previousButton.SkinPath = "skin_buttonsLight";
        this.previousButton.TabIndex = 2;
        this.previousButton.Text = "Operazioni";
        this.previousButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.tooltip.SetToolTip(this.previousButton, "Mostra operazioni nella sezione Filtri per visualizzazione.");
        this.previousButton.Click += new System.EventHandler(this.HandleResizeMenuClick);
        // 
        // resetButton
        // 
        this.resetButton.BaseColor = System.Drawing.Color.Empty;
        this.resetButton.Enabled = false;
        this.resetButton.Image = ImageResources.GetImage14();
        this.resetButton.Location = new System.Drawing.Point(110, 6);
        this.resetButton.Name = "gt";
        this.resetButton.Size = new System.Drawing.Size(62, 32);
        this.resetButton.SkinPath = "skin_buttonsLight";
        this.resetButton.TabIndex = 2;
        this.resetButton.Text = "Commenti";
        this.resetButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.tooltip.SetToolTip(this.resetButton, "Nessuna funzione disponibile.");
        this.resetButton.Click += new System.EventHandler(this.HandleCropToolClick);
        // 
        // fitButton
        // 
        this.fitButton.BaseColor = System.Drawing.Color.Empty;
        this.fitButton.ButtonsGroupMember = true;
        this.fitButton.EnablePushState = true;
        this.fitButton.Image = ImageResources.GetImage26();
        this.fitButton.Location = new System.Drawing.Point(3, 6);
        this.fitButton.Name = "gd";
        this.fitButton.Size = new System.Drawing.Size(32, 32);
        this.fitButton.SkinPath = "skin_buttonsLight";
        this.fitButton.TabIndex = 1;
        this.fitButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.fitButton, StringTable.bop(-1715471282));
        this.fitButton.Click += new System.EventHandler(this.HandleNoSelectClick);
        // 
        // histogramArea
        // 
        this.histogramArea.Controls.Add(this.mainPanelsHost);
        this.histogramArea.Controls.Add(this.toolsArea);
        this.histogramArea.Controls.Add(this.bottomPanel);
        this.histogramArea.Controls.Add(this.histogramPanel);
        this.histogramArea.Controls.Add(this.bottomSeparator);
        this.histogramArea.Dock = System.Windows.Forms.DockStyle.Left;
        this.histogramArea.Location = new System.Drawing.Point(0, 0);
        this.histogramArea.Name = "hn";
        this.histogramArea.Size = new System.Drawing.Size(378, 500);
        this.histogramArea.TabIndex = 15;
        this.tooltip.SetToolTip(this.histogramArea, "");
        // 
        // mainPanelsHost
        // 
        this.mainPanelsHost.Controls.Add(this.toolsPanel);
        this.mainPanelsHost.Controls.Add(this.fifthHost);
        this.mainPanelsHost.Dock = System.Windows.Forms.DockStyle.Fill;
        this.mainPanelsHost.Location = new System.Drawing.Point(85, 0);
        this.mainPanelsHost.Name = "hp";
        this.mainPanelsHost.SelectedIndex = 0;
        this.mainPanelsHost.SelectedPanel = this.toolsPanel;
        this.mainPanelsHost.Size = new System.Drawing.Size(292, 395);
        this.mainPanelsHost.TabIndex = 1;
        this.tooltip.SetToolTip(this.mainPanelsHost, "");
        // 
        // toolsPanel
        // 
        this.toolsPanel.Controls.Add(this.rightHost);
        this.toolsPanel.Controls.Add(this.taskPane);
        this.toolsPanel.Image = ((System.Drawing.Bitmap)(null));
        this.toolsPanel.Location = new System.Drawing.Point(0, 0);
        this.toolsPanel.Name = "hq";
        this.toolsPanel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
        this.toolsPanel.Size = new System.Drawing.Size(292, 395);
        this.toolsPanel.TabFontColor = System.Drawing.Color.Empty;
        this.toolsPanel.Text = "tre";
        this.tooltip.SetToolTip(this.toolsPanel, "");
        this.toolsPanel.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnViewHelpRequested);
        // 
        // rightHost
        // 
        this.rightHost.Controls.Add(this.firstHost);
        this.rightHost.Controls.Add(this.resizePanel);
        this.rightHost.Controls.Add(this.rotatePanel);
        this.rightHost.Controls.Add(this.filterPanel);
        this.rightHost.Dock = System.Windows.Forms.DockStyle.Fill;
        this.rightHost.Location = new System.Drawing.Point(0, 3);
        this.rightHost.Name = "hu";
        this.rightHost.SelectedIndex = 3;
        this.rightHost.SelectedPanel = this.filterPanel;
        this.rightHost.Size = new System.Drawing.Size(292, 254);
        this.rightHost.TabIndex = 1;
        this.tooltip.SetToolTip(this.rightHost, "");
        // 
        // firstHost
        // 
        this.firstHost.Controls.Add(this.firstState);
        this.firstHost.Image = ImageResources.GetImage24();
        this.firstHost.Location = new System.Drawing.Point(0, 0);
        this.firstHost.Name = "ka";
        this.firstHost.Size = new System.Drawing.Size(292, 254);
        this.firstHost.TabFontColor = System.Drawing.Color.Empty;
        this.firstHost.Text = "temporaryFilmAndOperationsTab";
        this.tooltip.SetToolTip(this.firstHost, "");
        // 
        // firstState
        // 
        this.firstState.Dock = System.Windows.Forms.DockStyle.Fill;
        this.firstState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
        this.firstState.Location = new System.Drawing.Point(0, 0);
        this.firstState.Name = "kb";
        this.firstState.Size = new System.Drawing.Size(292, 254);
        this.firstState.TabIndex = 0;
        this.tooltip.SetToolTip(this.firstState, "");
        this.firstState.AddItemClicked(new System.EventHandler<PluginEventArgs>(this.ShowPluginSettings));
        // 
        // resizePanel
        // 
        this.resizePanel.Controls.Add(this.secondState);
        this.resizePanel.Image = ImageResources.GetImage19();
        this.resizePanel.Location = new System.Drawing.Point(0, 0);
        this.resizePanel.Name = "kc";
        this.resizePanel.Size = new System.Drawing.Size(292, 254);
        this.resizePanel.TabFontColor = System.Drawing.Color.Empty;
        this.resizePanel.Text = "Menu";
        this.tooltip.SetToolTip(this.resizePanel, "");
        // 
        // secondState
        // 
        this.secondState.Dock = System.Windows.Forms.DockStyle.Fill;
        this.secondState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
        this.secondState.Location = new System.Drawing.Point(0, 0);
        this.secondState.Name = "kd";
        this.secondState.Size = new System.Drawing.Size(292, 254);
        this.secondState.TabIndex = 0;
        this.tooltip.SetToolTip(this.secondState, "Sequenza delle operazioni effettuate sull\'immagine corrente.");
        this.secondState.AddItemClicked(new System.EventHandler<PluginEventArgs>(this.ShowPluginSettings));
        // 
        // rotatePanel
        // 
        this.rotatePanel.Controls.Add(this.thirdState);
        this.rotatePanel.Image = ImageResources.GetImage01();
        this.rotatePanel.Location = new System.Drawing.Point(0, 0);
        this.rotatePanel.Name = "ke";
        this.rotatePanel.Size = new System.Drawing.Size(292, 254);
        this.rotatePanel.TabFontColor = System.Drawing.Color.Empty;
        this.rotatePanel.Text = "Elenco";
        this.tooltip.SetToolTip(this.rotatePanel, "");
        // 
        // thirdState
        // 
        this.thirdState.Dock = System.Windows.Forms.DockStyle.Fill;
        this.thirdState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
        this.thirdState.Location = new System.Drawing.Point(0, 0);
        this.thirdState.Name = "kf";
        this.thirdState.Size = new System.Drawing.Size(292, 254);
        this.thirdState.TabIndex = 0;
        this.tooltip.SetToolTip(this.thirdState, "");
        this.thirdState.AddItemClicked(new System.EventHandler<PluginEventArgs>(this.ShowPluginSettings));
        // 
        // filterPanel
        // 
        this.filterPanel.Controls.Add(this.fourthState);
        this.filterPanel.Image = ImageResources.GetImage24();
        this.filterPanel.Location = new System.Drawing.Point(0, 0);
        this.filterPanel.Name = "kg";
        this.filterPanel.Size = new System.Drawing.Size(292, 254);
        this.filterPanel.TabFontColor = System.Drawing.Color.Empty;
        this.filterPanel.Text = "Grafico";
        this.tooltip.SetToolTip(this.filterPanel, "");
        // 
        // fourthState
        // 
        this.fourthState.Dock = System.Windows.Forms.DockStyle.Fill;
        this.fourthState.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
        this.fourthState.Location = new System.Drawing.Point(0, 0);
        this.fourthState.Name = "kh";
        this.fourthState.Size = new System.Drawing.Size(292, 254);
        this.fourthState.TabIndex = 0;
        this.tooltip.SetToolTip(this.fourthState, "");
        this.fourthState.AddItemClicked(new System.EventHandler<PluginEventArgs>(this.ShowPluginSettings));
        // 
        // taskPane
        // 
        this.taskPane.Controls.Add(this.mainPanel);
        this.taskPane.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.taskPane.EnableStateChange = false;
        this.taskPane.Location = new System.Drawing.Point(0, 257);
        this.taskPane.MinimumSize = new System.Drawing.Size(68, 34);
        this.taskPane.Name = "gz";
        this.taskPane.Size = new System.Drawing.Size(292, 138);
        this.taskPane.State = Dranefen.GUI.TaskPanel.StateTypes.Collapsed;
        this.taskPane.TabIndex = 15;
        this.taskPane.TabStop = false;
        this.taskPane.Text = "Seleziona:";
        this.tooltip.SetToolTip(this.taskPane, "");
        // 
        // mainPanel
        // 
        this.mainPanel.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        this.mainPanel.Controls.Add(this.actionButton);
        this.mainPanel.Controls.Add(this.contentHost);
        this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.mainPanel.Location = new System.Drawing.Point(0, 0);
        this.mainPanel.Name = "fl";
        this.mainPanel.Size = new System.Drawing.Size(280, 105);
        this.mainPanel.TabIndex = 0;
        this.tooltip.SetToolTip(this.mainPanel, "");
        // 
        // actionButton
        // 
        this.actionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.actionButton.Image = ImageResources.GetImage45();
        this.actionButton.Location = new System.Drawing.Point(206, 79);
        this.actionButton.Name = "fm";
        this.actionButton.Size = new System.Drawing.Size(66, 25);
        this.actionButton.SkinPath = "skin_buttonsLight";
        this.actionButton.TabIndex = 23;
        this.actionButton.Text = "Info...";
        this.actionButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.tooltip.SetToolTip(this.actionButton, "Visualizza informazioni sull\'immagine.");
        this.actionButton.Click += new System.EventHandler(this.OnActionClicked);
        // 
        // contentHost
        // 
        this.contentHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.contentHost.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
        this.contentHost.Controls.Add(this.contentPanel);
        this.contentHost.Controls.Add(this.filterHost);
        this.contentHost.Location = new System.Drawing.Point(0, 3);
        this.contentHost.Name = "fn";
        this.contentHost.SelectedIndex = 0;
        this.contentHost.SelectedPanel = this.contentPanel;
        this.contentHost.Size = new System.Drawing.Size(280, 71);
        this.contentHost.TabIndex = 8;
        this.tooltip.SetToolTip(this.contentHost, "");
        // 
        // contentPanel
        // 
        this.contentPanel.Controls.Add(this.titleLabel);
        this.contentPanel.Image = ((System.Drawing.Bitmap)(null));
        this.contentPanel.Location = new System.Drawing.Point(0, 0);
        this.contentPanel.Name = "fo";
        this.contentPanel.Size = new System.Drawing.Size(280, 71);
        this.contentPanel.TabFontColor = System.Drawing.Color.Empty;
        this.contentPanel.Tag = "one";
        this.contentPanel.Text = "tre";
        this.tooltip.SetToolTip(this.contentPanel, "");
        // 
        // titleLabel
        // 
        this.titleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.titleLabel.Location = new System.Drawing.Point(0, 0);
        this.titleLabel.Name = "fp";
        this.titleLabel.Size = new System.Drawing.Size(280, 71);
        this.titleLabel.TabIndex = 0;
        this.titleLabel.Text = "Elementi:\r\nOper. comp.:";
        this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.tooltip.SetToolTip(this.titleLabel, "");
        // 
        // filterHost
        // 
        this.filterHost.Image = ((System.Drawing.Bitmap)(null));
        this.filterHost.Location = new System.Drawing.Point(0, 0);
        this.filterHost.Name = "fz";
        this.filterHost.Size = new System.Drawing.Size(280, 71);
        this.filterHost.TabFontColor = System.Drawing.Color.Empty;
        this.filterHost.Text = "tre";
        this.tooltip.SetToolTip(this.filterHost, "");
        // 
        // fifthHost
        // 
        this.fifthHost.Controls.Add(this.overlayPanel);
        this.fifthHost.Image = ((System.Drawing.Bitmap)(null));
        this.fifthHost.Location = new System.Drawing.Point(0, 0);
        this.fifthHost.Name = "ki";
        this.fifthHost.Size = new System.Drawing.Size(292, 395);
        this.fifthHost.TabFontColor = System.Drawing.Color.Empty;
        this.fifthHost.Text = "uno";
        this.tooltip.SetToolTip(this.fifthHost, "");
        this.fifthHost.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnPrintHelpRequested);
        // 
        // overlayPanel
        // 
        this.overlayPanel.BottomBorderColor = System.Drawing.Color.FromArgb(204, 204, 204);
        this.overlayPanel.DefaultBorderColor = System.Drawing.Color.FromArgb(204, 204, 204);
        this.overlayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.overlayPanel.LeftBorderColor = System.Drawing.Color.FromArgb(204, 204, 204);
        this.overlayPanel.Location = new System.Drawing.Point(0, 0);
        this.overlayPanel.Name = "kj";
        this.overlayPanel.Padding = new System.Windows.Forms.Padding(1);
        this.overlayPanel.RightBorderColor = System.Drawing.Color.FromArgb(204, 204, 204);
        this.overlayPanel.Size = new System.Drawing.Size(292, 395);
        this.overlayPanel.TabIndex = 1;
        this.tooltip.SetToolTip(this.overlayPanel, "");
        this.overlayPanel.TopBorderColor = System.Drawing.Color.FromArgb(204, 204, 204);
        // 
        // toolsArea
        // 
        this.toolsArea.Controls.Add(this.firstSeparator);
        this.toolsArea.Controls.Add(this.acceptButton);
        this.toolsArea.Controls.Add(this.discardButton);
        this.toolsArea.Controls.Add(this.aboutButton);
        this.toolsArea.Controls.Add(this.exitButton);
        this.toolsArea.Controls.Add(this.settingsButton);
        this.toolsArea.Dock = System.Windows.Forms.DockStyle.Left;
        this.toolsArea.Location = new System.Drawing.Point(0, 0);
        this.toolsArea.Name = "hr";
        this.toolsArea.Size = new System.Drawing.Size(85, 395);
        this.toolsArea.TabIndex = 1;
        this.tooltip.SetToolTip(this.toolsArea, "");
        // 
        // firstSeparator
        // 
        this.firstSeparator.Angle = 0F;
        this.firstSeparator.Dock = System.Windows.Forms.DockStyle.Right;
        this.firstSeparator.FarColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.firstSeparator.Location = new System.Drawing.Point(84, 0);
        this.firstSeparator.Name = "Line";
        this.firstSeparator.NearColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.firstSeparator.Size = new System.Drawing.Size(1, 395);
        this.firstSeparator.TabIndex = 5;
        this.firstSeparator.Text = "Line";
        this.tooltip.SetToolTip(this.firstSeparator, "");
        // 
        // acceptButton
        // 
        this.acceptButton.BaseColor = System.Drawing.Color.Empty;
        this.acceptButton.ButtonsGroupMember = true;
        this.acceptButton.EnablePushState = true;
        this.acceptButton.Image = ImageResources.GetImage28();
        this.acceptButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.acceptButton.Location = new System.Drawing.Point(4, 195);
        this.acceptButton.Name = "hs";
        this.acceptButton.Size = new System.Drawing.Size(76, 46);
        this.acceptButton.SkinPath = "skin_buttonsLight";
        this.acceptButton.TabIndex = 3;
        this.acceptButton.Text = "Menu";
        this.acceptButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.acceptButton, "");
        this.acceptButton.Click += new System.EventHandler(this.OnPreviewPanelShown);
        this.acceptButton.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnExportHelpRequested);
        // 
        // discardButton
        // 
        this.discardButton.BaseColor = System.Drawing.Color.Empty;
        this.discardButton.ButtonsGroupMember = true;
        this.discardButton.EnablePushState = true;
        this.discardButton.Image = ImageResources.GetImage05();
        this.discardButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.discardButton.Location = new System.Drawing.Point(4, 147);
        this.discardButton.Name = "ht";
        this.discardButton.Size = new System.Drawing.Size(76, 46);
        this.discardButton.SkinPath = "skin_buttonsLight";
        this.discardButton.TabIndex = 2;
        this.discardButton.Text = "Film";
        this.discardButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.discardButton, "");
        this.discardButton.Click += new System.EventHandler(this.OnViewPanelSelected);
        this.discardButton.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnImageHelpRequested);
        // 
        // aboutButton
        // 
        this.aboutButton.BaseColor = System.Drawing.Color.Empty;
        this.aboutButton.ButtonsGroupMember = true;
        this.aboutButton.EnablePushState = true;
        this.aboutButton.Image = ImageResources.GetImage19();
        this.aboutButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.aboutButton.Location = new System.Drawing.Point(4, 99);
        this.aboutButton.Name = "jw";
        this.aboutButton.Size = new System.Drawing.Size(76, 46);
        this.aboutButton.SkinPath = "skin_buttonsLight";
        this.aboutButton.TabIndex = 4;
        this.aboutButton.Text = "Menu";
        this.aboutButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.aboutButton, "");
        this.aboutButton.Click += new System.EventHandler(this.OnResizePanelSelected);
        // 
        // exitButton
        // 
        this.exitButton.BaseColor = System.Drawing.Color.Empty;
        this.exitButton.ButtonsGroupMember = true;
        this.exitButton.EnablePushState = true;
        this.exitButton.Image = ImageResources.GetImage01();
        this.exitButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.exitButton.Location = new System.Drawing.Point(4, 51);
        this.exitButton.Name = "jx";
        this.exitButton.Size = new System.Drawing.Size(76, 46);
        this.exitButton.SkinPath = "skin_buttonsLight";
        this.exitButton.TabIndex = 1;
        this.exitButton.Text = "Elenco";
        this.exitButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.exitButton, "");
        this.exitButton.Click += new System.EventHandler(this.OnRotatePanelSelected);
        this.exitButton.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnMainHelpRequested);
        // 
        // settingsButton
        // 
        this.settingsButton.BaseColor = System.Drawing.Color.Empty;
        this.settingsButton.ButtonsGroupMember = true;
        this.settingsButton.EnablePushState = true;
        this.settingsButton.Image = ImageResources.GetImage24();
        this.settingsButton.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.settingsButton.Location = new System.Drawing.Point(4, 3);
        this.settingsButton.Name = "jv";
        this.settingsButton.Pushed = true;
        this.settingsButton.Size = new System.Drawing.Size(76, 46);
        this.settingsButton.SkinPath = "skin_buttonsLight";
        this.settingsButton.TabIndex = 1;
        this.settingsButton.Text = "Grafico";
        this.settingsButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.tooltip.SetToolTip(this.settingsButton, "");
        this.settingsButton.Click += new System.EventHandler(this.OnFilterPanelSelected);
        this.settingsButton.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnMainHelpRequested);
        // 
        // bottomPanel
        // 
        this.bottomPanel.Controls.Add(this.secondSeparator);
        this.bottomPanel.Controls.Add(this.controlHider);
        this.bottomPanel.Controls.Add(this.homeLink);
        this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.bottomPanel.Location = new System.Drawing.Point(0, 395);
        this.bottomPanel.Name = "jy";
        this.bottomPanel.Size = new System.Drawing.Size(377, 20);
        this.bottomPanel.TabIndex = 18;
        this.tooltip.SetToolTip(this.bottomPanel, "");
        // 
        // secondSeparator
        // 
        this.secondSeparator.Angle = 0F;
        this.secondSeparator.Dock = System.Windows.Forms.DockStyle.Top;
        this.secondSeparator.FarColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.secondSeparator.Location = new System.Drawing.Point(0, 0);
        this.secondSeparator.Name = "Separating Line";
        this.secondSeparator.NearColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.secondSeparator.Size = new System.Drawing.Size(377, 1);
        this.secondSeparator.TabIndex = 6;
        this.secondSeparator.Text = "Separating Line";
        this.tooltip.SetToolTip(this.secondSeparator, "");
        // 
        // controlHider
        // 
        this.controlHider.Anchor = System.Windows.Forms.AnchorStyles.Top;
        this.controlHider.BaseColor = System.Drawing.Color.Empty;
        this.controlHider.Control = this.histogramPanel;
        this.controlHider.HideDirection = Dranefen.GUI.Controls.ControlHider.HideDirectionTypes.Up;
        this.controlHider.Image = ((System.Drawing.Image)(resources.GetObject("it.Image")));
        this.controlHider.ImageAlignment = System.Drawing.StringAlignment.Center;
        this.controlHider.Location = new System.Drawing.Point(158, 7);
        this.controlHider.Name = "it";
        this.controlHider.Size = new System.Drawing.Size(60, 9);
        this.controlHider.SkinPath = "skin_buttonsLight";
        this.controlHider.TabIndex = 2;
        this.controlHider.Text = "";
        this.controlHider.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.controlHider.TextTrimming = System.Drawing.StringTrimming.None;
        this.tooltip.SetToolTip(this.controlHider, "");
        // 
        // histogramPanel
        // 
        this.histogramPanel.Controls.Add(this.levelsPanel);
        this.histogramPanel.Controls.Add(this.brightnessPanel);
        this.histogramPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.histogramPanel.Location = new System.Drawing.Point(0, 415);
        this.histogramPanel.Name = "hz";
        this.histogramPanel.Size = new System.Drawing.Size(377, 85);
        this.histogramPanel.TabIndex = 4;
        this.tooltip.SetToolTip(this.histogramPanel, "");
        this.histogramPanel.VisibleChanged += new System.EventHandler(this.OnHistogramRequested);
        this.histogramPanel.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnOptionsHelpRequested);
        // 
        // levelsPanel
        // 
        this.levelsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.levelsPanel.Controls.Add(this.histogramControl);
        this.levelsPanel.Location = new System.Drawing.Point(59, 0);
        this.levelsPanel.Name = "panel1";
        this.levelsPanel.Size = new System.Drawing.Size(318, 84);
        this.levelsPanel.TabIndex = 1;
        this.levelsPanel.TabStop = false;
        this.levelsPanel.Text = "panel1";
        this.levelsPanel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.tooltip.SetToolTip(this.levelsPanel, "");
        // 
        // histogramControl
        // 
        this.histogramControl.Alpha = ((byte)(150));
        this.histogramControl.ContextMenuStrip = this.colorMenu;
        this.histogramControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.histogramControl.Location = new System.Drawing.Point(0, 0);
        this.histogramControl.Name = "imageChartControl1";
        this.histogramControl.Size = new System.Drawing.Size(308, 74);
        this.histogramControl.TabIndex = 0;
        this.histogramControl.Text = "imageChartControl1";
        this.tooltip.SetToolTip(this.histogramControl, "");
        // 
        // brightnessPanel
        // 
        this.brightnessPanel.BottomBorderColor = System.Drawing.Color.Gray;
        this.brightnessPanel.Controls.Add(this.colorPanel);
        this.brightnessPanel.DefaultBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.brightnessPanel.Dock = System.Windows.Forms.DockStyle.Left;
        this.brightnessPanel.LeftBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.brightnessPanel.Location = new System.Drawing.Point(0, 0);
        this.brightnessPanel.Name = "ib";
        this.brightnessPanel.RightBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(204)))), ((int)(((byte)(204)))));
        this.brightnessPanel.Size = new System.Drawing.Size(60, 85);
        this.brightnessPanel.TabIndex = 1;
        this.tooltip.SetToolTip(this.brightnessPanel, "");
        this.brightnessPanel.TopBorderColor = System.Drawing.Color.Gray;
        // 
        // colorPanel
        // 
        this.colorPanel.Controls.Add(this.alphaCheck);
        this.colorPanel.Controls.Add(this.gridCheck);
        this.colorPanel.Controls.Add(this.blueCheck);
        this.colorPanel.Controls.Add(this.greenCheck);
        this.colorPanel.Location = new System.Drawing.Point(1, 0);
        this.colorPanel.Name = "ih";
        this.colorPanel.Size = new System.Drawing.Size(58, 84);
        this.colorPanel.TabIndex = 17;
        this.colorPanel.TabStop = false;
        this.colorPanel.Text = "panel1";
        this.colorPanel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.tooltip.SetToolTip(this.colorPanel, "");
        // 
        // alphaCheck
        // 
        this.alphaCheck.Checked = false;
        this.alphaCheck.CheckState = System.Windows.Forms.CheckState.Unchecked;
        this.alphaCheck.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
        this.alphaCheck.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.alphaCheck.Location = new System.Drawing.Point(3, 54);
        this.alphaCheck.Name = "id";
        this.alphaCheck.Pushed = false;
        this.alphaCheck.Size = new System.Drawing.Size(42, 17);
        this.alphaCheck.SkinPath = "skin_checkboxLight";
        this.alphaCheck.TabIndex = 0;
        this.alphaCheck.Text = "Square";
        this.alphaCheck.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.alphaCheck.ThreeState = false;
        this.tooltip.SetToolTip(this.alphaCheck, "Anteprima quadrata di 75 pixel");
        this.alphaCheck.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.OnChannelChanged);
        // 
        // gridCheck
        // 
        this.gridCheck.Checked = true;
        this.gridCheck.CheckState = System.Windows.Forms.CheckState.Checked;
        this.gridCheck.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
        this.gridCheck.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.gridCheck.Location = new System.Drawing.Point(3, 3);
        this.gridCheck.Name = "ic";
        this.gridCheck.Pushed = false;
        this.gridCheck.Size = new System.Drawing.Size(29, 17);
        this.gridCheck.SkinPath = "skin_checkboxLight";
        this.gridCheck.TabIndex = 0;
        this.gridCheck.Text = "Medio";
        this.gridCheck.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.gridCheck.ThreeState = false;
        this.tooltip.SetToolTip(this.gridCheck, "Anteprima orizzontale, la larghezza massima è 500 pixel");
        this.gridCheck.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.OnChannelChanged);
        // 
        // blueCheck
        // 
        this.blueCheck.Checked = true;
        this.blueCheck.CheckState = System.Windows.Forms.CheckState.Checked;
        this.blueCheck.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
        this.blueCheck.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.blueCheck.Location = new System.Drawing.Point(3, 37);
        this.blueCheck.Name = "ie";
        this.blueCheck.Pushed = false;
        this.blueCheck.Size = new System.Drawing.Size(29, 17);
        this.blueCheck.SkinPath = "skin_checkboxLight";
        this.blueCheck.TabIndex = 0;
        this.blueCheck.Text = "Medio";
        this.blueCheck.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.blueCheck.ThreeState = false;
        this.tooltip.SetToolTip(this.blueCheck, "Anteprima verticale, la lunghezza massima è 500 pixel");
        this.blueCheck.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.OnChannelChanged);
        // 
        // greenCheck
        // 
        this.greenCheck.Checked = true;
        this.greenCheck.CheckState = System.Windows.Forms.CheckState.Checked;
        this.greenCheck.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
        this.greenCheck.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
        this.greenCheck.Location = new System.Drawing.Point(3, 20);
        this.greenCheck.Name = "ig";
        this.greenCheck.Pushed = false;
        this.greenCheck.Size = new System.Drawing.Size(30, 17);
        this.greenCheck.SkinPath = "skin_checkboxLight";
        this.greenCheck.TabIndex = 0;
        this.greenCheck.Text = "Piccolo";
        this.greenCheck.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.greenCheck.ThreeState = false;
        this.tooltip.SetToolTip(this.greenCheck, "Anteprima quadrata di 100 pixel");
        this.greenCheck.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.OnChannelChanged);
        // 
        // homeLink
        // 
        this.homeLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.homeLink.AutoSize = true;
        this.homeLink.Location = new System.Drawing.Point(280, 4);
        this.homeLink.Name = "jz";
        this.homeLink.Size = new System.Drawing.Size(93, 13);
        this.homeLink.TabIndex = 0;
        this.homeLink.TabStop = true;
        this.homeLink.Text = "Pagine di Flickr.com";
        this.homeLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.tooltip.SetToolTip(this.homeLink, "");
        this.homeLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnAddonsLinkClicked);
        // 
        // previewHost
        // 
        this.previewHost.AllowDrop = true;
        this.previewHost.BackgroundImage = ImageResources.GetImage30();
        this.previewHost.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
        this.previewHost.Controls.Add(this.thumbnailBox);
        this.previewHost.Controls.Add(this.websiteLink);
        this.previewHost.Image = null;
        this.previewHost.Location = new System.Drawing.Point(0, 0);
        this.previewHost.Name = "gp";
        this.previewHost.Size = new System.Drawing.Size(1000, 500);
        this.previewHost.TabFontColor = System.Drawing.Color.Empty;
        this.tooltip.SetToolTip(this.previewHost, "");
        this.previewHost.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnImageDropped);
        this.previewHost.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragOverImage);
        // 
        // thumbnailBox
        // 
        this.thumbnailBox.Anchor = System.Windows.Forms.AnchorStyles.None;
        this.thumbnailBox.BackColor = System.Drawing.Color.Transparent;
        this.thumbnailBox.Image = ImageResources.GetImage18();
        this.thumbnailBox.Location = new System.Drawing.Point(269, 186);
        this.thumbnailBox.Name = "hx";
        this.thumbnailBox.Size = new System.Drawing.Size(128, 128);
        this.thumbnailBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.thumbnailBox.TabIndex = 7;
        this.thumbnailBox.TabStop = false;
        this.tooltip.SetToolTip(this.thumbnailBox, "");
        // 
        // websiteLink
        // 
        this.websiteLink.AllowDrop = true;
        this.websiteLink.BackColor = System.Drawing.Color.Transparent;
        this.websiteLink.Dock = System.Windows.Forms.DockStyle.Fill;
        this.websiteLink.LinkArea = new System.Windows.Forms.LinkArea(29, 4);
        this.websiteLink.Location = new System.Drawing.Point(0, 0);
        this.websiteLink.Name = "hc";
        this.websiteLink.Size = new System.Drawing.Size(1000, 500);
        this.websiteLink.TabIndex = 6;
        this.websiteLink.TabStop = true;
        this.websiteLink.Text = "0001 Seleziona una cartella utilizzando il browse dei files del tuo hard disk, vo" +
            "cato da Visions, e cominciamo a trattare le immagini. Modifica le immagini dalla" +
            " Watch, da Copia, da Posta e Fotografie.";
        this.websiteLink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.tooltip.SetToolTip(this.websiteLink, "");
        this.websiteLink.UseCompatibleTextRendering = true;
        this.websiteLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnMainLinkClicked);
        this.websiteLink.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnImageDropped);
        this.websiteLink.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragOverImage);
        // 
        // previewIcon
        // 
        this.previewIcon.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.previewIcon.Image = ((System.Drawing.Bitmap)(null));
        this.previewIcon.ImageBackground = Dranefen.GUI.PictureBox.ImageBackgroundOptions.Transparent;
        this.previewIcon.Location = new System.Drawing.Point(166, 0);
        this.previewIcon.Margin = new System.Windows.Forms.Padding(0);
        this.previewIcon.Name = "fx2";
        this.previewIcon.PictureHorizontalAlignment = Dranefen.Thumbnails.HorizontalAlignmentTypes.Center;
        this.previewIcon.PictureVerticalAlignment = Dranefen.Thumbnails.VerticalAlignmentTypes.CenterOrBottomOrLeft;
        this.previewIcon.PictureWrap = Dranefen.GUI.PictureBox.ImageFitTypes.Resize;
        this.previewIcon.Pushed = false;
        this.previewIcon.SeparatorHeight = 3;
        this.previewIcon.Size = new System.Drawing.Size(83, 105);
        this.previewIcon.TabIndex = 0;
        this.previewIcon.Text = "Originale";
        this.previewIcon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.previewIcon.TextBoxSize = new System.Drawing.Size(83, 20);
        this.tooltip.SetToolTip(this.previewIcon, "");
        // 
        // buttonMenu
        // 
        this.buttonMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.addLayerMenuItem,
        this.removeLayerMenuItem});
        this.buttonMenu.Name = "iv";
        this.buttonMenu.Size = new System.Drawing.Size(113, 48);
        this.tooltip.SetToolTip(this.buttonMenu, "");
        // 
        // addLayerMenuItem
        // 
        this.addLayerMenuItem.Image = ImageResources.GetImage58();
        this.addLayerMenuItem.Name = "iw";
        this.addLayerMenuItem.Size = new System.Drawing.Size(112, 22);
        this.addLayerMenuItem.Text = "Raster";
        this.addLayerMenuItem.Click += new System.EventHandler(this.OnShareMenuClicked);
        // 
        // removeLayerMenuItem
        // 
        this.removeLayerMenuItem.Image = ImageResources.GetImage20();
        this.removeLayerMenuItem.Name = "ix";
        this.removeLayerMenuItem.Size = new System.Drawing.Size(112, 22);
        this.removeLayerMenuItem.Text = "Vector";
        this.removeLayerMenuItem.Click += new System.EventHandler(this.OnMailMenuClicked);
        // 
        // historyMenu
        // 
        this.historyMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.clearHistoryMenuItem,
        this.saveHistoryMenuItem});
        this.historyMenu.Name = "jd";
        this.historyMenu.Size = new System.Drawing.Size(160, 48);
        this.tooltip.SetToolTip(this.historyMenu, "");
        // 
        // clearHistoryMenuItem
        // 
        this.clearHistoryMenuItem.Image = ImageResources.GetImage50();
        this.clearHistoryMenuItem.Name = "je";
        this.clearHistoryMenuItem.Size = new System.Drawing.Size(159, 22);
        this.clearHistoryMenuItem.Text = "Formati raster";
        this.clearHistoryMenuItem.Click += new System.EventHandler(this.OnSaveClicked);
        // 
        // saveHistoryMenuItem
        // 
        this.saveHistoryMenuItem.Image = ImageResources.GetImage52();
        this.saveHistoryMenuItem.Name = "jf";
        this.saveHistoryMenuItem.Size = new System.Drawing.Size(159, 22);
        this.saveHistoryMenuItem.Text = "Formati vettoriali";
        this.saveHistoryMenuItem.Click += new System.EventHandler(this.OnSaveAsClicked);
        // 
        // ImageEditorPanel
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.effectsHost);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
        this.Name = "ApplicationControl";
        this.Size = new System.Drawing.Size(1000, 500);
        this.tooltip.SetToolTip(this, "");
        this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnSettingsHelpRequested);
        this.imageMenu.ResumeLayout(false);
        this.layoutTable.ResumeLayout(false);
        this.layoutTable.PerformLayout();
        this.colorMenu.ResumeLayout(false);
        this.effectsHost.ResumeLayout(false);
        this.effectsPanel.ResumeLayout(false);
        this.controlsArea.ResumeLayout(false);
        this.controlsArea.PerformLayout();
        this.curvesPanel.ResumeLayout(false);
        this.curvesPanel.PerformLayout();
        this.previewArea.ResumeLayout(false);
        this.pluginPanel.ResumeLayout(false);
        this.settingsPanel.ResumeLayout(false);
        this.settingsPanel.PerformLayout();
        this.infoPanel.ResumeLayout(false);
        this.infoPanel.PerformLayout();
        this.dimensionsPanel.ResumeLayout(false);
        this.dimensionsPanel.PerformLayout();
        this.filterArea.ResumeLayout(false);
        this.filterArea.PerformLayout();
        this.layersArea.ResumeLayout(false);
        this.trackerPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.frameNumeric)).EndInit();
        this.layerButtonsPanel.ResumeLayout(false);
        this.layerButtonsPanel.PerformLayout();
        this.histogramArea.ResumeLayout(false);
        this.mainPanelsHost.ResumeLayout(false);
        this.toolsPanel.ResumeLayout(false);
        this.toolsPanel.PerformLayout();
        this.rightHost.ResumeLayout(false);
        this.firstHost.ResumeLayout(false);
        this.resizePanel.ResumeLayout(false);
        this.rotatePanel.ResumeLayout(false);
        this.filterPanel.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.taskPane)).EndInit();
        this.taskPane.ResumeLayout(false);
        this.mainPanel.ResumeLayout(false);
        this.mainPanel.PerformLayout();
        this.contentHost.ResumeLayout(false);
        this.contentPanel.ResumeLayout(false);
        this.fifthHost.ResumeLayout(false);
        this.toolsArea.ResumeLayout(false);
        this.toolsArea.PerformLayout();
        this.bottomPanel.ResumeLayout(false);
        this.bottomPanel.PerformLayout();
        this.histogramPanel.ResumeLayout(false);
        this.histogramPanel.PerformLayout();
        this.levelsPanel.ResumeLayout(false);
        this.brightnessPanel.ResumeLayout(false);
        this.brightnessPanel.PerformLayout();
        this.colorPanel.ResumeLayout(false);
        this.colorPanel.PerformLayout();
        this.previewHost.ResumeLayout(false);
        this.previewHost.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.thumbnailBox)).EndInit();
        this.buttonMenu.ResumeLayout(false);
        this.historyMenu.ResumeLayout(false);
        this.ResumeLayout(false);

    }

    #endregion
}
