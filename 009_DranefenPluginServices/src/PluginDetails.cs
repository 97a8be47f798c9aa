/*
 * Shows a plugin's title, description, author, version, release date and web site in fixed-size
 * labels on a skinned form's container panel. Clicking the web site link starts its text as a
 * process and shows a warning box on failure.
 */
using System;
using System.Windows.Forms;
using Dranefen.PluginsInterface;
using Dranefen.GUI;

namespace Dranefen.PluginServices
{
  /// <summary>
  /// This control displays the details of a plugin.
  /// </summary>
  public sealed class PluginDetails : SkinnedForm
  {
    private System.ComponentModel.IContainer components;

    // Constructor.
    public PluginDetails(PluginBase plugin)
    {
      // Must run first, because the labels assigned below are only created here.
      this.InitializeComponent();
      this.Text = string.Format("{0} Plugin", plugin.Title);
      this.titleLabel.Text = plugin.Title;
      this.descriptionLabel.Text = plugin.Description;
      this.authorLabel.Text = plugin.Author;
      this.versionLabel.Text = plugin.Version.ToString();
      // The short date pattern follows the current culture.
      this.releaseDateLabel.Text = plugin.ReleaseDate.ToShortDateString();
      // The link click handler launches this exact text, so it is what the browser receives.
      this.webSiteLinkLabel.Text = plugin.WebSite;
    }

    /// <summary>
    /// Releases the resources used.
    /// </summary>
    /// <param name="disposing">True to release.</param>
    protected override void Dispose(bool disposing)
    {
      // Child components are freed only on an explicit Dispose, not during finalization.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }


    /// <summary>
    /// Fields ending in Lable or Label hold static captions; the others receive plugin values.
    /// </summary>
    private Label titleLabelLable;
    private Label versionLabelLable;
    private Label nameLabelLable;
    private Label dateLabelLable;
    private Label titleLabel;
    private Label descriptionLabel;
    private Label authorLabel;
    private Label versionLabel;
    private Label releaseDateLabel;
    private LinkLabel webSiteLinkLabel;
    private Label webSiteLinkLabelLable;
    private Label descriptionLabelLabel;

    #region Windows Form Designer generated code

    /// <summary>
    /// This method initializes the control.
    /// </summary>
    private void InitializeComponent()
    {
      this.titleLabelLable = new Label();
      this.dateLabelLable = new Label();
      this.nameLabelLable = new Label();
      this.versionLabelLable = new Label();
      this.descriptionLabelLabel = new Label();
      this.titleLabel = new Label();
      this.descriptionLabel = new Label();
      this.authorLabel = new Label();
      this.versionLabel = new Label();
      this.releaseDateLabel = new Label();
      this.webSiteLinkLabel = new LinkLabel();
      this.webSiteLinkLabelLable = new Label();
      this.ContainerPanel.SuspendLayout();
      this.SuspendLayout();
      //
      // ContainerPanel
      //
      this.ContainerPanel.Controls.Add(this.webSiteLinkLabel);
      this.ContainerPanel.Controls.Add(this.webSiteLinkLabelLable);
      this.ContainerPanel.Controls.Add(this.releaseDateLabel);
      this.ContainerPanel.Controls.Add(this.versionLabel);
      this.ContainerPanel.Controls.Add(this.authorLabel);
      this.ContainerPanel.Controls.Add(this.descriptionLabel);
      this.ContainerPanel.Controls.Add(this.titleLabel);
      this.ContainerPanel.Controls.Add(this.descriptionLabelLabel);
      this.ContainerPanel.Controls.Add(this.versionLabelLable);
      this.ContainerPanel.Controls.Add(this.titleLabelLable);
      this.ContainerPanel.Controls.Add(this.dateLabelLable);
      this.ContainerPanel.Controls.Add(this.nameLabelLable);
      this.ContainerPanel.Size = new System.Drawing.Size(390, 126);
      //
      // titleLabelLable
      //
      this.titleLabelLable.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
      this.titleLabelLable.Location = new System.Drawing.Point(5, 9);
      this.titleLabelLable.Name = "titleLabelLable";
      this.titleLabelLable.Size = new System.Drawing.Size(78, 13);
      this.titleLabelLable.TabIndex = 4;
      this.titleLabelLable.Text = "Title :";
      //
      // dateLabelLable
      //
      this.dateLabelLable.Location = new System.Drawing.Point(5, 69);
      this.dateLabelLable.Name = "dateLabelLable";
      this.dateLabelLable.Size = new System.Drawing.Size(63, 13);
      this.dateLabelLable.TabIndex = 5;
      this.dateLabelLable.Text = "Version :";
      //
      // nameLabelLable
      //
      this.nameLabelLable.Location = new System.Drawing.Point(5, 53);
      this.nameLabelLable.Name = "nameLabelLable";
      this.nameLabelLable.Size = new System.Drawing.Size(63, 13);
      this.nameLabelLable.TabIndex = 5;
      this.nameLabelLable.Text = "Author :";
      //
      // versionLabelLable
      //
      this.versionLabelLable.Location = new System.Drawing.Point(5, 85);
      this.versionLabelLable.Name = "versionLabelLable";
      this.versionLabelLable.Size = new System.Drawing.Size(78, 13);
      this.versionLabelLable.TabIndex = 5;
      this.versionLabelLable.Text = "Release Date :";
      //
      // descriptionLabelLabel
      //
      this.descriptionLabelLabel.Location = new System.Drawing.Point(5, 25);
      this.descriptionLabelLabel.Name = "descriptionLabelLabel";
      this.descriptionLabelLabel.Size = new System.Drawing.Size(78, 13);
      this.descriptionLabelLabel.TabIndex = 4;
      this.descriptionLabelLabel.Text = "Description :";
      //
      // titleLabel
      //
      this.titleLabel.AutoEllipsis = true;
      this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
      this.titleLabel.Location = new System.Drawing.Point(104, 9);
      this.titleLabel.Name = "titleLabel";
      this.titleLabel.Size = new System.Drawing.Size(275, 13);
      this.titleLabel.TabIndex = 6;
      this.titleLabel.Text = "titleLabel";
      //
      // descriptionLabel
      //
      this.descriptionLabel.AutoEllipsis = true;
      this.descriptionLabel.Location = new System.Drawing.Point(105, 25);
      this.descriptionLabel.Name = "descriptionLabel";
      this.descriptionLabel.Size = new System.Drawing.Size(275, 30);
      this.descriptionLabel.TabIndex = 6;
      this.descriptionLabel.Text = "descriptionLabel";
      //
      // authorLabel
      //
      this.authorLabel.AutoEllipsis = true;
      this.authorLabel.Location = new System.Drawing.Point(105, 53);
      this.authorLabel.Name = "authorLabel";
      this.authorLabel.Size = new System.Drawing.Size(275, 13);
      this.authorLabel.TabIndex = 6;
      this.authorLabel.Text = "authorLabel";
      //
      // versionLabel
      //
      this.versionLabel.AutoEllipsis = true;
      this.versionLabel.Location = new System.Drawing.Point(105, 69);
      this.versionLabel.Name = "versionLabel";
      this.versionLabel.Size = new System.Drawing.Size(275, 13);
      this.versionLabel.TabIndex = 6;
      this.versionLabel.Text = "versionLabel";
      //
      // releaseDateLabel
      //
      this.releaseDateLabel.AutoEllipsis = true;
      this.releaseDateLabel.Location = new System.Drawing.Point(105, 85);
      this.releaseDateLabel.Name = "releaseDateLabel";
      this.releaseDateLabel.Size = new System.Drawing.Size(275, 13);
      this.releaseDateLabel.TabIndex = 6;
      this.releaseDateLabel.Text = "releaseDateLabel";
      //
      // webSiteLinkLabel
      //
      this.webSiteLinkLabel.AutoEllipsis = true;
      this.webSiteLinkLabel.Location = new System.Drawing.Point(105, 101);
      this.webSiteLinkLabel.Name = "webSiteLinkLabel";
      this.webSiteLinkLabel.Size = new System.Drawing.Size(275, 13);
      this.webSiteLinkLabel.TabIndex = 0;
      this.webSiteLinkLabel.TabStop = true;
      this.webSiteLinkLabel.Text = "linkLabel";
      this.webSiteLinkLabel.LinkClicked += (osender, oe) =>
        {
          try
          {
            this.Cursor = Cursors.WaitCursor;
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(this.webSiteLinkLabel.Text));
          }
          catch (Exception ex)
          {
            MsgBox.Show(string.Format("Problems Launching Site in Web Browser.\n\nDetails: {0}", ex.Message),
              "Site Launch Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning, this);
          }
          finally
          {
            this.Cursor = Cursors.Default;
          }
        };
      //
      // webSiteLinkLabelLable
      //
      this.webSiteLinkLabelLable.Location = new System.Drawing.Point(5, 101);
      this.webSiteLinkLabelLable.Name = "webSiteLinkLabelLable";
      this.webSiteLinkLabelLable.Size = new System.Drawing.Size(78, 13);
      this.webSiteLinkLabelLable.TabIndex = 5;
      this.webSiteLinkLabelLable.Text = "Web Site :";
      //
      // PluginDetails
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CanSize = false;
      this.ClientSize = new System.Drawing.Size(400, 158);
      this.Name = "PluginDetails";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "PluginDetails";
      this.ContainerPanel.ResumeLayout(false);
      this.ResumeLayout(false);
      

    }

    #endregion
  }
}
