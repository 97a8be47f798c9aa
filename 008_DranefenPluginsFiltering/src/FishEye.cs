/*
 * Applies a fish-eye distortion by remapping each target pixel through a logarithmic function of
 * its distance from a centre point, then copying the source pixel at the mapped position.
 * FishEyeSettings turns a trackbar value, a reversed flag and a picked or transparent fill colour
 * into an immutable FishEyeParameters object, which Process casts and reads on each call. Scale
 * lets callers derive parameters with an adjusted effect factor. The editor raises its
 * setting-changed event from every control handler. It persists its controls through SaveState and
 * LoadState, storing the picked colour point as a fraction of the picker size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Dranefen.General;
using Dranefen.General.Controls;
using Dranefen.GUI;
using Dranefen.PluginsInterface;
using Dranefen.PluginsInterface.Filtering;
using CheckBox = Dranefen.GUI.CheckBox;
using Panel = Dranefen.GUI.Panel;

namespace Dranefen.Plugins.Filtering {
	[System.Runtime.InteropServices.Guid("456a35de-9ecd-48de-8053-e41e6cfa3b3d"), Key("FishEye")]
	public sealed class FishEyeFilter : CommonFilteringPlugin {
		private static readonly Version _version = new Version(1, 0, 0, 0);
		private readonly DateTime _releaseDate = new DateTime(2007, 10, 14);

		public FishEyeFilter() : base(new FishEyeFilterConfig()) { }
		public override PreviewImageTypes PreviewImageType => PreviewImageTypes.Before;
		/// <summary>
		/// The preview factor of 0.1 is far above the editor's largest value of 0.02, so the
		/// preview shows a strong distortion.
		/// </summary>
		public override PluginParameters PreviewParameters => new FishEyeParameters(0.1f, false, Color.Black, Point.Empty);
		public override string Type => "FishEye";
		public override string Category => Localization.Categories_Distortions;
		/// <summary>
		/// Process reads source at remapped, arbitrary positions while it writes only to target.
		/// </summary>
		public override bool RequiresSourceCopy => true;
		public override PluginSettingsEditor CreateSettingsDialog() { return new FishEyeSettings(); }
		public override unsafe void Process(Surface source, Surface target, PluginParameters parameters, ProcessArguments processArgs, IProcessedPartDetails partData) {
			FishEyeParameters filterInfo = (FishEyeParameters)parameters;
			Rectangle[] bounds = processArgs.Bounds;

			Color outerLocationsColor = filterInfo.FillColor;

			double px, py;

			float orginX, orginY;
			// Point.Empty stands for the centre of the source bounds, so an explicit centre of
			// (0,0) cannot be requested; the settings editor always passes Point.Empty.
			if(filterInfo.Center == Point.Empty) {
				orginX = source.Bounds.Left + source.Bounds.Width / 2F;
				orginY = source.Bounds.Top + source.Bounds.Height / 2F;
			} else {
				orginX = filterInfo.Center.X;
				orginY = filterInfo.Center.Y;
			}
			// For an 800x600 source at (0,0), the origin is (400,300) and minRadius is 300.
			float minRadius = Math.Min(orginX, orginY);

			// A is chosen so that both mappings leave radius minRadius fixed: with factor 0.1 and
			// minRadius 300, A = 300 / ln(31) ≈ 87.4, and (exp(300/87.4) - 1) / 0.1 gives 300
			// again.
			float A = (float)(minRadius / Math.Log(filterInfo.EffectFactor * minRadius + 1));

			double ro = 0.0;
			double theta = 0.0;
			for(int h = 0; h < bounds.Length; h++) {
				Rectangle r = bounds[h];
				// y runs across the bound's columns from Left to Right and x across this part's
				// rows, so y is paired with orginX and passed first to the pixel getters.
				for(int y = r.Left; y < r.Right; y++) {
					for(int xl = partData.PartTop[h], xm = partData.PartBottom[h], x = xl; x < xm; x++) {
						int* dX = target.GetPixelPointerAsInt(y, x);

						px = y - orginX;
						py = x - orginY;
						// Only the polar radius is remapped; the angle is kept, so each pixel
						// moves along its ray from the origin.
						MathExtra.CartesianToPolar(px, py, ref ro, ref theta);

						// Reversed pushes samples outward: radius 150 becomes 87.4 * ln(16) ≈ 242,
						// which shrinks the middle. The other branch pulls samples inward: radius
						// 150 becomes (exp(150/87.4) - 1) / 0.1 ≈ 46, which magnifies the middle.
						if(filterInfo.Reveresed) {
							ro = (float)(A * Math.Log(1 + filterInfo.EffectFactor * ro));
						} else {
							ro = (float)((Math.Exp(ro / A) - 1) / filterInfo.EffectFactor);
						}

						MathExtra.PolarToCartesian(ro, theta, ref px, ref py);

						// The cast truncates toward zero, so a sample at -0.5 becomes 0 and still
						// passes the bounds check.
						int orginalX = (int)(px + orginX);
						int orginalY = (int)(py + orginY);

						// A sample that lands outside the source takes the fill colour, which is
						// Color.Transparent when the editor's preserve box is checked.
						if(source.Bounds.Contains(orginalX, orginalY)) {
							*dX = *source.GetPixelPointerAsInt(orginalX, orginalY);
						} else {
							*dX = outerLocationsColor.ToArgb();
						}

						partData.CompletedPixels++;
					}
				}
			}
		}
		public override string Author => "Alex Morgan";
		public override string Title => Localization.FE_Title;
		public override string Description => "Image effect related to fish eye lenses.";
		public override Version Version => _version;
		public override DateTime ReleaseDate => _releaseDate;
		public override string WebSite => "http://www.imagingvendor.example/";
	}
	public sealed class FishEyeParameters : PluginParameters, IParameterScalable {
		private readonly Color _fillColor;
		private readonly Point _center;
		private readonly float _effectFactor;
		private readonly bool _reveresed;

		public FishEyeParameters(float effectFactor, bool reveresed, Color fillColor, Point center) {
			_fillColor = fillColor;
			_center = center;
			_effectFactor = effectFactor;
			_reveresed = reveresed;
		}

		public Color FillColor => _fillColor;

		public Point Center => _center;

		public float EffectFactor => _effectFactor;

		public bool Reveresed => _reveresed;

		/// <summary>
		/// Only the effect factor changes, divided by ratio: ratio 0.5 turns 0.002 into 0.004,
		/// while the colour, centre and direction are copied unchanged.
		/// </summary>
		public PluginParameters Scale(double ratio) { return new FishEyeParameters((float)(_effectFactor / ratio), _reveresed, _fillColor, _center); }
	}
	[ToolboxItem(false)]
	public sealed class FishEyeSettings: PluginSettingsEditor {
		private IContainer components = null;

		public FishEyeSettings() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Computer generated code
		private Label label2;
		private ColorPicker colorPicker;
		private Label label3;
		private Label label1;
		private HorizontalTrackBar factorTrackBar;
		private CheckBox reversedCheckBox;
		private Panel panel1;
		private CheckBox preserveTransparencyCheckBox;

		private void InitializeComponent() {
			this.label2 = new Label();
			this.colorPicker = new ColorPicker();
			this.label3 = new Label();
			this.label1 = new Label();
			this.factorTrackBar = new HorizontalTrackBar();
			this.reversedCheckBox = new CheckBox();
			this.panel1 = new Panel();
			this.preserveTransparencyCheckBox = new CheckBox();
			((ISupportInitialize)(this.colorPicker)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
			this.label2.Location = new Point(263, 2);
			this.label2.Name = "label2";
			this.label2.Size = new Size(33, 22);
			this.label2.TabIndex = 32;
			this.label2.Text = "MAX";
			this.label2.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// colorPicker
			// 
			this.colorPicker.CustomPalette = null;
			this.colorPicker.Dock = DockStyle.Fill;
			this.colorPicker.Location = new Point(0, 0);
			this.colorPicker.Name = "colorPicker";
			this.colorPicker.Palette = ColorPicker.PaletteTypes.Web216;
			this.colorPicker.PickerRaduis = 5;
			this.colorPicker.Size = new Size(284, 60);
			this.colorPicker.TabIndex = 0;
			this.colorPicker.Text = "colorPicker1";
			this.colorPicker.PickedColorChanged += new ColorPicker.EventHandler(this.ColorPicker_PickedColorChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new Point(3, 54);
			this.label3.Name = "label3";
			this.label3.Size = new Size(95, 13);
			this.label3.TabIndex = 31;
			this.label3.Text = "Filter fill color";
			this.label3.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(3, 7);
			this.label1.Name = "label1";
			this.label1.Size = new Size(26, 13);
			this.label1.TabIndex = 28;
			this.label1.Text = "Min";
			// 
			// factorTrackBar
			// 
			this.factorTrackBar.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
			this.factorTrackBar.BaseColor = Color.Empty;
			this.factorTrackBar.CustomValues = null;
			this.factorTrackBar.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.factorTrackBar.ImageList = null;
			this.factorTrackBar.LargeChange = 1;
			this.factorTrackBar.LineRulerThickness = 0;
			this.factorTrackBar.Location = new Point(33, 2);
			this.factorTrackBar.Maximum = 100;
			this.factorTrackBar.Minimum = 1;
			this.factorTrackBar.Name = "factorTrackBar";
			this.factorTrackBar.Pushed = false;
			this.factorTrackBar.RulersColor = Color.FromArgb(0, 0, 0);
			this.factorTrackBar.RulersType = TrackBarBase.RulerTypes.MarkerTopLeft | TrackBarBase.RulerTypes.MarkerBottomRight;
			this.factorTrackBar.ShadowEnabled = ExpandedBoolean.True;
			this.factorTrackBar.Size = new Size(228, 26);
			this.factorTrackBar.TabIndex = 0;
			this.factorTrackBar.Text = "10";
			this.factorTrackBar.TextAlign = ContentAlignment.MiddleCenter;
			this.factorTrackBar.Value = 10;
			this.factorTrackBar.ValuesFormat = "F2";
			this.factorTrackBar.ValueChanged += new TrackBarBase.ValueChangedHandler(this.factorTrackBar_ValueChanged);
			// 
			// reversedCheckBox
			// 
			this.reversedCheckBox.Checked = false;
			this.reversedCheckBox.CheckState = CheckState.Unchecked;
			this.reversedCheckBox.Location = new Point(34, 30);
			this.reversedCheckBox.Name = "reversedCheckBox";
			this.reversedCheckBox.Pushed = false;
			this.reversedCheckBox.Size = new Size(71, 17);
			this.reversedCheckBox.SkinPath = "Controls:DialogControls";
			this.reversedCheckBox.TabIndex = 1;
			this.reversedCheckBox.Text = "Reversed";
			this.reversedCheckBox.TextAlign = ContentAlignment.MiddleLeft;
			this.reversedCheckBox.ThreeState = false;
			this.reversedCheckBox.CheckedChanged += new CheckBox.CheckedChangedHandler(this.reversedCheckBox_CheckedChanged);
			// 
			// panel1
			// 
			this.panel1.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));
			this.panel1.BaseColor = Color.Gainsboro;
			this.panel1.BaseColorType = SkinType.Static;
			this.panel1.Controls.Add(this.colorPicker);
			this.panel1.Location = new Point(3, 68);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(294, 70);
			this.panel1.TabIndex = 2;
			this.panel1.TabStop = false;
			this.panel1.Text = "Passive Color";
			this.panel1.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// preserveTransparencyCheckBox
			// 
			this.preserveTransparencyCheckBox.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right));
			this.preserveTransparencyCheckBox.Checked = false;
			this.preserveTransparencyCheckBox.CheckState = CheckState.Unchecked;
			this.preserveTransparencyCheckBox.Location = new Point(207, 139);
			this.preserveTransparencyCheckBox.Name = "preserveTransparencyCheckBox";
			this.preserveTransparencyCheckBox.Pushed = false;
			this.preserveTransparencyCheckBox.Size = new Size(82, 17);
			this.preserveTransparencyCheckBox.SkinPath = "Controls:DialogControls";
			this.preserveTransparencyCheckBox.TabIndex = 3;
			this.preserveTransparencyCheckBox.Text = "Preserve";
			this.preserveTransparencyCheckBox.TextAlign = ContentAlignment.MiddleLeft;
			this.preserveTransparencyCheckBox.ThreeState = false;
			this.preserveTransparencyCheckBox.CheckedChanged += new CheckBox.CheckedChangedHandler(this.preserveTransparencyCheckBox_CheckedChanged);
			// 
			// FishEyeSettings
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.factorTrackBar);
			this.Controls.Add(this.preserveTransparencyCheckBox);
			this.Controls.Add(this.reversedCheckBox);
			this.Name = "FishEyeSettings";
			this.Size = new Size(300, 161);
			((ISupportInitialize)(this.colorPicker)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public override bool CanResetSettings => true;

		public override void ResetSettings() {
			// Restores the designer defaults; picking at (0,0) selects the colour in the picker's
			// top-left corner.
			factorTrackBar.Value = 10;
			reversedCheckBox.Checked = false;
			colorPicker.PickColor(new Point(0, 0));
			preserveTransparencyCheckBox.Checked = false;
		}

		public override PluginParameters Parameters {
			get {
				Color c = colorPicker.PickedColor;
				if(preserveTransparencyCheckBox.Checked) {
					c = Color.Transparent;
				}
				// Trackbar values 1 to 100 divided by 5000 give a factor from 0.0002 to 0.02, and
				// the default of 10 gives 0.002.
				return new FishEyeParameters((float)factorTrackBar.Value / 5000F, reversedCheckBox.Checked, c, Point.Empty);
			}
		}

		/// <summary>
		/// Each of these handlers only raises the base setting-changed event.
		/// </summary>
		private void factorTrackBar_ValueChanged(object sender, EventArgs e) { base.InitiateSettingChangedEvent(); }

		private void reversedCheckBox_CheckedChanged(object sender, EventArgs e) { base.InitiateSettingChangedEvent(); }

		private void ColorPicker_PickedColorChanged(object sender, EventArgs e) { base.InitiateSettingChangedEvent(); }

		private void preserveTransparencyCheckBox_CheckedChanged(object sender, EventArgs e) { base.InitiateSettingChangedEvent(); }

		public override void LoadState(DialogState state) {
			// Missing keys fall back to the defaults; stored text that does not parse makes
			// int.Parse or bool.Parse throw.
			factorTrackBar.Value = int.Parse(state.GetControlState("factorTrackBar", "10"));
			reversedCheckBox.Checked = bool.Parse(state.GetControlState("reversedCheckBox", "False"));

			// Multiplying the stored fraction by the current picker size restores the point even
			// if the size differs: 0.5 on a 284-pixel-wide picker gives x = 142.
			int x = (int)(float.Parse(state.GetControlState("savedPoint_X", "0")) * colorPicker.Width);
			int y = (int)(float.Parse(state.GetControlState("savedPoint_Y", "0")) * colorPicker.Height);
			colorPicker.PickColor(new Point(x, y));

			preserveTransparencyCheckBox.Checked = bool.Parse(state.GetControlState("preserveTransparencyCheckBox", "False"));
		}

		public override DialogState SaveState() {
			DialogState s = new DialogState();
			s.AddControlState("factorTrackBar", factorTrackBar.Value.ToString());
			s.AddControlState("reversedCheckBox", reversedCheckBox.Checked.ToString());

			// Dividing by the picker size stores a size-independent fraction, which LoadState
			// multiplies back.
			float px = (float)colorPicker.PickedLocation.X / colorPicker.Width;
			float py = (float)colorPicker.PickedLocation.Y / colorPicker.Height;

			s.AddControlState("savedPoint_X", px.ToString());
			s.AddControlState("savedPoint_Y", py.ToString());

			s.AddControlState("preserveTransparencyCheckBox", preserveTransparencyCheckBox.Checked.ToString());
			return s;
		}
	}
}
