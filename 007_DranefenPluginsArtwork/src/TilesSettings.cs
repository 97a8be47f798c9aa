/*
 * Lets the user pick two values from 1 to 100 on two track bars and turns them into a
 * TilesParameters object. Each slider move updates its value label and tells the base editor that
 * a setting changed. SaveState and LoadState store and restore both slider values as text, keyed
 * by the control names.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;

namespace Dranefen.Plugins.Artwork
{
	public class TilesSettings : PluginSettingsEditor
	{
		public TilesSettings()
		{
			InitializeComponent();
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;
		private HorizontalTrackBar trackBar1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lb_thumbsVertInterval;
		private System.Windows.Forms.Label lb_thumbsHorzInterval;
		private HorizontalTrackBar trackBar3;

		public override PluginParameters Parameters
		{
			// Both track bars have Minimum 1 and Maximum 100, so the byte casts keep the value as
			// is; each read builds a new object from the current slider positions.
			get { return new TilesParameters((byte)trackBar1.Value, (byte)trackBar3.Value); }
		}

		public override bool CanResetSettings
		{
			get { return true; }
		}

		public override void ResetSettings()
		{
			// These are the same values the designer gives the sliders when the editor is built.
			trackBar1.Value=10;
			trackBar3.Value=50;
		}
		
		#region Event handlers

		private void trackBar1_ValueChanged(object sender, EventArgs e)
		{
			label1.Text=string.Format("{0}px",trackBar1.Value);
			// The label is updated before the base editor is told, so the displayed number already
			// matches the new value.
			InitiateSettingChangedEvent();
		}
		
		private void trackBar3_ValueChanged(object sender, EventArgs e)
		{
			lb_thumbsVertInterval.Text=string.Format("{0}px",trackBar3.Value);
			InitiateSettingChangedEvent();
		}

		#endregion Event handlers

		#region States

		public override void LoadState(DialogState state)
		{
			// The keys must match the ones SaveState writes; int.Parse throws if a stored value is
			// not an integer.
			trackBar1.Value=int.Parse(state.GetControlState("trackBar1","0"));
			trackBar3.Value=int.Parse(state.GetControlState("trackBar3","0"));
		}

		public override DialogState SaveState()
		{
			DialogState state=new DialogState();
			state.AddControlState("trackBar1",trackBar1.Value.ToString());
			state.AddControlState("trackBar3",trackBar3.Value.ToString());
			return state;
		}

		#endregion States

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components!=null))
				components.Dispose();
			base.Dispose(disposing);
		}
		
		#region Designer

		void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.trackBar1 = new Dranefen.GUI.HorizontalTrackBar();
			this.label2 = new System.Windows.Forms.Label();
			this.lb_thumbsVertInterval = new System.Windows.Forms.Label();
			this.lb_thumbsHorzInterval = new System.Windows.Forms.Label();
			this.trackBar3 = new Dranefen.GUI.HorizontalTrackBar();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(266, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(31, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "label1";
			// 
			// trackBar1
			// 
			this.trackBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.trackBar1.BaseColor = System.Drawing.Color.Empty;
			this.trackBar1.CustomValues = null;
			this.trackBar1.ImageList = null;
			this.trackBar1.LineRulerThickness = ((byte)(1));
			this.trackBar1.Location = new System.Drawing.Point(52, 3);
			this.trackBar1.Maximum = 100;
			this.trackBar1.Minimum = ((byte)(1));
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Pushed = false;
			this.trackBar1.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this.trackBar1.RulersType = ((Dranefen.GUI.TrackBarBase.RulerTypes)(((Dranefen.GUI.TrackBarBase.RulerTypes.BottomLeft | Dranefen.GUI.TrackBarBase.RulerTypes.TopRight))));
			this.trackBar1.ShadowEnabled = ((Dranefen.GUI.ExpandedBoolean)(((Dranefen.GUI.ExpandedBoolean)(Dranefen.GUI.ExpandedBoolean.True))));
			this.trackBar1.Size = new System.Drawing.Size(214, 26);
			this.trackBar1.TabIndex = 0;
			this.trackBar1.Text = "trackBar1";
			this.trackBar1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackBar1.Value = 10;
			this.trackBar1.ValuesFormat = "{0}%";
			this.trackBar1.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.trackBar1_ValueChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 7);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(49, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "label2";
			// 
			// lb_thumbsVertInterval
			// 
			this.lb_thumbsVertInterval.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lb_thumbsVertInterval.AutoSize = true;
			this.lb_thumbsVertInterval.Location = new System.Drawing.Point(266, 34);
			this.lb_thumbsVertInterval.Name = "lb_thumbsVertInterval";
			this.lb_thumbsVertInterval.Size = new System.Drawing.Size(30, 13);
			this.lb_thumbsVertInterval.TabIndex = 5;
			this.lb_thumbsVertInterval.Text = "label3";
			// 
			// lb_thumbsHorzInterval
			// 
			this.lb_thumbsHorzInterval.AutoSize = true;
			this.lb_thumbsHorzInterval.Location = new System.Drawing.Point(3, 34);
			this.lb_thumbsHorzInterval.Name = "lb_thumbsHorzInterval";
			this.lb_thumbsHorzInterval.Size = new System.Drawing.Size(40, 13);
			this.lb_thumbsHorzInterval.TabIndex = 4;
			this.lb_thumbsHorzInterval.Text = "label3";
			// 
			// trackBar3
			// 
			this.trackBar3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
			this.trackBar3.BaseColor = System.Drawing.Color.Empty;
			this.trackBar3.CustomValues = null;
			this.trackBar3.ImageList = null;
			this.trackBar3.LineRulerThickness = ((byte)(1));
			this.trackBar3.Location = new System.Drawing.Point(52, 31);
			this.trackBar3.Maximum = 100;
			this.trackBar3.Minimum = ((byte)(1));
			this.trackBar3.Name = "trackBar3";
			this.trackBar3.Pushed = false;
			this.trackBar3.RulersColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this.trackBar3.RulersType = ((Dranefen.GUI.TrackBarBase.RulerTypes)(((Dranefen.GUI.TrackBarBase.RulerTypes.BottomLeft | Dranefen.GUI.TrackBarBase.RulerTypes.TopRight))));
			this.trackBar3.ShadowEnabled = ((Dranefen.GUI.ExpandedBoolean)(((Dranefen.GUI.ExpandedBoolean)(Dranefen.GUI.ExpandedBoolean.True))));
			this.trackBar3.Size = new System.Drawing.Size(214, 26);
			this.trackBar3.TabIndex = 1;
			this.trackBar3.Text = "trackBar3";
			this.trackBar3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.trackBar3.Value = 50;
			this.trackBar3.ValuesFormat = "{0}%";
			this.trackBar3.ValueChanged += new Dranefen.GUI.TrackBarBase.ValueChangedHandler(this.trackBar3_ValueChanged);
			// 
			// TilesSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lb_thumbsVertInterval);
			this.Controls.Add(this.lb_thumbsHorzInterval);
			this.Controls.Add(this.trackBar3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.trackBar1);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(177)));
			this.Name = "TilesSettings";
			this.Size = new System.Drawing.Size(300, 60);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		#endregion Designer
	}
}
