/*
 * Backs the measurement edit form. It wraps a MeasurementEditableAttributesModel, exposes the
 * model's fields as notifying properties, and hands the model's custom properties, sorted, to a
 * child custom-properties view model set to form-style editing. Initialize must run before any
 * property or AreCurrentValuesValid is read, because both reach through the model and the
 * validator that Initialize creates. Disposing this view model disposes the child.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Search;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Ui.CustomProperties.ViewModels;
using FluentValidation;

namespace Selratia.Ui.Measurements.ViewModels;

public sealed class EditJobMeasurementViewModel : ColibriViewModel, IDisposable
{
    private IValidator<MeasurementEditableAttributesModel> _measurementEditableAttributesValidationRules;
    private CustomPropertiesViewModel _customPropertiesViewModel;
    private readonly CustomPropertiesContainer _customPropertiesContainer;

    public EditJobMeasurementViewModel(CustomPropertiesViewModel customPropertiesViewModel, CustomPropertiesContainer customPropertiesContainer)
    {
        CustomPropertiesViewModel = customPropertiesViewModel;
        _customPropertiesContainer = customPropertiesContainer;
        CustomPropertiesViewModel.ColibriModule = ColibriModule.ColorQuality;
        CustomPropertiesViewModel.EditMode = true;
        CustomPropertiesViewModel.RenderStyle = CustomProperties.ViewModels.RenderStyle.FormStyle;
    }

    /// <summary>
    /// Initialize can be called again for a new model. Each call builds a fresh validator with the
    /// given name rule and replaces the container's property list. newJobMeasurement overwrites the
    /// model's JobMeasurement, so omitting it sets that value to null.
    /// </summary>
    public void Initialize(MeasurementEditableAttributesModel aMeasurementEditableAttributesModel, bool measurementNameMandatory, JobMeasurement newJobMeasurement = null)
    {
        _measurementEditableAttributesValidationRules = new MeasurementEditableAttributesModelValidator(measurementNameMandatory);
        MeasurementEditableAttributesModel = aMeasurementEditableAttributesModel;
        MeasurementEditableAttributesModel.JobMeasurement = newJobMeasurement;
        // Properties are ordered by type sort order, with ties broken by default label, and then
        // converted to SearchCustomProperty. A null property list leaves the container's list
        // null, which makes HasCustomProperties false.
        _customPropertiesContainer.Properties = MeasurementEditableAttributesModel.Properties?.OrderBy(i => i.Type?.SortOrder).ThenBy(i => i.Type?.DefaultLabel)?.Select(i => (SearchCustomProperty)i)?.ToList();
        CustomPropertiesViewModel.CustomPropertiesContainer = _customPropertiesContainer;
    }

    public MeasurementEditableAttributesModel MeasurementEditableAttributesModel { get; private set; }

    public string Name
    {
        get => MeasurementEditableAttributesModel.Name;
        // SetValue takes the model's field by reference, so edits write straight into the shared
        // model object that validation later reads.
        set => SetValue(ref MeasurementEditableAttributesModel.Name, value);
    }

    public double? Thickness
    {
        get => MeasurementEditableAttributesModel.Thickness;
        set => SetValue(ref MeasurementEditableAttributesModel.Thickness, value);
    }

    public double? Concentration
    {
        get => MeasurementEditableAttributesModel.Concentration;
        set => SetValue(ref MeasurementEditableAttributesModel.Concentration, value);
    }

    public string Memo
    {
        get => MeasurementEditableAttributesModel.Memo;
        set => SetValue(ref MeasurementEditableAttributesModel.Memo, value);
    }

    public SeSampleKind? KubelkaMunkBoundaryCondition
    {
        get => MeasurementEditableAttributesModel.KubelkaMunkBoundaryCondition;
        set => SetValue(ref MeasurementEditableAttributesModel.KubelkaMunkBoundaryCondition, value);
    }

    public IReadOnlyCollection<KubelkaMunkBoundaryConditionType> AllKubelkaMunkBoundaryConditionTypes => KubelkaMunkBoundaryConditionType.GetAll();

    public bool HasCustomProperties => CustomPropertiesViewModel?.CustomPropertiesContainer?.Properties?.Count > 0;

    public CustomPropertiesViewModel CustomPropertiesViewModel
    {
        get => _customPropertiesViewModel;
        private set
        {
            // The previous child is disposed before the new one is stored. This setter is only
            // reached from the constructor.
            _customPropertiesViewModel?.Dispose();
            SetValue(ref _customPropertiesViewModel, value);
        }
    }

    public bool AreCurrentValuesValid(out string invalidMessage)
    {
        var validationResult = _measurementEditableAttributesValidationRules.Validate(MeasurementEditableAttributesModel);
        // The messages of all failures are joined one per line. With no failures nothing is
        // joined, and the result is true.
        invalidMessage = String.Join(Environment.NewLine, validationResult.Errors.Select(x => x.ErrorMessage));
        return validationResult.IsValid;
    }

    public void Dispose()
    {
        CustomPropertiesViewModel?.Dispose();
    }

    public double? Gloss
    {
        get => MeasurementEditableAttributesModel.Gloss;
        // Unlike the other fields, Gloss is assigned directly rather than through SetValue.
        set => MeasurementEditableAttributesModel.Gloss = value;
    }
}
