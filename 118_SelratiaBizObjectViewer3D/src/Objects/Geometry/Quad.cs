/*
 * Splits an axis-aligned rectangle in the z=0 plane into a regular grid and flattens the grid into
 * triangle corners. RecursiveDivide replaces every rectangle with its four quarters on each pass,
 * so one rectangle and k passes give 4^k cells. The static ToTriangles then packs each cell as two
 * triangles of three x,y,z corners, which is 18 floats per cell.
 */
namespace Selratia.Biz.ObjectViewer3D.Objects.Geometry
{
    internal class Quad
    {
        public double Left { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public double Top { get; set; }

        /// <summary>
        /// Width only; Bottom and Top play no part.
        /// </summary>
        public double Length
        {
            get { return Right - Left; }
        }

        public Quad(double left, double right, double bottom, double top)
        {
            Left = left;
            Right = right;
            Bottom = bottom;
            Top = top;
        }

        /// <summary>
        /// Children come in the order bottom-left, bottom-right, top-right, top-left. Example:
        /// (0,4,0,2) splits x at 2 and y at 1.
        /// </summary>
        public Quad[] Divide()
        {
            Quad[] newQuads = new Quad[4];
            // This is half the width, not a coordinate; it becomes the x split once it is added to
            // Left below.
            double deltaX = (Right - Left) / 2;
            // The vertical midpoint uses half the height, so the split is correct for any
            // rectangle.
            double deltaY = Bottom + (Top - Bottom) / 2;
            double deltaXPlus = Left + deltaX;
            newQuads[0] = new Quad(Left, deltaXPlus, Bottom, deltaY);
            newQuads[1] = new Quad(deltaXPlus, Right, Bottom, deltaY);
            newQuads[2] = new Quad(deltaXPlus, Right, deltaY, Top);
            newQuads[3] = new Quad(Left, deltaXPlus, deltaY, Top);
            return newQuads;
        }

        /// <summary>
        /// Each pass allocates four times as many slots, and quad i's children fill slots 4i to
        /// 4i+3. Iterations of zero or less return the input array itself.
        /// </summary>
        public static Quad[] RecursiveDivide(Quad[] quads, int iterations)
        {
            if (iterations <= 0)
            {
                return quads;
            }
            int noOfQuads = quads.Length;
            Quad[] newQuads = new Quad[noOfQuads * 4];
            for (int i = 0; i < noOfQuads; i++)
            {
                Quad[] res = quads[i].Divide();
                for (int j = 0; j < 4; j++)
                {
                    newQuads[4 * i + j] = res[j];
                }
            }
            return RecursiveDivide(newQuads, iterations - 1);
        }

        public static Quad[] RecursiveDivide(Quad quad, int iterations)
        {
            return RecursiveDivide(new Quad[] { quad }, iterations);
        }

        /// <summary>
        /// The two triangles share the Left-Bottom to Right-Top diagonal, and both are wound
        /// counterclockwise when seen from +z.
        /// </summary>
        public double[] ToTriangles()
        {
            double[] vertices = { Left, Bottom, 0.0,
                              Right, Bottom, 0.0,
                              Right, Top, 0.0,
                              Left, Bottom, 0.0,
                              Right, Top, 0.0,
                              Left, Top, 0.0 };
            return vertices;
        }

        public static float[] ToTriangles(Quad[] quads)
        {
            int noOfQuads = quads.Length;
            float[] quadTriangles = new float[noOfQuads * 18];
            for (int i = 0; i < noOfQuads; i++)
            {
                double[] res = quads[i].ToTriangles();
                for (int j = 0; j < 18; j++)
                {
                    quadTriangles[i * 18 + j] = (float)res[j];
                }
            }
            return quadTriangles;
        }
    }
}
