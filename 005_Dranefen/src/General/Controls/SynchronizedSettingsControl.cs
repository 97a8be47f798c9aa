/*
 * Debounces change notifications from settings controls. Each call to InitiateSettingChangedEvent
 * raises SettingChanging at once and restarts a one-shot timer, and SettingChanged is raised only
 * when that timer runs out with no newer call. The timer field is the shared state: while it is
 * set a change is pending, and suspend, resume and reset all act on it.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;

namespace Dranefen.General.Controls
{
    public class SynchronizedSettingsControl : UserControl
    {
        // Defines an event handler for value changes
        public event EventHandler SettingChanged;
        public event EventHandler SettingChanging;

        public SynchronizedSettingsControl()
        { }

        protected virtual void OnSettingChanged(Object sender, EventArgs e)
        {
            if (SettingChanged != null)
            {
                SettingChanged(sender, e);
            }
        }

        protected virtual void OnSettingChanging(Object sender, EventArgs e)
        {
            if (SettingChanging != null)
            {
                SettingChanging(sender, e);
            }
        }

        // The delay in milliseconds before the setting changed event is raised
        private int m_SettingsEventDelay = 250;

        // The value change event delay timer
        private System.Threading.Timer m_DelayTimer = null;
        private bool m_SuspendEvents = false;

        /// <summary>
        /// Disposing the old timer cancels its pending event. With the 250 ms default, calls at 0,
        /// 100 and 200 ms raise SettingChanging three times and SettingChanged once, near 450 ms.
        /// Timeout.Infinite as the period keeps the timer from repeating.
        /// </summary>
        public void InitiateSettingChangedEvent()
        {
            if (m_DelayTimer != null)
            {
                m_DelayTimer.Dispose();
            }

            if (!m_SuspendEvents)
            {
                OnSettingChanging(this, EventArgs.Empty);

                m_DelayTimer = new System.Threading.Timer(
                    OnSettingChangedCompleted, null, m_SettingsEventDelay, Timeout.Infinite);
            }
        }

        public void SuspendEvents()
        {
            m_SuspendEvents = true;
        }

        public void ResumeEvents()
        {
            ResumeEvents(false);
        }

        /// <summary>
        /// Passing true starts a fresh delayed event, so changes made while suspended can be
        /// reported once.
        /// </summary>
        public void ResumeEvents(bool raiseChangedEvent)
        {
            m_SuspendEvents = false;
            if (raiseChangedEvent)
            {
                InitiateSettingChangedEvent();
            }
        }

        public void ResetEventCalls()
        {
            if (m_DelayTimer != null)
            {
                m_DelayTimer.Dispose();
            }
            m_DelayTimer = null;
        }

        /// <summary>
        /// This runs on a thread-pool thread, so SettingChanged handlers that touch controls must
        /// marshal back to the UI thread. The timer is cleared after raising, so SettingIsChanging
        /// still reads true inside the handlers.
        /// </summary>
        private void OnSettingChangedCompleted(object o)
        {
            OnSettingChanged(this, EventArgs.Empty);
            m_DelayTimer = null;
        }

        // Determines the event delay
        public int SettingsEventDelay
        {
            get { return m_SettingsEventDelay; }
            // A new delay applies from the next InitiateSettingChangedEvent; a running timer keeps
            // its old delay.
            set
            {
                m_SettingsEventDelay = value;
            }
        }

        public virtual void ResetSettings()
        {
        }

        public virtual bool CanResetSettings
        {
            get
            {
                return false;
            }
        }

        public bool SettingIsChanging
        {
            get { return !(m_DelayTimer == null); }
        }

        public virtual bool IsSettingsNeutral
        {
            get
            {
                return false;
            }
        }
    }
}
