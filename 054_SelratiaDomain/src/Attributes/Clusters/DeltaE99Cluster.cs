/*
 * Immutable set of six DeltaE99 results: the total difference plus the L, a, b, C and H
 * components. The constructor is internal, so only this assembly creates it.
 */
namespace Selratia.Domain.Attributes.Clusters;

public class DeltaE99Cluster
{
    internal DeltaE99Cluster ( double deltaE99, double deltaL99, double deltaA99, double deltaB99, double deltaC99, double deltaH99 )
    {
        DeltaE99 = deltaE99;
        DeltaL99 = deltaL99;
        DeltaA99 = deltaA99;
        DeltaB99 = deltaB99;
        DeltaC99 = deltaC99;
        DeltaH99 = deltaH99;
    }

    public double DeltaE99 { get; }
    public double DeltaL99 { get; }
    public double DeltaA99 { get; }
    public double DeltaB99 { get; }
    public double DeltaC99 { get; }
    public double DeltaH99 { get; }
}
