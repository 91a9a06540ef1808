/*
 * Backs a library preview of one selected sample or substrate. Initialize stores the item and
 * builds the spectrum-condition list from its measurements, then selects the first entry. That
 * selection setter refreshes the spectrum chart, the Lab/LCh values, the per-illuminant table and
 * the color preview. Lab/LCh values come from the over-white spectrum of the measurement that
 * matches the selected condition, under the chosen illuminant/observer or under each favoured one.
 * For Sample objects it also resolves the substrate, contrast, opacity and breakdown tone
 * previews. The CxF3 download exports a factory-built object whose measurements are filtered to
 * the selected condition, written into an in-memory stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selratia.Domain.DataContext.DataSource;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Computation;
using Selratia.Domain.Exceptions;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Commands;
using Selratia.Ui.Library.Models;
using Selratia.Ui.Widgets.SpectrumChart.ViewModels;
using ObriLin.Core.Files;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.Library.ViewModels.Previews;

/// <summary>
/// Its values are only meaningful after Initialize; until then SelectedSample is null and every
/// computed value stays null.
/// </summary>
public class StandardPreviewViewModel
    : ColibriViewModel
{
    readonly IColorCoordinateCalculator colorColorCoordinateCalculator;
    readonly ISubstrateRepository substrateRepository;
    readonly IColibriLogger logger;
    readonly SampleCxF3ExportStreamCommand sampleCxF3ExportStreamCommand;
    readonly SpectrumFromAbstractSamplesSource spectrumChartDataSource;
    readonly ISampleService sampleService;
    /// <summary>
    /// CreateConditions fills this list in place, and AvailableConditions exposes it; because the
    /// list instance never changes, CreateConditions raises the change notification itself.
    /// </summary>
    readonly List<FactsConditionPreviewUiModel> availableConditions = [];
    readonly ISampleFactory sampleFactory;
    readonly ISpectrumConditionFactory spectrumConditionFactory;
    readonly ISubstrateFactory substrateFactory;
    readonly IColibriStatusPoco selratiaStatus;
    readonly IInstrumentTypeService instrumentTypeService;
    /// <summary>
    /// A user-configured export file name; GetFileNameWithoutExtension falls back to the sample
    /// name when it is null or whitespace.
    /// </summary>
    string? cxfFileNameOverride;

    public StandardPreviewViewModel(
        IColorCoordinateCalculator colorColorCoordinateCalculator,
        ISubstrateRepository substrateRepository,
        SpectrumFromAbstractSamplesSource spChartDataSource,
        SpectrumChartViewModel spectrumChartViewModel,
        IColibriStatusPoco selratiaStatusPoco,
        IColibriLogger logger,
        SampleCxF3ExportStreamCommand sampleCxF3ExportStreamCommand,
        IUserState userState,
        ISampleService sampleService,
        ISampleFactory sampleFactory,
        ISpectrumConditionFactory spectrumConditionFactory,
        ISubstrateFactory substrateFactory,
        IColibriStatusPoco selratiaStatus,
        IInstrumentTypeService instrumentTypeService)
    {
        WatchPropertyChanges = false;
        this.colorColorCoordinateCalculator = colorColorCoordinateCalculator;
        this.substrateRepository = substrateRepository;
        this.logger = logger;
        this.sampleCxF3ExportStreamCommand = sampleCxF3ExportStreamCommand;
        this.sampleService = sampleService;
        this.sampleFactory = sampleFactory;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.substrateFactory = substrateFactory;
        this.selratiaStatus = selratiaStatus;
        this.instrumentTypeService = instrumentTypeService;
        spectrumChartDataSource = spChartDataSource;
        spectrumChartDataSource.Initialize();

        SpectrumChartViewModel = spectrumChartViewModel;
        SpectrumChartViewModel.SetContext(null, spectrumChartDataSource);
        SpectrumChartViewModel.Initialize(userState.WidgetSettings.SpectrumChartSettingsForLibraryPreview);

        AllStdIlluminantObservers = new ImprovedObservableCollection<StdIlluminantObserver>();
        var defaultIlluminantObserver = ColorimetryGlobals.StdIllObs;
        // This setter runs CalcLab, which returns null here because no sample is selected yet, so
        // LabCh stays empty.
        SelectedStdIlluminantObserverId = defaultIlluminantObserver.Id;

        AllStdIlluminantObservers.AddRange(selratiaStatusPoco.DbFavouredStdIllObs);

        // Make sure that the default Std Illuminant/Observer is contained in the list of favoured ones.
        if (!AllStdIlluminantObservers.Contains(defaultIlluminantObserver))
        {
            logger.WarnFormat("Default Illuminant/Observer not contained in favoured list.");
            // The default is inserted at the front when absent, so the initially selected Id
            // always has a matching entry in the list.
            AllStdIlluminantObservers.Insert(0, defaultIlluminantObserver);
        }

        LabCh = null;

        // Writes the backing field directly, so no change notification fires during construction.
        displayValuesForAllIlluminants = userState.UiSettings.ShadePreviewDisplayValuesForAllIlluminants;
        cxfFileNameOverride = userState.UserImportExportSettings?.CxfFileName ?? "";
    }

    public SpectrumChartViewModel SpectrumChartViewModel { get => spectrumChartViewModel; private set => SetValue(ref spectrumChartViewModel, value); }
    SpectrumChartViewModel spectrumChartViewModel; 

    /// <summary>
    /// Only Initialize assigns this, so every refresh below depends on Initialize having run.
    /// </summary>
    public AbstractSample? SelectedSample
    {
        get => selectedSample;

        private set
        {
            logger.Debug("Update sample preview.");
            SetValue(ref selectedSample, value);
        }
    }
    AbstractSample? selectedSample;


    [RamphastosWatchOnClient]
    public Guid SelectedSpectrumConditionOid
    {
        get => selectedSpectrumConditionOid;
        set
        {
            try
            {
                // The value is stored first because TryGetSelectedSpectrumCondition reads it back
                // through the property.
                SetValue(ref selectedSpectrumConditionOid, value);

                var factsCondition = 
                    spectrumConditionFactory.CreateFactsCondition(
                        TryGetSelectedSpectrumCondition());

                // The chart is given exactly one item, the selected one, filtered by the facts
                // condition built from the chosen spectrum condition.
                spectrumChartDataSource.SetSamples([SelectedSample!], factsCondition);
                CalcLab();
                SetAllStdIlluminantDisplayValues();
                SetColorPreview();
            }
            catch (Exception ex)
            {
                this.ShowErrorAndLogDetails(logger, ex, ColibriModule.ColorTools.EnumValue, nameof(SelectedSpectrumConditionOid));
            }
        }
    }
    Guid selectedSpectrumConditionOid;

    public IReadOnlyCollection<FactsConditionPreviewUiModel> AvailableConditions { get => availableConditions; }

    /// <summary>
    /// Contrast and opacity are cleared unless a Sample with an over-black measurement is selected.
    /// </summary>
    void SetOpacityAndContrastFromSample()
    {
        if (SelectedSample is null || HasOverBlackMeasurement == false)
        {
            Contrast = null;
            Opacity = null;
            return;
        }

        // The contrast result is read back from the sample's Contrast property, since the call's
        // return value is not used.
        sampleService.CalculateContrast(selectedSample);
        Contrast = selectedSample.Contrast;
        var opacity = sampleService.CalculateOpacity(selectedSample);
        Opacity = opacity.GetSqlCompatibleValue();
    }

    public Substrate? Substrate
    {
        get => substrate;
        private set => SetValue(ref substrate, value);
    }
    Substrate? substrate;

    [RamphastosWatchOnClient]
    public int SelectedStdIlluminantObserverId
    {
        get => selectedStdIlluminantObserverId;
        set
        {
            SetValue(ref selectedStdIlluminantObserverId, value);
            // Only LabCh is recomputed; the per-illuminant table covers every favoured illuminant
            // and does not depend on this selection.
            CalcLab();
        }
    }
    int selectedStdIlluminantObserverId;

    public LabChUiModel? LabCh
    {
        get => labCh;
        private set => SetValue(ref labCh, value);
    }
    LabChUiModel? labCh;

    public ImprovedObservableCollection<StdIlluminantObserver> AllStdIlluminantObservers
    {
        get => allStdIlluminantObservers;
        private set => SetValue(ref allStdIlluminantObservers, value);
    }
    ImprovedObservableCollection<StdIlluminantObserver>? allStdIlluminantObservers;

    public ImprovedObservableCollection<StdIlluminantDisplayValues> AllStdIlluminantDisplayValues { get; private set; }

    /// <summary>
    /// Evaluates to 0 when there is no sample or it has no custom properties.
    /// </summary>
    public int CustomPropertiesCount => SelectedSample?.CustomProperties?.Count ?? 0;
    public bool IsTemplate => SelectedSample?.GetSampleType() == SAMPLE_TYPE.StandardTemplate;
    public bool ShowCxf3Download => sampleCxF3ExportStreamCommand.IsEnabled;

    public bool HasOverBlackMeasurement
    {
        // Only Sample instances can be true; a Substrate or any other AbstractSample yields false.
        get => (selectedSample as Sample)?.HasOverBlackMeasurement == true;
    }

    public double? Contrast
    {
        get => contrast;
        private set
        {
            SetValue(ref contrast, value);
        }
    }

    double? contrast;

    public double? Opacity
    {
        get => opacity;
        private set
        {
            SetValue(ref opacity, value);
        }
    }

    double? opacity;

    public void Initialize(AbstractSample newSample)
    {
        try
        {
            // CreateConditions selects the first condition, and that setter already refreshes the
            // chart, Lab, the display table and the preview for any item type.
            SelectedSample = newSample;
            CreateConditions();

            if (newSample is Sample)
            {
                // For a Sample, the substrate, contrast and opacity are added, and the display
                // values and preview are recomputed, because the setter ran before those were set.
                SetValuesFromSample();
                SetOpacityAndContrastFromSample();
                SetAllStdIlluminantDisplayValues();
                SetColorPreview();
            }
        }
        catch (Exception ex)
        {
            this.ShowErrorAndLogDetails(logger, ex, ColibriModule.ColorTools.EnumValue);
        }
    }

    void SetAllStdIlluminantDisplayValues()
    {
        // A new collection is built each time, and the property has a plain setter, so the change
        // is announced by the explicit OnPropertyChanged at the end.
        AllStdIlluminantDisplayValues = [];

        foreach (var s in allStdIlluminantObservers!)
        {
            // An illuminant/observer whose calculation yields null is left out, so the table can
            // be shorter than the favoured list or even empty.
            var colorValues = CalcLab(s.Id);

            if (colorValues is not null)
            {
                var stdIlluminantDisplayValues = new StdIlluminantDisplayValues(s.DisplayName, colorValues);
                AllStdIlluminantDisplayValues.Add(stdIlluminantDisplayValues);
            }
        }

        OnPropertyChanged(nameof(AllStdIlluminantDisplayValues));
    }

    public bool DisplayValuesForAllIlluminants
    {
        get => displayValuesForAllIlluminants;
        set => SetValue(ref displayValuesForAllIlluminants, value);
    }

    bool displayValuesForAllIlluminants;

    void SetColorPreview()
    {
        var selectedSpectrumConditionOid = TryGetSelectedSpectrumCondition();
        if (SelectedSample is null || selectedSpectrumConditionOid is null)
        {
            LabCh = null;

            return;
        }

        // The measurement is looked up for the selected condition, which may be the wildcard
        // condition.
        var measurement = SelectedSample.GetMeasurement(selectedSpectrumConditionOid, selratiaStatus, instrumentTypeService);

        if (SelectedSample is not Sample sample)
        {
            // Items other than Sample use their stored preview unchanged, and no tone values are
            // built for them.
            colorPreview = SelectedSample.ColorPreview;

        }
        else
        {
            // A breakdown is kept when any of its measurements has a condition that
            // IsCompatibleWarningLevel accepts against the selected measurement's condition.
            var breakdowns = sample
                .Breakdowns
                .Where(b =>
                    b.Measurements.Any(m =>
                        measurement.SpectrumCondition().IsCompatibleWarningLevel(m.SpectrumCondition(), selratiaStatus, instrumentTypeService)))
                .ToList();

            // The tone list is cleared and refilled in place, so ToneValues is announced
            // explicitly at the end.
            toneValues.Clear();
            if (breakdowns.Any())
            {
                // The sample itself is the first tone entry, followed by the breakdowns from the
                // highest level to the lowest.
                toneValues.Add(new ColorPreviewAndName(sample.Oid, sample.ColorPreview, sample.Name));

                // Semicolons are removed from each preview and the parts are joined by commas. For
                // example, a measurement preview "P;" and breakdowns at levels 80 and 40 with
                // previews "Q;" and "R;" give "P,Q,R".
                var colorVal = measurement.ColorPreview.Replace(";", string.Empty);

                foreach(var breakdown in breakdowns.OrderByDescending(b => b.BreakdownLevel))
                {
                        colorVal = $"{colorVal},{breakdown.ColorPreview.Replace(";", string.Empty)}";

                        // The level is formatted as two digits plus a percent sign: level 5
                        // becomes "05%", and a missing level becomes "00%".
                        toneValues.Add(new ColorPreviewAndName(breakdown.Oid, breakdown.ColorPreview, $"{breakdown.BreakdownLevel.GetValueOrDefault():00}%"));

                }
                ColorPreview = colorVal;
            }
            else
                ColorPreview = measurement?.ColorPreview ?? ""; 

            OnPropertyChanged(nameof(ToneValues));
        }
    }

    public string ColorPreview
    {
        get => colorPreview;
        private set => SetValue(ref colorPreview, value);
    }
    private string colorPreview;

    List<ColorPreviewAndName> toneValues = new List<ColorPreviewAndName>();
    public IReadOnlyCollection<ColorPreviewAndName> ToneValues => toneValues;

    /// <summary>
    /// Returns the file name and stream on success. An export that reports failure produces a
    /// warning and FileLoadResult.None, while an exception is shown, logged and rethrown.
    /// </summary>
    public FileLoadResult OnCxF3Download()
    {
        try
        {
            var name = GetFileNameWithoutExtension() + ".cxf";
            // On success this stream is handed to the caller inside the FileLoadResult.
            Stream stream = new MemoryStream();

            List<AbstractSample> samples = CreateForExport();
            var result = sampleCxF3ExportStreamCommand.Execute(
                new SampleCxF3ExportStreamCommand.SampleCxf3ExportParameters(
                    samples.SelectMany(i => i.GetExportSamples(AmountTypeEnum.Formulation))
                           .ToArray(), stream));

            if (result.Success == false)
            {
                CreateToastr(result.Message, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ServerMessage, new ExceptionWithStacktrace());
                return FileLoadResult.None;
            }

            return new FileLoadResult(name, stream);
        }
        catch (Exception ex)
        {
            CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ServerMessage, ex);
            logger.Error("Error in OnCxF3Download", ex);
            throw;
        }
    }

    /// <summary>
    /// The configured name takes precedence over the sample name; ".cxf" is appended by the caller.
    /// </summary>
    private string GetFileNameWithoutExtension()
    {
        if (string.IsNullOrWhiteSpace(cxfFileNameOverride) == false)
            return cxfFileNameOverride;

        return SelectedSample.Name;
    }

    /// <summary>
    /// Filtering works on the object returned by the sample or substrate factory, not on
    /// SelectedSample itself.
    /// </summary>
    private List<AbstractSample> CreateForExport()
    {
        AbstractSample? sample = null;

        if (SelectedSample is Sample sSample)
        {
            sample = sampleFactory.Copy(sSample);
        }
        else if (SelectedSample is Substrate subSample)
        {
            sample = substrateFactory.CreateSubstrate(subSample);
        }

        var selectedSpectrumCondition = TryGetSelectedSpectrumCondition();
        var spectrumCondition = spectrumConditionFactory.CreateFactsCondition(selectedSpectrumCondition);

        if (spectrumCondition is null)
            return [sample];

        if (sample is not null)
        {
            // Iterates backwards so RemoveAt does not shift entries still to be checked. With
            // measurements A, B and C where only B fails, index 2 keeps C, index 1 removes B and
            // index 0 keeps A.
            for (var i = sample.Measurements.Count - 1; i >= 0; i--)
            {
                if (!sample.Measurements[i].SpectrumCondition().FitsFilter(spectrumCondition))
                    sample.Measurements.RemoveAt(i);
            }
        }

        return [sample];
    }

    /// <summary>
    /// Substrate and null selections leave Substrate untouched; a Sample refreshes LabCh and
    /// resolves its substrate.
    /// </summary>
    void SetValuesFromSample()
    {
        if (SelectedSample is null)
            return;

        if (SelectedSample is Substrate)
            return;

        CalcLab();

        var sample = (Sample) SelectedSample;

        if ((sample.SubstrateOid ?? Guid.Empty) != Guid.Empty)
            Substrate = sample.Substrate ?? substrateRepository.GetSingle(sample.SubstrateOid!.Value, RamphastosCancellationToken);
        else
            Substrate = null;
    }

    private void CalcLab()
    {
        LabCh = CalcLab(SelectedStdIlluminantObserverId);
    }

    /// <summary>
    /// Converts the selected condition's spectrum to XYZxy and then to Lab/LCh for the given
    /// illuminant/observer. It returns null when there is no sample, no matching condition, or an
    /// empty spectrum.
    /// </summary>
    private LabChUiModel? CalcLab(int stdIlluminantObserverId)
    {
        var stdIlluminatOberserver = StdIlluminantObserver.TryFromId(stdIlluminantObserverId);

        var conditionOid = TryGetSelectedSpectrumCondition();
        if (SelectedSample is null || conditionOid is null)
        {
            return null;
        }

        var spectrumArray = SelectedSample
            .GetMeasurement(conditionOid, selratiaStatus, instrumentTypeService)?
            .GetSpectrum()?.SpectralData;

        if (spectrumArray is null || spectrumArray.Length == 0)
            return null;

        // The bandpass-corrected state of the selected condition is applied to both conversion
        // steps, so they stay consistent.
        var bcState = conditionOid.GetBandpassCorrectedState();

        var xyz = colorColorCoordinateCalculator.XYZxyFromSpectrum(
            spectrumArray,
            stdIlluminatOberserver.Illuminant,
            stdIlluminatOberserver.Observer,
            bcState);

        var labch = colorColorCoordinateCalculator.LabChFromXYZxy(
            xyz,
            stdIlluminatOberserver.Illuminant,
            stdIlluminatOberserver.Observer,
            bcState);

        // Each component is passed through GetSqlCompatibleValue before it is shown.
        return new LabChUiModel(
            labch.L.GetSqlCompatibleValue(),
            labch.a.GetSqlCompatibleValue(),
            labch.b.GetSqlCompatibleValue(),
            labch.C.GetSqlCompatibleValue(),
            labch.h.GetSqlCompatibleValue());
    }

    SpectrumCondition? TryGetSelectedSpectrumCondition()
    {
        // The wildcard entry has no real condition, so a wildcard condition is created from the
        // factory on each call.
        if (FactsConditionPreviewUiModel.WildcardOid == SelectedSpectrumConditionOid)
            return spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard);

        // Searches the over-white spectra of all measurements and returns the first condition
        // whose Oid matches. It returns null when there is no sample, no measurements or no match.
        return SelectedSample?.Measurements?
            .SelectMany(i => i?.SpectraOverWhite?.Select(j => j?.SpectrumCondition))
            .FirstOrDefault(i => i?.Oid == SelectedSpectrumConditionOid);
    }

    private void CreateConditions()
    {
        availableConditions.Clear();

        // Without measurements the list stays empty, the selection is not changed, and no
        // notification is raised.
        if (SelectedSample?.Measurements is null)
            return;

        var conditionList = new List<FactsConditionPreviewUiModel>();

        // Entries follow measurement creation order, oldest first.
        var selMeasurements = SelectedSample.Measurements.OrderBy(m => m.CreationDate);
        foreach (var measurement in selMeasurements)
        {
            var scondition = measurement.GetSpectrum()?.SpectrumCondition;

            if (scondition is null)
            {
                logger.WarnFormat("No spectrum condition for measurement '{0}'.", measurement.Oid);
                continue;
            }

            // Adds one entry per measurement that has a condition, so a condition shared by two
            // measurements appears twice and still triggers the wildcard.
            var fcUi = new FactsConditionPreviewUiModel(scondition.Oid, scondition.GetDisplayName());
            conditionList.Add(fcUi);
        }

        // If there is more than one condition, add the wildcard
        if (conditionList.Count > 1)
            conditionList.Insert(0, FactsConditionPreviewUiModel.Wildcard());

        availableConditions.AddRange(conditionList);
        // Setting the property runs its refresh chain; with an empty list the Oid becomes
        // Guid.Empty.
        SelectedSpectrumConditionOid = AvailableConditions.FirstOrDefault()?.Oid ?? Guid.Empty;

        OnPropertyChanged(nameof(AvailableConditions));
    }

    /// <summary>
    /// Only a selected Substrate has a technology type; a Sample or no selection yields null.
    /// </summary>
    public SampleTechnologyType? TechnologyType
    {
        get
        {
            var selectedSampleSubstrate = (SelectedSample as Substrate);
            return selectedSampleSubstrate?.TechnologyType;
        }
    }
}
