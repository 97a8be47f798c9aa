using System.Drawing;
using System.Windows.Forms;

namespace Dranefen.Plugins.Filtering
{
	[System.ComponentModel.ToolboxItem(false)]
	public sealed partial class PixelateSettings
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelCellSize = new System.Windows.Forms.Label();
			this.labelText = new System.Windows.Forms.Label();
			this.sliderCellSize = new Dranefen.GUI.HorizontalTrackBar();
			this.SuspendLayout();
			// 
			// labelCellSize
			// 
			this.labelCellSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelCellSize.AutoSize = true;
			this.labelCellSize.Location = new System.Drawing.Point(261, 7);
			this.labelCellSize.Name = "labelCellSize";
			this.labelCellSize.Size = new System.Drawing.Size(30, 13);
			this.labelCellSize.TabIndex = 27;
			this.labelCellSize.Text = "10 px";
			// 
			// labelText
			// 
			this.labelText.AutoSize = true;
			this.labelText.Location = new System.Drawing.Point(3, 7);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(50, 13);
			this.labelText.TabIndex = 26;
			this.labelText.Text = "&Cell Size:";
			// 
			// slider
			// 
			this.sliderCellSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.sliderCellSize.BaseColor = Color.Empty;
			this.sliderCellSize.CustomValues = null;
			this.sliderCellSize.Font = new System.Drawing.Font("Verdana", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.sliderCellSize.ImageList = null;
			this.sliderCellSize.LargeChange = 1;
			this.sliderCellSize.LineRulerThickness = ((byte)(0));
			this.sliderCellSize.Location = new System.Drawing.Point(55, 2);
			this.sliderCellSize.Maximum = 50;
			this.sliderCellSize.Minimum = 2;
			this.sliderCellSize.Name = "sliderCellSize";
			this.sliderCellSize.Pushed = false;
			this.sliderCellSize.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.sliderCellSize.RulersType = Dranefen.GUI.TrackBarBase.RulerTypes.Both;
			this.sliderCellSize.ShadowEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.sliderCellSize.Size = new System.Drawing.Size(205, 27);
			this.sliderCellSize.TabIndex = 25;
			this.sliderCellSize.Text = "horizontalTrackBar";
			this.sliderCellSize.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.sliderCellSize.Value = 10;
			this.sliderCellSize.ValuesFormat = "P0";
			this.sliderCellSize.ValueChanged += delegate {
				this.labelCellSize.Text = string.Format("{0} px", sliderCellSize.Value.ToString());
				InitiateSettingChangedEvent();
			};
			// 
			// PixelateSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.labelCellSize);
			this.Controls.Add(this.sliderCellSize);
			this.Controls.Add(this.labelText);
			this.Name = "PixelateSettings";
			this.Size = new System.Drawing.Size(300, 30);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label labelCellSize;
		private System.Windows.Forms.Label labelText;
		private Dranefen.GUI.HorizontalTrackBar sliderCellSize;
	}
}
