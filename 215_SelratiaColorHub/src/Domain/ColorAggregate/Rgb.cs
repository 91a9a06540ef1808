/*
 * Holds an RGB triple with value equality: two instances are equal when R, G and B all match. The
 * == and != operators go through object.Equals, which also handles null on either side.
 */
namespace Selratia.ColorHub.Domain.ColorAggregate;

public class Rgb(int r, int g, int b) : IEquatable<Rgb>
{
    public int R { get; init; } = r;
    public int G { get; init; } = g;
    public int B { get; init; } = b;

    /// <summary>
    /// A null argument is never equal; the same reference is equal without checking components.
    /// </summary>
    public bool Equals(Rgb? other)
    {
        if (other == null)
        {
            return false;
        }
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return R == other.R && G == other.G && B == other.B;
    }

    public override bool Equals(object? o)
    {
        if (o is Rgb other && R == other.R && G == other.G && B == other.B)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Combines the same three components that Equals compares, so equal colors produce equal
    /// hashes.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCode.Combine(R, G, B);
    }

    public static bool operator ==(Rgb left, Rgb right)
    {
        return object.Equals(left, right);
    }

    public static bool operator !=(Rgb left, Rgb right)
    {
        return !object.Equals(left, right);
    }
}
