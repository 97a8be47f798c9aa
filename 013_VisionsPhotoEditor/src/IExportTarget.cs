using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A batch step that writes each image to a new file instead of over its source
/// (ImageSaveTarget): it asks its settings once, with the batch form as owner, and then names
/// each output file.
/// </summary>
public interface IExportTarget
{
	/// <summary>The file-dialog filter of the chosen output format.</summary>
	string GetFilterString();

	/// <summary>Whether the output files keep the names of their sources.</summary>
	bool KeepFileNames { get; }

	/// <summary>Last chance to refuse an image before it is written.</summary>
	bool TryExport(string filename, ref Bitmap image);

	/// <summary>The path the image read from <paramref name="filename"/> is written to.</summary>
	string GetExportFileName(string filename);

	/// <summary>Asks the export settings, on the owner's thread.</summary>
	void ShowExportDialog(Control owner);

	/// <summary>True once the settings were confirmed.</summary>
	bool IsExportConfirmed { get; }
}
