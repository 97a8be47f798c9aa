using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Configuration.Internal;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Dranefen.Tests
{
    /// <summary>
    /// Helpers of the GUI tests: drawing a control into a bitmap, reading private designer fields,
    /// and running a modal dialog while a timer acts on it.
    /// </summary>
    internal static class Gui
    {
        public static Bitmap Draw(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            return bitmap;
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        /// <summary>
        /// Every 100 ms until it returns true, runs the action on the UI thread while show (a modal
        /// call) runs; returns what show returns. After 30 s every open window is closed.
        /// </summary>
        public static T WhileModal<T>(Func<T> show, Func<bool> act)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            int ticks = 0;
            timer.Tick += delegate
            {
                if (act())
                    timer.Stop();
                else if (++ticks > 300)
                {
                    // A dialog that never ends fails the test instead of hanging the run.
                    foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                        open.Close();
                }
            };
            timer.Start();
            try
            {
                return show();
            }
            finally
            {
                timer.Dispose();
            }
        }

        /// <summary>
        /// Raises the control's Click as a mouse click does.
        /// </summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Sets an appSettings entry (null removes it) by wrapping the configuration system that
        /// ConfigurationManager reads through.
        /// </summary>
        public static void SetAppSetting(string key, string value)
        {
            ConfigurationManager.AppSettings.Get(key);
            FieldInfo field = typeof(ConfigurationManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic).First(f => f.FieldType == typeof(IInternalConfigSystem));
            IInternalConfigSystem current = (IInternalConfigSystem)field.GetValue(null);
            Settings settings = current as Settings ?? new Settings(current);
            settings.Values[key] = value;
            field.SetValue(null, settings);
        }

        private sealed class Settings : IInternalConfigSystem
        {
            private readonly IInternalConfigSystem inner;
            public readonly Dictionary<string, string> Values = new Dictionary<string, string>();

            public Settings(IInternalConfigSystem inner)
            {
                this.inner = inner;
            }

            public object GetSection(string configKey)
            {
                object section = inner.GetSection(configKey);
                if (configKey != "appSettings")
                    return section;
                NameValueCollection all = new NameValueCollection((NameValueCollection)section);
                foreach (KeyValuePair<string, string> value in Values)
                {
                    if (value.Value == null)
                        all.Remove(value.Key);
                    else
                        all[value.Key] = value.Value;
                }
                return all;
            }

            public void RefreshConfig(string sectionName)
            {
                inner.RefreshConfig(sectionName);
            }

            public bool SupportsUserConfig
            {
                get { return inner.SupportsUserConfig; }
            }
        }

        public static bool Near(Color actual, Color expected)
        {
            return Math.Abs(actual.R - expected.R) < 8 && Math.Abs(actual.G - expected.G) < 8 && Math.Abs(actual.B - expected.B) < 8;
        }
    }
}
