/*
 * Makes a caller of Release wait for the next tick. Release resets a shared event and blocks on
 * it, and the tick's Trigger sets it. Because Trigger is overridden, the manager is not called
 * from ticks.
 */
using System.Threading;

namespace Animation {
    public class BlockingTimer : AsyncTimer {
        
        private ManualResetEvent timeLock;

        public BlockingTimer(int tickInterval, TimeManager manager) : base(tickInterval, manager) {}

        public override bool Start() {
            if (base.Start()) {
                timeLock = new ManualResetEvent(true);
                return true;
            }
            
            return false;
        }

        public override bool Stop() {
            if (base.Stop()) {
                // Setting the event before closing it frees any caller still waiting in Release.
                timeLock.Set();
                timeLock.Close();
                
                return true;
            }
            
            return false;
        } 

        public override void Trigger(int seconds) {
            
            // Any exception is swallowed, for example after Stop has closed the event.
            try { 
                timeLock.Set();
            }

            catch {}

        }

        public override void Release() {
            base.Release();
            
            try {
                timeLock.Reset();
                timeLock.WaitOne();
            } 

            catch {}
        }
    }
}
