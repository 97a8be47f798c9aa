/*
 * Shows plugin controllers in a checkable list and the details of the selected one.
 * LoadConfiguration fills the list from the controllers given to the constructor, skipping plugins
 * without a Configuration and saving each shown plugin's current state. Selecting a row shows the
 * plugin's title and description, and its configuration panel or an information tab. Checking a
 * row, directly or through the context menu item, sets the plugin configuration's Enabled flag.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

using Dranefen.General;
using Dranefen.GUI;
using Dranefen.PluginsInterface;

namespace Dranefen.PluginServices
{
	/// <summary>
	/// Summary description for PluginsCollectionEditor.
	/// </summary>
	public class PluginsCollectionEditor : UserControl
	{
		/// <summary>
		/// True while FillPluginsList runs and while a check is being applied, so
		/// PluginsList_ItemChecked ignores ItemChecked events raised by those changes.
		/// </summary>
		private bool loading;
		private BasePluginControllers basePluginControllers;
		private BasePluginController currentController;
		/// <summary>
		/// Maps a plugin's type GUID to the panel its Configuration returned, which may be null, so
		/// each type's panel is fetched only once.
		/// </summary>
		private Hashtable configurationPanels = new System.Collections.Hashtable();

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pluginDetails;
		private Dranefen.GUI.PanelsHost PluginsPanelsHost;
		private Dranefen.GUI.HostedPanel configTab;
		private System.Windows.Forms.Panel configurationLayoutPanel;
		private Dranefen.GUI.HostedPanel infoTab;
		private System.Windows.Forms.Label infoLabel;
		private Dranefen.GUI.Header descriptionHeader;
		private Dranefen.GUI.Header titleHeader;
		private Dranefen.GUI.Button configureButton;
		private System.Windows.Forms.ListView pluginsList;
		private System.Windows.Forms.ColumnHeader titleColumn;
		private System.Windows.Forms.ColumnHeader authorColumn;
		private System.Windows.Forms.ColumnHeader fileColumn;
		private System.Windows.Forms.ContextMenuStrip pluginsContextMenu;
		private System.Windows.Forms.ToolStripMenuItem enableMenuItem;

		public PluginsCollectionEditor(BasePluginControllers controllers)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			basePluginControllers = controllers;
		}

		#region Plugins Listview

		private void PluginsList_SelectedIndexChanged(System.Object sender, System.EventArgs e)
		{
			ListView target = sender as ListView;
			if (target.SelectedItems.Count > 0)
			{
				// Kept when the selection becomes empty; ConfigureButton_Click reads it.
				currentController = target.SelectedItems[0].Tag as BasePluginController;
				SetPluginDetails(currentController.BaseInstance);
			}
		}

		private void SetPluginDetails(PluginBase basePlugin)
		{
			// Prepare tab
			pluginDetails.Visible = true;
			titleHeader.Text = basePlugin.Title;
			descriptionHeader.Text = basePlugin.Description;
			configureButton.Enabled = true;
			
			// Configuration tab
			configurationLayoutPanel.Controls.Clear();
			ConfigurationPanel configurationPanel = null;
			// The key is the type GUID, so plugins of the same class share one cached panel.
			Guid key = basePlugin.GetType().GUID;

			// check out if panel has been already created (stored in plugin panels Hashtable)
			if (configurationPanels.ContainsKey(key))
			{
				configurationPanel = configurationPanels[key] as ConfigurationPanel;
			}
			else
			{
				// Runs only on a type's first selection, where the panel is fetched, refreshed and
				// the state saved; later selections reuse the cached panel without refreshing it.
				configurationPanel = basePlugin.Configuration.ConfigurationPanel;
				if (configurationPanel != null)
				{
					configurationPanel.UpdateConfigurationPanel();
				}
				basePlugin.Configuration.SaveCurrentState();
				// when creating, add to hashtable if one gets created
				configurationPanels[key] = configurationPanel;

			}

			// A cached null leads here too, so a plugin without a panel always shows the
			// information tab.
			if (configurationPanel != null)
			{
				configurationPanel.Dock = DockStyle.Fill;
				configurationLayoutPanel.Controls.Add(configurationPanel);
				PluginsPanelsHost.SelectedPanel = configTab;
			}
			else
			{
				PluginsPanelsHost.SelectedPanel = infoTab;
			}
		}

		private void FillPluginsList(ListView list, BasePluginControllers controllers)
		{
			loading = true;
			list.Items.Clear();
			foreach (BasePluginController controller in controllers)
			{
				// if no configuration, don't show
				// because probably a Content plugin
				PluginBase baseInstance = controller.BaseInstance;
				// SetPluginDetails reads Configuration without a null check, so this filter keeps
				// every selectable row safe for it.
				if (baseInstance.Configuration == null)
					continue;

				ListViewItem newItem = new ListViewItem(baseInstance.Title);
				newItem.SubItems.Add(baseInstance.Author);
				// Shows only the file name, e.g. "plugins/a.dll" becomes "a.dll".
				newItem.SubItems.Add(Path.GetFileName(controller.AssemblyPath));
				newItem.Checked = baseInstance.Configuration.Enabled;
				newItem.Tag = controller;
				// used by UndoChanges
				baseInstance.Configuration.SaveCurrentState();

				list.Items.Add(newItem);
			}
			AdjustColumnsWidth(list);
			loading = false;
		}

		private void AdjustColumnsWidth(ListView list)
		{
			// Splits the width by fixed ratios, e.g. a 400-pixel list gives 200 for title and 120
			// for author; -2 lets WinForms size the file column to the remaining space.
			list.Columns[0].Width = (int)(list.Width*0.5f);
			list.Columns[1].Width = (int)(list.Width*0.3f);
			list.Columns[2].Width = -2;
		}

		private void UpdatePluginConfiguration(PluginBase basePlugin, bool checkState)
		{
			basePlugin.Configuration.Enabled = checkState;
		}

		#endregion

		#region ContextMenuStrip

		private void SetEnabledMenuItem()
		{
			enableMenuItem.Enabled = pluginsList.SelectedItems.Count > 0;
			if (pluginsList.SelectedItems.Count > 0)
			{
				// The label names the action a click will take, the opposite of the row's current
				// check state.
				enableMenuItem.Text = (pluginsList.SelectedItems[0].Checked ? "Disable" : "Enable");
			}
		}

		#endregion
		
		public void LoadConfiguration()
		{
			FillPluginsList(pluginsList, basePluginControllers);
		}
		
		#region Events methods
		
		/// <summary>
		/// The button stays disabled until SetPluginDetails runs, so currentController is set
		/// before any click.
		/// </summary>
		private void ConfigureButton_Click(object sender, System.EventArgs e)
		{
			PluginDetails pluginDetailsForm = new PluginDetails(currentController.BaseInstance);
			pluginDetailsForm.ShowDialog(this);
		}
		
		private void PluginsList_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			if (!loading)
			{
				loading = true;
				// Also raising the flag here makes any ItemChecked event triggered during the
				// update a no-op.
				UpdatePluginConfiguration((e.Item.Tag as BasePluginController).BaseInstance, e.Item.Checked);
				loading = false;
			}
		}
		
		private void PluginsList_Resize(object sender, System.EventArgs e)
		{
			AdjustColumnsWidth(sender as ListView);
		}

		/// <summary>
		/// Toggling Checked raises ItemChecked, and PluginsList_ItemChecked applies the change to
		/// the configuration.
		/// </summary>
		private void EnableMenuItem_Click(object sender, System.EventArgs e)
		{
			// inverse current state
			if (pluginsList.SelectedItems.Count > 0)
				pluginsList.SelectedItems[0].Checked = !pluginsList.SelectedItems[0].Checked;
		}

		/// <summary>
		/// Attached to ItemSelectionChanged, so the menu item is refreshed on every selection
		/// change.
		/// </summary>
		private void impList_SelectedIndexChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			SetEnabledMenuItem();
		}
		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pluginDetails = new System.Windows.Forms.Panel();
			this.PluginsPanelsHost = new Dranefen.GUI.PanelsHost();
			this.configTab = new Dranefen.GUI.HostedPanel();
			this.configurationLayoutPanel = new System.Windows.Forms.Panel();
			this.infoTab = new Dranefen.GUI.HostedPanel();
			this.infoLabel = new System.Windows.Forms.Label();
			this.descriptionHeader = new Dranefen.GUI.Header();
			this.titleHeader = new Dranefen.GUI.Header();
			this.configureButton = new Dranefen.GUI.Button();
			this.pluginsList = new System.Windows.Forms.ListView();
			this.titleColumn = new System.Windows.Forms.ColumnHeader();
			this.authorColumn = new System.Windows.Forms.ColumnHeader();
			this.fileColumn = new System.Windows.Forms.ColumnHeader();
			this.pluginsContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.enableMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pluginDetails.SuspendLayout();
			this.PluginsPanelsHost.SuspendLayout();
			this.configTab.SuspendLayout();
			this.infoTab.SuspendLayout();
			this.pluginsContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// pluginDetails
			// 
			this.pluginDetails.Controls.Add(this.PluginsPanelsHost);
			this.pluginDetails.Controls.Add(this.descriptionHeader);
			this.pluginDetails.Controls.Add(this.titleHeader);
			this.pluginDetails.Controls.Add(this.configureButton);
			this.pluginDetails.Dock = System.Windows.Forms.DockStyle.Right;
			this.pluginDetails.Location = new System.Drawing.Point(270, 0);
			this.pluginDetails.Name = "pluginDetails";
			this.pluginDetails.Size = new System.Drawing.Size(220, 433);
			this.pluginDetails.TabIndex = 1;
			this.pluginDetails.Visible = false;
			// 
			// PluginsPanelsHost
			// 
			this.PluginsPanelsHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.PluginsPanelsHost.Controls.Add(this.configTab);
			this.PluginsPanelsHost.Controls.Add(this.infoTab);
			this.PluginsPanelsHost.Location = new System.Drawing.Point(5, 87);
			this.PluginsPanelsHost.Name = "PluginsPanelsHost";
			this.PluginsPanelsHost.SelectedIndex = 0;
			this.PluginsPanelsHost.SelectedPanel = this.configTab;
			this.PluginsPanelsHost.Size = new System.Drawing.Size(211, 315);
			this.PluginsPanelsHost.TabIndex = 0;
			// 
			// configTab
			// 
			this.configTab.Controls.Add(this.configurationLayoutPanel);
			this.configTab.Image = null;
			this.configTab.Location = new System.Drawing.Point(0, 0);
			this.configTab.Name = "configTab";
			this.configTab.Size = new System.Drawing.Size(211, 315);
			this.configTab.TabFontColor = System.Drawing.Color.Empty;
			this.configTab.Text = "Configuration";
			// 
			// configurationLayoutPanel
			// 
			this.configurationLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.configurationLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.configurationLayoutPanel.Name = "configurationLayoutPanel";
			this.configurationLayoutPanel.Size = new System.Drawing.Size(211, 315);
			this.configurationLayoutPanel.TabIndex = 0;
			// 
			// infoTab
			// 
			this.infoTab.Controls.Add(this.infoLabel);
			this.infoTab.Image = null;
			this.infoTab.Location = new System.Drawing.Point(0, 0);
			this.infoTab.Name = "infoTab";
			this.infoTab.Size = new System.Drawing.Size(211, 315);
			this.infoTab.TabFontColor = System.Drawing.Color.Empty;
			this.infoTab.Text = "Information";
			// 
			// infoLabel
			// 
			this.infoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.infoLabel.Location = new System.Drawing.Point(0, 0);
			this.infoLabel.Name = "infoLabel";
			this.infoLabel.Size = new System.Drawing.Size(211, 315);
			this.infoLabel.TabIndex = 0;
			this.infoLabel.Text = "This plugin has no configuration.";
			this.infoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// descriptionHeader
			// 
			this.descriptionHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.descriptionHeader.Location = new System.Drawing.Point(2, 54);
			this.descriptionHeader.Name = "descriptionHeader";
			this.descriptionHeader.Pushed = false;
			this.descriptionHeader.Size = new System.Drawing.Size(214, 27);
			this.descriptionHeader.SkinPath = "Header";
			this.descriptionHeader.Style = "Description";
			this.descriptionHeader.TabIndex = 1;
			this.descriptionHeader.Text = "Description";
			this.descriptionHeader.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			// 
			// titleHeader
			// 
			this.titleHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.titleHeader.Location = new System.Drawing.Point(2, 25);
			this.titleHeader.Name = "titleHeader";
			this.titleHeader.Pushed = false;
			this.titleHeader.Size = new System.Drawing.Size(212, 28);
			this.titleHeader.SkinPath = "Header";
			this.titleHeader.Style = "Title";
			this.titleHeader.TabIndex = 0;
			this.titleHeader.Text = "Title";
			this.titleHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// configureButton
			// 
			this.configureButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.configureButton.Enabled = false;
			this.configureButton.Image = null;
			this.configureButton.Location = new System.Drawing.Point(137, 408);
			this.configureButton.Name = "configureButton";
			this.configureButton.Size = new System.Drawing.Size(80, 22);
			this.configureButton.SkinPath = "Button";
			this.configureButton.TabIndex = 2;
			this.configureButton.Text = "Configure";
			this.configureButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.configureButton.Click += new System.EventHandler(this.ConfigureButton_Click);
			// 
			// pluginsList
			// 
			this.pluginsList.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.pluginsList.CheckBoxes = true;
			this.pluginsList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.titleColumn,
				this.authorColumn,
				this.fileColumn});
			this.pluginsList.ContextMenuStrip = this.pluginsContextMenu;
			this.pluginsList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pluginsList.FullRowSelect = true;
			this.pluginsList.HideSelection = false;
			this.pluginsList.Location = new System.Drawing.Point(0, 0);
			this.pluginsList.Name = "pluginsList";
			this.pluginsList.Size = new System.Drawing.Size(270, 433);
			this.pluginsList.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.pluginsList.TabIndex = 0;
			this.pluginsList.UseCompatibleStateImageBehavior = false;
			this.pluginsList.View = System.Windows.Forms.View.Details;
			this.pluginsList.Resize += new System.EventHandler(this.PluginsList_Resize);
			this.pluginsList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.PluginsList_ItemChecked);
			this.pluginsList.SelectedIndexChanged += new System.EventHandler(this.PluginsList_SelectedIndexChanged);
			this.pluginsList.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.impList_SelectedIndexChanged);
			// 
			// titleColumn
			// 
			this.titleColumn.Text = "Title";
			this.titleColumn.Width = 130;
			// 
			// authorColumn
			// 
			this.authorColumn.Text = "Author";
			this.authorColumn.Width = 108;
			// 
			// fileColumn
			// 
			this.fileColumn.Text = "File";
			// 
			// pluginsContextMenu
			// 
			this.pluginsContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.enableMenuItem});
			this.pluginsContextMenu.Name = "pluginsContextMenu";
			this.pluginsContextMenu.Size = new System.Drawing.Size(145, 26);
			// 
			// enableMenuItem
			// 
			this.enableMenuItem.Name = "enableMenuItem";
			this.enableMenuItem.Size = new System.Drawing.Size(144, 22);
			this.enableMenuItem.Text = "Enable";
			this.enableMenuItem.Click += new System.EventHandler(this.EnableMenuItem_Click);
			// 
			// PluginsCollectionEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pluginsList);
			this.Controls.Add(this.pluginDetails);
			this.Name = "PluginsCollectionEditor";
			this.Size = new System.Drawing.Size(490, 433);
			this.pluginDetails.ResumeLayout(false);
			this.pluginDetails.PerformLayout();
			this.PluginsPanelsHost.ResumeLayout(false);
			this.configTab.ResumeLayout(false);
			this.infoTab.ResumeLayout(false);
			this.pluginsContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
