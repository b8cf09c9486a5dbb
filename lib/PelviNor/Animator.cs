/*
 * Wraps a Windows Forms timer so that subclasses get periodic ticks by overriding FireTimer. The
 * timer exists only while running: Start creates, configures and starts it, and Stop stops it,
 * disposes it and drops the reference, so IsRunning is just a null check. SetInterval stores the
 * value for the next Start and also updates a running timer at once.
 */
using System;
using System.Windows.Forms;

namespace PelviNor
{
    public class Animator
    {
        private Timer updateTimer;
        private int interval;

        public Animator(int tickInterval)
        {
            interval = tickInterval;
        }

        public int GetInterval()
        {
            return interval;
        }

        public void SetInterval(int tickInterval)
        {
            interval = tickInterval;
            if (IsRunning())
            {
                updateTimer.Interval = interval;
            }
        }

        public virtual bool Start()
        {
            if (updateTimer == null)
            {
                updateTimer = new Timer();
                updateTimer.Interval = interval;
                updateTimer.Tick += FireTimer;
                updateTimer.Start();
                return true;
            }

            return false;
        }

        public virtual bool Stop()
        {
            if (updateTimer == null)
            {
                return false;
            }

            updateTimer.Stop();
            updateTimer.Dispose();
            updateTimer = null;

            return true;
        }

        public bool IsRunning()
        {
            return updateTimer != null;
        }

        public void ToggleTimer()
        {
            if (IsRunning())
            {
                Stop();
            }
            else
            {
                Start();
            }
        }

        /// <summary>
        /// Called on each tick of the running timer; it does nothing here, so subclasses override
        /// it for their periodic work.
        /// </summary>
        protected virtual void FireTimer(Object sender, EventArgs e)
        {
        }
    }
}
