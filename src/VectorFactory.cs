/// <summary>
/// Returns a new ECvec at (0, 0) on every call.
/// </summary>
class VectorFactory
{
    public static ECvec CreateZero()
    {
        return new ECvec(0, 0);
    }
}
