/*
 * Keeps each color quality's and job measurement's classic property list in step with its domain
 * custom properties, and records property types by id in a dictionary. Each public overload
 * creates a fresh dictionary and passes it down, so one call shares it across every item it
 * visits. For a color quality, the walk covers the quality itself, then its target measurements,
 * job sequences and substrate measurement. For plain Property lists, the first PropertyType seen
 * for an id becomes the instance that later properties with that id are set to.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Services.Database;

public class CustomPropertyValidatorService : ICustomPropertyValidatorService
{
    private readonly IColibriLoggerSingleton mLogger;

    public CustomPropertyValidatorService(IColibriLoggerSingleton logger)
    {
        mLogger = logger;
    }

    /// <summary>
    /// The dictionary is local to this call, so types are gathered across all the given color
    /// qualities but not between separate calls.
    /// </summary>
    public void SetIdenticalPropertyTypeToTheSameInstance(IReadOnlyCollection<ColorQuality> colorQualities)
    {
        Dictionary<string, CustomPropertyTypeReadOnlyModel> propertyTypesDictionary = new();

        ValidateColorQualitiesProperties(colorQualities, propertyTypesDictionary);
    }

    public void SetIdenticalPropertyTypeToTheSameInstance(IReadOnlyCollection<JobMeasurement> jobMeasurements)
    {
        Dictionary<string, CustomPropertyTypeReadOnlyModel> propertyTypesDictionary = new();

        ValidateJobMeasurementsProperties(jobMeasurements, propertyTypesDictionary);
    }

    /// <summary>
    /// Example: three properties with type id "A" in order. The first stores its PropertyType under
    /// "A", and the second and third are then set to that same instance.
    /// </summary>
    public void SetIdenticalPropertyTypeToTheSameInstance(IReadOnlyCollection<Property> properties)
    {
        Dictionary<string, PropertyType> propertyTypesDictionary = new();

        ValidateProperties(properties, propertyTypesDictionary);
    }

    private void ValidateColorQualitiesProperties(IReadOnlyCollection<ColorQuality>? colorQualities, IDictionary<string, CustomPropertyTypeReadOnlyModel> propertyTypesDictionary)
    {
        if (colorQualities == null || !colorQualities.Any())
        {
            return;
        }

        foreach (var colorQuality in colorQualities)
        {
            if (colorQuality == null)
            {
                continue;
            }

            // This set is built once, before the loop, and is not updated when a property is
            // added. Null ids stay null here, unlike the measurement path, which maps them to "".
            HashSet<string?> jobPropertyTypeIds = new(colorQuality.Properties?.Select(i => i.PropertyTypeId) ?? Enumerable.Empty<string?>());

            // Each domain entry is converted with the quality's Oid as its owner. ToList performs
            // every conversion before any property is added or changed.
            foreach (var propertyOfJob in (colorQuality.DomainCustomProperties ?? new()).Select(i => i.ToClassicProperty(colorQuality.Oid)).ToList())
            {
                // A domain property whose type id is not among the existing properties is appended
                // rather than merged.
                if (!jobPropertyTypeIds.Contains(propertyOfJob.PropertyTypeId ?? ""))
                {
                    colorQuality.AddProperty(propertyOfJob);

                    continue;
                }

                // SingleOrDefault throws if two existing properties share this type id, so the
                // list is expected to hold at most one per id.
                var existingProperty = colorQuality.Properties?.SingleOrDefault(i => i.PropertyTypeId == propertyOfJob.PropertyTypeId);

                if (existingProperty == null)
                {
                    mLogger.WarnFormat("Could not find property '{0}' on job '{1}'", propertyOfJob.PropertyTypeId);

                    continue;
                }

                // Only the value is copied onto an existing property. An equal value leaves the
                // property untouched.
                if (existingProperty.PropertyValue == propertyOfJob.PropertyValue)
                {
                    continue;
                }

                existingProperty.PropertyValue = propertyOfJob.PropertyValue;
            }

            // After syncing, the quality's own domain property types go into the shared dictionary
            // before its nested measurements are visited.
            ValidateProperties(colorQuality.DomainCustomProperties, propertyTypesDictionary);

            // A null Target yields null here, which the callee treats as nothing to do.
            ValidateJobMeasurementsProperties(colorQuality.Target?.Measurements, propertyTypesDictionary);

            ValidateJobSequencesProperties(colorQuality.JobSequences, propertyTypesDictionary);

            ValidateSubstrateProperties(colorQuality.Substrate, propertyTypesDictionary);
        }
    }

    private void ValidateJobSequencesProperties(IReadOnlyCollection<JobSequence>? jobSequences, IDictionary<string, CustomPropertyTypeReadOnlyModel> propertyTypesDictionary)
    {
        if (jobSequences == null || !jobSequences.Any())
        {
            return;
        }

        foreach (var jobSequence in jobSequences)
        {
            if (jobSequence == null)
            {
                continue;
            }

            ValidateJobMeasurementsProperties(jobSequence.Measurements, propertyTypesDictionary);
        }
    }

    private void ValidateSubstrateProperties(JobSubstrate? substrate, IDictionary<string, CustomPropertyTypeReadOnlyModel> propertyTypesDictionary)
    {
        if (substrate == null)
        {
            return;
        }

        // The single substrate measurement is wrapped in a list to reuse the measurement path. A
        // null Measurement is skipped by the loop's null check.
        ValidateJobMeasurementsProperties(new List<JobMeasurement> { substrate.Measurement }, propertyTypesDictionary);
    }

    private void ValidateJobMeasurementsProperties(IReadOnlyCollection<JobMeasurement>? jobMeasurements, IDictionary<string, CustomPropertyTypeReadOnlyModel> propertyTypesDictionary)
    {
        if (jobMeasurements == null || !jobMeasurements.Any())
        {
            return;
        }

        foreach (var measurement in jobMeasurements)
        {
            if (measurement == null)
            {
                continue;
            }

            // Properties and DomainCustomProperties are used without null checks, so a measurement
            // must carry both collections.
            HashSet<string?> jobPropertyTypeIds = new(measurement.Properties.Select(i => i.PropertyTypeId ?? ""));

            foreach (var propertyOfJob in measurement.DomainCustomProperties.Select(i => i.ToClassicProperty(measurement.Oid)).ToList())
            {
                if (!jobPropertyTypeIds.Contains(propertyOfJob.PropertyTypeId ?? ""))
                {
                    measurement.Properties.Add(propertyOfJob);

                    continue;
                }

                var existingProperty = measurement.Properties.SingleOrDefault(i => i.PropertyTypeId == propertyOfJob.PropertyTypeId);

                if (existingProperty == null)
                {
                    mLogger.WarnFormat("Could not find property '{0}' on job '{1}'", propertyOfJob.PropertyTypeId);

                    continue;
                }

                if (existingProperty.PropertyValue == propertyOfJob.PropertyValue)
                {
                    continue;
                }

                existingProperty.PropertyValue = propertyOfJob.PropertyValue;
            }

            // Every domain property of the measurement is recorded after syncing; the callee
            // returns for null entries and entries without a Type.
            foreach (var property in measurement.DomainCustomProperties)
            {
                ValidateProperty(property, propertyTypesDictionary);
            }
        }
    }
    
    private static void ValidateProperties(IReadOnlyCollection<ColorQualityDomainCustomPropertyBase>? properties, IDictionary<string, CustomPropertyTypeReadOnlyModel> propertyTypesDictionary)
    {
        if (properties == null || !properties.Any())
        {
            return;
        }

        foreach (var property in properties)
        {
            if (property == null)
            {
                continue;
            }

            ValidateProperty(property, propertyTypesDictionary);
        }
    }

    private static void ValidateProperties(IReadOnlyCollection<Property>? properties, IDictionary<string, PropertyType> propertyTypesDictionary)
    {
        if (properties == null || !properties.Any())
        {
            return;
        }

        foreach (var property in properties)
        {
            if (property == null)
            {
                continue;
            }

            ValidateProperty(property, propertyTypesDictionary);
        }
    }

    private static void ValidateProperty(ColorQualityDomainCustomPropertyBase property, IDictionary<string, CustomPropertyTypeReadOnlyModel> propertyTypesDictionary)
    {
        if (null == property?.Type)
        {
            return;
        }

        // The last type seen for an id wins, because a later property with the same id overwrites
        // the entry. A null id is stored under "".
        propertyTypesDictionary[property.Type.PropertyTypeId ?? ""] = property.Type;
    }

    private static void ValidateProperty(Property property, IDictionary<string, PropertyType> propertyTypesDictionary)
    {
        if (property?.PropertyType == null)
        {
            return;
        }

        // The lookup uses the property's own PropertyTypeId, while entries are stored under the id
        // read from its PropertyType.
        if (propertyTypesDictionary.TryGetValue(property.PropertyTypeId, out var progressivePropertyType))
        {
            property.SetPropertyType(progressivePropertyType);

            return;
        }

        // A type with no id is not stored, so it cannot be shared with later properties.
        if (property.PropertyType.PropertyTypeId == null)
        {
            return;
        }

        propertyTypesDictionary[property.PropertyType.PropertyTypeId] = property.PropertyType;
    }
}
