/*
 * Calls the Actions delegate again and again on a System.Threading.Timer, which stays idle until
 * StartTimer is called.
 */
using System.Threading;
namespace Selratia.Biz.ObjectViewer3D.Tools
{
    public class CustomTimer
    {
        public delegate void TimerActions();
        readonly Timer timer;
        readonly int period;
        public TimerActions Actions;

        public CustomTimer(int period)
        {
            // A due time of -1 creates the timer stopped. StartTimer fires it at once, then every
            // period milliseconds.
            timer = new Timer(TimerCallback, null, -1, 1000);
            this.period = period;
        }

        public void StartTimer()
        {
            timer.Change(0, period);
        }

        void TimerCallback(object state)
        {
            Actions();
        }
    
    }


}
