// Stand-in for Managed DirectX 9, which cannot be had here: the vector, matrix and colour maths
// the game computes with.
using System;
using System.Drawing;

namespace Microsoft.DirectX
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }
        public static Vector2 operator *(Vector2 a, float s) { return new Vector2(a.X * s, a.Y * s); }

        public static Vector2 Normalize(Vector2 v)
        {
            float len = (float)Math.Sqrt(v.X * v.X + v.Y * v.Y);
            return new Vector2(v.X / len, v.Y / len);
        }
    }

    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }

        /// <summary>
        /// Dot, Cross and Normalize are internal in this stub, whereas the library's Vector3 offers
        /// them publicly, so only this stub's own assembly can call them.
        /// </summary>
        internal static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        internal static Vector3 Normalize(Vector3 v)
        {
            float len = (float)Math.Sqrt(Dot(v, v));
            return new Vector3(v.X / len, v.Y / len, v.Z / len);
        }
    }

    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }
    }

    /// <summary>
    /// Row-major 4x4 matrix for row vectors, as Direct3D uses them.
    /// </summary>
    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        public static Matrix Identity
        {
            get
            {
                Matrix m = new Matrix();
                m.M11 = m.M22 = m.M33 = m.M44 = 1;
                return m;
            }
        }

        /// <summary>
        /// Rotation by angle radians about the normalized axis (Rodrigues' formula).
        /// </summary>
        public static Matrix RotationAxis(Vector3 axis, float angle)
        {
            Vector3 a = Vector3.Normalize(axis);
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle), t = 1 - c;
            Matrix m = Identity;
            m.M11 = t * a.X * a.X + c;
            m.M12 = t * a.X * a.Y + s * a.Z;
            m.M13 = t * a.X * a.Z - s * a.Y;
            m.M21 = t * a.X * a.Y - s * a.Z;
            m.M22 = t * a.Y * a.Y + c;
            m.M23 = t * a.Y * a.Z + s * a.X;
            m.M31 = t * a.X * a.Z + s * a.Y;
            m.M32 = t * a.Y * a.Z - s * a.X;
            m.M33 = t * a.Z * a.Z + c;
            return m;
        }

        /// <summary>
        /// Left-handed view matrix: the camera at eye looks toward target.
        /// </summary>
        public static Matrix LookAtLH(Vector3 eye, Vector3 target, Vector3 up)
        {
            Vector3 z = Vector3.Normalize(target - eye);
            Vector3 x = Vector3.Normalize(Vector3.Cross(up, z));
            Vector3 y = Vector3.Cross(z, x);
            Matrix m = Identity;
            m.M11 = x.X; m.M12 = y.X; m.M13 = z.X;
            m.M21 = x.Y; m.M22 = y.Y; m.M23 = z.Y;
            m.M31 = x.Z; m.M32 = y.Z; m.M33 = z.Z;
            m.M41 = -Vector3.Dot(x, eye);
            m.M42 = -Vector3.Dot(y, eye);
            m.M43 = -Vector3.Dot(z, eye);
            return m;
        }

        /// <summary>
        /// Left-handed perspective projection from a vertical field of view.
        /// </summary>
        public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float znearPlane, float zfarPlane)
        {
            float yScale = 1 / (float)Math.Tan(fieldOfViewY / 2);
            Matrix m = new Matrix();
            m.M11 = yScale / aspectRatio;
            m.M22 = yScale;
            m.M33 = zfarPlane / (zfarPlane - znearPlane);
            m.M34 = 1;
            m.M43 = -znearPlane * zfarPlane / (zfarPlane - znearPlane);
            return m;
        }
    }
}

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// A colour as four floats from 0 to 1.
    /// </summary>
    public struct ColorValue
    {
        public float Red;
        public float Green;
        public float Blue;
        public float Alpha;

        public ColorValue(float red, float green, float blue) : this(red, green, blue, 1) { }

        public ColorValue(float red, float green, float blue, float alpha)
        {
            Red = red;
            Green = green;
            Blue = blue;
            Alpha = alpha;
        }

        public static ColorValue FromColor(Color color)
        {
            return new ColorValue(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
        }

        public static ColorValue FromArgb(int argb)
        {
            return FromColor(Color.FromArgb(argb));
        }

        public int ToArgb()
        {
            return (Byte(Alpha) << 24) | (Byte(Red) << 16) | (Byte(Green) << 8) | Byte(Blue);
        }

        public Color ToColor()
        {
            return Color.FromArgb(ToArgb());
        }

        static int Byte(float f)
        {
            return (int)Math.Round(Math.Min(1, Math.Max(0, f)) * 255);
        }
    }

    public static class ColorOperator
    {
        public static ColorValue Lerp(ColorValue a, ColorValue b, float s)
        {
            return new ColorValue(
                a.Red + (b.Red - a.Red) * s,
                a.Green + (b.Green - a.Green) * s,
                a.Blue + (b.Blue - a.Blue) * s,
                a.Alpha + (b.Alpha - a.Alpha) * s);
        }

        public static int Lerp(int a, int b, float s)
        {
            return Lerp(ColorValue.FromArgb(a), ColorValue.FromArgb(b), s).ToArgb();
        }
    }
}
