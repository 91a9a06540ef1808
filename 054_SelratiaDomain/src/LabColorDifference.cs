/*
 * Holds six color-difference components as plain settable doubles. The parameterless constructor
 * leaves them all at zero, and the other one assigns them in the order E, L, A, B, C, H.
 */
using System. ComponentModel;

namespace Selratia.Domain.Tuples;

public class LabColorDifference
{
    public LabColorDifference() { }

    public LabColorDifference(double deltaE, double deltaL, double deltaA, double deltaB, double deltaC, double deltaH) : this()
    {
        DeltaE = deltaE;
        DeltaL = deltaL;
        DeltaA = deltaA;
        DeltaB = deltaB;
        DeltaC = deltaC;
        DeltaH = deltaH;
    }

    public double DeltaE { get; set; }

    public double DeltaL { get; set; }

    public double DeltaA { get; set; }

    public double DeltaB { get; set; }

    public double DeltaC { get; set; }

    public double DeltaH { get; set; }
}
