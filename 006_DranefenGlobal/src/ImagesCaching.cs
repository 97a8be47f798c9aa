/*
 * Shows a modal progress window that pre-builds thumbnails for every supported image found under a
 * list of folders. ShowAndStart starts a background thread in DoWork and then blocks in
 * ShowDialog. The thread lists each folder recursively, then asks ThumbnailsManager for one
 * thumbnail per selected CacheQualities flag. All label and progress-bar updates go through
 * InvokeManager because they come from the worker thread. When it finishes, the thread closes the
 * form; the button aborts the thread and closes early.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using Dranefen.GUI;

using Dranefen.General;
using Dranefen.General.Imaging;
using Dranefen.Thumbnails;

using MsgBox = Dranefen.GUI.MsgBox;

namespace Dranefen.Global
{
	#region ImagesCaching
	public sealed class ImagesCaching : SkinnedForm
	{
		#region Fields
		private IContainer components;
		private Dranefen.GUI.Button button;
		private Label label_info;
		private Dranefen.GUI.ProgressBar progressBar_Inner;
		private Dranefen.GUI.ProgressBar progressBar_Outter;
		private Label time_left;
		private Thread working_thread;
		private List<string> images_paths;
		/// <summary>
		/// By default only the Size128 and Size256 thumbnails are built, through the Low and Normal
		/// tests below.
		/// </summary>
		private CacheQualities qualities = CacheQualities.Low | CacheQualities.Normal;
		#endregion

		#region Constructor/Destructor
		public ImagesCaching(List<string> imagesPaths)
		{
			InitializeComponent();
			images_paths = imagesPaths;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.button = new Dranefen.GUI.Button();
			this.progressBar_Inner = new Dranefen.GUI.ProgressBar();
			this.label_info = new System.Windows.Forms.Label();
			this.progressBar_Outter = new Dranefen.GUI.ProgressBar();
			this.time_left = new System.Windows.Forms.Label();
			this.ContainerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ContainerPanel
			// 
			this.ContainerPanel.Controls.Add(this.time_left);
			this.ContainerPanel.Controls.Add(this.label_info);
			this.ContainerPanel.Controls.Add(this.progressBar_Outter);
			this.ContainerPanel.Controls.Add(this.progressBar_Inner);
			this.ContainerPanel.Controls.Add(this.button);
			this.ContainerPanel.Size = new System.Drawing.Size(384, 88);
			// 
			// button
			// 
			this.button.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.button.Image = null;
			this.button.Location = new System.Drawing.Point(297, 59);
			this.button.Name = "button";
			this.button.Size = new System.Drawing.Size(80, 22);
			this.button.SkinPath = "Skins/Default.png";
			this.button.TabIndex = 0;
			this.button.Text = "Anuluj";
			this.button.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.button.Click += new System.EventHandler(this.ButtonClick);
			// 
			// progressBar_Inner
			// 
			this.progressBar_Inner.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.progressBar_Inner.EffectsEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.progressBar_Inner.Location = new System.Drawing.Point(7, 25);
			this.progressBar_Inner.Name = "progressBar_Inner";
			this.progressBar_Inner.ProgressWrap = Dranefen.GUI.TextureWrapMode.Clamp;
			this.progressBar_Inner.Pushed = false;
			this.progressBar_Inner.Size = new System.Drawing.Size(370, 14);
			this.progressBar_Inner.TabIndex = 2;
			this.progressBar_Inner.TabStop = false;
			this.progressBar_Inner.Text = "[0/100]";
			this.progressBar_Inner.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.progressBar_Inner.TweenType = Dranefen.General.Tween.TweenType.Linear;
			this.progressBar_Inner.Value = 0;
			this.progressBar_Inner.ValueFormat = "[{0}/100]";
			// 
			// label_info
			// 
			this.label_info.Location = new System.Drawing.Point(7, 9);
			this.label_info.Name = "label_info";
			this.label_info.Size = new System.Drawing.Size(370, 13);
			this.label_info.TabIndex = 2;
			this.label_info.Text = "Trwa wstępne przetwarzanie obrazów...";
			// 
			// progressBar_Outter
			// 
			this.progressBar_Outter.BaseColor = System.Drawing.Color.FromArgb(20, 20, 20);
			this.progressBar_Outter.EffectsEnabled = Dranefen.GUI.ExpandedBoolean.True;
			this.progressBar_Outter.Location = new System.Drawing.Point(7, 41);
			this.progressBar_Outter.Name = "progressBar_Outter";
			this.progressBar_Outter.ProgressWrap = Dranefen.GUI.TextureWrapMode.Clamp;
			this.progressBar_Outter.Pushed = false;
			this.progressBar_Outter.Size = new System.Drawing.Size(370, 14);
			this.progressBar_Outter.TabIndex = 1;
			this.progressBar_Outter.TabStop = false;
			this.progressBar_Outter.Text = "[0/100]";
			this.progressBar_Outter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.progressBar_Outter.TweenType = Dranefen.General.Tween.TweenType.Linear;
			this.progressBar_Outter.Value = 0;
			this.progressBar_Outter.ValueFormat = "[{0}/100]";
			// 
			// time_left
			// 
			this.time_left.Location = new System.Drawing.Point(7, 58);
			this.time_left.Name = "time_left";
			this.time_left.Size = new System.Drawing.Size(268, 13);
			this.time_left.TabIndex = 2;
			this.time_left.Text = "Szacowany czas zakończenia operacji jest oceniany.";
			// 
			// ImagesCaching
			// 
			this.CanClose = false;
			this.CanSize = false;
			this.ClientSize = new System.Drawing.Size(394, 120);
			this.Name = "ImagesCaching";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Przetwarzanie obrazów...";
			this.ContainerPanel.ResumeLayout(false);
			this.ContainerPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		#region Properties
		public CacheQualities CacheQuality
		{
			get { return qualities;	}
			set { qualities = value; }
		}
		#endregion

		#region Logic methods
		private void DoWork()
		{
			working_thread = new Thread(new ThreadStart(delegate()
			{
				// With no flag set the thread returns before CloseForm, so the window stays open
				// until the button is clicked.
				if (qualities == CacheQualities.None)
					return;

				// The thread is started before ShowDialog, so it waits for the form to exist
				// before making any cross-thread update.
				while (!Created)
					Thread.Sleep(100);

				Size size_VL		= GenerateSize(ThumbnailSize.Size64);
				Size size_LW		= GenerateSize(ThumbnailSize.Size128);
				Size size_NW		= GenerateSize(ThumbnailSize.Size256);
				Size size_HG		= GenerateSize(ThumbnailSize.Size512);
				Size size_VH		= GenerateSize(ThumbnailSize.Size1024);
				
				// Every folder is listed first so that the grand total is known before any
				// percentage is computed.
				List<List<string>> all_images = new List<List<string>>();
				int all_images_count = 0;
				foreach (string dir in images_paths)
				{
					InvokeManager.SetText(label_info, String.Format("Trwa wstępne przetwarzanie miniatur dla folderu {0}...", dir));
					List<string> images = Files.ListFilesRaw(dir, Extensions.GetSupportedImageFilesExtensions("|", string.Empty), SearchOption.AllDirectories);
					all_images_count += images.Count;
					all_images.Add(images);
				}

				Int64 ticks = 0L;
				Int64 ticks_result = 0L;
				
				int total_iteration = 0;
				// Counts only images for which something was generated now. It starts at 1 because
				// it divides ticks_result to give the average time per image.
				int images_iteration = 1;
				bool cached;
				Stopwatch sw = new Stopwatch();
				int folders_iteration = 0;
				foreach (List<string> images in all_images)
				{
					int local_total = 1;
					foreach (string image in images)
					{
						// Becomes true if any requested size was freshly produced (ProcessedNow);
						// images already in the cache are not timed into the estimate.
						cached = false;
						sw.Reset();
						sw.Start();
						InvokeManager.SetText(this, String.Format("Przetwarzanie [{0}/{1}] - {2}%", total_iteration, all_images_count, progressBar_Outter.Value), true);
						InvokeManager.SetText(label_info, String.Format("Przetwarzanie obrazu \"{0}\"...", image), true);
						
						if ((qualities & CacheQualities.VeryLow) > 0)
							cached |= ThumbnailsManager.GetThumbnail(image, size_VL).ProcessedNow;
						if ((qualities & CacheQualities.Low) > 0)
							cached |= ThumbnailsManager.GetThumbnail(image, size_LW).ProcessedNow;
						if ((qualities & CacheQualities.Normal) > 0)
							cached |= ThumbnailsManager.GetThumbnail(image, size_NW).ProcessedNow;
						if ((qualities & CacheQualities.High) > 0)
							cached |= ThumbnailsManager.GetThumbnail(image, size_HG).ProcessedNow;
						if ((qualities & CacheQualities.VeryHigh) > 0)
							cached |= ThumbnailsManager.GetThumbnail(image, size_VH).ProcessedNow;

						// local_total starts at 1, so with 4 images in a folder the last one gives
						// 4/4 = 100.
						float partial = (((float)local_total / (float)images.Count) * 100.0f);
						InvokeManager.Generic.InvokeMethod(this, new ParameterizedInvokeHandler(SetProgressValue), new object[] { progressBar_Inner, (int)partial });
						++local_total;

						// Uses total_iteration before it is incremented, so the bar lags by one
						// image: out of 10, the first image still shows 0.
						float all   = (((float)total_iteration / (float)all_images_count) * 100.0f);
						InvokeManager.Generic.InvokeMethod(this, new ParameterizedInvokeHandler(SetProgressValue), new object[] { progressBar_Outter, (int)all });
						++total_iteration;

						if (cached)
						{
							sw.Stop();
							ticks = sw.Elapsed.Ticks;
							ticks_result += ticks;
							// Images left times average ticks per fresh image. With an average of
							// 2,000,000 ticks (0.2 s) and 300 images left, that is 60 s, so
							// TotalMinutes is 1 and the minutes message shows 1.
							Int64 remaining_ticks = ((all_images_count - total_iteration) * (ticks_result / images_iteration));
							// Zero is excluded; the bounds keep the estimate within DateTime's
							// tick range.
							if (remaining_ticks > DateTime.MinValue.Ticks &&
								remaining_ticks < DateTime.MaxValue.Ticks)
							{
								TimeSpan output = new TimeSpan(remaining_ticks);
								if (output.TotalMinutes < 1)
									InvokeManager.SetText(time_left, "W ciągu najbliższej minuty operacja powinna się zakończyć.");
								else if (output.TotalHours < 1)
									InvokeManager.SetText(time_left, String.Format("Do zakończenia operacji pozostało {0} minut.", output.Minutes));
								else
									InvokeManager.SetText(time_left, String.Format("Do zakończenia operacji pozostało {0} godzin i {1} minut.", (long)output.TotalHours, output.Minutes));
							}
							++images_iteration;
						}
					}
					++folders_iteration;
					// After each folder the outer bar is overwritten with a folder-based
					// percentage; for 2 of 4 folders it shows 50 until the next image updates it.
					float folders = (((float)folders_iteration / (float)images_paths.Count) * 100.0f);
					InvokeManager.Generic.InvokeMethod(this, new ParameterizedInvokeHandler(SetProgressValue), new object[] { progressBar_Outter, (int)folders });
				}
				InvokeManager.SetText(label_info, "Proces buforowania miniatur zakończony powodzeniem, zamykanie okna...");
				InvokeManager.SetText(button, "Zamknij okno");
				
				InvokeManager.CloseForm(this);
			}));
			working_thread.Priority = ThreadPriority.AboveNormal;
			working_thread.Start();
		}

		/// <summary>
		/// parameters holds the ProgressBar and the int value, packed in that order by the callers;
		/// it runs on the UI thread.
		/// </summary>
		private void SetProgressValue(object[] parameters)
		{
			((Dranefen.GUI.ProgressBar)parameters[0]).Value = (int)parameters[1];
		}

		private Size GenerateSize(ThumbnailSize size)
		{
			// Gives a square whose side is the enum's integer value.
			return new Size((int)size, (int)size);
		}

		public List<string> ImagesPaths
		{
			get { return images_paths; }
		}

		/// <summary>
		/// DoWork must come first because ShowDialog blocks until the form is closed.
		/// </summary>
		public new void ShowAndStart(Control owner)
		{
			DoWork();
			ShowDialog(owner);
		}
		#endregion

		#region Events
		private void ButtonClick(object sender, EventArgs e)
		{
			// working_thread is assigned in DoWork, which ShowAndStart calls before the dialog can
			// be clicked.
			if (working_thread.IsAlive)
				working_thread.Abort();

			Close();
		}
		#endregion

		/// <summary>
		/// Each value is a separate bit, so members combine with | and each size is tested on its
		/// own in DoWork.
		/// </summary>
		public enum CacheQualities : int
		{
			None     = 0x0,
			VeryLow  = 0x2,
			Low      = 0x4,
			Normal   = 0x8,
			High     = 0x10,
			VeryHigh = 0x20
		}
	}
	#endregion
}
