/*
 * Startup options: PinControl defaults to false and StartupCommand to null.
 */
namespace MelreNix.MelveNex
{
    public class InitParameters
    {
        public bool PinControl { get;  set; } = false; 
        public SendData StartupCommand { get; set; } = null;
        public ImageMode ImageMode { get; set; }
    }
}
