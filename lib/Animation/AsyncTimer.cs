/*
 * Turns each timer tick into simulated time and passes whole simulated seconds to Trigger.
 * FireTimer adds the tick's interval, scaled by the speed factor, to a fractional progress value.
 * It passes the whole part on and keeps the remainder, so fractions add up across ticks.
 */
using System;
using PelviNor;

namespace Animation {

    public class AsyncTimer : Animator, TimeManager {

        private TimeManager manager;

        private double relativeTime;
        private int timePassed;
        private double progress;

        private bool occupied;

        public AsyncTimer(int tickInterval, TimeManager manager) : base(tickInterval) {
            this.manager = manager;
            relativeTime = 60;
            occupied = false;
        }

        /// <summary>
        /// A positive modifier N gives N simulated seconds per real second. A negative one gives
        /// 1/|N|, so -4 yields 0.25. Zero leaves the speed unchanged.
        /// </summary>
        public void SetRelativeSpeed(int modifier) {
            if (modifier > 0)
                relativeTime = modifier;
            else if (modifier < 0) {
                relativeTime = -1.0 / modifier;
            }
        }

        public void SetUpdateInterval(int interval) {
            SetInterval(interval);
        }

        public override bool Start() {

            // Counters reset only when the base timer actually starts.
            if (base.Start()) { 
                timePassed = 0;
                progress = 0;

                return true;
            }

            return false;
        }

        public virtual void Trigger(int seconds) {
            manager.Trigger(seconds);
        }

        public virtual void Release() {}

        protected override void FireTimer(object sender, EventArgs e) {

            // A tick that arrives while the previous one is still running is dropped rather than
            // overlapped.
            if (occupied) {
                Console.WriteLine("simulation is not able to begin a new cycle");
                Console.WriteLine("since the last one has not yet ended");
                return;
            }

            occupied = true;

            // With speed 0.25 and a 1000 ms interval, progress reaches 1 on every fourth tick,
            // which triggers one second.
            progress += relativeTime * GetInterval() / 1000.0;
            int secondsPassed = (int)progress;

            if (secondsPassed > 0) {
                progress -= secondsPassed;
                timePassed += secondsPassed;

                Trigger(secondsPassed);
            }

            occupied = false;

        }
    }
}
