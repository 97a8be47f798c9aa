using System;
using System.Windows.Forms;
using Dranefen.GUI;
using Dranefen.Global;
using Dranefen.Update;

/// <summary>
/// The program's window: the image editor, empty or with an image, on a host that does nothing
/// of its own (VirtualHost).
/// </summary>
public sealed class ViewerWindow : SkinnedForm
{
	private ImageEditorPanel editor;

	/// <summary>
	/// Opens the window with the editor's empty page.
	/// </summary>
	public ViewerWindow()
		: this(null)
	{
	}

	/// <summary>
	/// Opens the window with the image in the editor.
	/// </summary>
	public ViewerWindow(string imagePath)
	{
		this.SuspendLayout();
		this.ClientSize = new System.Drawing.Size(1010, 532);
		this.MinimumSize = new System.Drawing.Size(640, 400);
		this.Name = "ViewerWindow";
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = Application.ProductName;

		this.editor = new ImageEditorPanel(new VirtualHost(), imagePath);
		this.editor.Dock = DockStyle.Fill;
		this.ContainerPanel.Controls.Add(this.editor);
		this.editor.UpdateTitle();
		this.ResumeLayout(false);
	}

	/// <summary>
	/// The program's start: counts the launch (which may show the sharer) and checks for updates.
	/// </summary>
	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);
		MainApplication.NotifyLaunch(this);
		UpdateUtils.CheckForUpdates(this);
	}

	/// <summary>
	/// Closing closes the image first, which asks to save its changes; cancelling keeps the
	/// window open.
	/// </summary>
	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		base.OnFormClosing(e);

		if (!e.Cancel)
		{
			this.editor.SavePanelState();
			e.Cancel = !this.editor.CloseImage(true);
		}
	}
}
