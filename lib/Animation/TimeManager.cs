/*
 * AsyncTimer calls Trigger with whole simulated seconds, and BlockingTimer's Release blocks.
 */
namespace Animation { 
    public interface TimeManager { 
        void Trigger(int millis);
        void Release();
    } 
}
