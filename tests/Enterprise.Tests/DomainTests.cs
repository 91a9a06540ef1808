using System;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Constants;
using Selratia.ImportExportTools.Abstractions.Dtos;
using Selratia.Spectrometer.Abstractions.Constants;
using Xunit;

namespace Enterprise.Tests
{
    public class DomainRuleTests
    {
        [Fact]
        public void EachInstrumentGoesToItsOwnComputeModelAndRetiredOnesToUnknown()
        {
            // Instruments with a driver of their own map to the compute model of that driver, and
            // the two retired Spectro models must not be mistaken for a current one.
            Assert.Equal(SpectrometerModelEnum.TordeTro, InstrumentType.SELREREL_LABSCAN_XE.ToCompute());
            Assert.Equal(SpectrometerModelEnum.CylaRia, InstrumentType.SELVERA_SF600.ToCompute());
            Assert.Equal(SpectrometerModelEnum.MelvatiaSF500, InstrumentType.SELVERA_SF500.ToCompute());
            Assert.Equal(SpectrometerModelEnum.Unknown, InstrumentType.Selvera100.ToCompute());
        }

        [Fact]
        public void ImportedIlluminantObserverCodesGiveTheSharedPairsAndUndefinedIsRejected()
        {
            Assert.Same(StdIlluminantObserver.D65TenDegree, StdIlluminantObserver.From(ImportExportIlluminantObserver.D65Ten));
            Assert.Same(StdIlluminantObserver.LedB1TwoDegree, StdIlluminantObserver.From(ImportExportIlluminantObserver.LedB1Two));
            Assert.Throws<NotSupportedException>(() => StdIlluminantObserver.From(ImportExportIlluminantObserver.Undefined));
        }
    }
}

namespace Enterprise.Tests
{
    using System;
    using Selratia.Specify.Domain.Enums;
    using Selratia.Specify.Infrastructure.Constants;
    using Xunit;

    public class SpecifyInfrastructureTests
    {
        // IlluminantObserverType.GetIlluminantObserver turns the stored illuminant name and
        // observer of a standard's limits into the illuminant/observer pair of its tolerances.
        [Fact]
        public void ObserverTwoSelectsTheTwoDegreeMemberAndAnyOtherObserverTheTenDegreeOne()
        {
            Assert.Equal(IlluminantObserver.D65Two, IlluminantObserverType.GetIlluminantObserver("D65", 2));
            Assert.Equal(IlluminantObserver.D65Ten, IlluminantObserverType.GetIlluminantObserver("D65", 10));
            // The LED members are numbered Ten before Two; the pair must still go by name.
            Assert.Equal(IlluminantObserver.LedB1Two, IlluminantObserverType.GetIlluminantObserver("LedB1", 2));
            Assert.Equal(IlluminantObserver.HorizonTen, IlluminantObserverType.GetIlluminantObserver("Horizon", 10));
        }

        [Fact]
        public void UnknownIlluminantOrMissingObserverIsRejected()
        {
            Assert.Throws<NotImplementedException>(() => IlluminantObserverType.GetIlluminantObserver("d65", 2));
            Assert.Throws<NotImplementedException>(() => IlluminantObserverType.GetIlluminantObserver("D65", null));
        }
    }
}

namespace Enterprise.Tests
{
    using Xunit;
    using Selratia.Domain.DomainMethods.SampleAggregate;
    using DomainSample = Selratia.Domain.DbEntities.SampleAggregate.Sample;
    using DomainMeasurement = Selratia.Domain.DbEntities.SampleAggregate.Measurement;
    using DomainOverwhiteSpectrum = Selratia.Domain.DbEntities.SampleAggregate.OverwhiteSpectrum;
    using DomainOverblackSpectrum = Selratia.Domain.DbEntities.SampleAggregate.OverblackSpectrum;

    public class DomainAggregateTests
    {
        // SampleExtensions.SetRenderCorrection (used by the recipe calculation and batch
        // correction code): the correction goes on every over-white spectrum and its paired
        // over-black spectrum, the offset on the sample itself.
        [Fact]
        public void SetRenderCorrectionWritesSpectraAndSampleOffset()
        {
            var sample = new DomainSample();
            var measurement = new DomainMeasurement();
            var withBlack = new DomainOverwhiteSpectrum();
            var black = new DomainOverblackSpectrum();
            withBlack.SetOverblackSpectrum(black);
            var withoutBlack = new DomainOverwhiteSpectrum();
            measurement.AddOverWhiteSpectrum(withBlack);
            measurement.AddOverWhiteSpectrum(withoutBlack);
            sample.AddMeasurement(measurement);

            sample.SetRenderCorrection(1.25, 0.5);

            Assert.Equal(1.25, withBlack.InstrumentCorrection);
            Assert.Equal(1.25, black.InstrumentCorrection);
            Assert.Equal(1.25, withoutBlack.InstrumentCorrection);
            Assert.Equal(0.5, sample.RenderCorrection);
            Assert.Equal(1.25, sample.InstrumentCorrection);
        }
    }
}
