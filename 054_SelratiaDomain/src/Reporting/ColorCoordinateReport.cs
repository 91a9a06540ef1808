/*
 * Adapts one over-white spectrum into IColorCoordinateData. The constructor resolves an
 * IColorCoordinateCalculator through the service locator, computes the coordinates once and keeps
 * them. Every colorimetric getter then reads that stored result, so repeated reads do no
 * recomputation. The raw spectral data is wrapped separately in a SpectrumReport.
 */
namespace Selratia.Domain.Reporting
{
    using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
    using Selratia.Domain.DbEntities.SampleAggregate;
    using Selratia.Domain.DomainMethods.SampleAggregate;
    using Selratia.Domain.Interfaces.Biz.Reporting;
    using Selratia.Domain.Interfaces.Computation;

    internal class ColorCoordinateReport : IColorCoordinateData
    {
        private readonly IColorCoordinate colorCoordinate;
        private readonly OverwhiteSpectrum overwhiteSpectrum;

        public ColorCoordinateReport(OverwhiteSpectrum overwhiteSpectrum)
        {
            this.overwhiteSpectrum = overwhiteSpectrum;
            IColorCoordinateCalculator colorCoordinateCalculator = ObjectFactory.Create<IColorCoordinateCalculator>();
            // Computed eagerly, so a calculator failure surfaces when the report is constructed
            // rather than when a property is read.
            this.colorCoordinate = colorCoordinateCalculator.ColorCoordFromSpectrum(this.overwhiteSpectrum);
            SpectrumData = new SpectrumReport(overwhiteSpectrum.SpectralData);
        }

        public string Illuminant => this.colorCoordinate.StdIlluminant;
        public int Observer => this.colorCoordinate.StdObserver;
        public double L => this.colorCoordinate.L;
        public double a => this.colorCoordinate.a;
        public double b => this.colorCoordinate.b;
        public double C => this.colorCoordinate.C;
        public double h => this.colorCoordinate.h;
        public double X => this.colorCoordinate.X;
        public double Y => this.colorCoordinate.Y;
        public double Z => this.colorCoordinate.Z;
        public double x => this.colorCoordinate.x;
        public double y => this.colorCoordinate.y;
        public double L_hunter => this.colorCoordinate.LHunter;
        public double a_hunter => this.colorCoordinate.aHunter;
        public double b_hunter => this.colorCoordinate.bHunter;
        public double Contrast => this.colorCoordinate.Contrast;
        /// <summary>
        /// When the spectrum condition has a geometry type, the name is that type's display string
        /// for this spectrum's Sequence; a null geometry gives an empty string rather than null.
        /// </summary>
        public string Name => this.overwhiteSpectrum.SpectrumCondition.GeometryType is { } geometryType ? geometryType.GetDisplayString(overwhiteSpectrum.Sequence) : string.Empty;
        public ISpectrumData SpectrumData { get; }
    }
}
