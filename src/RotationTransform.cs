/*
 * Wraps an XNA matrix that rotates points about the Z axis. SetRotation builds the matrix from an
 * angle, and the two transform methods apply it either in place or into a separate result.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
internal struct RotationTransform
{
    public Matrix matrix;

    /// <summary>
    /// With angle θ, (x, y) becomes (x cos θ − y sin θ, x sin θ + y cos θ); for example, (0, 32) at
    /// π/2 becomes (−32, 0).
    /// </summary>
    public void TransformPoint(ref ECvec point)
    {
        Vector3 vector = new Vector3(point.X, point.Y, point.Z);
        vector = Vector3.Transform(vector, this.matrix);
        point.X = vector.X;
        point.Y = vector.Y;
        point.Z = vector.Z;
    }

    public void TransformPointTo(ECvec point, ref ECvec result)
    {
        Vector3 vector = new Vector3(point.X, point.Y, point.Z);
        vector = Vector3.Transform(vector, this.matrix);
        result.X = vector.X;
        result.Y = vector.Y;
        result.Z = vector.Z;
    }

    public void SetRotation(float angle)
    {
        Matrix.CreateRotationZ(angle, out this.matrix);
    }
}
