using System;
using System.Windows.Forms;
using Dranefen.Global;
using Dranefen.Update;

namespace VisionsPhotoEditor
{
	/// <summary>
	/// The start of VisionsPhotoEditor.exe (its namespace gives the program's product name).
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// Hooks the global error handling, then hands each switch to the command-line handlers of
		/// the program, its globals and its updater; a handler that takes over runs its window and
		/// clears <c>main</c>. When none does, the viewer window opens empty.
		/// </summary>
		[STAThread]
		private static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// errors no code catches go to the program's exception dialog
			CommonApplicationHandler handler = new CommonApplicationHandler();
			handler.Initialize();
			bool main = true;

			for (int i = 0; i < args.Length && main; i++)
			{
				if (!AppLauncher.TryParseArgs(args, ref i, ref main)
					&& !MainApplication.HandleCmdLineArgument(args, ref i, ref main)
					&& !handler.HandleArgument(args, ref i, ref main))
				{
					UpdateUtils.HandleCmdLineArgument(args, ref i, ref main);
				}
			}

			if (main)
			{
				Application.Run(new ViewerWindow());
			}
		}
	}
}
