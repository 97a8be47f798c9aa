/*
 * DialogState keeps a map from control names to string states and flattens it to and from
 * "name=value" string arrays, so a dialog's state can be stored as plain text and rebuilt later.
 * StateEnabledSettingsControl is the base for settings controls that take part in this: derived
 * controls override SaveState to produce a DialogState and LoadState to apply one. Its debounced
 * change events come from SynchronizedSettingsControl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Collections;

namespace Dranefen.General.Controls
{
    [Serializable]
    public sealed class DialogState : System.Collections.IEnumerable
    {
        public DialogState()
        {
        }

        /// <summary>
        /// Hashtable.Add throws if controlName is already present, so each name can be added only
        /// once per DialogState.
        /// </summary>
        public void AddControlState(string controlName, string state)
        {
            if (controlName.Contains("|"))
            {
                throw new System.Exception("The culture info specifier cannot include the splitter character (|). Exception occurred.");
            }

            m_State.Add(controlName, state);
        }

        /// <summary>
        /// Returns defaultValue when the name is absent or the lookup fails; a stored value that is
        /// not a string comes back as null.
        /// </summary>
        public string GetControlState(string controlName, string defaultValue)
        {
            try
            {
                if (m_State.ContainsKey(controlName))
                {
                    return m_State[controlName] as string;
                }
                else
                {
                    return defaultValue;
                }
            }
            catch
            {
                return defaultValue;
            }
        }

        private Hashtable m_State = new Hashtable();

        /// <summary>
        /// Entries come out in the Hashtable's enumeration order, not the order they were added. A
        /// null state gives an empty array rather than null.
        /// </summary>
        public static string[] ToStateString(DialogState state)
        {
            if (state == null)
                return new string[0];

            string[] stateStrings = new string[state.TotalItems];
            IDictionaryEnumerator enumerator = (state.GetEnumerator()) as IDictionaryEnumerator;

            enumerator.Reset();
            int index = 0;
            while (enumerator.MoveNext())
            {
                stateStrings[index] = string.Format("{0}={1}", enumerator.Key as string, enumerator.Value as string);
                index++;
            }

            return stateStrings;
        }

        /// <summary>
        /// Each entry is split at its first '=' only, so "Grid=a=b" gives name "Grid" and value
        /// "a=b", while "Grid=" or "=a" leave one part and are skipped. A null or empty array
        /// yields null.
        /// </summary>
        public static DialogState FromStateString(string[] stateStrings)
        {
            if (stateStrings == null || stateStrings.Length == 0)
            {
                return null;
            }

            DialogState state = new DialogState();
            for (int i = 0; i < stateStrings.Length; i++)
            {
                string[] values = stateStrings[i].Split(new Char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (values == null)
                    continue;
                if (values.Length == 2)
                {
                    state.AddControlState(values[0], values[1]);
                }
            }

            return state;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_State.GetEnumerator();
        }

        public int TotalItems 
        {
            get { return m_State.Count; }
        }
    }

    public class StateEnabledSettingsControl : SynchronizedSettingsControl
    {
        private System.ComponentModel.IContainer components;

        public virtual void LoadState(DialogState state)
        {
        }

        public virtual DialogState SaveState()
        {
            return null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
