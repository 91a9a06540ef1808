using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Simple service for validating custom properties.
/// </summary>
public interface ICustomPropertyValidatorService
{
    /// <summary>
    /// To reduce the memory load this method is introduced. CustomProperties have the same CustomPropertyType.
    /// The CustomPropertyType instance is the same for all CustomProperties.
    /// </summary>
    /// <param name="colorQualities">ColorQualities whose CustomProperties should have the same CustomPropertyType.</param>
    void SetIdenticalPropertyTypeToTheSameInstance(
        IReadOnlyCollection<ColorQuality> colorQualities);

    /// <summary>
    /// To reduce the memory load this method is introduced. CustomProperties have the same CustomPropertyType.
    /// The CustomPropertyType instance is the same for all CustomProperties.
    /// </summary>
    /// <param name="jobMeasurements">JobMeasurements whose CustomProperties should have the same CustomPropertyType.</param>
    void SetIdenticalPropertyTypeToTheSameInstance(
        IReadOnlyCollection<JobMeasurement> jobMeasurements);

    /// <summary>
    /// To reduce the memory load this method is introduced. CustomProperties have the same CustomPropertyType.
    /// The CustomPropertyType instance is the same for all CustomProperties.
    /// </summary>
    void SetIdenticalPropertyTypeToTheSameInstance(
        IReadOnlyCollection<Property> properties);
}
