/*
 * Skinned dialog that hosts a FileAssociationsSettings control in a group box. OK saves that
 * control's settings and closes with OK, while Cancel or Escape closes with Cancel without saving.
 */
using System;
using Dranefen.GUI;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dranefen.Global
{
    public class FileAssociationDialog : SkinnedForm
    {
        private IContainer components;

        private Dranefen.Global.FileAssociationsSettings fasExtensions;

        private Dranefen.GUI.GroupBox gbExtensions;

        private Dranefen.GUI.Button btnCancel;

        private Dranefen.GUI.Button btnOK;

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        public FileAssociationDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Disposes designer components only when disposing is true, then lets the base form
        /// dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gbExtensions = new Dranefen.GUI.GroupBox();
            this.fasExtensions = new Dranefen.Global.FileAssociationsSettings();
            this.btnCancel = new Dranefen.GUI.Button();
            this.btnOK = new Dranefen.GUI.Button();
            base.ContainerPanel.SuspendLayout();
            this.gbExtensions.SuspendLayout();
            base.SuspendLayout();
            base.ContainerPanel.Controls.Add(this.btnOK);
            base.ContainerPanel.Controls.Add(this.btnCancel);
            base.ContainerPanel.Controls.Add(this.gbExtensions);
            base.ContainerPanel.Size = new System.Drawing.Size(471, 383);
            this.gbExtensions.CaptionColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.gbExtensions.Controls.Add(this.fasExtensions);
            this.gbExtensions.Dock = System.Windows.Forms.DockStyle.Top;
            this.gbExtensions.Location = new System.Drawing.Point(0, 0);
            this.gbExtensions.Name = "gbExtensions";
            this.gbExtensions.Size = new System.Drawing.Size(471, 351);
            this.gbExtensions.TabIndex = 1;
            this.gbExtensions.Text = "Extensions to associate with:";
            this.fasExtensions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.fasExtensions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 177);
            this.fasExtensions.Location = new System.Drawing.Point(12, 16);
            this.fasExtensions.Name = "fasExtensions";
            this.fasExtensions.Size = new System.Drawing.Size(445, 323);
            this.fasExtensions.TabIndex = 0;
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Image = null;
            this.btnCancel.Location = new System.Drawing.Point(323, 357);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(70, 22);
            this.btnCancel.SkinPath = "/ControlFlex";
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.btnOK.Image = null;
            this.btnOK.Location = new System.Drawing.Point(396, 357);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 22);
            this.btnOK.SkinPath = "/ControlFlex";
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnOK.Click += delegate(object o, EventArgs e)
            {
                this.fasExtensions.SaveSettings();
                base.DialogResult = DialogResult.OK;
                base.Close();
            };
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.btnCancel;
            base.CanSize = false;
            base.ClientSize = new System.Drawing.Size(481, 415);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FileAssociationDialog";
            base.ShowIcon = true;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Change Dranefen File Associations";
            base.ContainerPanel.ResumeLayout(false);
            base.ContainerPanel.PerformLayout();
            this.gbExtensions.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
