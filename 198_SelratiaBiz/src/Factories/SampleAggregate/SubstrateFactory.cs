/*
 * Builds Substrate entities, each starting from the base factory's blank instance. The abstract
 * sample factory fills or copies the fields shared by all samples, and this factory adds
 * technology and substrate factor. The public value overloads differ only in the sample type they
 * pass to the private Create, either Backing or Calibration_Backing. The ideal white substrate is
 * built from a condition made for the given format and a measurement from the measurement factory,
 * then goes through the Backing path.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Tracking;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Factories.SampleAggregate
{
    /// <summary>
    /// Creates substrates (sample type Backing) and calibration substrates (Calibration_Backing):
    /// empty, from values, as copies, from a colour quality job's substrate, or as an ideal white
    /// substrate that reflects 100% at every wavelength.
    /// </summary>
    public class SubstrateFactory : EntityFactoryBase<Substrate>, ISubstrateFactory
    {
        /// <summary>
        /// Fills or copies the fields common to all samples, so this factory sets only Technology,
        /// SubstrateFactor and, where needed, SampleType.
        /// </summary>
        private readonly IAbstractSampleFactory abstractSampleFactory;
        private readonly ISpectrumConditionFactory spectrumConditionFactory;
        private readonly IIfrxImporterMeasurementFactory measurementFactory;

        public SubstrateFactory(IAbstractSampleFactory abstractSampleFactory,
            ISpectrumConditionFactory spectrumConditionFactory,
            IIfrxImporterMeasurementFactory measurementFactory)
        {
            this.abstractSampleFactory = abstractSampleFactory;
            this.spectrumConditionFactory = spectrumConditionFactory;
            this.measurementFactory = measurementFactory;
        }

        /// <summary>
        /// One measurement whose spectrum is 1.0 (100% reflectance) at each value of the format.
        /// </summary>
        public Substrate Create100PercentWhiteSubstrate(SpectrumFormat spectrumFormat)
        {
            // For example, a format whose ValuesCount is 31 gives an array of 31 ones.
            var spectrum = Enumerable.Repeat(1.0, spectrumFormat.ValuesCount).ToArray();
            var condition = spectrumConditionFactory.CreateWildcardSpectrumCondition(spectrumFormat);
            // One spectrum and an empty second list are passed. The measurement takes its own
            // UtcNow time, separate from the now used below.
            var measurement = measurementFactory.Create(condition, new List<double[]> { spectrum }, new List<double[]>(),
                DateTime.UtcNow);
            var now = DateTime.UtcNow;
            // Name is "100%", MyId and memo are empty, and status is Undefined. The creation and
            // modification dates share one instant.
            return CreateSubstrate("", "100%", "", SampleLifeCycleStatus.Undefined, new List<Measurement> { measurement },
                null, null, now, now, null, null, null);
        }

        public Substrate CreateSubstrate(Substrate substrate)
        {
            // Fails before anything is created when substrate is null.
            NullCheck(substrate, nameof(substrate));
            var newSubstrate = Create();
            // Copy fills the shared fields first. Technology and SubstrateFactor are then taken
            // from the source substrate.
            abstractSampleFactory.Copy(newSubstrate, substrate);
            newSubstrate.Technology = substrate.Technology;
            newSubstrate.SubstrateFactor = substrate.SubstrateFactor;
            return newSubstrate;
        }

        public Substrate CreateSubstrate(JobSubstrate jobSubstrate)
        {
            NullCheck(jobSubstrate, nameof(jobSubstrate));
            var substrate = Create();
            // Copies from the job substrate's measurement with amount type Concentration. The
            // sample type is then set to Backing, whatever the copy left there.
            abstractSampleFactory.Copy(substrate, jobSubstrate.Measurement, AmountTypeEnum.Concentration);
            substrate.SampleType = (int)SAMPLE_TYPE.Backing;
            return substrate;
        }

        public Substrate CreateSubstrate(string myId, string name, string memo, SampleLifeCycleStatus status,
            IList<Measurement> measurements, SAMPLE_TECHNOLOGY? sampleTechnology, double? substrateFactor,
            DateTime? creationDate, DateTime? modificationDate, double? contrast, BlobSample blobSample,
            Dictionary<string, DomainCustomProperty> customProperties)
        {
            return Create(SAMPLE_TYPE.Backing, myId, name, memo, status, measurements, sampleTechnology,
                substrateFactor, creationDate, modificationDate, contrast, blobSample, customProperties);
        }

        public Substrate CreateCalibrationSubstrate(string myId, string name, string memo,
            SampleLifeCycleStatus status, IList<Measurement> measurements, SAMPLE_TECHNOLOGY? sampleTechnology,
            double? substrateFactor, DateTime? creationDate, DateTime? modificationDate, double? contrast,
            BlobSample blobSample, Dictionary<string, DomainCustomProperty> customProperties)
        {
            // Same path as CreateSubstrate, with type Calibration_Backing in place of Backing.
            return Create(SAMPLE_TYPE.Calibration_Backing, myId, name, memo, status, measurements, sampleTechnology,
                substrateFactor, creationDate, modificationDate, contrast, blobSample, customProperties);
        }

        public Substrate CreateSubstrate()
        {
            var substrate = Create();
            // Sample type is the only field set, so everything else keeps the blank entity's
            // values.
            substrate.SampleType = (int)SAMPLE_TYPE.Backing;
            return substrate;
        }

        /// <summary>
        /// A missing creation date means now.
        /// </summary>
        private Substrate Create(SAMPLE_TYPE sampleType, string myId, string name, string memo,
            SampleLifeCycleStatus status, IList<Measurement> measurements, SAMPLE_TECHNOLOGY? sampleTechnology,
            double? substrateFactor, DateTime? creationDate, DateTime? modificationDate, double? contrast,
            BlobSample blobSample, Dictionary<string, DomainCustomProperty> customProperties)
        {
            var substrate = Create();
            // A null creationDate becomes the current UTC time, while a null modificationDate is
            // passed on as null.
            abstractSampleFactory.Set(substrate, sampleType, myId, name, memo, creationDate ?? DateTime.UtcNow,
                modificationDate, status, measurements, contrast, blobSample, customProperties);
            // Technology and factor may be null and are stored as given.
            substrate.Technology = sampleTechnology;
            substrate.SubstrateFactor = substrateFactor;
            return substrate;
        }
    }
}
