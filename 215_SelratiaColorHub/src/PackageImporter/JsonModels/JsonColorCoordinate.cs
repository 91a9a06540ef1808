/*
 * Holds one set of color coordinates tagged with the IlluminantObserver they belong to.
 * JsonRecipeMapper turns these into recipe coordinates through JsonColorCoordinateMapper, and the
 * constructor stores the six values unchanged.
 */
using Selratia.ColorHub.Domain.ColorAggregate;
namespace Selratia.ColorHub.PackageImporter.JsonModels
{
    public class JsonColorCoordinate
    {

        public JsonColorCoordinate(double ciel, double ciea, double cieb, double c, double h, IlluminantObserverEnum illuminantObserver)
        {
            Ciel = ciel;
            Ciea = ciea;
            Cieb = cieb;
            C = c;
            H = h;
            IlluminantObserver = illuminantObserver;
        }
        public double Ciel { get; set; }
        public double Ciea { get; set; }
        public double Cieb { get; set; }
        public double C { get; set; }
        public double H { get; set; }
        public IlluminantObserverEnum IlluminantObserver { get; set; }
    }
}
