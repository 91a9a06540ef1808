/*
 * Converts the rotation part of a 4x4 matrix to a quaternion. Each magnitude comes from a signed
 * sum of diagonal terms, clamped at zero before the square root. X, Y and Z take their signs from
 * differences of off-diagonal pairs, and W stays non-negative; the identity matrix gives W = 1.
 */
using System;
using OpenTK.Mathematics;

namespace Selratia.Biz.ObjectViewer3D.Tools
{
    public static class QuaternionConverter
    {
        public static Quaternion QuaternionFromMatrix(Matrix4 m)
        {
            var q = new Quaternion();
            q.W = MathF.Sqrt(MathF.Max(0, 1 + m[0, 0] + m[1, 1] + m[2, 2])) / 2;
            q.X = MathF.Sqrt(MathF.Max(0, 1 + m[0, 0] - m[1, 1] - m[2, 2])) / 2;
            q.Y = MathF.Sqrt(MathF.Max(0, 1 - m[0, 0] + m[1, 1] - m[2, 2])) / 2;
            q.Z = MathF.Sqrt(MathF.Max(0, 1 - m[0, 0] - m[1, 1] + m[2, 2])) / 2;
            q.X *= (m[1, 2] - m[2, 1]) < 0 ? -1 : 1;
            q.Y *= (m[2, 0] - m[0, 2]) < 0 ? -1 : 1;
            q.Z *= (m[0, 1] - m[1, 0]) < 0 ? -1 : 1;
            return q;
        }

    }
}
