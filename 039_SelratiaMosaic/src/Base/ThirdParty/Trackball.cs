/*
 * Turns a mouse drag into a rotation by treating the two pointer positions as points on a virtual
 * ball of radius Trackballsize. trackball gives each point a z height, takes their cross product
 * as the axis and gets the angle from the chord between them, then writes a quaternion x, y, z, w
 * into q. add_quats chains such steps into an accumulated orientation, and build_rotmatrix turns
 * it into a 4x4 float array. Every helper works in place on caller-owned arrays, and the
 * renormalization counter is static state shared by all callers.
 */
using System;

namespace Selratia.Mosaic.Base.ThirdParty
{
    public class Trackball
    {
        /// <summary>
        /// Radius of the virtual ball; it sets where projection switches from sphere to hyperbola
        /// and scales the chord into an angle.
        /// </summary>
        private static readonly float Trackballsize = 0.8f;

        /// <summary>
        /// count is incremented before this test and reset to 0, so add_quats renormalizes its
        /// result on every 98th call to limit rounding drift.
        /// </summary>
        private const int Renormcount = 97;
        private static int count = 0;

        /// <summary>
        /// Multiplies v in place by the upper-left 3x3 of m read column-major (m[4] scales v[1]),
        /// going through a temporary so no input is overwritten early.
        /// </summary>
        public static void Vmult(float[] v, float[] m)
        {
            var a = new float[3];

            a[0] = m[0] * v[0] + m[4] * v[1] + m[8] * v[2];
            a[1] = m[1] * v[0] + m[5] * v[1] + m[9] * v[2];
            a[2] = m[2] * v[0] + m[6] * v[1] + m[10] * v[2];

            v[0] = a[0];
            v[1] = a[1];
            v[2] = a[2];
        }

        private static void Vzero(float[] v)
        {
            v[0] = 0.0f;
            v[1] = 0.0f;
            v[2] = 0.0f;
        }

        private static void Vset(float[] v, float x, float y, float z)
        {
            v[0] = x;
            v[1] = y;
            v[2] = z;
        }

        private static void Vsub(float[] src1, float[] src2, float[] dst)
        {
            dst[0] = src1[0] - src2[0];
            dst[1] = src1[1] - src2[1];
            dst[2] = src1[2] - src2[2];
        }

        private static void Vcopy(float[] v1, float[] v2)
        {
            for (int i = 0; i < 3; i++)
                v2[i] = v1[i];
        }

        /// <summary>
        /// Writes through a temporary, so cross may be the same array as v1 or v2.
        /// </summary>
        private static void Vcross(float[] v1, float[] v2, float[] cross)
        {
            var temp = new float[3];
            temp[0] = (v1[1] * v2[2]) - (v1[2] * v2[1]);
            temp[1] = (v1[2] * v2[0]) - (v1[0] * v2[2]);
            temp[2] = (v1[0] * v2[1]) - (v1[1] * v2[0]);
            Vcopy(temp, cross);
        }

        private static float Vlength(float[] v)
        {
            return (float)Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
        }

        private static void Vscale(float[] v, float div)
        {
            v[0] *= div;
            v[1] *= div;
            v[2] *= div;
        }

        /// <summary>
        /// A zero-length vector makes the factor infinite and every component NaN.
        /// </summary>
        private static void Vnormal(float[] v)
        {
            Vscale(v, 1.0f / Vlength(v));
        }

        private static float Vdot(float[] v1, float[] v2)
        {
            return v1[0] * v2[0] + v1[1] * v2[1] + v1[2] * v2[2];
        }

        private static void Vadd(float[] src1, float[] src2, float[] dst)
        {
            dst[0] = src1[0] + src2[0];
            dst[1] = src1[1] + src2[1];
            dst[2] = src1[2] + src2[2];
        }

        /// <summary>
        /// q needs four floats. Example with radius 0.8: p1 (0,0) projects to z 0.8 and p2 (0.4,0)
        /// to z 0.693; the chord is 0.414, t = 0.259, phi ≈ 30°, and the axis p2 x p1 is
        /// (0,-0.32,0).
        /// </summary>
        public static void trackball(float[] q, float p1x, float p1y, float p2x, float p2y)
        {
            var a = new float[3]; // Axis of rotation 
            var p1 = new float[3]; // point 1 on arcball sphere  
            var p2 = new float[3]; // point 2 on arcball sphere  
            var d = new float[3]; // temporary 

            // special case is mouse has not moved. 
            if (p1x == p2x && p1y == p2y)
            {
                // Zero rotation 
                Vzero(q);
                // Identical points give the identity quaternion and skip the axis math, whose zero
                // cross product would normalize to NaN.
                q[3] = 1.0f;
                return;
            }

            // map points to the spherical arcball model 
            Vset(p1, p1x, p1y, tb_project_to_sphere(Trackballsize, p1x, p1y));
            Vset(p2, p2x, p2y, tb_project_to_sphere(Trackballsize, p2x, p2y));

            // determine the rotation axis by taking the cross product of the 
            // two positional vectors p1 and p2 
            Vcross(p2, p1, a);
            // determine the rotation angle 
            Vsub(p1, p2, d);

            // For two points at angle θ on the sphere part, the chord equals 2r·sin(θ/2), so
            // 2·asin(t) recovers θ.
            var t = Vlength(d) / (2.0f * Trackballsize);

            // Avoid problems with out-of-control values... 
            if (t > 1.0)
                t = 1.0f;
            if (t < -1.0)
                t = -1.0f;

            var phi = 2.0f * (float)Math.Asin(t);

            axis_to_quat(a, phi, q);
        }

        /// <summary>
        /// Same steps as trackball, except that a non-null mat first rotates the axis by its
        /// upper-left 3x3 through Vmult.
        /// </summary>
        private static void TrackballMat(float[] q, float[] mat, float p1x, float p1y, float p2x, float p2y)
        {
            var a = new float[3]; // Axis of rotation 
            var p1 = new float[3]; // point 1 on arcball sphere  
            var p2 = new float[3]; // point 2 on arcball sphere  
            var d = new float[3]; // temporary 

            // special case is mouse has not moved. 
            if (p1x == p2x && p1y == p2y)
            {
                // Zero rotation 
                Vzero(q);
                q[3] = 1.0f;
                return;
            }

            // map points to the spherical arcball model 
            Vset(p1, p1x, p1y, tb_project_to_sphere(Trackballsize, p1x, p1y));
            Vset(p2, p2x, p2y, tb_project_to_sphere(Trackballsize, p2x, p2y));

            // determine the rotation axis by taking the cross product of the 
            // two positional vectors p1 and p2 
            Vcross(p2, p1, a);
            if (mat != null)
                Vmult(a, mat);

            // determine the rotation angle 
            Vsub(p1, p2, d);

            var t = Vlength(d) / (2.0f * Trackballsize);

            // Avoid problems with out-of-control values... 
            if (t > 1.0)
                t = 1.0f;
            if (t < -1.0)
                t = -1.0f;

            var phi = 2.0f * (float)Math.Asin(t);

            axis_to_quat(a, phi, q);
        }

        /// <summary>
        /// Normalizes a in place, changing the caller's axis, then sets q = (a·sin(phi/2),
        /// cos(phi/2)).
        /// </summary>
        private static void axis_to_quat(float[] a, float phi, float[] q)
        {
            Vnormal(a);
            Vcopy(a, q);
            Vscale(q, (float)Math.Sin(phi / 2.0));
            q[3] = (float)Math.Cos(phi / 2.0);
        }

        /// <summary>
        /// Returns z on the sphere of radius r while d &lt; r/√2, otherwise on the hyperbola z =
        /// r²/(2d); both give r/√2 at the switch. With r 0.8, d 0.4 gives 0.693 and d 0.8 gives
        /// 0.4; d = 0 takes the sphere branch, so it never divides by zero.
        /// </summary>
        private static float tb_project_to_sphere(float r, float x, float y)
        {
            float z;
            var d = (float)Math.Sqrt(x * x + y * y);

            if (d < r * 0.70710678118654752440)
            {
                /* Inside sphere */
                z = (float)Math.Sqrt(r * r - d * d);
            }
            else
            {
                /* On hyperbola */
                var t = r / 1.41421356f;
                z = t * t / d;
            }
            return z;
        }

        /// <summary>
        /// Writes the conjugate: vector part negated, w kept; for a unit quaternion this is the
        /// inverse rotation.
        /// </summary>
        private static void negate_quat(float[] q, float[] nq)
        {
            nq[0] = -q[0];
            nq[1] = -q[1];
            nq[2] = -q[2];
            nq[3] = q[3];
        }

        /// <summary>
        /// Forms q2·q1 (vector q1·w2 + q2·w1 + q2 x q1, scalar w1w2 − v1·v2), applying q1 first,
        /// then q2; building it in tf lets dest alias either input.
        /// </summary>
        public static void add_quats(float[] q1, float[] q2, float[] dest)
        {
            var t1 = new float[4];
            var t2 = new float[4];
            var t3 = new float[4];
            var tf = new float[4];

            Vcopy(q1, t1);
            Vscale(t1, q2[3]);

            Vcopy(q2, t2);
            Vscale(t2, q1[3]);

            Vcross(q2, q1, t3);
            Vadd(t1, t2, tf);
            Vadd(t3, tf, tf);
            tf[3] = q1[3] * q2[3] - Vdot(q1, q2);

            dest[0] = tf[0];
            dest[1] = tf[1];
            dest[2] = tf[2];
            dest[3] = tf[3];

            ++count;
            if (count > Renormcount)
            {
                count = 0;
                normalize_quat(dest);
            }
        }

        private static void normalize_quat(float[] q)
        {
            var mag = (float)Math.Sqrt(q[0] * q[0] + q[1] * q[1] + q[2] * q[2] + q[3] * q[3]);

            for (int i = 0; i < 4; i++)
                q[i] /= mag;
        }

        /// <summary>
        /// Allocates a new array each call. The 3x3 block is the rotation matrix of unit q stored
        /// row by row; read column-major, as Vmult does, it gives the inverse rotation. q (0,0,0,1)
        /// yields the identity.
        /// </summary>
        public static void build_rotmatrix(out float[] m, float[] q)
        {
            m = new float[16];
            m[0] = 1.0f - 2.0f * (q[1] * q[1] + q[2] * q[2]);
            m[1] = 2.0f * (q[0] * q[1] - q[2] * q[3]);
            m[2] = 2.0f * (q[2] * q[0] + q[1] * q[3]);
            m[3] = 0.0f;

            m[4] = 2.0f * (q[0] * q[1] + q[2] * q[3]);
            m[5] = 1.0f - 2.0f * (q[2] * q[2] + q[0] * q[0]);
            m[6] = 2.0f * (q[1] * q[2] - q[0] * q[3]);
            m[7] = 0.0f;

            m[8] = 2.0f * (q[2] * q[0] - q[1] * q[3]);
            m[9] = 2.0f * (q[1] * q[2] + q[0] * q[3]);
            m[10] = 1.0f - 2.0f * (q[1] * q[1] + q[0] * q[0]);
            m[11] = 0.0f;

            m[12] = 0.0f;
            m[13] = 0.0f;
            m[14] = 0.0f;
            m[15] = 1.0f;
        }

        /// <summary>
        /// Computes all eight partial products before writing dest, so dest may alias an input,
        /// then scales dest to unit length.
        /// </summary>
        private static void mul_quats(float[] q1, float[] q2, float[] dest)
        {
            float Ax, Ay, Az, Bx, By, Bz, Cx, Cy, Dx, Dy, Dz;

            Ax = (q1[0] + q1[1]) * (q2[0] + q2[1]);
            Ay = (q1[3] - q1[2]) * (q2[2] - q2[3]);
            Az = (q1[0] - q1[1]) * (q2[2] + q2[3]);
            Bx = (q1[2] + q1[3]) * (q2[0] - q2[1]);
            By = (q1[1] + q1[3]) * (q2[1] + q2[2]);
            Bz = (q1[1] - q1[3]) * (q2[1] - q2[2]);
            Cx = (q1[0] + q1[2]) * (q2[0] - q2[3]);
            Cy = (q1[0] - q1[2]) * (q2[0] + q2[3]);

            Dx = Ay + (-By - Bz + Cx + Cy) / 2;
            Dy = Ax - (By + Bz + Cx + Cy) / 2;
            Dz = Az + (By - Bz + Cx - Cy) / 2;

            dest[0] = Dx;
            dest[1] = Dy;
            dest[2] = Dz;
            dest[3] = Bx + (By - Bz - Cx + Cy) / 2;
            normalize_quat(dest);
        }
    }
}
