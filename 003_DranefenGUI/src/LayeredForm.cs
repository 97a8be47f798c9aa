/*
 * Shows a form's surface from a per-pixel-alpha bitmap instead of normal painting. Outside design
 * mode, CreateParams adds an extended window style that the window needs before SetBitmap can hand
 * it a bitmap. SetBitmap then selects a 32-bit ARGB bitmap into a memory device context and pushes
 * it to the window with UpdateLayeredWindow. When the handle is created, the code disables
 * ghosting for the whole process and clears the window's visual theme.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using Dranefen.General.Windows;
namespace Dranefen.GUI {
	public class LayeredForm:Form {
		public void SetBitmap(Bitmap bitmap) {
			this.SetBitmap(bitmap,255);
		}
		/// <summary>
		/// Opacity becomes the constant alpha byte, and the byte cast wraps values outside 0–255
		/// (256 becomes 0); 255 leaves the bitmap's own alpha as is.
		/// </summary>
		public void SetBitmap(Bitmap bitmap,int opacity) {
			if(bitmap.PixelFormat != PixelFormat.Format32bppArgb) {
				throw new ApplicationException("The bitmap must be 32ppp with alpha-channel.");
			}
			IntPtr screenDc = NativeMethods.GetDC(IntPtr.Zero);
			IntPtr memoryDc = NativeMethods.CreateCompatibleDC(screenDc);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr oldBitmap = IntPtr.Zero;
			try {
				// The bitmap handle is created inside the try block. If creation fails, the
				// finally block skips restoring the selection and deleting the handle, but it
				// still releases the screen DC and deletes the memory DC.
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				oldBitmap = NativeMethods.SelectObject(memoryDc,hBitmap);
				NativeMethods.Size size;
				size = new NativeMethods.Size(bitmap.Width,bitmap.Height);
				NativeMethods.winPoint sourcePoint;
				sourcePoint = new NativeMethods.winPoint(0,0);
				NativeMethods.winPoint winPoint;
				// The target point is the form's current Left and Top, so updating the image does
				// not move the window.
				winPoint = new NativeMethods.winPoint(this.Left,this.Top);
				NativeMethods.BLENDFUNCTION blendFunction = default(NativeMethods.BLENDFUNCTION);
				blendFunction.BlendOp = 0;
				blendFunction.BlendFlags = 0;
				blendFunction.SourceConstantAlpha = (byte)opacity;
				blendFunction.AlphaFormat = 1;
				NativeMethods.UpdateLayeredWindow(base.Handle,screenDc,ref winPoint,ref size,memoryDc,ref sourcePoint,0,ref blendFunction,2);
			} finally {
				NativeMethods.ReleaseDC(IntPtr.Zero,screenDc);
				if(hBitmap != IntPtr.Zero) {
					NativeMethods.SelectObject(memoryDc,oldBitmap);
					NativeMethods.DeleteObject(hBitmap);
				}
				NativeMethods.DeleteDC(memoryDc);
			}
		}
		protected override CreateParams CreateParams {
			get {
				if(!base.DesignMode) {
					CreateParams createParams;
					createParams = base.CreateParams;
					createParams.ExStyle |= 524288;
					return createParams;
				}
				return base.CreateParams;
			}
		}
		protected override void OnHandleCreated(EventArgs e) {
			NativeMethods.DisableProcessWindowsGhosting();
			int result = NativeMethods.SetWindowTheme(base.Handle,string.Empty,string.Empty);
			base.OnHandleCreated(e);
		}
	}
}
