/*
 * An export target that asks for save options and selects the codec for the chosen format. It maps
 * each file name to that codec's default extension, optionally inside a chosen directory.
 * TryExport leaves the image unchanged and reports success.
 */
using System;
using Dranefen.Global.Mail;
using System.Windows.Forms;
using Dranefen.GUI;
using System.IO;
using System.Drawing;
using Dranefen.Global;
using Dranefen.Imaging;
using Dranefen.General.Imaging;
using System.Drawing.Imaging;
using Dranefen.General;

public sealed class ImageSaveTarget : ImageOperation, IExportTarget
{
	Control _parent;
	bool _equalParent;
	string _newExt;
	ImageCodecInfo _imageCodec;
	string _tmpDir;
	bool _keepNames;
	string _allFilesMask = AppMessages.xMailHandler_FileMask;

	void InitCodec(ImageFormat format)
	{
		_imageCodec = ImagingHelpers.GetCodecFromFormat(format);
		_newExt = _imageCodec.GetDefaultExtension();
		_allFilesMask = String.Format(AppMessages.xMailFileFormat_EditorModification, Extensions.SupportedImageTitles[format]);
	}
	#region IExportTarget Members

	string IExportTarget.GetFilterString()
	{
		return _allFilesMask;
	}

	bool IExportTarget.KeepFileNames
	{
		get { return _keepNames; }
	}
	public bool TryExport(string filename, ref Bitmap image)
	{
		return true;
	}

	public string GetExportFileName(string filename)
	{
		// With extension .png and directory D:\out, C:\pics\a.bmp becomes D:\out\a.png. Without a
		// directory the renamed file stays beside the original.
		string full = Path.ChangeExtension(filename, _newExt);
		if (String.IsNullOrEmpty(_tmpDir))
			return full;
		return Path.Combine(_tmpDir, Path.GetFileName(full));
	}

	public void ShowExportDialog(Control owner)
	{
		// Re-invokes itself on the owner's thread when called from another thread.
		if (owner.InvokeRequired)
			owner.Invoke(new ControlInvokeHandler(ShowExportDialog), owner);
		else
		{
			// The confirmation flag is cleared before each dialog and set only after OK has
			// applied the settings, so a cancelled dialog reports false.
			_equalParent = false;
			_parent = owner;
			SaveOptionsDialog settings = new SaveOptionsDialog();
			DialogResult result = settings.ShowDialog(owner);
			if (result == DialogResult.OK)
			{
				_keepNames = settings.KeepFileNames;
				_tmpDir = settings.TempDirectory;
				InitCodec(settings.SelectedFormat);
				_equalParent = true;
			}
		}
	}

	public bool IsExportConfirmed
	{
		get { return _equalParent; }
	}

	#endregion
	delegate void ControlInvokeHandler(Control owner);
}
