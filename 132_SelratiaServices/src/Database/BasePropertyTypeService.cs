/*
 * Handles custom properties on behalf of property-type services: derived classes supply the
 * property type lists through the two abstract getters, and this base narrows those lists to what
 * the current principal may read. It also gives entities a default-valued property for each type
 * they lack, and copies non-blank values from one property holder to another. The ColorQuality
 * overload hands target measurements and each job sequence's measurements to the JobMeasurement
 * overload, then fills the color quality itself. Filling throws when a property type does not list
 * the entity kind being filled. Copying never adds keys and never overwrites a non-blank
 * destination value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Database
{
    public abstract class BasePropertyTypeService : IPropertyTypeService
    {
        /// <summary>
        /// Used only by the permission filter, which resolves the claims principal provider from it
        /// on each call.
        /// </summary>
        private IObjectFactory _objectFactory;
        /// <summary>
        /// Used only for the debug messages written when a value is taken over.
        /// </summary>
        private IColibriLoggerSingleton _logger;
                                                                   
        /// <summary>
        /// The permission filter starts from this result, so every type it returns is subject to
        /// the read-permission check.
        /// </summary>
        public abstract Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetCustomPropertiesAsync(
            CustomPropertiesType customPropertiesType, CancellationToken ct);

        public abstract Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetAllCustomPropertiesAsync(
            CancellationToken ct);
                                                                        
        protected BasePropertyTypeService(IObjectFactory objectFactory, IColibriLoggerSingleton logger)
        {
            _objectFactory = objectFactory;
            _logger = logger;
        }

        /// <summary>
        /// Keys the dictionary by PropertyTypeId and adds only missing keys, each holding the
        /// type's default value or "" when that is null. A null model, a null type list or an empty
        /// type list is a no-op. If a missing type does not list the mapped entity kind, the method
        /// throws, and entries added earlier in the loop stay in place.
        /// </summary>
        public void AddMissingCustomProperties(ModelBaseCustomProperties modelBaseCustomProperties,
            CustomPropertiesType customPropertiesType,
            IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> propertyTypes)
        {
            if (modelBaseCustomProperties == null || propertyTypes == null || !propertyTypes.Any())
            {
                return;
            }

            // Mapped once, since every property type in the list is checked against the same
            // entity kind.
            var customPropertyEntityType = CustomPropertiesType.Map(customPropertiesType);
            foreach (var propertyType in propertyTypes)
            {
                var key = propertyType.PropertyTypeId;
                                           
                // The entity-kind check below only runs for missing keys, so a type whose key is
                // already present is never validated.
                if (!modelBaseCustomProperties.CustomProperties.ContainsKey(key))
                {
                    if (!propertyType.Entities.Contains(customPropertyEntityType))
                    {
                        throw new Exception($"AddMissingCustomProperties wrong propertyType type:{customPropertyEntityType}");
                    }
                    modelBaseCustomProperties.CustomProperties.Add(key, new DomainCustomProperty(new CustomPropertyReadWriteModel(propertyType, propertyType.DefaultValue ?? "")));
                }
            }
        }
                               
        /// <summary>
        /// Fills target measurements first, then sample measurements, then the color quality
        /// itself. A null or empty list skips only its own stage.
        /// </summary>
        public void AddMissingCustomProperties(
            ColorQuality colorQuality,
            IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> colorQualityPropertyTypes,
            IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> targetJobMeasurementPropertyTypes,
            IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> sampleJobMeasurementPropertyTypes)
        {
            if (colorQuality == null) return;

            if (targetJobMeasurementPropertyTypes != null && targetJobMeasurementPropertyTypes.Any())
            {
                // Target may be null; in that case target measurements are skipped.
                if (colorQuality.Target?.Measurements != null && colorQuality.Target.Measurements.Any())
                {
                    foreach (var measurement in colorQuality.Target.Measurements)
                    {
                        AddMissingCustomProperties(measurement, targetJobMeasurementPropertyTypes);
                    }
                }
            }
            if (sampleJobMeasurementPropertyTypes != null && sampleJobMeasurementPropertyTypes.Any())
            {
                if (colorQuality.JobSequences != null && colorQuality.JobSequences.Any())
                {
                    foreach (var jobSequence in colorQuality.JobSequences)
                    {
                        // Null job sequences and sequences with no measurements are skipped rather
                        // than failing the whole fill.
                        if (jobSequence?.Measurements != null && jobSequence.Measurements.Any())
                        {
                            foreach (var measurement in jobSequence.Measurements)
                            {
                                AddMissingCustomProperties(measurement, sampleJobMeasurementPropertyTypes);
                            }
                        }
                    }
                }
            }
            
            // Unlike the other overloads, the ColorQualityJob check runs before the presence
            // check, so every type in this list must include that entity kind, even one already
            // present on the color quality.
            if (colorQualityPropertyTypes != null && colorQualityPropertyTypes.Any())
            {
                foreach (var propertyType in colorQualityPropertyTypes)
                {
                    if (!propertyType.Entities.Contains(CustomPropertyEntityTypeEnum.ColorQualityJob))
                    {
                        throw new Exception("AddMissingCustomProperties wrong propertyType type:" + propertyType.PropertyTypeId);
                    }

                    // A linear search for each type, so the cost grows with properties times
                    // types.
                    if (colorQuality.DomainCustomProperties.FirstOrDefault(p => p.PropertyTypeId == propertyType.PropertyTypeId) == null)
                    {
                        var newCustomProperty = new ColorQualityDomainCustomProperty(colorQuality.Oid, propertyType.DefaultValue ?? "",
                            propertyType);
                        colorQuality.AddCustomProperties(newCustomProperty);
                    }
                }
            }
        }

        /// <summary>
        /// The entity kind is derived from the measurement itself, so one type list can serve both
        /// target and sample measurements as long as each type lists the matching kind. Missing
        /// types are added with their default value or "".
        /// </summary>
        public void AddMissingCustomProperties(
            JobMeasurement jobMeasurement,
            IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> jobMeasurementPropertyTypes)
        {
            if (jobMeasurement == null || jobMeasurementPropertyTypes == null || !jobMeasurementPropertyTypes.Any()) return;

            var customPropertiesType = GetCustomPropertiesType(jobMeasurement);

            var customPropertyEntityType = CustomPropertiesType.Map(customPropertiesType);
            
            foreach (var propertyType in jobMeasurementPropertyTypes)
            {
                if (jobMeasurement.DomainCustomProperties
                        .FirstOrDefault(p => p.PropertyTypeId == propertyType.PropertyTypeId) == null)
                {
                    // When the mapped kind is absent, a target measurement still accepts a type
                    // that lists ColorQualityTarget in its Entities; sample measurements have no
                    // such second chance and throw.
                    if (!propertyType.Entities.Contains(customPropertyEntityType))
                    {
                        if(!(customPropertiesType== CustomPropertiesType.ColorQualityTarget && propertyType.Entities.Contains(CustomPropertyEntityTypeEnum.ColorQualityTarget)))
                        {
                            throw new Exception($"AddMissingCustomProperties wrong propertyType type:{customPropertyEntityType}");
                        }
                    }
                    var newCustomProperty = new ColorQualityJobMeasurementDomainCustomProperty(jobMeasurement.Oid, propertyType.DefaultValue ?? "", propertyType);
                    jobMeasurement.AddCustomProperties(newCustomProperty);
                }
            }
        }

        /// <summary>
        /// The job sequence decides first: a JobTarget sequence means target, any other sequence
        /// means sample. Only without a sequence does the classification decide. For example, a
        /// measurement with no sequence classified GroundTruthStandard gives ColorQualityTarget,
        /// and any other classification gives ColorQualitySample.
        /// </summary>
        private static CustomPropertiesType GetCustomPropertiesType(JobMeasurement jobMeasurement)
        {
            if (jobMeasurement.JobSequence == null)
            {
                return jobMeasurement.Classification == MeasurementClassification.GroundTruthStandard
                    ? CustomPropertiesType.ColorQualityTarget
                    : CustomPropertiesType.ColorQualitySample;
            }
            
            return jobMeasurement.JobSequence is JobTarget
                ? CustomPropertiesType.ColorQualityTarget
                : CustomPropertiesType.ColorQualitySample;
        }

        /// <summary>
        /// Awaits each type in turn and concatenates the filtered lists in input order. A type
        /// repeated in the input contributes its entries twice, and a property type allowed under
        /// several kinds appears once per kind.
        /// </summary>
        public async Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetPropertyTypesWithReadPermissionAsync(
            IReadOnlyCollection<CustomPropertiesType> customPropertiesTypes, CancellationToken ct)
        {
            var propertyTypes = new List<CustomPropertyTypeReadOnlyModel>();
            foreach (var customPropertiesType in customPropertiesTypes)
            {
                var propertyTypesForType =
                    await GetPropertyTypesWithReadPermissionAsync(customPropertiesType, ct).ConfigureAwait(false);
                propertyTypes.AddRange(propertyTypesForType);
            }

            return propertyTypes;
        }

        /// <summary>
        /// Copies values from the source into the destination only for keys the destination already
        /// has, and only where its entry is null or its value is blank. Source entries with a blank
        /// key or a null or blank value are ignored.
        /// </summary>
        public void TakeOverCustomProperties(IHasCustomProperties from, IHasCustomProperties to)
        {
            ArgumentNullException.ThrowIfNull(from, nameof(from));
            ArgumentNullException.ThrowIfNull(to, nameof(to));

            foreach (var (typeId, fromCustomProperty) in from.CustomProperties
                .Where(i => !string.IsNullOrWhiteSpace(i.Key) && !string.IsNullOrWhiteSpace(i.Value?.PropertyValue ?? "")))
            {
                if (to.CustomProperties.TryGetValue(typeId, out var toCustomProperty))
                {
                    // A non-blank destination value always wins. For example, a destination
                    // holding "red" keeps it, while one holding "  " takes the source's value.
                    if (toCustomProperty == null || string.IsNullOrWhiteSpace(toCustomProperty.PropertyValue))
                    {
                        _logger.DebugFormat("Taking over value '{0}' from type '{1}'.", fromCustomProperty.PropertyValue,
                            typeId);
                        if (toCustomProperty != null)
                        {
                            toCustomProperty.PropertyValue = fromCustomProperty.PropertyValue ?? "";
                        }
                        else
                        {
                            // A null destination entry is replaced by a new property with a fresh
                            // sequential id and the source's record oid, sequence and type id. It
                            // takes DisplayValue() from the source, whereas an existing entry
                            // receives PropertyValue.
                            var newCustomProperty = new DomainCustomProperty(SequentialGuidCreator.NewGuid(),
                                fromCustomProperty.RecordOid,
                                fromCustomProperty.RecordSequence,
                                fromCustomProperty.PropertyTypeId,
                                fromCustomProperty.DisplayValue());
                            to.CustomProperties[typeId] = newCustomProperty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same taking-over rules as the overload above, but the destination holds read-write
        /// models. A null entry is replaced by a model built from the source's Type and value.
        /// </summary>
        public void TakeOverCustomProperties(IHasCustomProperties from, IHasCustomPropertiesAsReadWrite to)
        {
            ArgumentNullException.ThrowIfNull(from, nameof(from));
            ArgumentNullException.ThrowIfNull(to, nameof(to));
            
            foreach (var (typeId, fromCustomProperty) in from.CustomProperties
                .Where(i => !string.IsNullOrWhiteSpace(i.Key) && !string.IsNullOrWhiteSpace(i.Value?.PropertyValue ?? "")))
            {
                if (to.CustomPropertiesAsReadWrite.TryGetValue(typeId, out var toCustomProperty))
                {
                    if (toCustomProperty == null || string.IsNullOrWhiteSpace(toCustomProperty.PropertyValue))
                    {
                        // Computed once so the logged value and the stored value are the same
                        // string.
                        var value = fromCustomProperty.PropertyValue ?? "";
                        _logger.DebugFormat("Taking over value '{0}' from type '{1}'.",
                            value,
                            typeId);
                        if (toCustomProperty != null)
                        {
                            toCustomProperty.PropertyValue = value;
                        }
                        else
                        {
                            var newCustomProperty = new CustomPropertyReadWriteModel(fromCustomProperty.Type, value);
                            to.CustomPropertiesAsReadWrite[typeId] = newCustomProperty;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Both sides hold read-write models. Because the filter below drops null and blank source
        /// values, PropertyValue can be copied as is.
        /// </summary>
        public void TakeOverCustomProperties(IHasCustomPropertiesAsReadWrite from, IHasCustomPropertiesAsReadWrite to)
        {
            ArgumentNullException.ThrowIfNull(from, nameof(from));
            ArgumentNullException.ThrowIfNull(to, nameof(to));

            foreach (var (typeId, fromCustomProperty) in from.CustomPropertiesAsReadWrite
                .Where(i => !string.IsNullOrWhiteSpace(i.Key) &&
                            !string.IsNullOrWhiteSpace(i.Value?.PropertyValue ?? "")))
            {
                if (to.CustomPropertiesAsReadWrite.TryGetValue(typeId, out var toCustomProperty))
                {
                    if (toCustomProperty == null || string.IsNullOrWhiteSpace(toCustomProperty.PropertyValue))
                    {
                        _logger.DebugFormat("Taking over value '{0}' from type '{1}'.",
                            fromCustomProperty.PropertyValue,
                            typeId);
                        if (toCustomProperty != null)
                        {
                            toCustomProperty.PropertyValue = fromCustomProperty.PropertyValue;
                        }
                        else
                        {
                            var newCustomProperty = new CustomPropertyReadWriteModel(
                                fromCustomProperty.Type,
                                fromCustomProperty.PropertyValue);
                            to.CustomPropertiesAsReadWrite[typeId] = newCustomProperty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads all types of the given kind and keeps a private type only if the principal holds
        /// the kind's private read permission. Any other type needs the public read permission. The
        /// input order is preserved, and a principal holding neither permission gets an empty list.
        /// </summary>
        public async Task<IReadOnlyCollection<CustomPropertyTypeReadOnlyModel>> GetPropertyTypesWithReadPermissionAsync(
            CustomPropertiesType customPropertiesType, CancellationToken ct)
        {
            Check.ArgumentNullCheck(customPropertiesType, nameof(customPropertiesType),
                nameof(GetPropertyTypesWithReadPermissionAsync));

            var customPropertyTypes = await GetCustomPropertiesAsync(customPropertiesType, ct).ConfigureAwait(false);
            var result = new List<CustomPropertyTypeReadOnlyModel>();

            Selratia.Permissions.Permission publicPermission = customPropertiesType.PublicReadPermission;
            Selratia.Permissions.Permission privatePermission = customPropertiesType.PrivateReadPermission;
            // Resolved once per call, so every type in the loop is checked against the same
            // principal.
            var selratiaClaimsPrincipalProvider = _objectFactory.Create<IColibriClaimsPrincipalProvider>();
            foreach (var customPropertyType in customPropertyTypes)
            {
                if (customPropertyType.Private)
                {
                    if (selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(privatePermission))
                    {
                        result.Add(customPropertyType);
                    }
                }
                else
                {
                    if (selratiaClaimsPrincipalProvider.ClaimsPrincipal.HasColibriPermission(publicPermission))
                    {
                        result.Add(customPropertyType);
                    }
                }
            }

            return result;
        }
    }
}
