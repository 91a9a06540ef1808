/*
 * Builds a CustomPropertiesViewModel for a color quality entity. It loads the property definitions
 * for the job, target and sample scopes and lets the property type service add any that are
 * missing on the entity. It then takes the entity's ordered property list as the container
 * contents and copies the caller's display options onto the view model.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions.Domain;
using Selratia.Domain.Search;
using Selratia.Ui.CustomProperties.ViewModels;

namespace Selratia.Ui.CustomProperties;

public class CustomPropertiesViewModelFactory
{
    private readonly IObjectFactory objectFactory;
    private readonly IPropertyTypeService propertyTypeService;
    private readonly ICustomPropertyBizService customPropertyBizService;

    public CustomPropertiesViewModelFactory(IPropertyTypeService propertyTypeService, IObjectFactory objectFactory, ICustomPropertyBizService customPropertyBizService)
    {
        this.propertyTypeService = propertyTypeService;
        this.objectFactory = objectFactory;
        this.customPropertyBizService = customPropertyBizService;
    }

    /// <summary>
    /// The three definition lookups run one after another, each awaiting before the next. A
    /// cancelled token stops the method before the view model is filled in.
    /// </summary>
    public async Task<CustomPropertiesViewModel> CreateColorQualityCustomPropertiesViewModelAsync(ColorQuality colorQuality, bool editMode, bool showCheckboxes,
        bool rightAligned, RenderStyle renderStyle, CancellationToken ct)
    {
        var customPropertiesViewModel = objectFactory.Create<CustomPropertiesViewModel>();
        var customPropertiesContainer = new CustomPropertiesContainer();

        var colorQualityCustomProperties = await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualityJob, ct);
        var targetJobMeasurementCustomProperties = await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualityTarget, ct);
        var colorQualitySampleMeasurementCustomProperties = await propertyTypeService.GetCustomPropertiesAsync(CustomPropertiesType.ColorQualitySample, ct);

        // This must run before the ordered list is read on the next step, so that whatever it
        // changes on colorQuality shows up in the displayed properties.
        propertyTypeService.AddMissingCustomProperties(colorQuality, colorQualityCustomProperties, targetJobMeasurementCustomProperties,
            colorQualitySampleMeasurementCustomProperties);

        // ToList takes a snapshot, so later changes to the entity's properties do not change this
        // list.
        customPropertiesContainer.Properties = colorQuality.GetSearchCustomPropertiesOrdered(customPropertyBizService).ToList();

        customPropertiesViewModel.RenderStyle = renderStyle;
        customPropertiesViewModel.RightAligned = rightAligned;
        customPropertiesViewModel.EditMode = editMode;
        customPropertiesViewModel.ShowCheckboxes = showCheckboxes;
        // Fixed to ColorQuality whatever the caller passes, because this factory method only
        // serves color quality entities.
        customPropertiesViewModel.ColibriModule = ColibriModule.ColorQuality;
        customPropertiesViewModel.CustomPropertiesContainer = customPropertiesContainer;

        return customPropertiesViewModel;
    }
}
