/*
 * Blocks the calling thread until the 3D control reports that it is loaded, then initializes the
 * material control.
 */
using Selratia.UI.ObjectViewer3D.Controls;

namespace Selratia.UI.ObjectViewer3D.Tools
{
    public class Waiter
    {
        public StandardMaterialDefControl StandardMaterialDefControl { get; set; }
        public ObjectViewer3DControl ObjectViewer3DControl { get; set; }

        public void WaitForOpenGLInitialize()
        {
            // Polls every 20 ms. An interrupt is only logged and the wait continues. Both
            // properties must be set beforehand.
            while (!this.ObjectViewer3DControl.IsLoaded())
            {
                try
                {
                    System.Threading.Thread.Sleep(20);
                }
                catch (System.Threading.ThreadInterruptedException)
                {
                    System.Console.WriteLine("waiter thread interrupted");
                }
            }
            this.StandardMaterialDefControl.Initialize();
            this.StandardMaterialDefControl.SetCurrentSpectrum();
        }
    }
}
