using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Dranefen.GUI.Dialogs
{
	/// <summary>
	/// Shows the first page of a PrintDocument, scaled to fit the control and centred on a gray
	/// background. Unlike the framework control, the preview pages (PageInfo) are public and the
	/// owner decides when they are made again (ComputePreview).
	/// </summary>
	public sealed class PrintPreviewControl : Control
	{
		private PrintDocument document;
		private PreviewPageInfo[] pageInfo;

		public PrintPreviewControl()
		{
			this.SetStyle(ControlStyles.UserPaint
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw, true);
			this.BackColor = SystemColors.AppWorkspace;
		}

		/// <summary>
		/// The document to preview.
		/// </summary>
		[DefaultValue(null)]
		public PrintDocument Document
		{
			get { return this.document; }
			set { this.document = value; }
		}

		/// <summary>
		/// The pages of the last preview, or null when none was made.
		/// </summary>
		[Browsable(false)]
		public PreviewPageInfo[] PageInfo
		{
			get { return this.pageInfo; }
			set
			{
				this.pageInfo = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Prints the document through a preview print controller and keeps the pages it drew; the
		/// document's own controller is put back afterwards.
		/// </summary>
		public void ComputePreview()
		{
			if (this.document == null)
			{
				this.PageInfo = new PreviewPageInfo[0];
				return;
			}
			PrintController oldController = this.document.PrintController;
			PreviewPrintController previewController = new PreviewPrintController();
			try
			{
				this.document.PrintController = previewController;
				this.document.Print();
			}
			finally
			{
				this.document.PrintController = oldController;
			}
			PreviewPageInfo[] oldPages = this.pageInfo;
			this.PageInfo = previewController.GetPreviewPageInfo();
			if (oldPages != null)
			{
				foreach (PreviewPageInfo page in oldPages)
					page.Image.Dispose();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			PreviewPageInfo[] pages = this.pageInfo;
			if (pages == null || pages.Length == 0)
				return;
			// The page keeps its proportions (its physical size is in hundredths of an inch) and
			// leaves a 10 pixel border.
			Size physical = pages[0].PhysicalSize;
			if (physical.Width <= 0 || physical.Height <= 0)
				physical = pages[0].Image.Size;
			Rectangle area = Rectangle.Inflate(this.ClientRectangle, -10, -10);
			if (area.Width <= 0 || area.Height <= 0)
				return;
			float scale = Math.Min((float)area.Width / physical.Width, (float)area.Height / physical.Height);
			Size size = new Size((int)(physical.Width * scale), (int)(physical.Height * scale));
			Rectangle pageRect = new Rectangle(area.X + (area.Width - size.Width) / 2, area.Y + (area.Height - size.Height) / 2, size.Width, size.Height);
			e.Graphics.FillRectangle(Brushes.DimGray, new Rectangle(pageRect.X + 3, pageRect.Y + 3, pageRect.Width, pageRect.Height));
			e.Graphics.FillRectangle(Brushes.White, pageRect);
			e.Graphics.DrawImage(pages[0].Image, pageRect);
			e.Graphics.DrawRectangle(Pens.Black, pageRect);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.pageInfo != null)
			{
				foreach (PreviewPageInfo page in this.pageInfo)
					page.Image.Dispose();
				this.pageInfo = null;
			}
			base.Dispose(disposing);
		}
	}
}
