namespace Selratia.Icc.Functions.Common;

/// <summary>
/// A vector of doubles of fixed dimension. Add, Subtract and Multiply return new vectors and
/// leave the operands unchanged; the indexer reads and writes single components.
/// </summary>
public class Vector
{
    private readonly double[] values;

    /// <summary>
    /// A zero vector of the given dimension.
    /// </summary>
    public Vector(int nDimensions)
    {
        values = new double[nDimensions];
    }

    public int NDimensions => values.Length;

    public double this[int i]
    {
        get => values[i];
        set => values[i] = value;
    }

    public Vector Add(Vector other)
    {
        CheckDimensions(other);
        var result = new Vector(NDimensions);
        for (var i = 0; i < NDimensions; i++)
            result[i] = values[i] + other[i];
        return result;
    }

    public Vector Subtract(Vector other)
    {
        CheckDimensions(other);
        var result = new Vector(NDimensions);
        for (var i = 0; i < NDimensions; i++)
            result[i] = values[i] - other[i];
        return result;
    }

    public Vector Multiply(double factor)
    {
        var result = new Vector(NDimensions);
        for (var i = 0; i < NDimensions; i++)
            result[i] = values[i] * factor;
        return result;
    }

    public double DotProduct(Vector other)
    {
        CheckDimensions(other);
        var sum = 0.0;
        for (var i = 0; i < NDimensions; i++)
            sum += values[i] * other[i];
        return sum;
    }

    private void CheckDimensions(Vector other)
    {
        if (other.NDimensions != NDimensions)
            throw new ArgumentException($"Dimension mismatch: {NDimensions} and {other.NDimensions}.", nameof(other));
    }
}
