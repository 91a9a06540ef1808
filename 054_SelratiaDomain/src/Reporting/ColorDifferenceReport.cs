/*
 * Computes the colour difference between two samples at construction and exposes it as
 * IColorDifferenceData. Calculators, the instrument type service and the logger come from the
 * service locator as field initializers. These run before the constructor body, so both
 * constructor branches can use them. The constructor stores one IColorDifference, and the
 * delegating getters below read from it.
 */
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.Domain.Reporting
{
    public class ColorDifferenceReport : IColorDifferenceData
    {
        private readonly IColorDifference colorDifference;
        private readonly IColorDifferenceCalculator colorDifferenceCalculator = ObjectFactory.Create<IColorDifferenceCalculator>();
        private readonly IColorCoordinateCalculator colorCoordinateCalculator = ObjectFactory.Create<IColorCoordinateCalculator>();
        private readonly IInstrumentTypeService instrumentTypeService = ObjectFactory.Create<IInstrumentTypeService>();
        private readonly IColibriLogger logger = ObjectFactory.CreateLogger<ColorDifferenceReport>();

        public ColorDifferenceReport(AbstractSample sample1, AbstractSample sample2)
        {
            // Null input does not throw. An error is logged and a difference of a NaN Lab
            // coordinate against itself is stored, so colorDifference is never null and the
            // getters below stay readable.
            if (sample1 == null || sample2 == null)
            {
                logger.Error("Cannot create color difference report, one of the samples is null.");
                IColorCoordinate nanColorCoordinate = colorCoordinateCalculator.ColorCoordFromLab(double.NaN, 
                                                                                                  double.NaN, 
                                                                                                  double.NaN, 
                                                                                                  Spectrometer.Abstractions.Constants.BandpassCorrectedState.NotCorrected);
                colorDifference = colorDifferenceCalculator.ColorDifference(nanColorCoordinate, nanColorCoordinate);
                return;
            }

            // Requires sample1 to have at least one measurement, and that measurement at least one
            // over-white spectrum; the first of each is the reference.
            Measurement measurementSample1 = sample1.Measurements[0];
            // Sample2's measurement is picked to be compatible, preferring the spectrum condition
            // of sample1's first over-white spectrum so both sides are measured alike where
            // possible.
            Measurement measurementSample2 = sample2.GetCompatibleSpectrumMeas(slot: null, preferredSpectrumConditionSlot: measurementSample1.SpectraOverWhite[0].SpectrumCondition,
                                                                               instrumentTypeService: instrumentTypeService);
            // The colour values come from each measurement's default spectrum; SpectraOverWhite[0]
            // above served only to steer the choice of sample2's measurement.
            OverwhiteSpectrum overwhiteSpectrum1 = measurementSample1.GetDefaultSpectrum();
            OverwhiteSpectrum overwhiteSpectrum2 = measurementSample2.GetDefaultSpectrum();

            IColorCoordinate coordinatesSample1 = colorCoordinateCalculator.ColorCoordFromSpectrum(overwhiteSpectrum1);
            IColorCoordinate coordinatesSample2 = colorCoordinateCalculator.ColorCoordFromSpectrum(overwhiteSpectrum2);
            colorDifference = colorDifferenceCalculator.ColorDifference(coordinatesSample1, coordinatesSample2);
        }

        public string Illuminant => this.colorDifference.Illuminant;
        public int Observer => this.colorDifference.Observer;
        public double dL => this.colorDifference.dL;
        public double da => this.colorDifference.da;
        public double db => this.colorDifference.db;
        public double dC => this.colorDifference.dC;
        public double dH => this.colorDifference.dH;
        public double dE => this.colorDifference.dE;
        /// <summary>
        /// Several report names differ from the source members: CMC maps DeltaCMC, FMC2 maps Fmc2,
        /// and E00 maps DeltaE2000.
        /// </summary>
        public double CMC => this.colorDifference.DeltaCMC;
        public double FMC2 => this.colorDifference.Fmc2;
        public double E94 => this.colorDifference.E94;
        public double E00 => this.colorDifference.DeltaE2000;

        public double IndexOfMetamerism { get; }
        public double ColorInconstancyIndex { get; }
        /// <summary>
        /// The Hunter getters mix sources: dE_Hunter and da_Hunter read the SelreRel members, while
        /// dab_Hunter, dL_Hunter and db_Hunter read the Hunter ones.
        /// </summary>
        public double dE_Hunter => this.colorDifference.SelreRelDeltaE;
        public double dab_Hunter => this.colorDifference.HunterDeltaAb;
        public double dL_Hunter => this.colorDifference.HunterDeltaL;
        public double da_Hunter => this.colorDifference.SelreRelDeltaA;
        public double db_Hunter => this.colorDifference.HunterDeltaB;
        public double dX => this.colorDifference.DeltaX;
        public double dY => this.colorDifference.DeltaY;
        public double dZ => this.colorDifference.DeltaZ;
        public double? MetamerismIndex1 { get; }
        public double? MetamerismIndex2 { get; }
        public double? MetamerismIndex3 { get; }
        public string MetamerismIndex1Illuminant { get; }
        public string MetamerismIndex2Illuminant { get; }
        public string MetamerismIndex3Illuminant { get; }
        public int? MetamerismIndex1Observer { get; }
        public int? MetamerismIndex2Observer { get; }
        public int? MetamerismIndex3Observer { get; }
    }
}
