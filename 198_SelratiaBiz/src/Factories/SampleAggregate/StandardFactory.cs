/*
 * Builds Standard entities: empty, as a template, from explicit field values, from a job
 * measurement, or as a copy of another Standard or any Sample. Every filling path ends in Set,
 * which writes the shared sample fields through the abstract sample factory and the static
 * SampleFactory.Set. It then writes the Standard-only offsets, expiration date, whitebase, warning
 * and limits. Copy paths first duplicate measurements, breakdowns and solid recipes through their
 * factories before calling Set. Limits and whitebase are rebuilt inside Set itself. New entities
 * come from the inherited parameterless Create before any values are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Tracking;
using JetBrains.Annotations;
using Selratia.Framework.Architecture;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using SAMPLE_TYPE = Selratia.Domain.Constants.SAMPLE_TYPE;

namespace Selratia.Biz.Factories.SampleAggregate
{
    /// <summary>
    /// <see cref="IStandardFactory"/>
    /// </summary>
    public class StandardFactory : EntityFactoryBase<Standard>, IStandardFactory
    {
        /// <summary>
        /// Typed as the concrete class so its Create(jobMeasurement, amountTypeEnum) can be called.
        /// It is used only by Create(JobMeasurement, AmountTypeEnum).
        /// </summary>
        private readonly SampleFactory sampleFactory;
        private readonly ILimitFactory limitFactory;
        private readonly IAbstractSampleFactory abstractSampleFactory;
        private readonly IWhitebaseFactory whitebaseFactory;
        private readonly ISolidRecipeFactory solidRecipeFactory;
        private readonly IBreakdownFactory breakdownFactory;
        private readonly INewMeasurementFactory measurementFactory;

        [UsedImplicitly]
        public StandardFactory(ISampleFactory sampleFactory,
            ILimitFactory limitFactory, IAbstractSampleFactory abstractSampleFactory, IWhitebaseFactory whitebaseFactory, ISolidRecipeFactory solidRecipeFactory, IBreakdownFactory breakdownFactory,  INewMeasurementFactory measurementFactory
            )
        {
            // The "as" cast leaves this field null when the injected ISampleFactory is not a
            // SampleFactory.
            this.sampleFactory = sampleFactory as SampleFactory; //break cycle
            this.limitFactory = limitFactory;
            this.abstractSampleFactory = abstractSampleFactory;
            this.whitebaseFactory = whitebaseFactory;
            this.solidRecipeFactory = solidRecipeFactory;
            this.breakdownFactory = breakdownFactory;
            this.measurementFactory = measurementFactory;
        }

        /// <summary>
        /// Builds a Standard with empty identifiers, empty collections, a new BlobSample and the
        /// default colorimetry sample type; all optional measurements are null.
        /// </summary>
        public Standard CreateTemplate()
        {
            // One timestamp is read once so creation and modification dates match exactly.
            var creationDate = DateTime.UtcNow;
            var standard = Create(
                "",
                "",
                "",
                creationDate,
                creationDate,
                SampleLifeCycleStatus.Development,
                new List<Measurement>(),
                null,
                new List<Breakdown>(),
                new List<Limit>(),
                new List<SolidRecipe>(),
                ColorimetrySampleType.DEFAULT.Code,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                new BlobSample(),
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null
            );
            // Set after Create so the template sample type is the final value, whatever the Set
            // path assigned before.
            standard.SampleType = (int)SampleType.StandardTemplate.EnumType;
            return standard;
        }

        /// <summary>
        /// Turns a job measurement into a plain Sample first, then converts it to a Standard
        /// through Create(Sample). As a result, the standard starts with no limits.
        /// </summary>
        public Standard Create([NotNull] JobMeasurement jobMeasurement, AmountTypeEnum amountTypeEnum)
        {
            var sample = sampleFactory.Create(jobMeasurement, amountTypeEnum);
            return Create(sample);
        }

        /// <summary>
        /// Fills every field from the arguments through Set. Unlike Set, the modification date is
        /// required here; it is widened to DateTime? when passed on.
        /// </summary>
        public Standard Create(
            string myId,
            string name,
            string memo,
            DateTime creationDate,
            DateTime modificationDate,
            SampleLifeCycleStatus status,
            IList<Measurement> measurements,
            Substrate substrate,
            IList<Breakdown> breakdowns,
            IList<Limit> limits,
            IList<SolidRecipe> solidRecipes,
            COLORIMETRY_SAMPLE_TYPE colorimetrySampleType,
            double? thickness,
            double? viscosity,
            double? topcoat,
            double? titer,
            int? contact,
            bool? selectedCalibration,
            double? batchAmount,
            bool? metallic,
            double? concentration,
            double? renderCorrection,
            FORMULATION_TYPE? formulationType,
            bool? manuallyChanged,
            double? samplingAmount,
            double? contrast,
            BlobSample blobSample,
            double? offsetL,
            double? offsetA,
            double? offsetB,
            double? offsetC,
            double? offsetH,
            DateTime? expirationDate,
            Whitebase whitebase,
            string seWarning,
            Dictionary<string, DomainCustomProperty> customProperties
        )
        {
            // The inherited parameterless Create gives an unset entity; Set then writes all fields
            // onto it.
            var newStandardToBeSet = Create();

            Set(
                newStandardToBeSet,
                myId,
                name,
                memo,
                creationDate,
                modificationDate,
                status,
                measurements,
                substrate,
                breakdowns,
                limits,
                solidRecipes,
                colorimetrySampleType,
                thickness,
                viscosity,
                topcoat,
                titer,
                contact,
                selectedCalibration,
                batchAmount,
                metallic,
                concentration,
                renderCorrection,
                formulationType,
                manuallyChanged,
                samplingAmount,
                contrast,
                blobSample,
                offsetL,
                offsetA,
                offsetB,
                offsetC,
                offsetH,
                expirationDate,
                whitebase,
                seWarning,
                customProperties

            );
            return newStandardToBeSet;
        }

        /// <summary>
        /// Fills toBeSet from toCopyFrom. Measurements, breakdowns and solid recipes are duplicated
        /// here through their factories. A null collection stays null rather than becoming empty.
        /// </summary>
        internal void Copy(
            [NotNull]  Standard toBeSet,
            [NotNull] Standard toCopyFrom
        )
        {
            var measurementCopies = toCopyFrom.Measurements == null
                ? null
                : measurementFactory.Copy(toCopyFrom.Measurements);

            var breakdownCopies = toCopyFrom.Breakdowns == null
                ? null
                : breakdownFactory.CopyBreakdown(toCopyFrom.Breakdowns);

            var solidRecipeCopies =
                toCopyFrom.SolidRecipes == null ? null : solidRecipeFactory.Create(toCopyFrom.SolidRecipes);

            // Limits and whitebase are passed as they are, because Set itself copies limits
            // through limitFactory and rebuilds the whitebase through whitebaseFactory.
            Set(
                toBeSet,
                toCopyFrom.MyId,
                toCopyFrom.Name,
                toCopyFrom.Memo,
                toCopyFrom.CreationDate,
                toCopyFrom.ModificationDate,
                toCopyFrom.SampleLifeCycleStatus,
                measurementCopies,
                toCopyFrom.Substrate,
                breakdownCopies,
                toCopyFrom.Limits,
                solidRecipeCopies,
                toCopyFrom.ColorimetrySampleType,
                toCopyFrom.Thickness,
                toCopyFrom.Viscosity,
                toCopyFrom.Topcoat,
                toCopyFrom.Titer,
                toCopyFrom.Contact,
                toCopyFrom.SelectedCalibration,
                toCopyFrom.BatchAmount,
                toCopyFrom.Metallic,
                toCopyFrom.Concentration,
                toCopyFrom.RenderCorrection,
                toCopyFrom.FormulationType,
                toCopyFrom.ManuallyChanged,
                toCopyFrom.SamplingAmount,
                toCopyFrom.Contrast,
                toCopyFrom.BlobSample,
                toCopyFrom.Offset_L,
                toCopyFrom.Offset_a,
                toCopyFrom.Offset_b,
                toCopyFrom.Offset_C,
                toCopyFrom.Offset_h,
                toCopyFrom.ExpirationDate,
                toCopyFrom.Whitebase,
                toCopyFrom.SeWarning,
                toCopyFrom.CustomProperties
            );
        }

        /// <summary>
        /// Writes in a fixed order: abstract-sample fields and measurements first, then
        /// sample-level fields, then Standard-only fields, and limits last. Modification date and
        /// colorimetry type may be null here, which lets copy paths pass source values straight
        /// through.
        /// </summary>
        internal void Set(
            Standard newStandardToBeSet,
            string myId,
            string name,
            string memo,
            DateTime creationDate,
            DateTime? modificationDate,
            SampleLifeCycleStatus status,
            IList<Measurement> measurements,
            Substrate substrate,
            IList<Breakdown> breakdowns,
            IList<Limit> limits,
            IList<SolidRecipe> solidRecipes,
            COLORIMETRY_SAMPLE_TYPE? colorimetrySampleType,
            double? thickness,
            double? viscosity,
            double? topcoat,
            double? titer,
            int? contact,
            bool? selectedCalibration,
            double? batchAmount,
            bool? metallic,
            double? concentration,
            double? renderCorrection,
            FORMULATION_TYPE? formulationType,
            bool? manuallyChanged,
            double? samplingAmount,
            double? contrast,
            BlobSample blobSample,
            double? offsetL,
            double? offsetA,
            double? offsetB,
            double? offsetC,
            double? offsetH,
            DateTime? expirationDate,
            Whitebase whitebase,
            string seWarning,
            Dictionary<string, DomainCustomProperty> customProperties
        )
        {
            // SAMPLE_TYPE.Standard is passed here regardless of caller. CreateTemplate changes the
            // sample type only after this call returns.
            abstractSampleFactory.Set(newStandardToBeSet, SAMPLE_TYPE.Standard, myId, name, memo, creationDate,
                modificationDate, status, measurements, contrast, blobSample, customProperties);
            // Static call on the class, independent of the sampleFactory field, so it works even
            // when that field is null.
            SampleFactory.Set(newStandardToBeSet, substrate, colorimetrySampleType, solidRecipes, breakdowns,
                thickness, viscosity, topcoat, titer, contact, selectedCalibration, batchAmount, metallic,
                concentration, renderCorrection,
                formulationType, manuallyChanged, samplingAmount);
            newStandardToBeSet.Offset_L = offsetL;
            newStandardToBeSet.Offset_a = offsetA;
            newStandardToBeSet.Offset_b = offsetB;
            newStandardToBeSet.Offset_C = offsetC;
            newStandardToBeSet.Offset_h = offsetH;
            newStandardToBeSet.ExpirationDate = expirationDate;
            // A null whitebase clears it; otherwise a new whitebase is built from the given one
            // rather than attaching it directly.
            newStandardToBeSet.SetWhitebase(whitebase == null ? null : whitebaseFactory.Create(whitebase));
            newStandardToBeSet.SeWarning = seWarning;
            
            // Null limits skip AddLimits entirely, so existing limits on the entity stay as they
            // are; a non-null list is copied before being added.
            if (limits != null)
            {
                newStandardToBeSet.AddLimits(limitFactory.Copy(limits.ToList()));
            }
        }

        /// <summary>
        /// Validates the argument, then copies it onto a new entity through the internal Copy. The
        /// result keeps the source's limits, offsets and whitebase.
        /// </summary>
        public Standard Copy([NotNull] Standard standard)
        {
            Check.ArgumentNullCheck(standard, nameof(standard), nameof(Copy));
            var sampleToBeSet = Create();
            Copy(sampleToBeSet, standard);
            return sampleToBeSet;
        }

        /// <summary>
        /// Converts any Sample into a new Standard. Shared fields and copied collections come from
        /// the sample. Standard-only fields are filled only when the sample is itself a Standard.
        /// </summary>
        public Standard Create([NotNull] Sample sample)
        {
            Check.ArgumentNullCheck(sample, nameof(sample), nameof(Create));
            var standard = Create();
            // Null when the sample is not a Standard. The null-conditional reads below then give
            // null offsets, expiration date and whitebase.
            var standardTypeSample = sample as Standard;
            var measurementCopies = sample.Measurements == null
                ? null
                : measurementFactory.Copy(sample.Measurements);

            var breakdownCopies = sample.Breakdowns == null ? null : breakdownFactory.CopyBreakdown(sample.Breakdowns);
            var solidRecipeCopies = sample.SolidRecipes == null ? null : solidRecipeFactory.Create(sample.SolidRecipes);



            Set(
                standard,
                sample.MyId,
                sample.Name,
                sample.Memo,
                sample.CreationDate,
                sample.ModificationDate,
                sample.SampleLifeCycleStatus,
                measurementCopies,
                sample.Substrate,
                breakdownCopies,
                new List<Limit>(),
                solidRecipeCopies,
                sample.ColorimetrySampleType,
                sample.Thickness,
                sample.Viscosity,
                sample.Topcoat,
                sample.Titer,
                sample.Contact,
                sample.SelectedCalibration,
                sample.BatchAmount,
                sample.Metallic,
                sample.Concentration,
                sample.RenderCorrection,
                sample.FormulationType,
                sample.ManuallyChanged,
                sample.SamplingAmount,
                sample.Contrast,
                sample.BlobSample,
                standardTypeSample?.Offset_L,
                standardTypeSample?.Offset_a,
                standardTypeSample?.Offset_b,
                standardTypeSample?.Offset_C,
                standardTypeSample?.Offset_h,
                standardTypeSample?.ExpirationDate,
                standardTypeSample?.Whitebase,
                sample.SeWarning,
                sample.CustomProperties
            );
            return standard;
        }

        /// <summary>
        /// Returns an unset Standard with no fields filled, exactly like CreateStandard.
        /// </summary>
        public Standard CreateMasterStandard()
        {
            var standard = Create( );
            return standard;
        }
        
        /// <summary>
        /// Bare entity from the inherited Create; callers must fill it, for example through Set or
        /// Copy.
        /// </summary>
        public Standard CreateStandard()
        {
            var standard = Create();
            return standard;
        }
    }
}
