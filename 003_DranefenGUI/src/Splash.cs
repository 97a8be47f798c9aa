using Dranefen.General;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace Dranefen.GUI
{
	/// <summary>
	/// Class for opening a window that fades from transparence to opacity and disappears not soon after another window is opened.
	/// </summary>
	public class Splash : IDisposable
	{
		/// <summary>
		/// Initializes an instance of <see cref="Splash"/>.
		/// </summary>
		/// <param name="ownerForm">Splash window will disappear when this (owner) form Shown event fires.</param>
		public Splash(Form ownerForm)
		{
			// Stored so the splash can be tied to the owner's Shown event; a null owner means
			// Close must be called by hand.
			OwnerForm = ownerForm;

			if (OwnerForm != null)
			{
				// Close blocks on the calling thread until the splash thread has disposed its
				// window, so the owner is shown only after the splash is gone.
				OwnerForm.Shown += (o, e) => { Close(); };
			}
		}

		/// <summary>
		/// Fading steps. Using default value the window will show up during 0.3s. 
		/// A lower value preduces a slower fading effect and a greated value a faster one.
		/// </summary>
		public int OpacitySteps
		{
			get { return FadingSteps; }
			set { FadingSteps = value; }
		}

		/// <summary>
		/// A flag indicating whether the splash image must fade in or be shown as soon as possible.
		/// Default is true.
		/// </summary>
		public bool Fade { get; set; } = true;

		/// <summary>
		/// The image to draw on <see cref="LayeredForm"/> window.
		/// </summary>
		public Bitmap SplashImage
		{
			get { return splashImage; }
			set { splashImage = value; }
		}

		/// <summary>
		/// Whether splash window is closed or not.
		/// </summary>
		public bool IsClosed
		{
			get { return isClosed; }
		}

		// Thread for the actual fade effect.
		private Thread thread = null;

		// Window owner, where events will be attached.
		private Form OwnerForm;

		// Window that allows images with Alpha transparence.
		private LayeredForm bottomForm;

		// Splash image.
		private Bitmap splashImage = null;

		// Actual image opacity.
		private int opacity = 0;

		// Should close?
		private bool close = false;

		// Steps for the fade effect.
		private int FadingSteps = 10;

		// Lock guarding access to the splash window across threads.
		private object abortLock = new object();
		private bool isClosed;
		
		private void SetClosed(bool closed)
		{
			isClosed = closed;
		}

		/// <summary>
		/// Shows splash window with set parameters.
		/// </summary>
		public void Show()
		{
			// Checked before any thread starts, because the fade loop and window size both read
			// the image.
			if (SplashImage == null) throw new Exception("Splash image was not set while using Splash class.");
			// A second Show call while a thread exists does nothing; the splash runs at most once
			// per instance.
			if (thread == null)
			{
				thread = new Thread(new ThreadStart(() =>
				{
					if (Fade)
						opacity = 0;

					lock (abortLock)
					{
						bottomForm = new LayeredForm();
						bottomForm.Size = splashImage.Size;
						bottomForm.TopLevel = true;
						bottomForm.ShowInTaskbar = false;
						bottomForm.StartPosition = FormStartPosition.CenterScreen;
						bottomForm.Show();
					}

					if (Fade)
					{
						lock (abortLock)
						{
							// With the default step of 10 this runs about 26 times at 10 ms each,
							// roughly a quarter second, before the final full-opacity draw.
							while (opacity < 255 && !close)
							{
								bottomForm.SetBitmap(splashImage, opacity);
								opacity += FadingSteps;
								Thread.Sleep(10);
							}

							// The loop can stop below 255 (250 with step 10), so the last frame is
							// forced to full opacity unless a close was requested.
							if (!close)
								bottomForm.SetBitmap(splashImage, 255);
						}
					}
					else
						bottomForm.SetBitmap(splashImage, 255);

					// Keeps the splash thread alive, and its window on screen, until Close sets
					// the flag.
					while (!close)
						Thread.Sleep(10);

					// Close splash window.
					bottomForm.Dispose();
					bottomForm = null;
					// Last step on the splash thread; WaitForClose spins on this flag, so it must
					// come after the window is disposed.
					SetClosed(true);
				}));

				thread.Priority = ThreadPriority.Highest;
				thread.Start();
			}
		}

		/// <summary>
		/// Closes splash window.
		/// </summary>
		public void Close()
		{
			close = true;
			// Without a splash thread (Show never called) there is no window to wait for.
			if (thread != null)
				WaitForClose();
		}

		/// <summary>
		/// Releases all aspects of splash window components.
		/// </summary>
		public void Dispose()
		{
			lock (abortLock)
			{
				Memory.DisposeObject(bottomForm);
				bottomForm = null;
			}
		}

		/// <summary>
		/// Trick the possibility of running the close event in another thread.
		/// This method sleeps till the the splash window is really closed.
		/// </summary>
		private void WaitForClose()
		{
			// Polls every 20 ms rather than joining the thread.
			while (!IsClosed)
			{
				Thread.Sleep(20);
			}
		}
	}
}
