// Stand-in for BEPUphysics (not served by any registry): a 3x3 rotation matrix and a rigid
// transform, with the members the engine calls.
using Microsoft.Xna.Framework;

namespace BEPUphysics.MathExtensions
{
    public struct Matrix3X3
    {
        public float M11, M12, M13, M21, M22, M23, M31, M32, M33;

        public static Matrix3X3 CreateFromQuaternion(Quaternion quaternion)
        {
            Matrix m = Matrix.CreateFromQuaternion(quaternion);
            return new Matrix3X3 { M11 = m.M11, M12 = m.M12, M13 = m.M13, M21 = m.M21, M22 = m.M22, M23 = m.M23, M31 = m.M31, M32 = m.M32, M33 = m.M33 };
        }

        /// <summary>
        /// Row vector times matrix, as XNA's Vector3.Transform does.
        /// </summary>
        public static Vector3 Transform(Vector3 v, Matrix3X3 m)
        {
            return new Vector3(
                v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31,
                v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32,
                v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33);
        }
    }

    public struct RigidTransform
    {
        public Vector3 Position;
        public Quaternion Orientation;

        public RigidTransform(Vector3 position, Quaternion orientation)
        {
            Position = position;
            Orientation = orientation;
        }

        public Matrix OrientationMatrix
        {
            get { return Matrix.CreateFromQuaternion(Orientation); }
        }
    }
}
