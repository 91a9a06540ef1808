/*
 * Viewport origin and size in pixels. CalculateWindowSpace centres NDC at X + W/2 and Y + H/2 and
 * scales by half of W and H.
 */
namespace Selratia.Biz.ObjectViewer3D.Core
{
    public class ViewPort
    {
        public int X;
        public int Y;
        public int W;
        public int H;

        public ViewPort(int x, int y, int w, int h)
        {
            X = x;
            Y = y;
            W = w;
            H = h;
        }
    }
}
