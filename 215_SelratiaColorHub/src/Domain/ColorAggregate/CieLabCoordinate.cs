/*
 * Holds one CIE L*a*b* reading together with chroma, hue and the illuminant/observer it was taken
 * under. L, a and b can only be set through a constructor, while C, H and IlluminantObserver stay
 * publicly settable. C and H are stored as given and are never derived from or checked against a
 * and b.
 */
namespace Selratia.ColorHub.Domain.ColorAggregate;

public class CieLabCoordinate
{
    public CieLabCoordinate(Guid id, double ciel, double ciea, double cieb, double c, double h, IlluminantObserverEnum illuminantObserver)
    {
        Id = id;
        Ciel = ciel;
        Ciea = ciea;
        Cieb = cieb;
        C = c;
        H = h;
        IlluminantObserver = illuminantObserver;
    }
    /// <summary>
    /// Without an id, a new sequential Guid is generated, so two coordinates built from identical
    /// values still get different ids.
    /// </summary>
    public CieLabCoordinate(double ciel, double ciea, double cieb, double c, double h, IlluminantObserverEnum illuminantObserver)
        : this(SequentialGuidCreatorStatic.NewGuid(), ciel, ciea, cieb, c, h, illuminantObserver)
    {
    }
    public Guid Id { get; private set; }
    public double Ciel { get; private set; }
    public double Ciea { get; private set; }
    public double Cieb { get; private set; }
    public double C { get; set; }
    public double H { get; set; }
    public IlluminantObserverEnum IlluminantObserver { get; set; }
}
