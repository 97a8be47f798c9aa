using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Dranefen.General;
using Dranefen.ShellExtensions;
using Microsoft.Win32;
using Xunit;

namespace Dranefen.Tests
{
    /// <summary>
    /// The Explorer context menu, followed from the selection to the command line it starts.
    /// Explorer's data object and the user32/shell32 menu calls don't exist here, so each test sets
    /// the selection and the menu offset as QueryContextMenu would and calls InvokeCommand or
    /// GetCommandString. The program's install folder comes from the registry, as on Windows; the
    /// VisionsPhotoEditor.exe there records the arguments it is started with.
    /// </summary>
    public class ContextMenuTests : IClassFixture<ContextMenuTests.InstalledProgram>, IDisposable
    {
        /// <summary>
        /// The program as its installer leaves it: the install folder recorded in the registry
        /// and the executable in it (here a script that writes its arguments to args.txt).
        /// </summary>
        public sealed class InstalledProgram : IDisposable
        {
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "shell ext program " + Guid.NewGuid().ToString("N"));

            public InstalledProgram()
            {
                Directory.CreateDirectory(Folder);
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Fensalix\Visions Photo Editor"))
                    key.SetValue("ProductVersion", "1.0");
                // Written under the very path GetApplicationLocation reads, trailing separator included.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Fensalix\Visions Photo Editor\1.0\"))
                    key.SetValue("Location", Folder);
                string exe = Path.Combine(Folder, "VisionsPhotoEditor.exe");
                File.WriteAllText(exe, "#!/bin/sh\nd=$(dirname \"$0\")\nprintf '%s\\n' \"$@\" > \"$d/args.tmp\" && mv \"$d/args.tmp\" \"$d/args.txt\"\n");
                Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            }

            public void Dispose()
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Fensalix", false);
                Directory.Delete(Folder, true);
            }
        }

        readonly string dir = Path.Combine(Path.GetTempPath(), "shell ext " + Guid.NewGuid().ToString("N"));
        readonly string argsFile;
        readonly VisionsContextMenu menu = new VisionsContextMenu();

        public ContextMenuTests(InstalledProgram program)
        {
            argsFile = Path.Combine(program.Folder, "args.txt");
            File.Delete(argsFile);
        }

        public void Dispose()
        {
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        string Image(string relative)
        {
            string path = Path.Combine(dir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Bitmap bitmap = new Bitmap(200, 100))
                bitmap.Save(path, ImageFormat.Png);
            return path;
        }

        // Sets what ReadSelectedFilesOrFolders and QueryContextMenu leave behind: the validated
        // files and folders, the kind of selection, and menu offset 1 mapped to the command.
        void Select(string kind, string command, string[] files, string[] folders)
        {
            Type baseType = typeof(DranefenContextMenu);
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            ((List<string>)baseType.GetField("m_Files", flags).GetValue(menu)).AddRange(files);
            ((List<string>)baseType.GetField("m_Folders", flags).GetValue(menu)).AddRange(folders);
            baseType.GetField("m_SelectionKind", flags).SetValue(menu, Enum.Parse(baseType.GetNestedType("SelectionKind", BindingFlags.NonPublic), kind));
            ((IDictionary)baseType.GetField("m_CommandsMap", flags).GetValue(menu)).Add(1, Enum.Parse(baseType.GetNestedType("SupportedCommands", BindingFlags.NonPublic), command));
        }

        // Invokes menu offset 1 and returns the arguments the program was started with; a list
        // file argument is replaced by the paths it lists.
        List<string> Invoke()
        {
            List<string> args = Started();
            int list = args.IndexOf("--list");
            if (list >= 0)
            {
                args.AddRange(Files.LoadListFromTemp(args[list + 1]));
                File.Delete(args[list + 1]);
            }
            return args;
        }

        // Invokes menu offset 1 and returns the arguments the program was started with.
        List<string> Started()
        {
            INVOKECOMMANDINFO info = new INVOKECOMMANDINFO();
            info.cbSize = (uint)Marshal.SizeOf(typeof(INVOKECOMMANDINFO));
            info.verb = 1;
            IntPtr pInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(INVOKECOMMANDINFO)));
            Marshal.StructureToPtr(info, pInfo, false);
            ((IContextMenu)menu).InvokeCommand(pInfo);
            Marshal.FreeHGlobal(pInfo);

            for (int i = 0; i < 100 && !File.Exists(argsFile); i++)
                Thread.Sleep(50);
            return new List<string>(File.ReadAllLines(argsFile));
        }

        [Fact]
        public void OnlyTheListedImageExtensionsAreAccepted()
        {
            MethodInfo check = typeof(DranefenContextMenu).GetMethod("CheckExtension", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True((bool)check.Invoke(menu, new object[] { ".JPG" }));
            Assert.False((bool)check.Invoke(menu, new object[] { "" }));
            Assert.False((bool)check.Invoke(menu, new object[] { ".jp" }));
        }

        [Fact]
        public void EditOneFileOpensItInTheViewer()
        {
            string a = Image("a.jpg");
            Select("OneFile", "Edit", new[] { a }, new string[0]);
            Assert.Equal(new[] { "--drawmode", "--file", a }, Invoke());
        }

        [Fact]
        public void PrintSeveralFilesPassesTheirList()
        {
            string a = Image("a.jpg"), b = Image("b.png");
            Select("SomeFiles", "Print", new[] { a, b }, new string[0]);
            List<string> args = Invoke();
            Assert.Equal(new[] { "--print", "--list" }, args.GetRange(0, 2));
            Assert.Equal(new[] { a, b }, args.GetRange(3, args.Count - 3));
        }

        [Fact]
        public void BackupOneFolderListsItsImagesOnly()
        {
            string a = Image(@"photos/a.jpg"), b = Image(@"photos/b.gif");
            Image(@"photos/notes.txt");
            Image(@"photos/sub/c.jpg");
            Select("OneFolder", "Backup", new string[0], new[] { Path.Combine(dir, "photos") });
            List<string> args = Invoke();
            Assert.Equal(new[] { "--backup", "--list" }, args.GetRange(0, 2));
            Assert.Equal(new[] { a, b }, args.GetRange(3, args.Count - 3));
        }

        [Fact]
        public void MergeFoldersAndFilesListsFolderImagesFirst()
        {
            string a = Image(@"photos/a.jpg"), b = Image("b.png");
            Select("FilesAndFolders", "Merge", new[] { b }, new[] { Path.Combine(dir, "photos") });
            List<string> args = Invoke();
            Assert.Equal(new[] { "--merge", "--list" }, args.GetRange(0, 2));
            Assert.Equal(new[] { a, b }, args.GetRange(3, args.Count - 3));
        }

        [Fact]
        public void SendOneFileMailsIt()
        {
            string a = Image("a.jpg");
            Select("OneFile", "Send", new[] { a }, new string[0]);
            Assert.Equal(new[] { "--sendmail", "--file", a }, Invoke());
        }

        [Fact]
        public void QuickCommandOnOneFileNamesTheFile()
        {
            string a = Image("a.jpg");
            Select("OneFile", "FlipVerticaly", new[] { a }, new string[0]);
            Assert.Equal(new[] { "--process", "--special", "flipvertical", "--file", a }, Invoke());
        }

        [Fact]
        public void QuickCommandOnTwoFilesPassesTheirList()
        {
            string a = Image("a.jpg"), b = Image("b.jpg");
            Select("SomeFiles", "RotateClockwise", new[] { a, b }, new string[0]);
            List<string> args = Invoke();
            Assert.Equal(new[] { "--process", "--special", "rotate90", "--list" }, args.GetRange(0, 4));
            Assert.Equal(new[] { a, b }, args.GetRange(5, args.Count - 5));
        }

        // The command line each kind of command builds, given to the program's Main, opens the
        // window of its job.
        [Theory]
        [InlineData("OneFile", "Edit", "ViewerWindow")]
        [InlineData("SomeFiles", "Print", "PrintPreviewDialog")]
        [InlineData("OneFolder", "Backup", "BackupDialog")]
        [InlineData("FilesAndFolders", "Merge", "ImageMergingDialog")]
        [InlineData("OneFile", "Send", "SmtpAccountSelectionWindow")]
        public void CommandLineOpensItsJobInTheProgram(string kind, string command, string window)
        {
            string a = Image(@"photos/a.png"), b = Image("b.png");
            string[] files = kind == "SomeFiles" ? new[] { a, b } : kind == "OneFolder" ? new string[0] : new[] { b };
            string[] folders = kind.Contains("Folder") ? new[] { Path.GetDirectoryName(a) } : new string[0];
            Select(kind, command, files, folders);
            string[] args = Started().ToArray();
            using (AppTests app = new AppTests())
            {
                string opened = app.FirstWindow(args);
                // without a printer the print command says so instead of opening its preview
                Assert.Contains(opened, new[] { window, command == "Print" ? "CustomMessageBox" : window });
            }
        }

        [Fact]
        public void RotateOnTwoFilesRotatesBothInTheProgram()
        {
            string a = Image("a.png"), b = Image("b.png");
            Select("SomeFiles", "RotateClockwise", new[] { a, b }, new string[0]);
            string[] args = Started().ToArray();
            // "No" lets the batch run
            using (AppTests app = new AppTests())
                app.RunMain(args, () => AppTests.Answer("ynNoButton"));
            foreach (string file in new[] { a, b })
                using (Bitmap bitmap = new Bitmap(file))
                    Assert.Equal(new Size(100, 200), bitmap.Size);
        }

        // GCS_HELPTEXTA (1) asks for ANSI text and GCS_HELPTEXTW (5) for Unicode text.
        [Theory]
        [InlineData(1u)]
        [InlineData(5u)]
        public void HelpTextIsWrittenInTheEncodingAskedFor(uint type)
        {
            Select("SomeFiles", "Print", new[] { Image("a.jpg"), Image("b.jpg") }, new string[0]);
            IntPtr buffer = Marshal.AllocHGlobal(512);
            ((IContextMenu)menu).GetCommandString(1, type, 0, buffer, 256);
            string text = type == 1 ? Marshal.PtrToStringAnsi(buffer) : Marshal.PtrToStringUni(buffer);
            Marshal.FreeHGlobal(buffer);
            Assert.Equal("Prints the 2 selected images.", text);
        }

        [Fact]
        public void RegistrationAddsTheHandlerForFilesAndFolders()
        {
            VisionsContextMenu.Register(typeof(VisionsContextMenu));
            try
            {
                foreach (string kind in new[] { "*", "Directory" })
                {
                    RegistryKey key = Registry.ClassesRoot.OpenSubKey(kind + @"\shellex\ContextMenuHandlers\VisionsPhotoEditor");
                    Assert.Equal(typeof(VisionsContextMenu).GUID.ToString("B"), key.GetValue(""));
                }
            }
            finally
            {
                VisionsContextMenu.Unregister(typeof(VisionsContextMenu));
            }
            Assert.Null(Registry.ClassesRoot.OpenSubKey(@"*\shellex\ContextMenuHandlers\VisionsPhotoEditor"));
        }
    }
}
