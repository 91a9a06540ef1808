/*
 * Holds a single shared constant, Epsilon, set to 1e-7.
 */
namespace Selratia.Compute.Abstractions.Constants;

public class Constants {
    public const double Epsilon = 0.0000001;
}
