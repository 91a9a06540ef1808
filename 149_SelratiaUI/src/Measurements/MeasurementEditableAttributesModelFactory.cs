/*
 * Builds the model that a measurement edit form starts from, in one of two ways.
 * CreateForExistingMeasurement copies name, thickness, concentration, memo, boundary condition,
 * gloss and custom properties from a stored measurement. CreateAsync fetches the sample property
 * types from the property type service and pairs them with a measurement's physical values, but
 * starts with a blank name and memo. In both, the property list stays null rather than empty when
 * there is nothing to add.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Ui.Measurements;

namespace Selratia.Ui.Measurements;

public class MeasurementEditableAttributesModelFactory
{
    private IPropertyTypeService _propertyTypeService;
    private IColibriLoggerSingleton _logger;

    public MeasurementEditableAttributesModelFactory(IPropertyTypeService propertyTypeService, IColibriLoggerSingleton logger)
    {
        _propertyTypeService = propertyTypeService;
        _logger = logger;
    }

    /// <summary>
    /// Properties whose type is missing are logged at debug level and dropped, so the result can
    /// hold fewer entries than the measurement. For example, three properties with one lacking a
    /// type give a list of two.
    /// </summary>
    public MeasurementEditableAttributesModel CreateForExistingMeasurement(bool mustHaveThickness, JobMeasurement jobMeasurementToEdit)
    {
        List<ColorQualityJobMeasurementDomainCustomProperty>? properties = null;
        if (jobMeasurementToEdit.DomainCustomProperties != null && jobMeasurementToEdit.DomainCustomProperties.Any())
        {
            properties = new List<ColorQualityJobMeasurementDomainCustomProperty>();
            foreach (var item in jobMeasurementToEdit.DomainCustomProperties)
            {
                if ((CustomPropertyTypeReadOnlyModel?)null == item.Type)
                {
                    _logger.DebugFormat("Could not find property type for '{0}'.", item.Oid);
                    continue;
                }
                properties.Add(new ColorQualityJobMeasurementDomainCustomProperty(item));
            }
        }

        return new MeasurementEditableAttributesModel(jobMeasurementToEdit.Name, mustHaveThickness, jobMeasurementToEdit.Thickness, jobMeasurementToEdit.Concentration, jobMeasurementToEdit.Memo, jobMeasurementToEdit.KubelkaMunkBoundaryCondition, properties, jobMeasurementToEdit.GetGloss());
    }

    public async Task<MeasurementEditableAttributesModel> CreateAsync(bool mustHaveThickness, JobMeasurement targetMeasurement, CancellationToken ct)
    {
        List<ColorQualityJobMeasurementDomainCustomProperty>? properties = null;
        // The cancellation token is passed through to the service, and only property types for
        // color quality samples are requested.
        var customPropertyTypeReadOnlyModels = await _propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualitySample, ct);
        if (customPropertyTypeReadOnlyModels != null && customPropertyTypeReadOnlyModels.Any())
        {
            properties = new List<ColorQualityJobMeasurementDomainCustomProperty>();
            // One new property is built from each returned type alone, so every type gets an
            // entry.
            foreach (var item in customPropertyTypeReadOnlyModels)
                properties.Add(new ColorQualityJobMeasurementDomainCustomProperty(Guid.Empty, "", item));
        }

        // Gloss is left null and name and memo start blank, so only thickness, concentration and
        // boundary condition carry over from targetMeasurement.
        return new MeasurementEditableAttributesModel("", mustHaveThickness, targetMeasurement.Thickness, targetMeasurement.Concentration, "", targetMeasurement.KubelkaMunkBoundaryCondition, properties, null);
    }
}
