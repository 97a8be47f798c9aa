/*
 * Turns command-line arguments into a startup window. TryParseArgs recognizes one of two start
 * commands and passes the remaining arguments to one of two ParseArgs overloads. The first
 * overload opens a viewer window, optionally on a file. The second collects an optional on-open
 * image operation and then builds an editor form from a file or a batch list. Each overload
 * applies the configured skin color and blocks in Application.Run until its window closes.
 */
using System;
using Dranefen.Global;
using System.Windows.Forms;
using System.Drawing;
using Dranefen.GUI;
using Dranefen.Global.InfoDisplay;
using Dranefen.Imaging;
using Dranefen.EditorGlobal;
using Dranefen.General;

public static class AppLauncher
{
	/// <summary>
	/// Returns false, leaving index and mainApplication unchanged, when args[index] is not one of
	/// the two start commands. The ref index lets the caller see how far the editor path consumed
	/// the arguments.
	/// </summary>
	public static bool TryParseArgs(string[] args, ref int index, ref bool mainApplication)
	{
		bool canEnter = true;
		string command = args[index].Trim();
		switch (command)
		{
			case AppConstants.CmdStartInDrawMode:
				// index += 1 also moves the caller's index, since it is a ref parameter. The
				// viewer overload receives only a copy, so the caller's index stays just after the
				// start command.
				ParseArgs(args, index += 1);
				mainApplication = false;
				break;
			case AppConstants.CmdStartThisApp:
				index += 1;
				ParseArgs(args, ref index);
				mainApplication = false;
				break;
			default:
				canEnter = false;
				break;
		}
		return canEnter;
	}
	/// <summary>
	/// Only one argument is inspected. If nothing follows, an empty viewer opens. If the open-file
	/// command follows, the next argument is the path. Any other argument leaves form null, so
	/// nothing runs.
	/// </summary>
	static void ParseArgs(string[] args, int index)
	{
		ViewerWindow form = null;
		if (args.Length > index)
		{
			if (args[index].Trim() == AppConstants.CmdOpenFile)
				form = new ViewerWindow(args[index += 1]);
		}
		else
			form = new ViewerWindow();
		if (form != null)
		{
			form.SkinDesign.ApplyColorToAll(MainApplication.Configuration.SkinBaseColor);
			Application.Run(form);
		}
	}
	/// <summary>
	/// Arguments are consumed left to right until an editor exists, so a special command affects
	/// only files opened after it. A later special command replaces an earlier one, and an
	/// unrecognized value keeps the previous choice.
	/// </summary>
	static void ParseArgs(string[] args, ref int index)
	{
		ImageOperation[] cmdSpecial = null;
		FileProcessingForm mainEditor = null;
		while (index < args.Length && mainEditor == null)
		{
			string command = args[index].Trim();
			switch (command)
			{
				case AppConstants.CmdOpenFile:
					// The argument after the open-file command is the single path. index += 1
					// steps onto it, and the index++ at the bottom steps past it.
					mainEditor = new FileProcessingForm(new string[] { args[index += 1] }, cmdSpecial);
					break;
				case AppConstants.CmdSpecialCommand:
					string extension = args[index += 1].Trim();
					switch (extension)
					{
						case AppConstants.CmdSpecialCommandRotate90OnOpen:
							cmdSpecial = new ImageOperation[]{
							new RotateFlipOperation(RotateFlipType.Rotate90FlipNone)
							};
							break;
						case AppConstants.CmdSpecialCommandRotate270OnOpen:
							cmdSpecial = new ImageOperation[]{
							new RotateFlipOperation(RotateFlipType.Rotate270FlipNone)
							};
							break;
						case AppConstants.CmdSpecialCommandFlipVertOnOpen:
							cmdSpecial = new ImageOperation[]{
							new RotateFlipOperation(RotateFlipType.Rotate180FlipX)
							};
							break;
						case AppConstants.CmdSpecialCommandFlipHorzOnOpen:
							cmdSpecial = new ImageOperation[]{
							new RotateFlipOperation(RotateFlipType.RotateNoneFlipX)
							};
							break;
						case AppConstants.CmdSpecialCommandResizeTo800x600OnOpen:
							cmdSpecial = new ImageOperation[]{
							new ResizeOperation(800, 600)
							};
							break;
						case AppConstants.CmdSpecialCommandResizeTo1024x768OnOpen:
							cmdSpecial = new ImageOperation[]{
							new ResizeOperation(1024, 768)
							};
							break;
						case AppConstants.CmdSpecialCommandResizeTo1280x960OnOpen:
							cmdSpecial = new ImageOperation[]{
							new ResizeOperation(1280, 960)
							};
							break;
						case AppConstants.CmdSpecialCommandResizeTo1600x1200OnOpen:
							cmdSpecial = new ImageOperation[]{
							new ResizeOperation(1600, 1200)
							};
							break;
						case AppConstants.CmdSpecialCommandResizeTo1920x1440OnOpen:
							cmdSpecial = new ImageOperation[]{
							new ResizeOperation(1920, 1440)
							};
							break;
						case AppConstants.CmdSpecialCommandResizeAutomaticallyOnOpen:
							cmdSpecial = new ImageOperation[]{
							new ResizeOperation()
							};
							break;
						case AppConstants.CmdSpecialCommandResizeTo50PercentsOnOpen:
							cmdSpecial = new ImageOperation[]{
							new ResizeOperation(0.5f)
							};
							break;
						case AppConstants.CmdSpecialCommandResizeTo200PercentsOnOpen:
							cmdSpecial = new ImageOperation[]{
							new ResizeOperation(2f)
							};
							break;
						case AppConstants.CmdSpecialCommandConvertColorToGrayScaleOnOpen:
							cmdSpecial = new ImageOperation[]{
							new ModeDescription(DisplayMode.GrayScale)
							};
							break;
						case AppConstants.CmdSpecialCommandConvertColorToBlackAndWhiteOnOpen:
							cmdSpecial = new ImageOperation[]{
							new ModeDescription(DisplayMode.BlackAndWhite)
							};
							break;
						case AppConstants.CmdSpecialCommandConvertColorToNegativeOnOpen:
							cmdSpecial = new ImageOperation[]{
							new ModeDescription(DisplayMode.Negative)
							};
							break;
						case AppConstants.CmdSpecialCommandSwitchColorsOnOpen:
							cmdSpecial = new ImageOperation[]{
							new ImageSaveTarget()
							};
							break;
					}
					break;
				case AppConstants.CmdOpenBatch:
					string rawList = args[index = index + 1];
					string[] list = Dranefen.General.Files.LoadListFromTemp(rawList);
					// An empty or missing list shows a message, but the editor is still created
					// with that list, which also ends the loop.
					if (list == null || list.Length == 0)
						MsgBox.Show(AppMessages.xMultifile_NoOpenedFiles, SpecialTexts.ControlTitle_BatchMode, MessageBoxButtons.OK,
							MessageBoxIcon.Asterisk);
					mainEditor = new FileProcessingForm(list, cmdSpecial);
					break;
			}
			// Moves past the command, or past its value, which the cases have already stepped
			// onto. Unknown arguments are skipped one at a time.
			index++;
		}
		if (mainEditor != null)
		{
			ShowInTaskbar(mainEditor);
			Application.Run(mainEditor);
		}
	}
	static void ShowInTaskbar(SkinnedForm form)
	{
		form.ShowInTaskbar = true;
		form.StartPosition = FormStartPosition.CenterScreen;
		form.SkinDesign.ApplyColorToAll(MainApplication.Configuration.SkinBaseColor);
	}
}
