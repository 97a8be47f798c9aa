/*
 * Raises Idle once more than Interval milliseconds have passed since the last Touch. Touch records
 * Environment.TickCount and starts a timer. Each tick compares the elapsed time against Interval;
 * once it is exceeded, the tick stops the timer and raises Idle, so another Touch is needed to arm
 * it again.
 */
using System;
using System.Timers;

namespace Dranefen.General {
    public sealed class OnIdleCommand {
   
        private int lastTouchTime;
   
        /// <summary>
        /// Default idle threshold, while the default constructor leaves the timer ticking every 500
        /// ms.
        /// </summary>
        private int interval = 100;
     
        private System.Timers.Timer timer = new System.Timers.Timer();

        public OnIdleCommand() {
            timer.Interval = 500;
            // Ticks run on a thread-pool thread, so the Stopped and Idle handlers are raised
            // there. After Interval is set, period and threshold match: touched at 0 with 2000,
            // the tick at 2000 is not above it, so Idle fires at 4000.
            timer.Elapsed += new ElapsedEventHandler(delegate(object sender, ElapsedEventArgs e) {
                if ((Environment.TickCount - this.lastTouchTime) > this.Interval) {
                  
                    this.Stop();
                    
                    if (this.Idle != null)
                        this.Idle(this, EventArgs.Empty);
                }
            });
        }
       
        public OnIdleCommand(int interval) : this() {
            this.Interval = interval;
        }

        public OnIdleCommand(int interval, EventHandler idle) : this(interval) {
            this.Idle += idle;
        }

        public int Interval {
            get { return interval; }
            set {
                interval = value;
                // The timer period follows the threshold. The timer rejects values of zero or
                // less, but only after the field is already stored.
                this.timer.Interval = value;
            }
        }
      
        public void Stop() {
            this.timer.Stop();
            
            if (this.Stopped != null)
                this.Stopped(this, EventArgs.Empty);
        }
       
        public void Touch() {
            this.lastTouchTime = Environment.TickCount;
            
            if (this.Touched != null)
                this.Touched(this, EventArgs.Empty);
            
            if (!this.timer.Enabled)
                this.timer.Start();
        }
 
        public void RaiseNow() {
            // Fires Idle at once whether or not Touch was called, and stops any pending tick
            // first.
            this.Stop();

            if (this.Idle != null)
                this.Idle(this, EventArgs.Empty);
        }

        public event EventHandler Idle;
 
        public event EventHandler Touched;

        public event EventHandler Stopped;
    }
}
