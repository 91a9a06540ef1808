/*
 * Talks to the color hub backend over HTTP to list, count, search and fetch shades for the current
 * platform, and turns one fetched shade into a domain Standard. Each HTTP method builds its
 * address from the hub base URL in the user's settings plus the platform id, sends the request
 * through the concern HTTP client, logs and throws on a non-success status, and otherwise
 * deserializes the body with one shared set of serializer settings. CreateStandard makes no
 * network call: it converts the shade's spectra into a single measurement, groups the tolerances
 * into limits per illuminant and observer, copies custom properties, and passes everything to the
 * standard factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos;
using static Selratia.Domain.Abstractions.Constants.SerializerSettingsEnumerations;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.ValueTypes;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Services.Hub.Util.Mappers;
using Selratia.Services.Hub.Converter;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Services.Concerns.DaltelixHub
{
    /// <summary>
    /// Holds only injected services and fixed serializer settings, so calls do not depend on one
    /// another and can run in any order.
    /// </summary>
    public class HubShadeService : IHubShadeService
    {
        private readonly IUserState             userState;
        private readonly ISerializationService  serializationService;
        private readonly IColibriLoggerSingleton logger;
        private readonly IConcernHttpClient             concernHttpClient;
        private readonly IStandardFactory               standardFactory;
        private readonly IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory;
        private readonly ILimitFactory                  limitFactory;
        private readonly IDateTimeAdapter               dateTimeAdapter;
        private readonly ISpectrumConditionFactory      spectrumConditionFactory;
        private readonly ISpectrumHelper                spectrumHelper;
        private readonly IColibriPlatformProvider       colibriPlatformProvider;

        /// <summary>
        /// Shared by every serialize and deserialize call, so request bodies and parsed responses
        /// follow the same rules: camelCase property names, dictionary keys left as written, no
        /// type-name metadata, and default values written out.
        /// </summary>
        private readonly SerializerSettings serializerSettings = new()
            { ContractResolverType = SelratiaSerializationContractResolverType.NewtonsoftCamelCasePropertyNamesButNotDictionariesContractResolver, SelratiaTypeNameHandling = SelratiaTypeNameHandling.None, DefaultValueHandling = SelratiaDefaultValueHandling.Include };

        public HubShadeService(
            IUserState userState,
            ISerializationService serializationService, 
            IColibriLoggerSingleton logger, 
            IConcernHttpClient concernHttpClient,
            IStandardFactory standardFactory,
            IIfrxImporterMeasurementFactory ifrxImporterMeasurementFactory,
            ILimitFactory limitFactory,
            IDateTimeAdapter dateTimeAdapter,
            ISpectrumConditionFactory spectrumConditionFactory, 
            ISpectrumHelper spectrumHelper, IColibriPlatformProvider colibriPlatformProvider
        )
        {
            this.userState                   = userState;
            this.serializationService        = serializationService;
            this.logger                      = logger;
            this.concernHttpClient           = concernHttpClient;
            this.standardFactory             = standardFactory;
            this.ifrxImporterMeasurementFactory = ifrxImporterMeasurementFactory;
            this.limitFactory                = limitFactory;
            this.dateTimeAdapter             = dateTimeAdapter;
            this.spectrumConditionFactory    = spectrumConditionFactory;
            this.spectrumHelper              = spectrumHelper;
            this.colibriPlatformProvider     = colibriPlatformProvider;
        }

        /// <summary>
        /// Read from the settings on every access, so a changed hub address is used by the next
        /// request. If the settings or the address are null, the result is null, and C# string
        /// concatenation then treats it as an empty string.
        /// </summary>
        private string ExternalUrlPosBackend => this.userState.GetSettingsDto()?.ExternalUrlColorHubBackend;

        /// <summary>
        /// Uses the collections route, which has no "v1" segment, unlike search and by-id. For
        /// platform "p1" the address is base + "/api/p1/collections/&lt;collectionId&gt;/shades".
        /// </summary>
        public async Task<IReadOnlyCollection<ShadePreview>> GetAllShades(Guid collectionId, CancellationToken ct = default)
        {
            string url = ExternalUrlPosBackend + "/api/" + colibriPlatformProvider.GetPlatformId()  + "/collections/" + collectionId + "/shades";

            HttpResponseMessage response = await this.concernHttpClient.GetAsync(new Uri(url), ct);

            // The body is read before the status check so that the error log can include what the
            // hub returned.
            string responseContent = await response.Content.ReadAsStringAsync(ct);

            if (!response.IsSuccessStatusCode)
            {
                logger.ErrorFormat(
                    "Could not load shades from the hub. Error code: {0}. Content: '{1}'",
                    response.StatusCode, responseContent
                );

                throw new Exception("Shade loading failed.");
            }

            // Parsed into the private two-field type, so only name and id reach the preview. A
            // body that deserializes to null yields an empty list instead of null.
            DummyShade[]? shades = (this.serializationService.Deserialize<DummyShade[]>(responseContent, serializerSettings));

            return shades?.Select(i => new ShadePreview(i.Name, i.Id)).ToList() ?? [];
        }

        /// <summary>
        /// Posts the search criteria, serialized with the shared settings, and returns an empty
        /// array when the response body deserializes to null.
        /// </summary>
        public async Task<IReadOnlyCollection<PosShadeDto>> SearchShades(PosShadeSearchDto posShadeSearch, CancellationToken ct = default)
        {
            string url = ExternalUrlPosBackend + "/api/v1/shades/" + colibriPlatformProvider.GetPlatformId()  + "/search";

            string body = this.serializationService.Serialize(posShadeSearch, serializerSettings);

            HttpResponseMessage response = await this.concernHttpClient.PostAsync(new Uri(url), body, ct);

            string responseContent = await response.Content.ReadAsStringAsync(ct);

            if (!response.IsSuccessStatusCode)
            {
                logger.ErrorFormat(
                    "Could not search shades from the hub. Error code: {0}. Content: '{1}'",
                    response.StatusCode, responseContent
                );

                throw new Exception("Shade searching failed.");
            }

            return 
                this.serializationService.Deserialize<PosShadeDto[]>(responseContent, serializerSettings) ?? 
                [];
        }

        /// <summary>
        /// Unlike the other requests, the body is read only on success, so the error log carries
        /// just the status code.
        /// </summary>
        public async Task<PosShadeDto> GetShadeByIdAsync(Guid id, CancellationToken ct = default)
        {
            string url = ExternalUrlPosBackend + "/api/v1/shades/" + colibriPlatformProvider.GetPlatformId()  + "/shades/" + id;

            HttpResponseMessage response = await this.concernHttpClient.GetAsync(new Uri(url), ct);

            if (response.IsSuccessStatusCode)
            {
                string json = await response.Content.ReadAsStringAsync(ct);
                return serializationService.Deserialize<PosShadeDto>(json, serializerSettings);
            }

            logger.ErrorFormat("There was an error when trying fetch the shade from the hub. Error code: {0}", response.StatusCode);

            throw new Exception("Shade loading failed.");
        }

        /// <summary>
        /// Expects the hub to return a bare JSON number. For example, a body of "42" gives 42.
        /// </summary>
        public async Task<int> GetShadeCountForCollectionAsync(Guid collectionId, CancellationToken ct = default)
        {
            string url = ExternalUrlPosBackend + "/api/" + colibriPlatformProvider.GetPlatformId()  + "/collections/" + collectionId + "/shades/count";

            HttpResponseMessage response = await this.concernHttpClient.GetAsync(new Uri(url), ct);

            string responseContent = await response.Content.ReadAsStringAsync(ct);

            if (!response.IsSuccessStatusCode)
            {
                logger.ErrorFormat(
                    "Could not load shades from the hub. Error code: {0}. Content: '{1}'",
                    response.StatusCode, responseContent
                );

                throw new Exception("Shade loading failed.");
            }

            return serializationService.Deserialize<int>(responseContent, serializerSettings);
        }

        /// <summary>
        /// Builds the standard entirely from the DTO. It throws when the color carries no spectrum,
        /// and it reads the current time from the adapter for the timestamps.
        /// </summary>
        public Standard CreateStandard(PosShadeDto posShadeDto)
        {
            ColorDto color = posShadeDto.Color; 

            double[][] spectrums = color.Spectras;

            List<double[]>? spectrumsConverted = new List<double[]>();

            // The same target format is used both to convert each spectrum and to describe the
            // condition, so the measurement data and its condition stay consistent.
            SpectrumFormat sampleSpectrumFormat = SpectrumFormat.NewDefaultMaxRange;

            // Every spectrum is converted, in its original order, before the emptiness check. An
            // empty array leaves the list empty and then fails at the check below.
            foreach (double[] oldSpectrum in spectrums)
            {
                double[] newSpectrum = spectrumHelper.ConvertSpectrumToNewFormat(oldSpectrum, sampleSpectrumFormat);

                spectrumsConverted.Add(newSpectrum);
            }

            // Serves only to detect a color with no spectra. The first spectrum is not used
            // otherwise.
            double[] maybeSpectreum = spectrums.FirstOrDefault();

            if (maybeSpectreum == null)
            {
                throw new Exception("Missing spectrum from Shade");
            }

            // The cutoff is turned into a combined value whose filter and filter cutoff are both
            // passed into the condition.
            FilterTypeCombined filterType = color.Cutoff.ToFilterTypeCombined();

            SpecularGeometryType specularGeometryType = MeasurementGeometryMapper.Map(color.MeasurementGeometry);

            // An instrument id that cannot be resolved falls back to Wildcard, and the
            // bandpass-corrected state is then guessed from whichever type results.
            InstrumentType instrumentType = InstrumentType.FromId(color.InstrumentType) ?? InstrumentType.Wildcard;

            // The origin is fixed to Wildcard, and the ninth argument is left null. All other
            // values come from the shade's color data.
            SpectrumCondition condition = this.spectrumConditionFactory.Create(
                sampleSpectrumFormat,
                specularGeometryType,
                SpectrumOriginType.Wildcard,
                instrumentType,
                color.InstrumentSerialNumber,
                color.Aperture,
                filterType.Filter,
                filterType.FilterCutoff,
                null,
                instrumentType.GuessBandpassCorrectedState()
            );

            // All converted spectra go into one measurement, which becomes the standard's only
            // measurement.
            Measurement sampleMeasurement = this.ifrxImporterMeasurementFactory.Create(condition, spectrumsConverted, null, null);

            List<Limit> limits = new List<Limit>();

            // Tolerances whose illuminant/observer keys compare equal share one limit. For
            // example, two D65/10 entries and one A/10 entry produce two limits. Whether two keys
            // are equal depends on how that DTO type compares.
            foreach (var tolerancesByIlluminant in posShadeDto.Tolerances.GroupBy(i => i.IlluminantObserverDto))
            {
                // Maps the DTO's illuminant/observer enum to the domain pair that becomes the
                // limit's calculation condition.
                StdIlluminantObserver     stdIlluminantObserver = IlluminantObserverConverter.Map(tolerancesByIlluminant.Key.IlluminantObserverDtoEnum);
                
                Limit limit = this.limitFactory.Create(new CoordCalcConditionPoco()
                {
                    Illuminant = stdIlluminantObserver.Illuminant,
                    Observer   = stdIlluminantObserver.Observer
                });

                foreach (ShadeToleranceDto tolerance in tolerancesByIlluminant)
                {
                    // Tolerance types that do not resolve to a known attribute are skipped. The
                    // limit is still added even if every entry in its group is skipped.
                    AttributeType? attributeType = AttributeType.GetAttributeType(tolerance.ShadeToleranceTypeDto.Id);

                    if (attributeType is null)
                    {
                        continue;
                    }

                    // The four bounds are given as factories. Each lambda captures the current
                    // loop variable, which C# creates fresh on each foreach iteration, so every
                    // lambda reads its own tolerance.
                    limit.SetLimitValues(
                        attributeType, 
                        () => new LowerOuter(tolerance.LowerOuterTolerance),
                        () => new LowerInner(tolerance.LowerInnerTolerance),
                        () => new UpperInner(tolerance.UpperInnerTolerance),
                        () => new UpperOuter(tolerance.UpperOuterTolerance)
                    );
                }

                limits.Add(limit);
            }

            // Keyed by property type id. Each property is created with empty Guids for both ids
            // and a null third argument, and only the type id and value come from the DTO.
            Dictionary<string, DomainCustomProperty> domainCustomProperties = new Dictionary<string, DomainCustomProperty>();

            foreach (CustomPropertyDto posShadeDtoProperty in posShadeDto.Properties)
            {
                DomainCustomProperty property = new DomainCustomProperty(
                    Guid.Empty,
                    Guid.Empty,
                    null,
                    posShadeDtoProperty.PropertyTypeId,
                    posShadeDtoProperty.Value
                );

                // Dictionary.Add throws ArgumentException if two properties share a type id, so
                // duplicate property types make the whole conversion fail.
                domainCustomProperties.Add(property.PropertyTypeId, property);
            }
            

            // Creation and modification time both take UtcNow, read twice, so they can differ by a
            // few ticks. The standard always starts in Development with a single measurement and
            // no breakdowns or recipes. The color's Contrast value is passed as the contrast.
            return this.standardFactory.Create(
                posShadeDto.Sku,
                posShadeDto.Name,
                posShadeDto.Description,
                this.dateTimeAdapter.UtcNow,
                this.dateTimeAdapter.UtcNow,
                SampleLifeCycleStatus.Development,
                new List<Measurement> { sampleMeasurement },
                null,
                new List<Breakdown>(),
                limits,
                new List<SolidRecipe>(),
                colorimetrySampleType: COLORIMETRY_SAMPLE_TYPE.shade,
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
                formulationType: null,
                manuallyChanged: null,
                samplingAmount: null,
                contrast: color.Contrast,
                blobSample: null,
                offsetL: posShadeDto.OffsetL,
                offsetA: posShadeDto.OffsetA,
                offsetB: posShadeDto.OffsetB,
                offsetC: null,
                offsetH: null,
                expirationDate: null,
                whitebase: null,
                seWarning: null,
                customProperties: domainCustomProperties
            );
        }

        /// <summary>
        /// The minimal shape read from the collection listing. Only Id and Name are mapped from
        /// each JSON item, and any other fields in the response are not read.
        /// </summary>
        private class DummyShade
        {
            public Guid Id { get; set; }

            public string Name { get; set; }
        }
    }
}
