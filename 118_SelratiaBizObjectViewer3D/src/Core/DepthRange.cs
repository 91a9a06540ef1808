/*
 * Near and far depth bounds that CalculateWindowSpace maps NDC Z onto, such as 0 and 1.
 */
namespace Selratia.Biz.ObjectViewer3D.Core
{
    public class DepthRange
    {
        public float N;
        public float F;

        public DepthRange(float n, float f)
        {
            N = n;
            F = f;
        }
    }
}
