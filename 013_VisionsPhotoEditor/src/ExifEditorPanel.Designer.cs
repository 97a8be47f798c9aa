using System;
using System.Threading;

internal partial class ExifEditorPanel
{
	private EventHandler<ExifChangeEventArgs> _saving;
	private EventHandler<ExifChangeEventArgs> _saved;
	private EventHandler<ExifChangeEventArgs> _saveFailed;
	private EventHandler<ExifChangeEventArgs> _adding;
	private EventHandler<ExifChangeEventArgs> _added;
	private EventHandler<ExifChangeEventArgs> _addFailed;
	private EventHandler<ExifChangeEventArgs> _deleting;
	private EventHandler<ExifChangeEventArgs> _deleted;
	private EventHandler<ExifChangeEventArgs> _deleteFailed;

	#region Component Designer generated code

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.ListView lstMetadata;
	private System.Windows.Forms.ColumnHeader colTag;
	private System.Windows.Forms.ColumnHeader colValue;
	private System.Windows.Forms.Panel panel3;
	private System.Windows.Forms.Label lblHeading;
	private Dranefen.GUI.CheckBox chkShowAllTitles;
	private System.Windows.Forms.Label lblDescription;
	private System.Windows.Forms.Panel panel1;
	private Dranefen.GUI.PanelsHost taskHost;
	private Dranefen.GUI.HostedPanel hostedPanelString;
	private System.Windows.Forms.TextBox txtStringValue;
	private Dranefen.GUI.HostedPanel hostedPanelInformation;
	private System.Windows.Forms.DateTimePicker dateTimePickerTime;
	private System.Windows.Forms.DateTimePicker dateTimePickerDate;
	private Dranefen.GUI.HostedPanel hostedPanelRational;
	private System.Windows.Forms.Label lblDenominatorRange;
	private System.Windows.Forms.Label lblNumeratorRange;
	private System.Windows.Forms.TextBox txtDenominator;
	private System.Windows.Forms.TextBox txtNumerator;
	private Dranefen.GUI.HostedPanel hostedPanelRatio;
	private System.Windows.Forms.Label lblValueType;
	private Dranefen.GUI.HostedPanel hostedPanelBinary;
	private System.Windows.Forms.Label lblSection;
	private System.Windows.Forms.ComboBox cmbSection;
	private System.Windows.Forms.Label lblChoice;
	private System.Windows.Forms.ComboBox cmbValue;
	private Dranefen.GUI.Button btnCancel;
	private Dranefen.GUI.Button btnOK;
	private Dranefen.GUI.TaskPanel taskPanel;
	private Dranefen.GUI.PanelsHost hostPanel;
	private Dranefen.GUI.HostedPanel pageMetadataList;
	private Dranefen.GUI.HostedPanel hostedPanelInformationText;
	private System.Windows.Forms.Label lblInformationText;
	private System.Windows.Forms.Panel panelSeperator2;
	private System.Windows.Forms.Panel seperator1;
	private Dranefen.GUI.Button btnClose;
	private System.Windows.Forms.Panel panel5;
	private System.Windows.Forms.Panel panelSeperator1;
	private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
	private System.Windows.Forms.ToolStripMenuItem menuItemViewSelectedItem;
	private System.Windows.Forms.ToolStripMenuItem menuItemDeleteSelectedItem;
	private System.Windows.Forms.ToolStripSeparator menuitemSeperator;
	private System.Windows.Forms.ToolStripMenuItem menuItemRefresh;

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Image", System.Windows.Forms.HorizontalAlignment.Left);
		System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Photo", System.Windows.Forms.HorizontalAlignment.Left);
		System.Windows.Forms.ListViewGroup listViewGroup3 = new System.Windows.Forms.ListViewGroup("GPS", System.Windows.Forms.HorizontalAlignment.Left);
		System.Windows.Forms.ListViewGroup listViewGroup4 = new System.Windows.Forms.ListViewGroup("Custom", System.Windows.Forms.HorizontalAlignment.Left);
		this.hostPanel = new Dranefen.GUI.PanelsHost();
		this.pageMetadataList = new Dranefen.GUI.HostedPanel();
		this.panel1 = new System.Windows.Forms.Panel();
		this.lstMetadata = new System.Windows.Forms.ListView();
		this.colTag = new System.Windows.Forms.ColumnHeader();
		this.colValue = new System.Windows.Forms.ColumnHeader();
		this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
		this.menuItemViewSelectedItem = new System.Windows.Forms.ToolStripMenuItem();
		this.menuItemDeleteSelectedItem = new System.Windows.Forms.ToolStripMenuItem();
		this.menuitemSeperator = new System.Windows.Forms.ToolStripSeparator();
		this.menuItemRefresh = new System.Windows.Forms.ToolStripMenuItem();
		this.panelSeperator1 = new System.Windows.Forms.Panel();
		this.panel5 = new System.Windows.Forms.Panel();
		this.btnClose = new Dranefen.GUI.Button();
		this.chkShowAllTitles = new Dranefen.GUI.CheckBox();
		this.panelSeperator2 = new System.Windows.Forms.Panel();
		this.panel3 = new System.Windows.Forms.Panel();
		this.lblHeading = new System.Windows.Forms.Label();
		this.lblDescription = new System.Windows.Forms.Label();
		this.taskPanel = new Dranefen.GUI.TaskPanel();
		this.taskHost = new Dranefen.GUI.PanelsHost();
		this.hostedPanelString = new Dranefen.GUI.HostedPanel();
		this.txtStringValue = new System.Windows.Forms.TextBox();
		this.hostedPanelInformation = new Dranefen.GUI.HostedPanel();
		this.dateTimePickerTime = new System.Windows.Forms.DateTimePicker();
		this.dateTimePickerDate = new System.Windows.Forms.DateTimePicker();
		this.hostedPanelRational = new Dranefen.GUI.HostedPanel();
		this.seperator1 = new System.Windows.Forms.Panel();
		this.lblDenominatorRange = new System.Windows.Forms.Label();
		this.lblNumeratorRange = new System.Windows.Forms.Label();
		this.txtDenominator = new System.Windows.Forms.TextBox();
		this.txtNumerator = new System.Windows.Forms.TextBox();
		this.hostedPanelRatio = new Dranefen.GUI.HostedPanel();
		this.lblValueType = new System.Windows.Forms.Label();
		this.hostedPanelBinary = new Dranefen.GUI.HostedPanel();
		this.cmbSection = new System.Windows.Forms.ComboBox();
		this.lblSection = new System.Windows.Forms.Label();
		this.cmbValue = new System.Windows.Forms.ComboBox();
		this.lblChoice = new System.Windows.Forms.Label();
		this.btnOK = new Dranefen.GUI.Button();
		this.btnCancel = new Dranefen.GUI.Button();
		this.hostedPanelInformationText = new Dranefen.GUI.HostedPanel();
		this.lblInformationText = new System.Windows.Forms.Label();
		this.hostPanel.SuspendLayout();
		this.pageMetadataList.SuspendLayout();
		this.panel1.SuspendLayout();
		this.contextMenuStrip.SuspendLayout();
		this.panel5.SuspendLayout();
		this.panel3.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.taskPanel)).BeginInit();
		this.taskPanel.SuspendLayout();
		this.taskHost.SuspendLayout();
		this.hostedPanelString.SuspendLayout();
		this.hostedPanelInformation.SuspendLayout();
		this.hostedPanelRational.SuspendLayout();
		this.hostedPanelRatio.SuspendLayout();
		this.hostedPanelBinary.SuspendLayout();
		this.hostedPanelInformationText.SuspendLayout();
		this.SuspendLayout();
		// 
		// hostPanel
		// 
		this.hostPanel.Controls.Add(this.pageMetadataList);
		this.hostPanel.Controls.Add(this.hostedPanelInformationText);
		this.hostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
		this.hostPanel.Location = new System.Drawing.Point(0, 0);
		this.hostPanel.Name = "hostPanel";
		this.hostPanel.SelectedIndex = 0;
		this.hostPanel.SelectedPanel = this.pageMetadataList;
		this.hostPanel.Size = new System.Drawing.Size(300, 400);
		this.hostPanel.TabIndex = 7;
		// 
		// pageMetadataList
		// 
		this.pageMetadataList.Controls.Add(this.panel1);
		this.pageMetadataList.Controls.Add(this.panelSeperator1);
		this.pageMetadataList.Controls.Add(this.panel5);
		this.pageMetadataList.Controls.Add(this.panelSeperator2);
		this.pageMetadataList.Controls.Add(this.panel3);
		this.pageMetadataList.Controls.Add(this.taskPanel);
		this.pageMetadataList.Image = null;
		this.pageMetadataList.Location = new System.Drawing.Point(0, 0);
		this.pageMetadataList.Name = "pageMetadataList";
		this.pageMetadataList.Size = new System.Drawing.Size(300, 400);
		this.pageMetadataList.TabFontColor = System.Drawing.Color.Empty;
		this.pageMetadataList.Text = "MetadataListingControl+hostedPanelMetadataList";
		// 
		// panel1
		// 
		this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
		this.panel1.Controls.Add(this.lstMetadata);
		this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.panel1.Location = new System.Drawing.Point(0, 0);
		this.panel1.Name = "panel1";
		this.panel1.Size = new System.Drawing.Size(300, 192);
		this.panel1.TabIndex = 10;
		// 
		// lstMetadata
		// 
		this.lstMetadata.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
		this.lstMetadata.BorderStyle = System.Windows.Forms.BorderStyle.None;
		this.lstMetadata.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.colTag,
        this.colValue});
		this.lstMetadata.ContextMenuStrip = this.contextMenuStrip;
		this.lstMetadata.Dock = System.Windows.Forms.DockStyle.Fill;
		this.lstMetadata.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.lstMetadata.FullRowSelect = true;
		listViewGroup1.Header = "Image";
		listViewGroup2.Header = "Photo";
		listViewGroup3.Header = "GPS";
		listViewGroup4.Header = "Custom";
		this.lstMetadata.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
        listViewGroup1,
        listViewGroup2,
        listViewGroup3,
        listViewGroup4});
		this.lstMetadata.Location = new System.Drawing.Point(0, 0);
		this.lstMetadata.Name = "lstMetadata";
		this.lstMetadata.Size = new System.Drawing.Size(300, 192);
		this.lstMetadata.TabIndex = 0;
		this.lstMetadata.UseCompatibleStateImageBehavior = false;
		this.lstMetadata.View = System.Windows.Forms.View.Details;
		this.lstMetadata.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.OnListViewMetadataColumnClick);
		this.lstMetadata.ItemActivate += new System.EventHandler(this.OnListViewMetadataItemActivate);
		this.lstMetadata.SelectedIndexChanged += new System.EventHandler(this.OnListViewMetadataSelectedIndexChanged);
		this.lstMetadata.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnListViewMetadataKeyPress);
		this.lstMetadata.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnListViewMetadataKeyUp);
		// 
		// colTag
		// 
		this.colTag.Text = "Tag";
		this.colTag.Width = 100;
		// 
		// colValue
		// 
		this.colValue.Text = "Value";
		this.colValue.Width = 199;
		// 
		// contextMenuStrip
		// 
		this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuItemViewSelectedItem,
        this.menuItemDeleteSelectedItem,
        this.menuitemSeperator,
        this.menuItemRefresh});
		this.contextMenuStrip.Name = "GlobalMenu";
		this.contextMenuStrip.Size = new System.Drawing.Size(158, 76);
		// 
		// menuItemViewSelectedItem
		// 
		this.menuItemViewSelectedItem.Enabled = false;
		this.menuItemViewSelectedItem.Image = ImageResources.GetImage17();
		this.menuItemViewSelectedItem.Name = "menuItemViewSelectedItem";
		this.menuItemViewSelectedItem.Size = new System.Drawing.Size(157, 22);
		this.menuItemViewSelectedItem.Text = "View Selected Items";
		this.menuItemViewSelectedItem.Click += new System.EventHandler(this.OnMenuItemViewSelectedItemClick);
		// 
		// menuItemDeleteSelectedItem
		// 
		this.menuItemDeleteSelectedItem.Enabled = false;
		this.menuItemDeleteSelectedItem.Image = ImageResources.GetImage15();
		this.menuItemDeleteSelectedItem.Name = "menuItemDeleteSelectedItem";
		this.menuItemDeleteSelectedItem.Size = new System.Drawing.Size(157, 22);
		this.menuItemDeleteSelectedItem.Text = "Delete Selected Items";
		this.menuItemDeleteSelectedItem.Click += new System.EventHandler(this.OnMenuItemDeleteSelectedItemClick);
		// 
		// menuitemSeperator
		// 
		this.menuitemSeperator.Name = "menuitemSeperator";
		this.menuitemSeperator.Size = new System.Drawing.Size(154, 6);
		// 
		// menuItemRefresh
		// 
		this.menuItemRefresh.Image = ImageResources.GetImage44();
		this.menuItemRefresh.Name = "menuItemRefresh";
		this.menuItemRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
		this.menuItemRefresh.Size = new System.Drawing.Size(157, 22);
		this.menuItemRefresh.Text = "Refresh";
		this.menuItemRefresh.Click += new System.EventHandler(this.OnMenuItemRefreshClick);
		// 
		// panelSeperator1
		// 
		this.panelSeperator1.BackColor = System.Drawing.Color.Silver;
		this.panelSeperator1.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.panelSeperator1.Location = new System.Drawing.Point(0, 192);
		this.panelSeperator1.Name = "panelSeperator1";
		this.panelSeperator1.Size = new System.Drawing.Size(300, 1);
		this.panelSeperator1.TabIndex = 11;
		// 
		// panel5
		// 
		this.panel5.Controls.Add(this.btnClose);
		this.panel5.Controls.Add(this.chkShowAllTitles);
		this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.panel5.Location = new System.Drawing.Point(0, 193);
		this.panel5.Name = "panel5";
		this.panel5.Size = new System.Drawing.Size(300, 29);
		this.panel5.TabIndex = 8;
		// 
		// btnClose
		// 
		this.btnClose.Image = null;
		this.btnClose.Location = new System.Drawing.Point(6, 4);
		this.btnClose.Name = "btnClose";
		this.btnClose.Size = new System.Drawing.Size(80, 22);
		this.btnClose.SkinPath = "ThemeImages";
		this.btnClose.TabIndex = 0;
		this.btnClose.Text = "Close";
		this.btnClose.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.btnClose.Click += new System.EventHandler(this.OnButtonCloseClick);
		// 
		// chkShowAllTitles
		// 
		this.chkShowAllTitles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.chkShowAllTitles.Checked = false;
		this.chkShowAllTitles.CheckState = System.Windows.Forms.CheckState.Unchecked;
		this.chkShowAllTitles.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.chkShowAllTitles.Location = new System.Drawing.Point(223, 6);
		this.chkShowAllTitles.Name = "chkShowAllTitles";
		this.chkShowAllTitles.Pushed = false;
		this.chkShowAllTitles.Size = new System.Drawing.Size(61, 17);
		this.chkShowAllTitles.SkinPath = "ThemeImages";
		this.chkShowAllTitles.TabIndex = 1;
		this.chkShowAllTitles.Text = "See All";
		this.chkShowAllTitles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.chkShowAllTitles.ThreeState = false;
		this.chkShowAllTitles.CheckedChanged += new Dranefen.GUI.CheckBox.CheckedChangedHandler(this.OnCheckBoxShowAllTitleCheckedChanged);
		// 
		// panelSeperator2
		// 
		this.panelSeperator2.BackColor = System.Drawing.Color.Silver;
		this.panelSeperator2.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.panelSeperator2.Location = new System.Drawing.Point(0, 222);
		this.panelSeperator2.Name = "panelSeperator2";
		this.panelSeperator2.Size = new System.Drawing.Size(300, 1);
		this.panelSeperator2.TabIndex = 10;
		// 
		// panel3
		// 
		this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
		this.panel3.Controls.Add(this.lblHeading);
		this.panel3.Controls.Add(this.lblDescription);
		this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.panel3.Location = new System.Drawing.Point(0, 223);
		this.panel3.Name = "panel3";
		this.panel3.Size = new System.Drawing.Size(300, 63);
		this.panel3.TabIndex = 6;
		// 
		// lblHeading
		// 
		this.lblHeading.AutoSize = true;
		this.lblHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
		this.lblHeading.Location = new System.Drawing.Point(3, 9);
		this.lblHeading.Name = "lblHeading";
		this.lblHeading.Size = new System.Drawing.Size(74, 13);
		this.lblHeading.TabIndex = 7;
		this.lblHeading.Text = "Description";
		// 
		// lblDescription
		// 
		this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right)));
		this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
		this.lblDescription.Location = new System.Drawing.Point(4, 26);
		this.lblDescription.Name = "lblDescription";
		this.lblDescription.Size = new System.Drawing.Size(286, 29);
		this.lblDescription.TabIndex = 9;
		this.lblDescription.Text = "Select an item from the list above to display its description.";
		// 
		// taskPanel
		// 
		this.taskPanel.Controls.Add(this.taskHost);
		this.taskPanel.Controls.Add(this.btnOK);
		this.taskPanel.Controls.Add(this.btnCancel);
		this.taskPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.taskPanel.EnableStateChange = false;
		this.taskPanel.Location = new System.Drawing.Point(0, 286);
		this.taskPanel.MinimumSize = new System.Drawing.Size(82, 39);
		this.taskPanel.Name = "taskPanel";
		this.taskPanel.Size = new System.Drawing.Size(300, 114);
		this.taskPanel.State = Dranefen.GUI.TaskPanel.StateTypes.Maximized;
		this.taskPanel.TabIndex = 26;
		this.taskPanel.TabStop = false;
		this.taskPanel.Text = "Set New Value";
		this.taskPanel.Visible = false;
		// 
		// taskHost
		// 
		this.taskHost.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
		this.taskHost.Controls.Add(this.hostedPanelString);
		this.taskHost.Controls.Add(this.hostedPanelInformation);
		this.taskHost.Controls.Add(this.hostedPanelRational);
		this.taskHost.Controls.Add(this.hostedPanelRatio);
		this.taskHost.Controls.Add(this.hostedPanelBinary);
		this.taskHost.Dock = System.Windows.Forms.DockStyle.Top;
		this.taskHost.Location = new System.Drawing.Point(0, 0);
		this.taskHost.Name = "taskHost";
		this.taskHost.SelectedIndex = 0;
		this.taskHost.SelectedPanel = this.hostedPanelString;
		this.taskHost.Size = new System.Drawing.Size(288, 53);
		this.taskHost.TabIndex = 6;
		// 
		// hostedPanelString
		// 
		this.hostedPanelString.Controls.Add(this.txtStringValue);
		this.hostedPanelString.Image = null;
		this.hostedPanelString.Location = new System.Drawing.Point(0, 0);
		this.hostedPanelString.Name = "hostedPanelString";
		this.hostedPanelString.Size = new System.Drawing.Size(288, 53);
		this.hostedPanelString.TabFontColor = System.Drawing.Color.Empty;
		// 
		// txtStringValue
		// 
		this.txtStringValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right)));
		this.txtStringValue.Location = new System.Drawing.Point(3, 3);
		this.txtStringValue.Name = "txtStringValue";
		this.txtStringValue.Size = new System.Drawing.Size(282, 20);
		this.txtStringValue.TabIndex = 0;
		this.txtStringValue.TextChanged += new System.EventHandler(this.OnTextBoxTextChangedText);
		this.txtStringValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBoxKeyPressText);
		this.txtStringValue.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextBoxValidatingText);
		this.txtStringValue.Validated += new System.EventHandler(this.OnTextBoxValidatedText);
		// 
		// hostedPanelInformation
		// 
		this.hostedPanelInformation.Controls.Add(this.dateTimePickerTime);
		this.hostedPanelInformation.Controls.Add(this.dateTimePickerDate);
		this.hostedPanelInformation.Image = null;
		this.hostedPanelInformation.Location = new System.Drawing.Point(0, 0);
		this.hostedPanelInformation.Name = "hostedPanelInformation";
		this.hostedPanelInformation.Size = new System.Drawing.Size(288, 53);
		this.hostedPanelInformation.TabFontColor = System.Drawing.Color.Empty;
		// 
		// dateTimePickerTime
		// 
		this.dateTimePickerTime.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right)));
		this.dateTimePickerTime.CustomFormat = "";
		this.dateTimePickerTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.dateTimePickerTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
		this.dateTimePickerTime.Location = new System.Drawing.Point(3, 28);
		this.dateTimePickerTime.Name = "dateTimePickerTime";
		this.dateTimePickerTime.ShowUpDown = true;
		this.dateTimePickerTime.Size = new System.Drawing.Size(282, 21);
		this.dateTimePickerTime.TabIndex = 1;
		this.dateTimePickerTime.ValueChanged += new System.EventHandler(this.OnDateTimePickerValueChangedDateTime);
		this.dateTimePickerTime.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnDateTimePickerValueKeyPressDateTime);
		// 
		// dateTimePickerDate
		// 
		this.dateTimePickerDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right)));
		this.dateTimePickerDate.CustomFormat = "MM/dd/yyyy";
		this.dateTimePickerDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.dateTimePickerDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
		this.dateTimePickerDate.Location = new System.Drawing.Point(3, 4);
		this.dateTimePickerDate.Name = "dateTimePickerDate";
		this.dateTimePickerDate.Size = new System.Drawing.Size(282, 21);
		this.dateTimePickerDate.TabIndex = 1;
		this.dateTimePickerDate.ValueChanged += new System.EventHandler(this.OnDateTimePickerValueChangedDateTime);
		this.dateTimePickerDate.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnDateTimePickerValueKeyPressDate);
		// 
		// hostedPanelRational
		// 
		this.hostedPanelRational.Controls.Add(this.seperator1);
		this.hostedPanelRational.Controls.Add(this.lblDenominatorRange);
		this.hostedPanelRational.Controls.Add(this.lblNumeratorRange);
		this.hostedPanelRational.Controls.Add(this.txtDenominator);
		this.hostedPanelRational.Controls.Add(this.txtNumerator);
		this.hostedPanelRational.Image = null;
		this.hostedPanelRational.Location = new System.Drawing.Point(0, 0);
		this.hostedPanelRational.Name = "hostedPanelRational";
		this.hostedPanelRational.Size = new System.Drawing.Size(288, 53);
		this.hostedPanelRational.TabFontColor = System.Drawing.Color.Empty;
		// 
		// seperator1
		// 
		this.seperator1.BackColor = System.Drawing.Color.Black;
		this.seperator1.Location = new System.Drawing.Point(3, 27);
		this.seperator1.Name = "seperator1";
		this.seperator1.Size = new System.Drawing.Size(140, 1);
		this.seperator1.TabIndex = 5;
		// 
		// lblDenominatorRange
		// 
		this.lblDenominatorRange.AutoSize = true;
		this.lblDenominatorRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.lblDenominatorRange.Location = new System.Drawing.Point(161, 18);
		this.lblDenominatorRange.Name = "lblDenominatorRange";
		this.lblDenominatorRange.Size = new System.Drawing.Size(25, 13);
		this.lblDenominatorRange.TabIndex = 4;
		this.lblDenominatorRange.Text = "Max";
		this.lblDenominatorRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// lblNumeratorRange
		// 
		this.lblNumeratorRange.AutoSize = true;
		this.lblNumeratorRange.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.lblNumeratorRange.Location = new System.Drawing.Point(147, 18);
		this.lblNumeratorRange.Name = "lblNumeratorRange";
		this.lblNumeratorRange.Size = new System.Drawing.Size(15, 13);
		this.lblNumeratorRange.TabIndex = 4;
		this.lblNumeratorRange.Text = "to";
		this.lblNumeratorRange.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// txtDenominator
		// 
		this.txtDenominator.Location = new System.Drawing.Point(3, 30);
		this.txtDenominator.Name = "txtDenominator";
		this.txtDenominator.Size = new System.Drawing.Size(140, 20);
		this.txtDenominator.TabIndex = 3;
		this.txtDenominator.Tag = "Denominator";
		this.txtDenominator.Text = "0000";
		this.txtDenominator.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtDenominator.TextChanged += new System.EventHandler(this.OnTextBoxTextChangedInt);
		this.txtDenominator.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBoxKeyPressInt);
		this.txtDenominator.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextBoxValidatingInt);
		this.txtDenominator.Validated += new System.EventHandler(this.OnTextBoxValidatedInt);
		// 
		// txtNumerator
		// 
		this.txtNumerator.Location = new System.Drawing.Point(3, 4);
		this.txtNumerator.Name = "txtNumerator";
		this.txtNumerator.Size = new System.Drawing.Size(140, 20);
		this.txtNumerator.TabIndex = 1;
		this.txtNumerator.Tag = "Numerator";
		this.txtNumerator.Text = "0000";
		this.txtNumerator.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtNumerator.TextChanged += new System.EventHandler(this.OnTextBoxTextChangedInt);
		this.txtNumerator.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnTextBoxKeyPressInt);
		this.txtNumerator.Validating += new System.ComponentModel.CancelEventHandler(this.OnTextBoxValidatingText);
		this.txtNumerator.Validated += new System.EventHandler(this.OnTextBoxValidatedInt);
		// 
		// hostedPanelRatio
		// 
		this.hostedPanelRatio.Controls.Add(this.lblValueType);
		this.hostedPanelRatio.Image = null;
		this.hostedPanelRatio.Location = new System.Drawing.Point(0, 0);
		this.hostedPanelRatio.Name = "hostedPanelRatio";
		this.hostedPanelRatio.Size = new System.Drawing.Size(288, 53);
		this.hostedPanelRatio.TabFontColor = System.Drawing.Color.Empty;
		// 
		// lblValueType
		// 
		this.lblValueType.Dock = System.Windows.Forms.DockStyle.Fill;
		this.lblValueType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.lblValueType.Location = new System.Drawing.Point(0, 0);
		this.lblValueType.Name = "lblValueType";
		this.lblValueType.Size = new System.Drawing.Size(288, 53);
		this.lblValueType.TabIndex = 0;
		this.lblValueType.Text = "Edit Mode is not avaliable for the selected metadata item.";
		this.lblValueType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// hostedPanelBinary
		// 
		this.hostedPanelBinary.Controls.Add(this.cmbSection);
		this.hostedPanelBinary.Controls.Add(this.lblSection);
		this.hostedPanelBinary.Controls.Add(this.cmbValue);
		this.hostedPanelBinary.Controls.Add(this.lblChoice);
		this.hostedPanelBinary.Image = null;
		this.hostedPanelBinary.Location = new System.Drawing.Point(0, 0);
		this.hostedPanelBinary.Name = "hostedPanelBinary";
		this.hostedPanelBinary.Size = new System.Drawing.Size(288, 53);
		this.hostedPanelBinary.TabFontColor = System.Drawing.Color.Empty;
		// 
		// cmbSection
		// 
		this.cmbSection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right)));
		this.cmbSection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cmbSection.FormattingEnabled = true;
		this.cmbSection.Items.AddRange(new object[] {
        "Max"});
		this.cmbSection.Location = new System.Drawing.Point(55, 4);
		this.cmbSection.Name = "cmbSection";
		this.cmbSection.Size = new System.Drawing.Size(230, 21);
		this.cmbSection.TabIndex = 2;
		this.cmbSection.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxSelectedIndexChangedSection);
		this.cmbSection.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnComboBoxKeyPressSection);
		// 
		// lblSection
		// 
		this.lblSection.Location = new System.Drawing.Point(5, 7);
		this.lblSection.Name = "lblSection";
		this.lblSection.Size = new System.Drawing.Size(53, 13);
		this.lblSection.TabIndex = 3;
		this.lblSection.Text = "Setting:";
		this.lblSection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// cmbValue
		// 
		this.cmbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right)));
		this.cmbValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cmbValue.FormattingEnabled = true;
		this.cmbValue.Location = new System.Drawing.Point(55, 29);
		this.cmbValue.Name = "cmbValue";
		this.cmbValue.Size = new System.Drawing.Size(230, 21);
		this.cmbValue.TabIndex = 0;
		this.cmbValue.SelectedIndexChanged += new System.EventHandler(this.OnComboBoxSelectedIndexChangedValue);
		this.cmbValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnComboBoxKeyPressValue);
		// 
		// lblChoice
		// 
		this.lblChoice.Location = new System.Drawing.Point(5, 32);
		this.lblChoice.Name = "lblChoice";
		this.lblChoice.Size = new System.Drawing.Size(40, 13);
		this.lblChoice.TabIndex = 1;
		this.lblChoice.Text = "Choice:";
		this.lblChoice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// btnOK
		// 
		this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.btnOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
		this.btnOK.Enabled = false;
		this.btnOK.Image = ImageResources.GetImage02();
		this.btnOK.Location = new System.Drawing.Point(216, 57);
		this.btnOK.Name = "btnOK";
		this.btnOK.Size = new System.Drawing.Size(70, 24);
		this.btnOK.SkinPath = "ThemeImages";
		this.btnOK.TabIndex = 0;
		this.btnOK.Text = "Apply";
		this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.btnOK.Click += new System.EventHandler(this.OnButtonOKClick);
		// 
		// btnCancel
		// 
		this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
		this.btnCancel.Image = ImageResources.GetImage08();
		this.btnCancel.Location = new System.Drawing.Point(143, 57);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new System.Drawing.Size(70, 24);
		this.btnCancel.SkinPath = "ThemeImages";
		this.btnCancel.TabIndex = 1;
		this.btnCancel.Text = "Cancel";
		this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.btnCancel.Click += new System.EventHandler(this.OnButtonCancelClick);
		// 
		// hostedPanelInformationText
		// 
		this.hostedPanelInformationText.Controls.Add(this.lblInformationText);
		this.hostedPanelInformationText.Image = null;
		this.hostedPanelInformationText.Location = new System.Drawing.Point(0, 0);
		this.hostedPanelInformationText.Name = "hostedPanelInformationText";
		this.hostedPanelInformationText.Size = new System.Drawing.Size(300, 400);
		this.hostedPanelInformationText.TabFontColor = System.Drawing.Color.Empty;
		this.hostedPanelInformationText.Text = "MetadataListingControl+hostedPanelInfo";
		// 
		// lblInformationText
		// 
		this.lblInformationText.Dock = System.Windows.Forms.DockStyle.Fill;
		this.lblInformationText.Location = new System.Drawing.Point(0, 0);
		this.lblInformationText.Name = "lblInformationText";
		this.lblInformationText.Size = new System.Drawing.Size(300, 400);
		this.lblInformationText.TabIndex = 0;
		this.lblInformationText.Text = "Select an image to view its metadata.";
		this.lblInformationText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// ExifEditorPanel
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
		this.Controls.Add(this.hostPanel);
		this.Name = "MetadataListingControl";
		this.Size = new System.Drawing.Size(300, 400);
		this.hostPanel.ResumeLayout(false);
		this.pageMetadataList.ResumeLayout(false);
		this.pageMetadataList.PerformLayout();
		this.panel1.ResumeLayout(false);
		this.contextMenuStrip.ResumeLayout(false);
		this.panel5.ResumeLayout(false);
		this.panel5.PerformLayout();
		this.panel3.ResumeLayout(false);
		this.panel3.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.taskPanel)).EndInit();
		this.taskPanel.ResumeLayout(false);
		this.taskPanel.PerformLayout();
		this.taskHost.ResumeLayout(false);
		this.hostedPanelString.ResumeLayout(false);
		this.hostedPanelString.PerformLayout();
		this.hostedPanelInformation.ResumeLayout(false);
		this.hostedPanelRational.ResumeLayout(false);
		this.hostedPanelRational.PerformLayout();
		this.hostedPanelRatio.ResumeLayout(false);
		this.hostedPanelBinary.ResumeLayout(false);
		this.hostedPanelInformationText.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	#endregion

	/// <summary>
	/// Attaches a handler called before an edited value is written.
	/// </summary>
	public void AddSavingHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _saving;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Combine(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _saving, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Removes a previously attached event handler.
	/// <seealso cref="AddSavingHandler"/>
	/// </summary>
	public void RemoveSavingHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _saving;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Remove(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _saving, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Attaches a handler called after an edited value was written.
	/// </summary>
	public void AddSavedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _saved;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Combine(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _saved, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Removes a previously attached event handler.
	/// <seealso cref="AddSavedHandler"/>
	/// </summary>
	public void RemoveSavedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _saved;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Remove(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _saved, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Attaches a handler called when an edited value could not be written.
	/// </summary>
	public void AddSaveFailedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _saveFailed;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Combine(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _saveFailed, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Removes a previously attached event handler.
	/// <seealso cref="AddSaveFailedHandler"/>
	/// </summary>
	public void RemoveSaveFailedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _saveFailed;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Remove(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _saveFailed, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Attaches a handler called before new properties are added.
	/// </summary>
	public void AddAddingHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _adding;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Combine(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _adding, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Removes a previously attached event handler.
	/// <seealso cref="AddAddingHandler"/>
	/// </summary>
	public void RemoveAddingHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _adding;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Remove(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _adding, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Attaches a handler called after new properties were added.
	/// </summary>
	public void AddAddedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _added;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Combine(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _added, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Removes a previously attached event handler.
	/// <seealso cref="AddAddedHandler"/>
	/// </summary>
	public void RemoveAddedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _added;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Remove(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _added, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Attaches a handler called when adding properties failed.
	/// </summary>
	public void AddAddFailedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _addFailed;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Combine(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _addFailed, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Removes a previously attached event handler.
	/// <seealso cref="AddAddFailedHandler"/>
	/// </summary>
	public void RemoveAddFailedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _addFailed;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Remove(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _addFailed, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Attaches a handler called before the selected properties are deleted.
	/// </summary>
	public void AddDeletingHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _deleting;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Combine(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _deleting, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Removes a previously attached event handler.
	/// <seealso cref="AddDeletingHandler"/>
	/// </summary>
	public void RemoveDeletingHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _deleting;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Remove(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _deleting, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Attaches a handler called after the selected properties were deleted.
	/// </summary>
	public void AddDeletedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _deleted;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Combine(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _deleted, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Removes a previously attached event handler.
	/// <seealso cref="AddDeletedHandler"/>
	/// </summary>
	public void RemoveDeletedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _deleted;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Remove(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _deleted, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Attaches a handler called when deleting properties failed.
	/// </summary>
	public void AddDeleteFailedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _deleteFailed;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Combine(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _deleteFailed, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Removes a previously attached event handler.
	/// <seealso cref="AddDeleteFailedHandler"/>
	/// </summary>
	public void RemoveDeleteFailedHandler(EventHandler<ExifChangeEventArgs> handler)
	{
		EventHandler<ExifChangeEventArgs> prevHandler;
		EventHandler<ExifChangeEventArgs> newHandler;
		do
		{
			prevHandler = _deleteFailed;
			newHandler = (EventHandler<ExifChangeEventArgs>)EventHandler.Remove(prevHandler, handler);
		}
		while (Interlocked.CompareExchange(ref _deleteFailed, newHandler, prevHandler) != prevHandler);
	}

	/// <summary>
	/// Raises the Saving event
	/// </summary>
	private void OnSaving(object sender, ExifChangeEventArgs e)
	{
		if (_saving != null) _saving(sender, e);
	}

	/// <summary>
	/// Raises the Saved event
	/// </summary>
	private void OnSaved(object sender, ExifChangeEventArgs e)
	{
		if (_saved != null) _saved(sender, e);
	}

	/// <summary>
	/// Raises the SaveFailed event
	/// </summary>
	private void OnSaveFailed(object sender, ExifChangeEventArgs e)
	{
		if (_saveFailed != null) _saveFailed(sender, e);
	}

	/// <summary>
	/// Raises the Adding event
	/// </summary>
	private void OnAdding(object sender, ExifChangeEventArgs e)
	{
		if (_adding != null) _adding(sender, e);
	}

	/// <summary>
	/// Raises the Added event
	/// </summary>
	private void OnAdded(object sender, ExifChangeEventArgs e)
	{
		if (_added != null) _added(sender, e);
	}

	/// <summary>
	/// Raises the AddFailed event
	/// </summary>
	private void OnAddFailed(object sender, ExifChangeEventArgs e)
	{
		if (_addFailed != null) _addFailed(sender, e);
	}

	/// <summary>
	/// Raises the Deleting event
	/// </summary>
	private void OnDeleting(object sender, ExifChangeEventArgs e)
	{
		if (_deleting != null) _deleting(sender, e);
	}

	/// <summary>
	/// Raises the Deleted event
	/// </summary>
	private void OnDeleted(object sender, ExifChangeEventArgs e)
	{
		if (_deleted != null) _deleted(sender, e);
	}

	/// <summary>
	/// Raises the DeleteFailed event
	/// </summary>
	private void OnDeleteFailed(object sender, ExifChangeEventArgs e)
	{
		if (_deleteFailed != null) _deleteFailed(sender, e);
	}
}
