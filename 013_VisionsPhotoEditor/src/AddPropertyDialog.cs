/*
 * Shows a checkable list of the EXIF tags in ExifEditor.AvailableTags that can be edited, and lets
 * the caller read back the ones the user checked. Each check change rebuilds the array that
 * GetCheckedTags returns and toggles the OK button. OK asks for confirmation before closing with
 * DialogResult.OK. Callers should read GetCheckedTags after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Dranefen.GUI;
using Dranefen.Imaging;

internal sealed class AddPropertyDialog : SkinnedForm
{
	#region Variables

	private Container components = null;

	private Dranefen.GUI.Button buttonOK;
	private Dranefen.GUI.Button buttonCancel;
	private Label label1;
	private ListView listViewTags;
	private ColumnHeader columnHeaderTitle;
	private ColumnHeader columnHeaderDesc;
	private ColumnHeader columnHeaderID;
	/// <summary>
	/// Snapshot of the checked tags in list order; it stays null until the first check event fires.
	/// </summary>
	private ExifTag[] tags_added;

	#endregion Variables

	#region Constructor

	public AddPropertyDialog()
	{
		InitializeComponent();
		FillTags();
	}

	#endregion Constructor

	#region Protected Methods

	protected override void Dispose(bool disposing)
	{
		if( disposing && (components != null) )
			components.Dispose();
		base.Dispose( disposing );
	}

	private void InitializeComponent()
	{
		this.buttonOK = new Dranefen.GUI.Button();
		this.buttonCancel = new Dranefen.GUI.Button();
		this.label1 = new Label();
		this.listViewTags = new ListView();
		this.columnHeaderTitle = new ColumnHeader();
		this.columnHeaderDesc = new ColumnHeader();
		this.columnHeaderID = new ColumnHeader();
		this.ContainerPanel.SuspendLayout();
		this.SuspendLayout();

		//
		// OK button
		//
		this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.buttonOK.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
		this.buttonOK.Image = ImageResources.GetImage02();
		this.buttonOK.Location = new System.Drawing.Point (315, 239);
		this.buttonOK.Name = "buttonOK";
		this.buttonOK.Size = new System.Drawing.Size (68, 24);
		this.buttonOK.SkinPath = "CommandButtons";
		this.buttonOK.TabIndex = 1;
		this.buttonOK.Text = "OK";
		this.buttonOK.TextAlign = ContentAlignment.MiddleCenter;
		this.buttonOK.Click += new System.EventHandler (this.AddExifTags);

		//
		// Cancel button
		//
		this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.buttonCancel.BaseColor = System.Drawing.Color.FromArgb( 20, 20, 20 );
		this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.buttonCancel.Image = ImageResources.GetImage08();
		this.buttonCancel.Location = new System.Drawing.Point (244, 239);
		this.buttonCancel.Name = "buttonCancel";
		this.buttonCancel.Size = new System.Drawing.Size (68, 24);
		this.buttonCancel.SkinPath = "CommandButtons";
		this.buttonCancel.TabIndex = 2;
		this.buttonCancel.Text = "Cancel";
		this.buttonCancel.TextAlign = ContentAlignment.MiddleLeft;
		this.buttonCancel.Click += new System.EventHandler (this.Close);

		//
		// Label1
		//
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point (3, 9);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size (130, 13);
		this.label1.TabIndex = 2;
		this.label1.Text = "Select Exif Tags to add:";

		//
		// Tags List
		//
		this.listViewTags.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.listViewTags.CheckBoxes = true;
		this.listViewTags.Columns.AddRange (new ColumnHeader[] {this.columnHeaderTitle, this.columnHeaderID, this.columnHeaderDesc});
		this.listViewTags.FullRowSelect = true;
		this.listViewTags.HideSelection = false;
		this.listViewTags.Location = new System.Drawing.Point (6, 25);
		this.listViewTags.MultiSelect = false;
		this.listViewTags.Name = "listViewTags";
		this.listViewTags.Size = new System.Drawing.Size (377, 209);
		this.listViewTags.Sorting = System.Windows.Forms.SortOrder.Ascending;
		this.listViewTags.TabIndex = 0;
		this.listViewTags.UseCompatibleStateImageBehavior = false;
		this.listViewTags.View = System.Windows.Forms.View.Details;
		this.listViewTags.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler (this.listViewTags_ItemChecked);
		this.listViewTags.Layout += new System.Windows.Forms.LayoutEventHandler (this.listViewTags_Layout);

		this.columnHeaderTitle.Text = "Title";
		this.columnHeaderTitle.Width = 120;
		this.columnHeaderID.Text = "ID";
		this.columnHeaderID.Width = 160;
		this.columnHeaderDesc.Text = "Description";
		this.columnHeaderDesc.Width = 93;

		//
		// ExifEditor
		//
		this.AcceptButton = this.buttonOK;
		this.CancelButton = this.buttonCancel;
		this.CaptionFont = new System.Drawing.Font ("Tahoma", 8.25F);
		this.ClientSize = new System.Drawing.Size (400, 300);
		this.MaximizeBox = false;
		this.MaximumSize = new System.Drawing.Size (800, 600);
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size (300, 300);
		this.Name = "ExifEditor";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Exif Editor";

		this.ContainerPanel.Controls.Add (this.listViewTags);
		this.ContainerPanel.Controls.Add (this.label1);
		this.ContainerPanel.Controls.Add (this.buttonCancel);
		this.ContainerPanel.Controls.Add (this.buttonOK);
		this.ContainerPanel.Font = new System.Drawing.Font ("Tahoma", 8.25F);
		this.ContainerPanel.Size = new System.Drawing.Size (390, 268);
		this.ContainerPanel.ResumeLayout(false);
		this.ContainerPanel.PerformLayout();
		this.ResumeLayout(false);
	}

	#endregion Protected Methods

	#region Private Methods

	private void FillTags()
	{
		if(ExifEditor.AvailableTags != null)
		{
			foreach(ExifTag tag in ExifEditor.AvailableTags)
			{
				// Tags whose EditMode is None are left out, so they can never be checked.
				if(tag.EditMode != ExifEditModes.None)
				{
					ListViewItem item = new ListViewItem(tag.Title);
					item.SubItems.Add(tag.ID.ToString());
					item.SubItems.Add(tag.Description);
					item.Tag = tag;
					listViewTags.Items.Add(item);
				}
			}
			if(listViewTags.Items.Count > 0)
				listViewTags.Items[0].Selected = true;
		}
	}

	#endregion Private Methods

	#region Event Handling

	private void AddExifTags(object sender, EventArgs e)
	{
		DialogResultType result = MsgBox.Show("Click OK to continue.", "Exif Edit", MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation, this);
		if (result == DialogResultType.Yes)
		{
			this.DialogResult = DialogResult.OK;
			this.Close ();
		}
	}

	private void Close(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
		this.Close();
	}

	#endregion Event Handling

	#region Public Methods

	public ExifTag[] GetCheckedTags()
	{
		return tags_added;
	}

	#endregion Public Methods


	private void listViewTags_ItemChecked(object sender, ItemCheckedEventArgs e)
	{
		// Rebuilt from scratch on every check, so unchecking shrinks the array; with nothing
		// checked it is empty rather than null.
		tags_added = new ExifTag[listViewTags.CheckedItems.Count];
		for (int i = 0; i < listViewTags.CheckedItems.Count; i++)
			tags_added[i] = listViewTags.CheckedItems[i].Tag as ExifTag;

		buttonOK.Enabled = (tags_added != null && tags_added.Length > 0);
	}

	private void listViewTags_Layout(object sender, LayoutEventArgs e)
	{
		int width = listViewTags.Width;
		columnHeaderTitle.Width = (int)(0.3 * width);
		columnHeaderID.Width = (int)(0.5 * width);
		// -2 makes the last column fill the remaining width; for a 377-pixel list, Title gets 113
		// and ID gets 188.
		columnHeaderDesc.Width = -2;
	}
}
