// OpenTK.Mathematics stand-in: vectors, matrices, quaternions and colours with their real arithmetic.
// Matrices follow OpenTK's row-vector layout: a point transforms as v * M, translation sits in Row3,
// and Mult(A, B) = A * B applies A first.
using System;

namespace OpenTK.Mathematics
{
    public static class MathHelper
    {
        public const float Pi = 3.14159265358979323846f;
        public const float PiOver2 = Pi / 2;
        public const float PiOver4 = Pi / 4;
        public const float TwoPi = 2 * Pi;

        public static double Clamp(double n, double min, double max) => Math.Max(Math.Min(n, max), min);
        public static float Clamp(float n, float min, float max) => Math.Max(Math.Min(n, max), min);
        public static int Clamp(int n, int min, int max) => Math.Max(Math.Min(n, max), min);
    }

    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float X;
        public float Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
        public static Vector2 operator *(Vector2 a, float s) => new Vector2(a.X * s, a.Y * s);
        public static bool operator ==(Vector2 a, Vector2 b) => a.Equals(b);
        public static bool operator !=(Vector2 a, Vector2 b) => !a.Equals(b);

        public bool Equals(Vector2 other) => X == other.X && Y == other.Y;
        public override bool Equals(object obj) => obj is Vector2 v && Equals(v);
        public override int GetHashCode() => (X.GetHashCode() * 397) ^ Y.GetHashCode();
        /// <summary>
        /// This and the other vector ToString methods here always put ", " between components.
        /// OpenTK uses the current culture's list separator instead, so the text differs in
        /// cultures where that separator is not a comma.
        /// </summary>
        public override string ToString() => $"({X}, {Y})";
    }

    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float X;
        public float Y;
        public float Z;

        public static readonly Vector3 Zero = new Vector3(0, 0, 0);
        public static readonly Vector3 One = new Vector3(1, 1, 1);
        public static readonly Vector3 UnitX = new Vector3(1, 0, 0);
        public static readonly Vector3 UnitY = new Vector3(0, 1, 0);
        public static readonly Vector3 UnitZ = new Vector3(0, 0, 1);

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public Vector3(Vector4 v) { X = v.X; Y = v.Y; Z = v.Z; }

        public float Length => (float)Math.Sqrt(X * X + Y * Y + Z * Z);
        public float LengthSquared => X * X + Y * Y + Z * Z;

        /// <summary>Scales this vector to unit length; a zero vector gives NaN components.</summary>
        public void Normalize()
        {
            float scale = 1.0f / Length;
            X *= scale; Y *= scale; Z *= scale;
        }

        public Vector3 Normalized()
        {
            Vector3 v = this;
            v.Normalize();
            return v;
        }

        public static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 Subtract(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 Multiply(Vector3 v, float s) => new Vector3(v.X * s, v.Y * s, v.Z * s);
        public static float Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static Vector3 Normalize(Vector3 v) => v.Normalized();

        public static Vector3 operator +(Vector3 a, Vector3 b) => Add(a, b);
        public static Vector3 operator -(Vector3 a, Vector3 b) => Subtract(a, b);
        public static Vector3 operator -(Vector3 v) => new Vector3(-v.X, -v.Y, -v.Z);
        public static Vector3 operator *(Vector3 v, float s) => Multiply(v, s);
        public static Vector3 operator *(float s, Vector3 v) => Multiply(v, s);
        public static Vector3 operator /(Vector3 v, float s) => new Vector3(v.X / s, v.Y / s, v.Z / s);
        public static bool operator ==(Vector3 a, Vector3 b) => a.Equals(b);
        public static bool operator !=(Vector3 a, Vector3 b) => !a.Equals(b);

        public bool Equals(Vector3 other) => X == other.X && Y == other.Y && Z == other.Z;
        public override bool Equals(object obj) => obj is Vector3 v && Equals(v);
        public override int GetHashCode() => ((X.GetHashCode() * 397) ^ Y.GetHashCode()) * 397 ^ Z.GetHashCode();
        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    [Serializable]
    public struct Vector3d : IEquatable<Vector3d>
    {
        public double X;
        public double Y;
        public double Z;

        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

        public void Normalize()
        {
            double scale = 1.0 / Length;
            X *= scale; Y *= scale; Z *= scale;
        }

        public Vector3d Normalized()
        {
            Vector3d v = this;
            v.Normalize();
            return v;
        }

        public static double Dot(Vector3d a, Vector3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3d Cross(Vector3d a, Vector3d b) =>
            new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static Vector3d Normalize(Vector3d v) => v.Normalized();

        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d v) => new Vector3d(-v.X, -v.Y, -v.Z);
        public static Vector3d operator *(Vector3d v, double s) => new Vector3d(v.X * s, v.Y * s, v.Z * s);
        public static Vector3d operator *(double s, Vector3d v) => new Vector3d(v.X * s, v.Y * s, v.Z * s);
        public static Vector3d operator /(Vector3d v, double s) => new Vector3d(v.X / s, v.Y / s, v.Z / s);
        public static bool operator ==(Vector3d a, Vector3d b) => a.Equals(b);
        public static bool operator !=(Vector3d a, Vector3d b) => !a.Equals(b);

        public bool Equals(Vector3d other) => X == other.X && Y == other.Y && Z == other.Z;
        public override bool Equals(object obj) => obj is Vector3d v && Equals(v);
        public override int GetHashCode() => ((X.GetHashCode() * 397) ^ Y.GetHashCode()) * 397 ^ Z.GetHashCode();
        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    [Serializable]
    public struct Vector4 : IEquatable<Vector4>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public static readonly Vector4 Zero = new Vector4(0, 0, 0, 0);

        public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
        public Vector4(Vector3 v, float w) { X = v.X; Y = v.Y; Z = v.Z; W = w; }

        public Vector3 Xyz
        {
            get => new Vector3(X, Y, Z);
            set { X = value.X; Y = value.Y; Z = value.Z; }
        }

        public float Length => (float)Math.Sqrt(X * X + Y * Y + Z * Z + W * W);

        /// <summary>Scales this vector (all four components) to unit length; a zero vector gives NaN components.</summary>
        public void Normalize()
        {
            float scale = 1.0f / Length;
            X *= scale; Y *= scale; Z *= scale; W *= scale;
        }

        /// <summary>Rotates the vector by the quaternion: q * v * q^-1 (W is kept).</summary>
        public static Vector4 Transform(Vector4 vec, Quaternion quat)
        {
            Transform(vec, quat, out Vector4 result);
            return result;
        }

        public static void Transform(Vector4 vec, Quaternion quat, out Vector4 result)
        {
            var v = new Quaternion(vec.X, vec.Y, vec.Z, vec.W);
            Quaternion r = quat * v * Quaternion.Invert(quat);
            result = new Vector4(r.X, r.Y, r.Z, r.W);
        }

        /// <summary>Row vector times matrix: v * M.</summary>
        public static Vector4 Transform(Vector4 v, Matrix4 m) => new Vector4(
            v.X * m.Row0.X + v.Y * m.Row1.X + v.Z * m.Row2.X + v.W * m.Row3.X,
            v.X * m.Row0.Y + v.Y * m.Row1.Y + v.Z * m.Row2.Y + v.W * m.Row3.Y,
            v.X * m.Row0.Z + v.Y * m.Row1.Z + v.Z * m.Row2.Z + v.W * m.Row3.Z,
            v.X * m.Row0.W + v.Y * m.Row1.W + v.Z * m.Row2.W + v.W * m.Row3.W);

        public static Vector4 operator +(Vector4 a, Vector4 b) => new Vector4(a.X + b.X, a.Y + b.Y, a.Z + b.Z, a.W + b.W);
        public static Vector4 operator -(Vector4 a, Vector4 b) => new Vector4(a.X - b.X, a.Y - b.Y, a.Z - b.Z, a.W - b.W);
        public static Vector4 operator *(Vector4 v, float s) => new Vector4(v.X * s, v.Y * s, v.Z * s, v.W * s);
        public static Vector4 operator *(Vector4 v, Matrix4 m) => Transform(v, m);
        public static bool operator ==(Vector4 a, Vector4 b) => a.Equals(b);
        public static bool operator !=(Vector4 a, Vector4 b) => !a.Equals(b);

        public bool Equals(Vector4 other) => X == other.X && Y == other.Y && Z == other.Z && W == other.W;
        public override bool Equals(object obj) => obj is Vector4 v && Equals(v);
        public override int GetHashCode() => (((X.GetHashCode() * 397) ^ Y.GetHashCode()) * 397 ^ Z.GetHashCode()) * 397 ^ W.GetHashCode();
        public override string ToString() => $"({X}, {Y}, {Z}, {W})";
    }

    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        public float LengthSquared => X * X + Y * Y + Z * Z + W * W;

        /// <summary>Hamilton product a * b.</summary>
        public static Quaternion Multiply(Quaternion a, Quaternion b) => new Quaternion(
            a.W * b.X + a.X * b.W + a.Y * b.Z - a.Z * b.Y,
            a.W * b.Y - a.X * b.Z + a.Y * b.W + a.Z * b.X,
            a.W * b.Z + a.X * b.Y - a.Y * b.X + a.Z * b.W,
            a.W * b.W - a.X * b.X - a.Y * b.Y - a.Z * b.Z);

        public static Quaternion Conjugate(Quaternion q) => new Quaternion(-q.X, -q.Y, -q.Z, q.W);

        /// <summary>The inverse: conjugate over squared length; a zero quaternion stays zero.</summary>
        public static Quaternion Invert(Quaternion q)
        {
            float lengthSq = q.LengthSquared;
            if (lengthSq == 0)
                return q;
            float i = 1.0f / lengthSq;
            return new Quaternion(-q.X * i, -q.Y * i, -q.Z * i, q.W * i);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => Multiply(a, b);
        public static bool operator ==(Quaternion a, Quaternion b) => a.Equals(b);
        public static bool operator !=(Quaternion a, Quaternion b) => !a.Equals(b);

        public bool Equals(Quaternion other) => X == other.X && Y == other.Y && Z == other.Z && W == other.W;
        public override bool Equals(object obj) => obj is Quaternion q && Equals(q);
        public override int GetHashCode() => (((X.GetHashCode() * 397) ^ Y.GetHashCode()) * 397 ^ Z.GetHashCode()) * 397 ^ W.GetHashCode();
        public override string ToString() => $"V: ({X}, {Y}, {Z}), W: {W}";
    }

    [Serializable]
    public struct Matrix4 : IEquatable<Matrix4>
    {
        public Vector4 Row0;
        public Vector4 Row1;
        public Vector4 Row2;
        public Vector4 Row3;

        public static readonly Matrix4 Identity = new Matrix4(
            new Vector4(1, 0, 0, 0), new Vector4(0, 1, 0, 0), new Vector4(0, 0, 1, 0), new Vector4(0, 0, 0, 1));

        public Matrix4(Vector4 row0, Vector4 row1, Vector4 row2, Vector4 row3)
        {
            Row0 = row0; Row1 = row1; Row2 = row2; Row3 = row3;
        }

        public Matrix4(float m00, float m01, float m02, float m03,
                       float m10, float m11, float m12, float m13,
                       float m20, float m21, float m22, float m23,
                       float m30, float m31, float m32, float m33)
        {
            Row0 = new Vector4(m00, m01, m02, m03);
            Row1 = new Vector4(m10, m11, m12, m13);
            Row2 = new Vector4(m20, m21, m22, m23);
            Row3 = new Vector4(m30, m31, m32, m33);
        }

        public float M11 { get => Row0.X; set => Row0.X = value; }
        public float M12 { get => Row0.Y; set => Row0.Y = value; }
        public float M13 { get => Row0.Z; set => Row0.Z = value; }
        public float M14 { get => Row0.W; set => Row0.W = value; }
        public float M21 { get => Row1.X; set => Row1.X = value; }
        public float M22 { get => Row1.Y; set => Row1.Y = value; }
        public float M23 { get => Row1.Z; set => Row1.Z = value; }
        public float M24 { get => Row1.W; set => Row1.W = value; }
        public float M31 { get => Row2.X; set => Row2.X = value; }
        public float M32 { get => Row2.Y; set => Row2.Y = value; }
        public float M33 { get => Row2.Z; set => Row2.Z = value; }
        public float M34 { get => Row2.W; set => Row2.W = value; }
        public float M41 { get => Row3.X; set => Row3.X = value; }
        public float M42 { get => Row3.Y; set => Row3.Y = value; }
        public float M43 { get => Row3.Z; set => Row3.Z = value; }
        public float M44 { get => Row3.W; set => Row3.W = value; }

        /// <summary>Element at the given row and column (0 to 3).</summary>
        public float this[int row, int column]
        {
            get
            {
                Vector4 r = GetRow(row);
                switch (column)
                {
                    case 0: return r.X;
                    case 1: return r.Y;
                    case 2: return r.Z;
                    case 3: return r.W;
                    default: throw new IndexOutOfRangeException("You tried to access this matrix at: (" + row + ", " + column + ")");
                }
            }
            set
            {
                Vector4 r = GetRow(row);
                switch (column)
                {
                    case 0: r.X = value; break;
                    case 1: r.Y = value; break;
                    case 2: r.Z = value; break;
                    case 3: r.W = value; break;
                    default: throw new IndexOutOfRangeException("You tried to set this matrix at: (" + row + ", " + column + ")");
                }
                switch (row)
                {
                    case 0: Row0 = r; break;
                    case 1: Row1 = r; break;
                    case 2: Row2 = r; break;
                    default: Row3 = r; break;
                }
            }
        }

        private Vector4 GetRow(int row)
        {
            switch (row)
            {
                case 0: return Row0;
                case 1: return Row1;
                case 2: return Row2;
                case 3: return Row3;
                default: throw new IndexOutOfRangeException("You tried to access this matrix at row " + row);
            }
        }

        /// <summary>The matrix product left * right.</summary>
        public static Matrix4 Mult(Matrix4 left, Matrix4 right)
        {
            var result = new Matrix4();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    float sum = 0;
                    for (int k = 0; k < 4; k++)
                        sum += left[i, k] * right[k, j];
                    result[i, j] = sum;
                }
            return result;
        }

        public static Matrix4 operator *(Matrix4 left, Matrix4 right) => Mult(left, right);

        /// <summary>The inverse by Gauss-Jordan elimination with partial pivoting; a singular matrix throws.</summary>
        public static Matrix4 Invert(Matrix4 mat)
        {
            // Works in double precision with partial pivoting, so results can differ in the last
            // bits from OpenTK, whose Matrix4 inverse computes in float.
            var a = new double[4, 8];
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                    a[i, j] = mat[i, j];
                a[i, 4 + i] = 1;
            }
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < 4; r++)
                    if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col]))
                        pivot = r;
                if (a[pivot, col] == 0)
                    throw new InvalidOperationException("Matrix is singular and cannot be inverted.");
                if (pivot != col)
                    for (int j = 0; j < 8; j++)
                    {
                        double t = a[col, j]; a[col, j] = a[pivot, j]; a[pivot, j] = t;
                    }
                double p = a[col, col];
                for (int j = 0; j < 8; j++)
                    a[col, j] /= p;
                for (int r = 0; r < 4; r++)
                {
                    if (r == col || a[r, col] == 0)
                        continue;
                    double f = a[r, col];
                    for (int j = 0; j < 8; j++)
                        a[r, j] -= f * a[col, j];
                }
            }
            var result = new Matrix4();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    result[i, j] = (float)a[i, 4 + j];
            return result;
        }

        public void Invert() => this = Invert(this);

        public Matrix4 Inverted() => Invert(this);

        public static Matrix4 Transpose(Matrix4 m) => new Matrix4(
            new Vector4(m.Row0.X, m.Row1.X, m.Row2.X, m.Row3.X),
            new Vector4(m.Row0.Y, m.Row1.Y, m.Row2.Y, m.Row3.Y),
            new Vector4(m.Row0.Z, m.Row1.Z, m.Row2.Z, m.Row3.Z),
            new Vector4(m.Row0.W, m.Row1.W, m.Row2.W, m.Row3.W));

        public static Matrix4 CreateTranslation(float x, float y, float z)
        {
            Matrix4 result = Identity;
            result.Row3 = new Vector4(x, y, z, 1);
            return result;
        }

        public static Matrix4 CreateTranslation(Vector3 vector) => CreateTranslation(vector.X, vector.Y, vector.Z);

        public static Matrix4 CreateScale(float x, float y, float z)
        {
            Matrix4 result = Identity;
            result.Row0.X = x;
            result.Row1.Y = y;
            result.Row2.Z = z;
            return result;
        }

        /// <summary>Rotation about the X axis by angle (radians), counter-clockwise looking down the axis.</summary>
        public static Matrix4 CreateRotationX(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Matrix4 result = Identity;
            result.Row1 = new Vector4(0, c, s, 0);
            result.Row2 = new Vector4(0, -s, c, 0);
            return result;
        }

        public static Matrix4 CreateRotationY(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Matrix4 result = Identity;
            result.Row0 = new Vector4(c, 0, -s, 0);
            result.Row2 = new Vector4(s, 0, c, 0);
            return result;
        }

        public static Matrix4 CreateRotationZ(float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            Matrix4 result = Identity;
            result.Row0 = new Vector4(c, s, 0, 0);
            result.Row1 = new Vector4(-s, c, 0, 0);
            return result;
        }

        /// <summary>The gluPerspective projection (transposed for row vectors); fovy in radians.</summary>
        public static Matrix4 CreatePerspectiveFieldOfView(float fovy, float aspect, float depthNear, float depthFar)
        {
            if (fovy <= 0 || fovy > Math.PI)
                throw new ArgumentOutOfRangeException(nameof(fovy));
            if (aspect <= 0)
                throw new ArgumentOutOfRangeException(nameof(aspect));
            if (depthNear <= 0)
                throw new ArgumentOutOfRangeException(nameof(depthNear));
            if (depthFar <= 0)
                throw new ArgumentOutOfRangeException(nameof(depthFar));
            if (depthNear >= depthFar)
                throw new ArgumentOutOfRangeException(nameof(depthNear));
            float f = 1.0f / (float)Math.Tan(fovy / 2);
            return new Matrix4(
                f / aspect, 0, 0, 0,
                0, f, 0, 0,
                0, 0, (depthFar + depthNear) / (depthNear - depthFar), -1,
                0, 0, 2 * depthFar * depthNear / (depthNear - depthFar), 0);
        }

        /// <summary>The glOrtho projection centred on the view axis (transposed for row vectors).</summary>
        public static Matrix4 CreateOrthographic(float width, float height, float depthNear, float depthFar)
        {
            float invDepth = 1.0f / (depthFar - depthNear);
            return new Matrix4(
                2 / width, 0, 0, 0,
                0, 2 / height, 0, 0,
                0, 0, -2 * invDepth, 0,
                0, 0, -(depthFar + depthNear) * invDepth, 1);
        }

        /// <summary>The gluLookAt view matrix (transposed for row vectors).</summary>
        public static Matrix4 LookAt(Vector3 eye, Vector3 target, Vector3 up)
        {
            Vector3 z = Vector3.Normalize(eye - target);
            Vector3 x = Vector3.Normalize(Vector3.Cross(up, z));
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix4(
                x.X, y.X, z.X, 0,
                x.Y, y.Y, z.Y, 0,
                x.Z, y.Z, z.Z, 0,
                -Vector3.Dot(x, eye), -Vector3.Dot(y, eye), -Vector3.Dot(z, eye), 1);
        }

        public static Matrix4 LookAt(float eyeX, float eyeY, float eyeZ, float targetX, float targetY, float targetZ,
            float upX, float upY, float upZ) =>
            LookAt(new Vector3(eyeX, eyeY, eyeZ), new Vector3(targetX, targetY, targetZ), new Vector3(upX, upY, upZ));

        public static bool operator ==(Matrix4 a, Matrix4 b) => a.Equals(b);
        public static bool operator !=(Matrix4 a, Matrix4 b) => !a.Equals(b);

        public bool Equals(Matrix4 other) => Row0 == other.Row0 && Row1 == other.Row1 && Row2 == other.Row2 && Row3 == other.Row3;
        public override bool Equals(object obj) => obj is Matrix4 m && Equals(m);
        public override int GetHashCode() => (((Row0.GetHashCode() * 397) ^ Row1.GetHashCode()) * 397 ^ Row2.GetHashCode()) * 397 ^ Row3.GetHashCode();
        public override string ToString() => $"{Row0}\n{Row1}\n{Row2}\n{Row3}";
    }

    /// <summary>An RGBA colour with float channels from 0 to 1.</summary>
    [Serializable]
    public struct Color4 : IEquatable<Color4>
    {
        public float R;
        public float G;
        public float B;
        public float A;

        public Color4(float r, float g, float b, float a) { R = r; G = g; B = b; A = a; }

        public Color4(byte r, byte g, byte b, byte a)
        {
            R = r / 255f; G = g / 255f; B = b / 255f; A = a / 255f;
        }

        public static Color4 Transparent => new Color4(255, 255, 255, 0);
        public static Color4 Black => new Color4(0, 0, 0, 255);
        public static Color4 Orange => new Color4(255, 165, 0, 255);

        public static explicit operator Color4(System.Drawing.Color color) => new Color4(color.R, color.G, color.B, color.A);

        public static explicit operator System.Drawing.Color(Color4 color) => System.Drawing.Color.FromArgb(
            (int)(color.A * 255), (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));

        public static bool operator ==(Color4 a, Color4 b) => a.Equals(b);
        public static bool operator !=(Color4 a, Color4 b) => !a.Equals(b);

        public bool Equals(Color4 other) => R == other.R && G == other.G && B == other.B && A == other.A;
        public override bool Equals(object obj) => obj is Color4 c && Equals(c);
        public override int GetHashCode() => (((R.GetHashCode() * 397) ^ G.GetHashCode()) * 397 ^ B.GetHashCode()) * 397 ^ A.GetHashCode();
        public override string ToString() => $"{{(R, G, B, A) = ({R}, {G}, {B}, {A})}}";
    }
}
