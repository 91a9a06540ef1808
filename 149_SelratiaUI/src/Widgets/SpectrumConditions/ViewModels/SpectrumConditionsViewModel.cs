/*
 * Shows a fixed twelve-row grid that compares the spectrum conditions of the target, sample,
 * predicted and substrate measurements held by the data source. Initialize subscribes to sequence
 * and recipe prediction changes and then builds the grid once. Each of those events rebuilds the
 * whole grid view model from the first job condition. CreateGridViewModelFromJobCondition fetches
 * one evaluation per measurement, and CreateRow reads one string attribute type from all four
 * evaluations into a row. Dispose removes the two handlers that Initialize added.
 */
using System;
using System.Linq;
using Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Widgets.Common.ViewModels;


namespace Selratia.Ui.Widgets.SpectrumConditions.ViewModels;

public class
    SpectrumConditionsViewModel : DataContextWidgetViewModel<Guid, IHasColorimetryData>, ISpectrumConditionsWidget
{
    /// <summary>
    /// Turns the finished row collection into grid options, once per rebuild.
    /// </summary>
    private readonly SpectrumConditionsGridOptionsProvider spectrumConditionsGridOptionsProvider;

    private GenericGridViewModel<SpectrumConditionsRowModel> gridViewModel;
    /// <summary>
    /// Each rebuild assigns a new instance here instead of editing the rows of the old one.
    /// </summary>
    public GenericGridViewModel<SpectrumConditionsRowModel> GridViewModel
    {
        get => gridViewModel;
        private set => SetValue(ref gridViewModel, value);
    }

    public SpectrumConditionsViewModel(SpectrumConditionsGridOptionsProvider spectrumConditionsGridOptionsProvider)
    {
        this.spectrumConditionsGridOptionsProvider = spectrumConditionsGridOptionsProvider;
    }

    public override void Initialize(IWidgetSettingsModel widgetSettings)
    {
        // Handlers are attached before the first build, and Dispose detaches exactly these two, so
        // any subscription added here needs a matching removal there.
        DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;
        DataSource.RecipePredictionChanged += DataSourceOnRecipePredictionChanged;

        UpdateFromDataSource();

        WatchPropertyChanges = false;
    }

    /// <summary>
    /// The widget keeps no settings of its own, so there is nothing to return.
    /// </summary>
    public override IWidgetSettingsModel? GetSettings()
    {
        return null;
    }

    public override string? Title => LiteralsResx.SpectrumConditions;

    public override void Dispose()
    {
        // With no data source there is nothing to detach from.
        if (DataSource == null)
        {
            return;
        }

        DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;
        DataSource.RecipePredictionChanged -= DataSourceOnRecipePredictionChanged;
    }

    /// <summary>
    /// Both data source events lead to the same full rebuild, and neither handler reads its event
    /// arguments.
    /// </summary>
    private void DataSourceOnRecipePredictionChanged(RecipePredictionChangedEventArgs recipePredictionChangedEventArgs)
    {
        UpdateFromDataSource();
    }

    private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
    {
        UpdateFromDataSource();
    }

    private void UpdateFromDataSource()
    {
        // Only the first job condition is shown, and ElementAt(0) throws on an empty sequence, so
        // JobConditions must hold at least one entry. The data source itself serves as the
        // colorimetry holder.
        GridViewModel = CreateGridViewModelFromJobCondition(DataSource.JobConditions.ElementAt(0), DataSource);
    }

    /// <summary>
    /// Public, so a grid can be built for any job condition and colorimetry holder, not only the
    /// data source's first condition.
    /// </summary>
    public GenericGridViewModel<SpectrumConditionsRowModel> CreateGridViewModelFromJobCondition(
        JobCondition jobCondition, IHasColorimetryData hasColorimetryData)
    {
        // A missing measurement leaves its evaluation null through the null-conditional chain, and
        // for the substrate either the job substrate or its measurement may be missing. Example:
        // with no predicted measurement, every row's Predicted cell is null.
        var targetEvaluation = hasColorimetryData.TargetMeasurement?.GetOrCreateEvaluation(jobCondition);
        var sampleEvaluation = hasColorimetryData.SampleMeasurement?.GetOrCreateEvaluation(jobCondition);
        var predictedEvaluation = hasColorimetryData.PredictedMeasurement?.GetOrCreateEvaluation(jobCondition);
        var substrateEvaluation = hasColorimetryData.JobSubstrate?.Measurement?.GetOrCreateEvaluation(jobCondition);

        // The rows appear in this order, and each one pairs a localized label with one attribute
        // type read from all four evaluations.
        var spectrumConditionRows =
            new ImprovedObservableCollection<SpectrumConditionsRowModel>
            {
                CreateRow<AttrSpectrumType>(LiteralsResx.MODE, targetEvaluation, sampleEvaluation,
                        predictedEvaluation, substrateEvaluation),
                CreateRow<AttrGeometry>(LiteralsResx.GEOMETRY, targetEvaluation, sampleEvaluation,
                        predictedEvaluation, substrateEvaluation),
                CreateRow<AttrSpecularComponent>(LiteralsResx.SpecularComponent, targetEvaluation,
                        sampleEvaluation, predictedEvaluation, substrateEvaluation),
                CreateRow<AttrSpectrumRange>(LiteralsResx.RANGE, targetEvaluation, sampleEvaluation,
                        predictedEvaluation, substrateEvaluation),
                CreateRow<AttrSpectrumStepSize>(LiteralsResx.STEPSIZE, targetEvaluation, sampleEvaluation,
                        predictedEvaluation, substrateEvaluation),
                CreateRow<AttrSpectrumOrigin>(LiteralsResx.SPECTRUM_ORIGIN, targetEvaluation,
                        sampleEvaluation, predictedEvaluation, substrateEvaluation),
                CreateRow<AttrInstrumentSupplier>(LiteralsResx.Supplier, targetEvaluation, sampleEvaluation,
                    predictedEvaluation, substrateEvaluation),
                CreateRow<AttrInstrument>(LiteralsResx.Instrument, targetEvaluation, sampleEvaluation,
                    predictedEvaluation, substrateEvaluation),
                CreateRow<AttrInstrumentSerialNumber>(LiteralsResx.SerialNo, targetEvaluation, sampleEvaluation,
                    predictedEvaluation, substrateEvaluation),
                CreateRow<AttrAperture>(LiteralsResx.Aperture, targetEvaluation, sampleEvaluation,
                    predictedEvaluation, substrateEvaluation),
                CreateRow<AttrFilter>(LiteralsResx.Filter, targetEvaluation, sampleEvaluation,
                    predictedEvaluation, substrateEvaluation),
                CreateRow<AttrFilterCutoff>(LiteralsResx.CUT_OFF_FILTER, targetEvaluation, sampleEvaluation,
                    predictedEvaluation, substrateEvaluation)
            };
        // The provider turns the complete row set into grid options, which the generic grid view
        // model then wraps.
        return new GenericGridViewModel<SpectrumConditionsRowModel>(
            spectrumConditionsGridOptionsProvider.GetGridOptions(spectrumConditionRows));
    }

    /// <summary>
    /// The AttributeCore&lt;string&gt; constraint gives each attribute a string Value that can go
    /// straight into a row cell.
    /// </summary>
    private static SpectrumConditionsRowModel CreateRow<TAttr>(
        string parameter,
        JobMeasurementEvaluation? targetEvaluation,
        JobMeasurementEvaluation? sampleEvaluation,
        JobMeasurementEvaluation? predictedEvaluation, JobMeasurementEvaluation? substrateEvaluation)
        where TAttr : Domain.Attributes.AttributeCore<string>
    {
        // A null evaluation yields a null attribute, so that column's cell stays empty. Otherwise
        // the attribute is fetched or created in that evaluation's attribute context.
        var targetAttribute = targetEvaluation?.AttributeContext.GetOrCreateAttribute<TAttr>();
        var sampleAttribute = sampleEvaluation?.AttributeContext.GetOrCreateAttribute<TAttr>();
        var predictedAttribute = predictedEvaluation?.AttributeContext.GetOrCreateAttribute<TAttr>();
        var substrateAttribute = substrateEvaluation?.AttributeContext.GetOrCreateAttribute<TAttr>();

        return new SpectrumConditionsRowModel
        {
            Parameter = parameter,
            Target = targetAttribute?.Value,
            Sample = sampleAttribute?.Value,
            Predicted = predictedAttribute?.Value,
            Substrate = substrateAttribute?.Value
        };
    }
}
