/*
 * Plays a multi-frame skin image as a loading animation. A timer advances the active frame and
 * invalidates the control, and OnPaint draws that frame unscaled at the top-left. The timer starts
 * through Start or, if StartOnLoad is true, in EndInit; neither starts it at design time. The
 * control's size is pinned to the image.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
namespace Dranefen.GUI {
	public class LoadingControl:Control,System.ComponentModel.ISupportInitialize {
		private FrameDimension frameDimension;
		private Bitmap loadingImage;
		private int frameCount;
		private int currentFrame;
		private int timerInterval = 50;
		private Timer timer = new Timer();
		private bool startOnLoad = true;
		public LoadingControl() {
			base.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer,true);
			loadingImage = Skin.Skin.Skin_LoadingImage;
			// The first listed frame dimension is used both to count frames and to select them.
			frameDimension = new FrameDimension(loadingImage.FrameDimensionsList[0]);
			frameCount = loadingImage.GetFrameCount(frameDimension);
			// With 4 frames, currentFrame goes 1, 2, 3, and the next tick wraps it to 0, so the
			// animation loops.
			timer.Tick += delegate (object sender,EventArgs e) {
				this.currentFrame++;
				if(this.currentFrame > this.frameCount - 1) {
					this.currentFrame = 0;
				}
				loadingImage.SelectActiveFrame(frameDimension,currentFrame);
				Invalidate();
			};
			timer.Interval = timerInterval;
		}

		/// <summary>
		/// A changed value is also pushed to the timer right away; the default 50 ms gives about
		/// twenty frame changes a second.
		/// </summary>
		[System.ComponentModel.DefaultValue(50)]public int TimerInterval {
			get {
				return this.timerInterval;
			}
			set {
				if(timerInterval != value) {
					timerInterval = value;
					timer.Interval = value;
				}
			}
		}
		public void Start() {
			if(base.Site != null && base.Site.DesignMode) {
				return;
			}
			timer.Start();
		}
		public void Stop() {
			if(base.Site != null && base.Site.DesignMode) {
				return;
			}
			timer.Stop();
		}
		[System.ComponentModel.DefaultValue(true)]public bool StartOnLoad {
			get {
				return startOnLoad;
			}
			set {
				if(startOnLoad != value) {
					startOnLoad = value;
				}
			}
		}
		protected override void OnPaint(PaintEventArgs e) {
			e.Graphics.DrawImageUnscaled(loadingImage,Point.Empty);
			base.OnPaint(e);
		}
		protected override void SetBoundsCore(int x,int y,int width,int height,BoundsSpecified specified) {
			if(loadingImage != null) {
				// While an image is loaded, requested width and height are ignored and the image's
				// size is used instead.
				base.SetBoundsCore(x,y,loadingImage.Width,loadingImage.Height,specified);
				return;
			}
			base.SetBoundsCore(x,y,width,height,specified);
		}
		/// <summary>
		/// Nothing happens here; EndInit alone decides whether the animation starts automatically.
		/// </summary>
		public void BeginInit() {
		}
		public void EndInit() {
			if(StartOnLoad && (base.Site == null || !base.Site.DesignMode)) {
				timer.Start();
			}
		}
		protected override void Dispose(bool disposing) {
			if(disposing) {
				// Stopping before disposal ensures no later tick advances frames on a disposed
				// control.
				timer.Stop();
				timer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
