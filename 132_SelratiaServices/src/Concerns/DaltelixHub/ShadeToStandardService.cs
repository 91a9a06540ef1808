/*
 * Turns a shade received from the color hub into a Standard domain entity. CreateStandardFromShade
 * checks the shade and its single color, then builds three parts before calling the standard
 * factory: a measurement made from the color's spectra, one limit per illuminant-observer group of
 * tolerances, and a dictionary of custom properties keyed by property type. Most optional standard
 * fields are passed as null or as empty collections, and the sample type is set on the created
 * entity afterwards. The injected factories, spectrum helper and coordinate calculator do the
 * per-part construction, and the service holds no state beyond them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Spectro;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Services.Hub.Converter;
using Selratia.Services.Hub.Util.Mappers;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.SampleAggregate.ValueTypes;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;

namespace Selratia.Services.Concerns.DaltelixHub
{
    public class ShadeToStandardService : IShadeToStandardService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IStandardFactory standardFactory;
        private readonly Domain.Interfaces.Computation.ISpectrumHelper spectrumHelper;
        private readonly IIfrxImporterMeasurementFactory measurementFactory;
        private readonly ISpectrumConditionFactory spectrumConditionFactory;
        private readonly ILimitFactory limitFactory;
        private readonly IPropertyFactory propertyFactory;
        private readonly IMeasurementExtFactory measurementExtFactory;
        private readonly IDateTimeAdapter dateTimeAdapter;
        private readonly Domain.Interfaces.Computation.IColorCoordinateCalculator colorCoordinateCalculator;

        public ShadeToStandardService(
        IColibriLoggerSingleton logger,
        IStandardFactory standardFactory,
        Domain.Interfaces.Computation.ISpectrumHelper spectrumHelper,
        Domain.Interfaces.Factory.IIfrxImporterMeasurementFactory measurementFactory,
        ISpectrumConditionFactory spectrumConditionFactory,
        ILimitFactory limitFactory,
        IPropertyFactory propertyFactory,
        IMeasurementExtFactory measurementExtFactory,
        IDateTimeAdapter dateTimeAdapter,
        Domain.Interfaces.Computation.IColorCoordinateCalculator colorCoordinateCalculator)
         {
            this.logger = logger;
            this.standardFactory = standardFactory;
            this.spectrumHelper = spectrumHelper;
            this.measurementFactory = measurementFactory;
            this.spectrumConditionFactory = spectrumConditionFactory;
            this.limitFactory = limitFactory;
            this.propertyFactory = propertyFactory;
            this.measurementExtFactory = measurementExtFactory;
            this.dateTimeAdapter = dateTimeAdapter;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
        }

        /*
            In daltelixHub, we call the view "Shade" the domain behind the view is associated to the entity "Standard"
        */
        public Standard CreateStandardFromShade(PosShadeDto shade)
        {
            ArgumentNullException.ThrowIfNull(shade);

            logger.DebugFormat("Mapping shade '{0}'/'{1}' to standard.", shade.Name, shade.Sku);
            ColorDto colorDto = shade.Color;
            // Both the shade and its Color are checked up front, so a missing color fails with
            // ArgumentNullException before any measurement, limit or property is built.
            ArgumentNullException.ThrowIfNull(colorDto);
            List<Measurement> measurements = CreateMeasurements(shade, colorDto);
            //We are only receiving one ColorDTO for one Shade, since there is only one delta E per standard
            IList<Limit> limits = CreateLimits(shade);
            Dictionary<string, Domain.Tracking.DomainCustomProperty> properties = CreateProperties(shade);

            // The creation time is the current UTC time from the adapter, while the modification
            // time is copied from the shade. The shade's Sku becomes the standard's id, the
            // color's contrast and the shade's L, A and B offsets are carried over, and the C and
            // H offsets are left null.
            var standardFromShade = standardFactory.Create(
                myId: shade.Sku,
                name: shade.Name,
                memo: shade.Description,
                creationDate: dateTimeAdapter.UtcNow,
                modificationDate: shade.ModificationDate,
                status: SampleLifeCycleStatus.Undefined,
                measurements: measurements,
                substrate: null,
                breakdowns: new List<Breakdown>(),
                limits: limits,
                solidRecipes: new List<SolidRecipe>(),
                colorimetrySampleType: Domain.Constants.COLORIMETRY_SAMPLE_TYPE.PROCESS_REFERENCE_FROM_MMCHUB,
                thickness: null,
                viscosity: null,
                topcoat: null,
                titer: null,
                contact: null,
                selectedCalibration: null,
                batchAmount: null,
                metallic: null,
                concentration: null,
                renderCorrection: null,
                formulationType: FormulationTypeSafe.Default().TypeEnum,
                manuallyChanged: null,
                samplingAmount: null,
                contrast: colorDto.Contrast,
                blobSample: new BlobSample(),
                offsetL: shade.OffsetL,
                offsetA: shade.OffsetA,
                offsetB: shade.OffsetB,
                offsetC: null,
                offsetH: null,
                expirationDate: null,
                whitebase: null,
                seWarning: null,
                customProperties: properties
            );

            // The factory call above passes no sample type, so it is assigned here as the integer
            // value of the Standard sample type.
            standardFromShade.SampleType = (int)SampleType.Standard.EnumType;

            return standardFromShade;
        }

        private List<Measurement> CreateMeasurements(PosShadeDto shade, ColorDto colorDto)
        {
            // The format is inferred from the length of the first spectrum only. Spectras must
            // therefore hold at least one entry, since an empty array throws
            // IndexOutOfRangeException, and every spectrum is treated as sharing that length.
            SpecularGeometryType measurementGeometryDto = MeasurementGeometryMapper.Map(colorDto.MeasurementGeometry);
            //The spectrum length identifies the spectrum format
            SpectrumFormat spectrumFormat = SpectrumFormat.GetSpectrumFormatByValuesCount(colorDto.Spectras[0].Length);
            // Every spectrum is converted from the detected format to R3801036, which is also the
            // only format written on the condition.
            SpectrumFormat spectrumFormatCreated = SpectrumFormat.R3801036;

            List<double[]> spectraDtos = new List<double[]>();
            foreach (double[] d in colorDto.Spectras)
            {
                // Each spectrum is converted on its own and kept in input order, so the list
                // passed to the measurement factory holds one converted array per input spectrum.
                double[] spectrumDto = spectrumHelper.ConvertSpectrumFormat(d, spectrumFormat, spectrumFormatCreated);
                spectraDtos.Add(spectrumDto);
            }

            var instrumentType = InstrumentType.FromIdOrDefault(colorDto.InstrumentType);

            // The cutoff mapper yields the filter and its cutoff together, and the two go into the
            // condition as a pair. The UV cutoff is left null, and the bandpass state is guessed
            // from the instrument type.
            var cutoff = CutoffMapper.MapToFilterTypeCombined(colorDto.Cutoff);
            var condition = spectrumConditionFactory.Create(
                spectrumFormat: spectrumFormatCreated,
                specularGeometryType: measurementGeometryDto,
                origin: SpectrumOriginType.Wildcard,
                instrument: instrumentType,
                serialNumber: colorDto.InstrumentSerialNumber,
                aperture: colorDto.Aperture,
                filter: cutoff.Filter,
                filterCutoff: cutoff.FilterCutoff,
                uvCutoff: null,
                bandpassCorrectedState: BandpassCorrectedStateExtensions.GuessBandpassCorrectedState(instrumentType)
                );
            // After creation, the serial number and origin are assigned again on the condition,
            // the origin as the string form of the wildcard origin. OriginInfo records "ColorHub"
            // as the source.
            condition.InstrumentSerialNumber = colorDto.InstrumentSerialNumber;
            condition.Origin = (string)SpectrumOriginType.Wildcard;
            condition.OriginInfo = "ColorHub";

            // All spectra go into a single measurement stamped with the shade's modification date,
            // so the returned list always has exactly one entry.
            List<Measurement> measurements = new List<Measurement>
            {
                measurementFactory.Create(condition, spectraDtos, null, shade.ModificationDate)
            };

            // The color preview is calculated on the new measurement with the injected coordinate
            // calculator before the extension is attached.
            measurements[0].CalculateColorPreview(colorCoordinateCalculator);

            // Only Gloss60 from the color is copied into an otherwise empty measurement extension.
            var measurementExt = measurementExtFactory.CreateEmpty();
            measurementExt.Gloss = colorDto.Gloss60;
            measurements[0].MeasurementExt = measurementExt;


            return measurements;
        }

        private Dictionary<string, Domain.Tracking.DomainCustomProperty> CreateProperties(PosShadeDto shade)
        {
            List<Domain.Tracking.DomainCustomProperty> customerPropDomains = new List<Domain.Tracking.DomainCustomProperty>();
            // Each custom property DTO becomes a property through the factory, with the third
            // argument fixed to false, and is then wrapped as a domain custom property. A null
            // Properties collection throws NullReferenceException at the foreach.
            foreach (CustomPropertyDto customerPropPropertyDto in shade.Properties)
            {
                Property p = propertyFactory.Create(customerPropPropertyDto.PropertyTypeId, customerPropPropertyDto.Value, false);
                Domain.Tracking.DomainCustomProperty domain = new Domain.Tracking.DomainCustomProperty(p);
                customerPropDomains.Add(domain);
            }

            // The dictionary is keyed by PropertyTypeId, so an empty input yields an empty
            // dictionary. Two DTOs with the same property type make ToDictionary throw
            // ArgumentException, and the whole mapping fails.
            return customerPropDomains.ToDictionary(i => i.PropertyTypeId, j => j);
        }

        //In Colorhub, we can only store ShadeTolerance by illuminant-observer conditions. 
        private IList<Limit> CreateLimits(PosShadeDto shade)
        {
            List<Limit> limits = new List<Limit>();

            // Tolerances are grouped by their IlluminantObserverDto using that type's equality.
            // For example, three tolerances where two share one key and the third has another
            // produce two limits, and the first limit carries two attribute types.
            foreach (var toleranceGroup in shade.Tolerances.GroupBy(i => i.IlluminantObserverDto))
            {
                var observerCondition = IlluminantObserverConverter.Map(toleranceGroup.Key.IlluminantObserverDtoEnum);

                // Each limit is created for the illuminant and observer that are mapped from the
                // group key's enum value.
                var limit = limitFactory.Create(new CoordCalcConditionPoco()
                {
                    Illuminant = observerCondition.Illuminant,
                    Observer = observerCondition.Observer,
                });



                // Each tolerance fills the four bounds of its own attribute type on the group's
                // shared limit. The lambdas capture the per-iteration loop variable, so each one
                // reads its own tolerance even if it is invoked later.
                foreach (var tolerance in toleranceGroup)
                {
                    AttributeType type = AttributeType.GetAttributeType(tolerance.ShadeToleranceTypeDto.Id);

                    limit.SetLimitValues(
                        type,
                        () => new LowerOuter(tolerance.LowerOuterTolerance),
                        () => new LowerInner(tolerance.LowerInnerTolerance),
                        () => new UpperInner(tolerance.UpperInnerTolerance),
                        () => new UpperOuter(tolerance.UpperOuterTolerance)
                    );
                }

                // One limit is added per group, so a shade with no tolerances yields an empty
                // list.
                limits.Add(limit);
            }

            return limits;

        }
    }
}
