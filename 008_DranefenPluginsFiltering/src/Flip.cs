/*
 * Mirrors the target image within each processed bound horizontally, vertically or both.
 * FlipSettings combines two check boxes into the FlipDirection flags, which Process reads from
 * FlipParameters. The filter turns off region filtering and multithreading. Process swaps target
 * pixels in pairs without reading source. The editor reports neutral settings when neither box is
 * checked, raises the setting-changed event on each box change, and saves and restores both boxes
 * as Boolean strings.
 */
using System;
using System.ComponentModel;
using Dranefen.General;
using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;

namespace Dranefen.Plugins.Filtering {
	[System.Runtime.InteropServices.Guid("f5d5f8fe-f20b-41dc-9d25-b85c98b95277"), Key("Flip")]
	public sealed class FlipFilter : CommonFilteringPlugin {
		private static readonly Version _version = new Version(1, 0, 0, 0);
		private readonly DateTime _releaseDate = new DateTime(2007, 10, 14);

		public FlipFilter() : base(new FlipFilterConfig()) { }
		public override bool SupportsRegionFiltering => false;
		/// <summary>
		/// With threading off each bound stays in one part; split parts would each mirror only
		/// their own rows.
		/// </summary>
		public override bool MultiThreaded => false;
		public override PreviewImageTypes PreviewImageType => PreviewImageTypes.Before;
		/// <summary>
		/// The preview shows a horizontal flip even though the editor starts with both boxes
		/// unchecked.
		/// </summary>
		public override PluginParameters PreviewParameters => new FlipParameters(FlipDirection.Horizontal);
		public override string Type => "Flip";
		public override string Category => "Transform";
		public override PluginSettingsEditor CreateSettingsDialog() { return new FlipSettings(); }
		/// <summary>
		/// Mirrors each bound in place: Horizontal swaps the columns, Vertical swaps the rows of
		/// this part (the filter runs on one thread, so the part spans the whole bound).
		/// </summary>
		public override unsafe void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData) {
			FlipDirection direction = ((FlipParameters)parameters).FlipDirection;
			System.Drawing.Rectangle[] bounds = processArgs.Bounds;
			for(int i = 0; i < bounds.Length; i++) {
				int left = bounds[i].Left, right = bounds[i].Right;
				int top = partData.PartTop[i], bottom = partData.PartBottom[i];
				// The flags are tested separately, so None skips both passes, and Horizontal |
				// Vertical runs both, giving a 180-degree turn.
				if((direction & FlipDirection.Horizontal) != 0) {
					for(int y = top; y < bottom; y++) {
						// x and mx move toward each other and stop when they meet: for left 0 and
						// right 5 the pairs are (0,4) and (1,3), and column 2 stays in place.
						for(int x = left, mx = right - 1; x < mx; x++, mx--) {
							int* a = target.GetPixelPointerAsInt(x, y);
							int* b = target.GetPixelPointerAsInt(mx, y);
							int swap = *a;
							*a = *b;
							*b = swap;
						}
					}
				}
				if((direction & FlipDirection.Vertical) != 0) {
					// Rows follow the same meeting rule: a part with top 0 and bottom 4 swaps rows
					// (0,3) and (1,2).
					for(int y = top, my = bottom - 1; y < my; y++, my--) {
						for(int x = left; x < right; x++) {
							int* a = target.GetPixelPointerAsInt(x, y);
							int* b = target.GetPixelPointerAsInt(x, my);
							int swap = *a;
							*a = *b;
							*b = swap;
						}
					}
				}
				// The bound's area is counted once for every direction, including None; the long
				// cast makes the multiplication run in long, so width times height cannot overflow
				// int.
				partData.CompletedPixels += (long)(right - left) * (bottom - top);
			}
		}
		public override string Author => "Alex Morgan";
		public override string Title => Localization.FG_Title;
		public override string Description => Localization.DS_DreamscapeImageTransformation;
		public override Version Version => _version;
		public override DateTime ReleaseDate => _releaseDate;
		public override string WebSite => "http://www.imagingvendor.example/";
	}
	public sealed class FlipParameters : PluginParameters {
		private readonly FlipDirection _flipDirection;
		public FlipParameters(FlipDirection flipDirection) { _flipDirection = flipDirection; }

		public FlipDirection FlipDirection => _flipDirection;
	}
	[ToolboxItem(false)]
	public sealed class FlipSettings: PluginSettingsEditor {
		private IContainer components = null;

		#region Computer generated code
		private CheckBox flipVerticalCheckBox;
		private CheckBox flipHorizontalCheckBox;
		#endregion

		public FlipSettings() {
			InitializeComponent();
		}

		public override bool CanResetSettings => true;

		/// <summary>
		/// Clears both boxes, which leaves the settings neutral.
		/// </summary>
		public override void ResetSettings() {
			flipVerticalCheckBox.Checked = flipHorizontalCheckBox.Checked = false;
		}

		public override PluginParameters Parameters
		{
			get {
				// A checked box maps to its flag and an unchecked one to None, so OR-ing the two
				// gives None, one flag or both.
				FlipDirection vertical = flipVerticalCheckBox.Checked ? FlipDirection.Vertical :
										 FlipDirection.None;

				FlipDirection horizontal = flipHorizontalCheckBox.Checked ? FlipDirection.Horizontal :
											 FlipDirection.None;

				return new FlipParameters(vertical | horizontal);
			}
		}

		/// <summary>
		/// True only when both boxes are unchecked.
		/// </summary>
		public override bool IsSettingsNeutral {
			get {
				FlipDirection vertical = flipVerticalCheckBox.Checked ? FlipDirection.Vertical :
										 FlipDirection.None;

				FlipDirection horizontal = flipHorizontalCheckBox.Checked ? FlipDirection.Horizontal :
											 FlipDirection.None;

				return vertical == FlipDirection.None && horizontal == FlipDirection.None;
			}
		}

		private void flipHorizontalCheckBox_CheckedChanged(object sender, EventArgs e) { base.InitiateSettingChangedEvent(); }

		private void flipVerticalCheckBox_CheckedChanged(object sender, EventArgs e) { base.InitiateSettingChangedEvent(); }

		/// <summary>
		/// Absent keys default to unchecked; any text other than a Boolean string makes bool.Parse
		/// throw.
		/// </summary>
		public override void LoadState(DialogState state) {
			flipVerticalCheckBox.Checked = bool.Parse(state.GetControlState("flipVerticalCheckBox", "False"));
			flipHorizontalCheckBox.Checked = bool.Parse(state.GetControlState("flipHorizontalCheckBox", "False"));
		}

		public override DialogState SaveState() {
			DialogState s = new DialogState();
			// These keys match the ones LoadState reads; bool.ToString writes True or False, which
			// bool.Parse accepts.
			s.AddControlState("flipVerticalCheckBox", flipVerticalCheckBox.Checked.ToString());
			s.AddControlState("flipHorizontalCheckBox", flipHorizontalCheckBox.Checked.ToString());
			return s;
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Computer generated code
		private void InitializeComponent() {
			this.flipVerticalCheckBox = new CheckBox();
			this.flipHorizontalCheckBox = new CheckBox();
			this.SuspendLayout();
			// 
			// flipVerticalCheckBox
			// 
			this.flipVerticalCheckBox.Checked = false;
			this.flipVerticalCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.flipVerticalCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.flipVerticalCheckBox.Location = new System.Drawing.Point(7, 6);
			this.flipVerticalCheckBox.Name = "flipVerticalCheckBox";
			this.flipVerticalCheckBox.Pushed = false;
			this.flipVerticalCheckBox.Size = new System.Drawing.Size(100, 17);
			this.flipVerticalCheckBox.SkinPath = "Controls:DialogControls";
			this.flipVerticalCheckBox.TabIndex = 0;
			this.flipVerticalCheckBox.Text = "Flip &Vertical";
			this.flipVerticalCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.flipVerticalCheckBox.ThreeState = false;
			this.flipVerticalCheckBox.CheckedChanged += new CheckBox.CheckedChangedHandler(this.flipVerticalCheckBox_CheckedChanged);
			// 
			// flipHorizontalCheckBox
			// 
			this.flipHorizontalCheckBox.Checked = false;
			this.flipHorizontalCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
			this.flipHorizontalCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.flipHorizontalCheckBox.Location = new System.Drawing.Point(125, 6);
			this.flipHorizontalCheckBox.Name = "flipHorizontalCheckBox";
			this.flipHorizontalCheckBox.Pushed = false;
			this.flipHorizontalCheckBox.Size = new System.Drawing.Size(87, 17);
			this.flipHorizontalCheckBox.SkinPath = "Controls:DialogControls";
			this.flipHorizontalCheckBox.TabIndex = 1;
			this.flipHorizontalCheckBox.Text = "Flip &Horizontal";
			this.flipHorizontalCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.flipHorizontalCheckBox.ThreeState = false;
			this.flipHorizontalCheckBox.CheckedChanged += new CheckBox.CheckedChangedHandler(this.flipHorizontalCheckBox_CheckedChanged);
			// 
			// FlipSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.flipHorizontalCheckBox);
			this.Controls.Add(this.flipVerticalCheckBox);
			this.Name = "FlipSettings";
			this.Size = new System.Drawing.Size(300, 30);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
