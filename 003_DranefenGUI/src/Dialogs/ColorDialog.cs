/*
 * A skinned modal form that shows four color pickers on tabs and keeps them in step. Each picker's
 * SelectedColorChanged handler passes its color to SetAllColors, which writes it into all four.
 * While it does so, the updatingColors flag makes the handlers return early, so they do not call
 * each other again. The Color property reads from whichever picker is on the selected tab. The
 * custom colors list is held by predefColorPicker3, and the add, new and remove buttons edit it.
 * Double-clicking a predefined color accepts the dialog and closes it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.GUI.Dialogs
{
	/// <summary>
	/// A form that allows the user to select a color.
	/// </summary>
	public class ColorDialog : SkinnedForm
	{
		#region Constructors and Destructor

		/// <summary>
		/// Creates the dialog with its pickers.
		/// </summary>
		public ColorDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases the unmanaged resources used by this instance and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Designer code

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private AdvancedColorPicker advancedColorPicker1;
		private System.Windows.Forms.Panel buttonsPanel;
		private Button btnCancel;
		private Button btnOK;
		private TabbedPanelsHost tabsHost;
		private HostedPanel webTab;
		private HostedPanel systemTab;
		private HostedPanel winTab;
		private HostedPanel customTab;
		/// <summary>
		/// The pickers map to tabs as follows: predefColorPicker1 is on the "OS Builtin" tab,
		/// predefColorPicker2 is on "Theme", and predefColorPicker3 is on "Web" and owns the custom
		/// colors list.
		/// </summary>
		private PredefinedColorPicker predefColorPicker1;
		private PredefinedColorPicker predefColorPicker2;
		private PredefinedColorPicker predefColorPicker3;
		private IconButton btnRemove;
		private IconButton btnAdd;
		private System.Windows.Forms.Panel footer;
		private IconButton btnNew;
		private Components.ToolTip toolTip1;

		/// <summary>
		/// Besides building the layout, this wires each picker's change event to SetAllColors
		/// behind the updatingColors guard, and wires the three predefined pickers' double-click to
		/// OnColorDoubleClicked.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorDialog));
			this.advancedColorPicker1 = new AdvancedColorPicker();
			this.buttonsPanel = new System.Windows.Forms.Panel();
			this.footer = new System.Windows.Forms.Panel();
			this.btnAdd = new IconButton();
			this.btnRemove = new IconButton();
			this.btnNew = new IconButton();
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.tabsHost = new TabbedPanelsHost();
			this.customTab = new HostedPanel();
			this.systemTab = new HostedPanel();
			this.predefColorPicker2 = new PredefinedColorPicker();
			this.winTab = new HostedPanel();
			this.predefColorPicker1 = new PredefinedColorPicker();
			this.webTab = new HostedPanel();
			this.predefColorPicker3 = new PredefinedColorPicker();
			this.toolTip1 = new Dranefen.GUI.Components.ToolTip();
			this.ContainerPanel.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.footer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabsHost)).BeginInit();
			this.tabsHost.SuspendLayout();
			this.customTab.SuspendLayout();
			this.systemTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.predefColorPicker2)).BeginInit();
			this.winTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.predefColorPicker1)).BeginInit();
			this.webTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.predefColorPicker3)).BeginInit();
			this.SuspendLayout();
			// 
			// ContainerPanel
			// 
			this.ContainerPanel.Controls.Add(this.tabsHost);
			this.ContainerPanel.Controls.Add(this.buttonsPanel);
			this.ContainerPanel.Size = new System.Drawing.Size(391, 373);
			this.toolTip1.SetToolTip(this.ContainerPanel, "");
			// 
			// advancedColorPicker1
			// 
			this.advancedColorPicker1.Color = System.Drawing.Color.Red;
			this.advancedColorPicker1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.advancedColorPicker1.Location = new System.Drawing.Point(0, 0);
			this.advancedColorPicker1.Name = "advancedColorPicker1";
			this.advancedColorPicker1.Size = new System.Drawing.Size(383, 298);
			this.advancedColorPicker1.TabIndex = 0;
			this.toolTip1.SetToolTip(this.advancedColorPicker1, "");
			this.advancedColorPicker1.SelectedColorChanged += delegate (object sender, System.EventArgs e) {
				if (updatingColors)
				{
					return;
				}
				SetAllColors(advancedColorPicker1.Color);
			};
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.buttonsPanel.Controls.Add(this.footer);
			this.buttonsPanel.Controls.Add(this.btnNew);
			this.buttonsPanel.Controls.Add(this.btnCancel);
			this.buttonsPanel.Controls.Add(this.btnOK);
			this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonsPanel.Location = new System.Drawing.Point(0, 341);
			this.buttonsPanel.Name = "buttonsPanel";
			this.buttonsPanel.Size = new System.Drawing.Size(391, 32);
			this.buttonsPanel.TabIndex = 0;
			this.toolTip1.SetToolTip(this.buttonsPanel, "");
			// 
			// footer
			// 
			this.footer.Controls.Add(this.btnAdd);
			this.footer.Controls.Add(this.btnRemove);
			this.footer.Location = new System.Drawing.Point(3, 3);
			this.footer.Name = "";
			this.footer.Size = new System.Drawing.Size(67, 26);
			this.footer.TabIndex = 2;
			this.toolTip1.SetToolTip(this.footer, "");
			this.footer.Visible = false;
			// 
			// btnAdd
			// 
			this.btnAdd.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.btnAdd.Image = FatherClass.predefColorPicker2Images();
			this.btnAdd.Location = new System.Drawing.Point(25, 1);
			this.btnAdd.Name = "";
			this.btnAdd.ShadowEnabled = ExpandedBoolean.False;
			this.btnAdd.Size = new System.Drawing.Size(24, 24);
			this.btnAdd.SkinPath = "global\\small-btn";
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "";
			this.btnAdd.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.btnAdd, "Add the selected color to custom colors");
			this.btnAdd.Click += delegate (object sender, System.EventArgs e) {
				if (!predefColorPicker3.CustomColors.Contains(predefColorPicker3.Color))
				{
					predefColorPicker3.CustomColors.Add(predefColorPicker3.Color);
					predefColorPicker3.UpdateColorsList();
					UpdateButtons();
				}
			};
			// 
			// btnRemove
			// 
			this.btnRemove.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.btnRemove.Image = FatherClass.predefColorPicker2Images1();
			this.btnRemove.Location = new System.Drawing.Point(0, 1);
			this.btnRemove.Name = "";
			this.btnRemove.ShadowEnabled = ExpandedBoolean.False;
			this.btnRemove.Size = new System.Drawing.Size(24, 24);
			this.btnRemove.SkinPath = "global\\small-btn";
			this.btnRemove.TabIndex = 0;
			this.btnRemove.Text = "";
			this.btnRemove.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.btnRemove, "Remove the selected color from custom colors");
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnNew
			// 
			this.btnNew.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.btnNew.Image = FatherClass.predefColorPicker2Images2();
			this.btnNew.Location = new System.Drawing.Point(3, 4);
			this.btnNew.Name = "";
			this.btnNew.ShadowEnabled = ExpandedBoolean.False;
			this.btnNew.Size = new System.Drawing.Size(24, 24);
			this.btnNew.SkinPath = "global\\small-btn";
			this.btnNew.TabIndex = 0;
			this.btnNew.Text = "";
			this.btnNew.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.btnNew, "Create new color");
			this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Image = null;
			this.btnCancel.Location = new System.Drawing.Point(225, 6);
			this.btnCancel.Name = "";
			this.btnCancel.Size = new System.Drawing.Size(80, 22);
			this.btnCancel.SkinPath = "titlebar-btn";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.btnCancel, "");
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Image = null;
			this.btnOK.Location = new System.Drawing.Point(307, 6);
			this.btnOK.Name = "";
			this.btnOK.Size = new System.Drawing.Size(80, 22);
			this.btnOK.SkinPath = "titlebar-btn";
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "";
			this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.btnOK, "");
			// 
			// tabsHost
			// 
			this.tabsHost.Controls.Add(this.customTab);
			this.tabsHost.Controls.Add(this.systemTab);
			this.tabsHost.Controls.Add(this.winTab);
			this.tabsHost.Controls.Add(this.webTab);
			this.tabsHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabsHost.ItemSize = new System.Drawing.Size(100, 35);
			this.tabsHost.ItemsSizeMode = TabbedPanelsHost.ItemsSizeModes.ByText;
			this.tabsHost.Location = new System.Drawing.Point(0, 0);
			this.tabsHost.Name = "tabsHost";
			this.tabsHost.SelectedIndex = 0;
			this.tabsHost.SelectedPanel = this.customTab;
			this.tabsHost.Size = new System.Drawing.Size(391, 341);
			this.tabsHost.TabIndex = 2;
			this.toolTip1.SetToolTip(this.tabsHost, "");
			this.tabsHost.SelectedPanelChanged += new PanelsHost.SelectedPanelChangedHandler(this.tabsHost_SelectedPanelChanged);
			// 
			// customTab
			// 
			this.customTab.Controls.Add(this.advancedColorPicker1);
			this.customTab.Image = null;
			this.customTab.Location = new System.Drawing.Point(4, 39);
			this.customTab.Name = "customTab";
			this.customTab.Size = new System.Drawing.Size(383, 298);
			this.customTab.TabFontColor = System.Drawing.Color.Empty;
			this.customTab.Text = "Custom";
			this.toolTip1.SetToolTip(this.customTab, "");
			// 
			// systemTab
			// 
			this.systemTab.Controls.Add(this.predefColorPicker2);
			this.systemTab.Image = null;
			this.systemTab.Location = new System.Drawing.Point(4, 39);
			this.systemTab.Name = "systemTab";
			this.systemTab.Size = new System.Drawing.Size(383, 298);
			this.systemTab.TabFontColor = System.Drawing.Color.Empty;
			this.systemTab.Text = "Theme";
			this.toolTip1.SetToolTip(this.systemTab, "");
			// 
			// predefColorPicker2
			// 
			this.predefColorPicker2.Color = System.Drawing.Color.Empty;
			this.predefColorPicker2.ColorSet = PredefinedColorPicker.ColorSetType.System;
			this.predefColorPicker2.CustomColors = ((System.Collections.Generic.List<System.Drawing.Color>)(resources.GetObject("predefColorPicker2.CustomColors")));
			this.predefColorPicker2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.predefColorPicker2.Location = new System.Drawing.Point(0, 0);
			this.predefColorPicker2.Name = "predefColorPicker2";
			this.predefColorPicker2.Size = new System.Drawing.Size(383, 298);
			this.predefColorPicker2.TabIndex = 1;
			this.toolTip1.SetToolTip(this.predefColorPicker2, "");
			this.predefColorPicker2.SelectedColorDoubleClicked += new System.EventHandler(this.OnColorDoubleClicked);
			this.predefColorPicker2.SelectedColorChanged += delegate (object sender, System.EventArgs e) {
				if (updatingColors)
				{
					return;
				}
				SetAllColors(predefColorPicker2.Color);
			};
			// 
			// winTab
			// 
			this.winTab.Controls.Add(this.predefColorPicker1);
			this.winTab.Image = null;
			this.winTab.Location = new System.Drawing.Point(4, 39);
			this.winTab.Name = "winTab";
			this.winTab.Size = new System.Drawing.Size(383, 298);
			this.winTab.TabFontColor = System.Drawing.Color.Empty;
			this.winTab.Text = "OS Builtin";
			this.toolTip1.SetToolTip(this.winTab, "");
			// 
			// predefColorPicker1
			// 
			this.predefColorPicker1.Color = System.Drawing.Color.Empty;
			this.predefColorPicker1.ColorSet = PredefinedColorPicker.ColorSetType.Web;
			this.predefColorPicker1.CustomColors = ((System.Collections.Generic.List<System.Drawing.Color>)(resources.GetObject("predefColorPicker1.CustomColors")));
			this.predefColorPicker1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.predefColorPicker1.Location = new System.Drawing.Point(0, 0);
			this.predefColorPicker1.Name = "predefColorPicker1";
			this.predefColorPicker1.Size = new System.Drawing.Size(383, 298);
			this.predefColorPicker1.TabIndex = 0;
			this.toolTip1.SetToolTip(this.predefColorPicker1, "");
			this.predefColorPicker1.SelectedColorDoubleClicked += new System.EventHandler(this.OnColorDoubleClicked);
			this.predefColorPicker1.SelectedColorChanged += new System.EventHandler(this.predefColorPicker1_SelectedColorChanged);
			// 
			// webTab
			// 
			this.webTab.Controls.Add(this.predefColorPicker3);
			this.webTab.Image = null;
			this.webTab.Location = new System.Drawing.Point(4, 39);
			this.webTab.Name = "webTab";
			this.webTab.Size = new System.Drawing.Size(383, 298);
			this.webTab.TabFontColor = System.Drawing.Color.Empty;
			this.webTab.Text = "Web";
			this.toolTip1.SetToolTip(this.webTab, "");
			// 
			// predefColorPicker3
			// 
			this.predefColorPicker3.Color = System.Drawing.Color.Empty;
			this.predefColorPicker3.ColorSet = PredefinedColorPicker.ColorSetType.Custom;
			this.predefColorPicker3.CustomColors = ((System.Collections.Generic.List<System.Drawing.Color>)(resources.GetObject("predefColorPicker3.CustomColors")));
			this.predefColorPicker3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.predefColorPicker3.Location = new System.Drawing.Point(0, 0);
			this.predefColorPicker3.Name = "predefColorPicker3";
			this.predefColorPicker3.Size = new System.Drawing.Size(383, 298);
			this.predefColorPicker3.TabIndex = 2;
			this.toolTip1.SetToolTip(this.predefColorPicker3, "");
			this.predefColorPicker3.SelectedColorDoubleClicked += new System.EventHandler(this.OnColorDoubleClicked);
			this.predefColorPicker3.SelectedColorChanged += delegate (object sender, System.EventArgs e) {
				if (updatingColors)
				{
					return;
				}
				SetAllColors(predefColorPicker3.Color);
			};
			// 
			// ColorDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.CanSize = false;
			this.ClientSize = new System.Drawing.Size(401, 405);
			this.MaximumSize = new System.Drawing.Size(1290, 1001);
			this.Name = "ColorDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select color";
			this.ContainerPanel.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.buttonsPanel.PerformLayout();
			this.footer.ResumeLayout(false);
			this.footer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tabsHost)).EndInit();
			this.tabsHost.ResumeLayout(false);
			this.tabsHost.PerformLayout();
			this.customTab.ResumeLayout(false);
			this.systemTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.predefColorPicker2)).EndInit();
			this.winTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.predefColorPicker1)).EndInit();
			this.webTab.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.predefColorPicker3)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the selected color.
		/// </summary>
		public Color Color {
			get {
				// Matches on the selected tab's Text, so renaming a tab without changing this
				// switch makes the getter return Color.Empty.
				switch (tabsHost.SelectedPanel.Text) {
				case "OS Builtin":
					return predefColorPicker1.Color;
				case "Theme":
					return predefColorPicker2.Color;
				case "Custom":
					return advancedColorPicker1.Color;
				case "Web":
					return predefColorPicker3.Color;
				}
				return Color.Empty;
			}
			set { SetAllColors(value); }
		}

		/// <summary>
		/// List of custom colors.
		/// </summary>
		public List<Color> CustomColors {
			get { return predefColorPicker3.CustomColors; }
			set {
				// The setter goes through UpdateButtons so the enabled state of the buttons
				// matches the new list.
				predefColorPicker3.CustomColors = value;
				UpdateButtons();
			}
		}

		public bool AllowColorTransparency {
			get { return advancedColorPicker1.AllowColorTransparency; }
			set { advancedColorPicker1.AllowColorTransparency = value; }
		}
		#endregion

		#region Color handling
		/// <summary>
		/// Set only for the duration of SetAllColors, because each Color assignment there raises
		/// SelectedColorChanged and would otherwise start SetAllColors again.
		/// </summary>
		private bool updatingColors;

		private void SetAllColors(Color color)
		{
			updatingColors = true;
			predefColorPicker1.Color = color;
			predefColorPicker2.Color = color;
			advancedColorPicker1.Color = color;
			predefColorPicker3.Color = color;
			// Runs before the flag is cleared, and after every picker already holds the new color,
			// so the Color getter it uses sees that color.
			UpdateButtons();
			updatingColors = false;
		}

		/// <summary>
		/// A static property for a global, shared, editable color list.
		/// <para>Developer must call {@see UseGlobalCustomColors} for it to take effect.</para>
		/// </summary>
		public static List<Color> GlobalCustomColors = new List<Color>();

		/// <summary>
		/// Sets this instance of <code>ColorDialog</code> to use a global, shared editable color list.
		/// </summary>
		public void UseGlobalCustomColors()
		{
			CustomColors = ColorDialog.GlobalCustomColors;
		}

		/// <summary>
		/// Enables or disables the buttons according to whether a color is in the list or not
		/// </summary>
		private void UpdateButtons()
		{
			// With no list, the buttons keep whatever enabled state they already had.
			if (predefColorPicker3.CustomColors == null)
			{
				return;
			}
			// Example: if the selected color is already in the list, both btnNew and btnAdd are
			// disabled.
			bool isInList = predefColorPicker3.CustomColors.Contains(Color);
			btnNew.Enabled = !isInList;
			btnAdd.Enabled = !isInList;
		}

		private void tabsHost_SelectedPanelChanged(object sender, PanelsHost.HostedPanelEventArgs e)
		{
			// The add and remove buttons appear only on the Web tab, and btnNew appears on every
			// other tab.
			footer.Visible = tabsHost.SelectedPanel == webTab;
			btnNew.Visible = tabsHost.SelectedPanel != webTab;
		}

		private void predefColorPicker1_SelectedColorChanged(object sender, EventArgs e)
		{
			if (updatingColors)
			{
				return;
			}
			SetAllColors(predefColorPicker1.Color);
		}

		private void btnNew_Click(object sender, EventArgs e)
		{
			// Takes the color from the advanced picker and skips duplicates. It disables only
			// itself and leaves btnAdd unchanged.
			if (predefColorPicker3.CustomColors.Contains(advancedColorPicker1.Color))
			{
				return;
			}
			predefColorPicker3.CustomColors.Add(advancedColorPicker1.Color);
			predefColorPicker3.UpdateColorsList();
			btnNew.Enabled = false;
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			// Any answer other than Yes leaves the list untouched.
			if (MsgBox.Show("Are you sure you want to remove this color from the custom colors palette?", "Remove from custom colors", MessageBoxButtons.YesNo, MessageBoxIcon.Question, this) != DialogResultType.Yes)
			{
				return;
			}
			// If the color is not in the list, Remove changes nothing.
			predefColorPicker3.CustomColors.Remove(predefColorPicker3.Color);
			predefColorPicker3.UpdateColorsList();
			UpdateButtons();
		}

		private void OnColorDoubleClicked(object sender, EventArgs e)
		{
			if (updatingColors)
			{
				return;
			}
			PredefinedColorPicker sender1 = sender as PredefinedColorPicker;

			SetAllColors(sender1.Color);

			// The result is set before Close so the caller receives OK, just as it would after
			// pressing btnOK.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}
		#endregion
	}
}
