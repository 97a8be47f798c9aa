using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Dranefen.Tests
{
    /// <summary>
    /// A form run on its own UI thread (under Xvfb), with calls marshalled onto that thread.
    /// </summary>
    internal sealed class UiHost : IDisposable
    {
        private readonly Thread thread;
        public Form Form;

        public UiHost(Func<Form> makeForm)
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            Exception failure = null;
            thread = new Thread(delegate()
            {
                try
                {
                    Form = makeForm();
                    Form.Shown += delegate { shown.Set(); };
                    Application.Run(Form);
                }
                catch (Exception e)
                {
                    failure = e;
                    shown.Set();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            if (!shown.WaitOne(30000) || failure != null)
                throw new InvalidOperationException("The form did not show", failure);
        }

        public T Do<T>(Func<T> call)
        {
            return (T)Form.Invoke(call);
        }

        public void Do(Action call)
        {
            Form.Invoke(call);
        }

        /// <summary>
        /// Polls the condition on the UI thread until it holds or 30 seconds pass.
        /// </summary>
        public bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 300; i++)
            {
                if (Do(condition))
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }

        public void Dispose()
        {
            Form.Invoke(new Action(Form.Close));
            thread.Join(10000);
        }
    }

    /// <summary>
    /// A temporary folder tree with a few small images:
    /// root/Alpha (a1.png red, a2.png red), root/Beta (b1.png blue) with root/Beta/Gamma (g1.png green),
    /// root/Empty (notes.txt only).
    /// </summary>
    internal static class TreeFiles
    {
        public static string Make()
        {
            string root = Path.Combine(Path.GetTempPath(), "gt" + Guid.NewGuid().ToString("N").Substring(0, 10));
            WriteImage(Path.Combine(root, "Alpha", "a1.png"), Color.Red, 40, 30);
            WriteImage(Path.Combine(root, "Alpha", "a2.png"), Color.Red, 40, 30);
            WriteImage(Path.Combine(root, "Beta", "b1.png"), Color.Blue, 40, 30);
            WriteImage(Path.Combine(root, "Beta", "Gamma", "g1.png"), Color.Lime, 40, 30);
            Directory.CreateDirectory(Path.Combine(root, "Empty"));
            File.WriteAllText(Path.Combine(root, "Empty", "notes.txt"), "not an image");
            return root;
        }

        public static void WriteImage(string file, Color color, int width, int height)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                bitmap.Save(file, ImageFormat.Png);
            }
        }

        public static bool IsColor(Color actual, Color expected)
        {
            return Math.Abs(actual.R - expected.R) < 40 && Math.Abs(actual.G - expected.G) < 40 && Math.Abs(actual.B - expected.B) < 40;
        }

        public static void Delete(string folder)
        {
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }
}
