/*
 * Holds two locations for an application: the folder it started from and the full path of its
 * executable. FromRunningApplication fills both from the WinForms Application class, and the
 * constructor lets callers supply other paths.
 */
using System.Windows.Forms;

namespace Dranefen.Update
{
    public sealed class ApplicationLocations
    {
        private string startupPath;
        private string mainModule;

        public ApplicationLocations(string startupPath, string mainModule)
        {
            this.startupPath = startupPath;
            this.mainModule = mainModule;
        }

        public string StartupPath
        {
            get { return startupPath; }
        }

        public string MainModule
        {
            get { return mainModule; }
        }

        public static ApplicationLocations FromRunningApplication()
        {
            return new ApplicationLocations(Application.StartupPath, Application.ExecutablePath);
        }
    }
}
