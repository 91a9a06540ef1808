/*
 * Drives a widget that shows one target measurement. It takes the first target job measurement
 * from the data source, evaluates it under one job condition, and copies the measurement's name,
 * dates, status, instrument data, L*a*b*C*h values, limit ranges and temperatures into properties
 * that raise change notifications through SetValue. Initialize(IWidgetSettingsModel) must run
 * first: it adopts the settings, watches the data source's ConditionSelectionEnabled flag, builds
 * the condition-selection child view model, and then fills the properties for the condition that
 * the stored filter resolves to. When the user picks another condition, the child raises
 * SelectionHasChanged, the stored filter takes over the choice, and the properties are filled
 * again for the newly matched condition oid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Domain.AppState;
using Selratia.Domain.Constants.Attributes;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Notification;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Ui.Library.Models;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Widgets.EvaluationConditionSelection.Types;
using Selratia.Ui.Widgets.EvaluationConditionSelection.ViewModels;
using Selratia.Spectrometer.Abstractions.Constants;
using ObriLin.Core.Commands;
namespace Selratia.Ui.Widgets.Target.ViewModels {
    /// <summary>
    /// DataSource is cast directly to several data-source interfaces on each access, so a source
    /// that lacks any of them causes an InvalidCastException at the first member that needs it.
    /// </summary>
    public class SingleTargetWidgetViewModel : DataContextWidgetViewModel<Guid, IHasTargetSequenceConditionsLimitPassed>, ISingleTargetWidget {
        Selratia.Domain.Interfaces.Services.IColibriLoggerSingleton logger;
        Selratia.Domain.Interfaces.Biz.AppState.IUserState userState;
        Selratia.Domain.Interfaces.Biz.AppState.IColibriClaimsPrincipalProvider claimsPrincipalProvider;
        Selratia.Framework.DependencyInjection.IObjectFactory objectFactory;
        /// <summary>
        /// Placeholder shown for Status and User when the measurement's job sequence or the values
        /// along that chain are missing.
        /// </summary>
        const string UnknownDisplay = "<?>";
        /// <summary>
        /// Starts with an empty settings model so that SingleTargetSettings is non-null even before
        /// Initialize. The condition child and the handler manager stay null until Initialize
        /// creates them.
        /// </summary>
        public SingleTargetWidgetViewModel(Selratia.Domain.Interfaces.Services.IColibriLoggerSingleton log, Selratia.Domain.Interfaces.Biz.AppState.IUserState userState, Selratia.Domain.Interfaces.Biz.AppState.IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider, Selratia.Framework.DependencyInjection.IObjectFactory objectFactory) {
            logger = log;
            this.userState = userState;
            claimsPrincipalProvider = colibriClaimsPrincipalProvider;
            this.objectFactory = objectFactory;
            singleTargetSettings = new SingleTargetSettingsModel();
        }
        /// <summary>
        /// Created in InitializePropertyChangedHandlerManager, then disposed and set to null on
        /// every re-initialization and in Dispose.
        /// </summary>
        Selratia.Domain.Notification.PropertyChangedHandlerManager propertyChangedHandlerManager;
        string name;
        public string Name {
            get {
                return name;
            }
            private set {
                SetValue(ref name, value, nameof(Name));
            }
        }
        string id;
        public string Id {
            get {
                return id;
            }
            private set {
                SetValue(ref id, value, nameof(Id));
            }
        }
        System.Nullable<System.DateTime> modificationDate;
        public System.Nullable<System.DateTime> ModificationDate {
            get {
                return modificationDate;
            }
            private set {
                SetValue(ref modificationDate, value, nameof(ModificationDate));
            }
        }
        System.Nullable<System.DateTime> creationDate;
        /// <summary>
        /// When no creation date has been set, the getter returns the current UTC time, so repeated
        /// reads give different values until Initialize stores the measurement's date.
        /// </summary>
        public System.DateTime CreationDate {
            get {
                return creationDate ?? System.DateTime.UtcNow;
            }
            private set {
                SetValue(ref creationDate, value, nameof(CreationDate));
            }
        }
        string dateTimeFormat;
        public string DateTimeFormat {
            get {
                // Built on first read from the user's culture: the short date pattern and the
                // short time pattern joined by a space. ??= caches the result, so a later culture
                // change is not picked up. If no culture is found, the null patterns concatenate
                // to a single space before conversion.
                return dateTimeFormat ??= ColibriViewModel.MakeDateTimeFormatAngularCompatible(claimsPrincipalProvider.ClaimsPrincipal.TryGetCultureOrDefault()?.DateTimeFormat.ShortDatePattern + " " + claimsPrincipalProvider.ClaimsPrincipal?.TryGetCultureOrDefault()?.DateTimeFormat.ShortTimePattern);
            }
        }
        string status;
        public string Status {
            get {
                return status;
            }
            private set {
                SetValue(ref status, value, nameof(Status));
            }
        }
        string user;
        public string User {
            get {
                return user;
            }
            private set {
                SetValue(ref user, value, nameof(User));
            }
        }
        string geometry;
        public string Geometry {
            get {
                return geometry;
            }
            private set {
                SetValue(ref geometry, value, nameof(Geometry));
            }
        }
        string instrument;
        public string Instrument {
            get {
                return instrument;
            }
            private set {
                SetValue(ref instrument, value, nameof(Instrument));
            }
        }
        string serial;
        public string Serial {
            get {
                return serial;
            }
            private set {
                SetValue(ref serial, value, nameof(Serial));
            }
        }
        string aperture;
        public string Aperture {
            get {
                return aperture;
            }
            private set {
                SetValue(ref aperture, value, nameof(Aperture));
            }
        }
        string specular;
        public string Specular {
            get {
                return specular;
            }
            private set {
                SetValue(ref specular, value, nameof(Specular));
            }
        }
        string resolution;
        public string Resolution {
            get {
                return resolution;
            }
            private set {
                SetValue(ref resolution, value, nameof(Resolution));
            }
        }
        string color;
        /// <summary>
        /// Backed by the field named color. It holds the colour-preview attribute value, or "" when
        /// the attribute yields nothing.
        /// </summary>
        public string ColorPreview {
            get {
                return color;
            }
            private set {
                SetValue(ref color, value, nameof(ColorPreview));
            }
        }
        LabChUiModel labCh;
        public LabChUiModel LabCh {
            get {
                return labCh;
            }
            private set {
                SetValue(ref labCh, value, nameof(LabCh));
            }
        }
        /// <summary>
        /// Each LimitDelta property holds the display text of the condition's limit for that
        /// attribute at the data source's passed index, or "" when the condition has no such limit.
        /// </summary>
        string limitDeltaL;
        public string LimitDeltaL {
            get {
                return limitDeltaL;
            }
            private set {
                SetValue(ref limitDeltaL, value, nameof(LimitDeltaL));
            }
        }
        string limitDeltaA;
        public string LimitDeltaA {
            get {
                return limitDeltaA;
            }
            private set {
                SetValue(ref limitDeltaA, value, nameof(LimitDeltaA));
            }
        }
        string limitDeltaB;
        public string LimitDeltaB {
            get {
                return limitDeltaB;
            }
            private set {
                SetValue(ref limitDeltaB, value, nameof(LimitDeltaB));
            }
        }
        string limitDeltaC;
        public string LimitDeltaC {
            get {
                return limitDeltaC;
            }
            private set {
                SetValue(ref limitDeltaC, value, nameof(LimitDeltaC));
            }
        }
        string limitDeltaH;
        public string LimitDeltaH {
            get {
                return limitDeltaH;
            }
            private set {
                SetValue(ref limitDeltaH, value, nameof(LimitDeltaH));
            }
        }
        string filterDisplayName;
        public string FilterDisplayName {
            get {
                return filterDisplayName;
            }
            private set {
                SetValue(ref filterDisplayName, value, nameof(FilterDisplayName));
            }
        }
        string illuminantObserverDisplay;
        public string IlluminantObserverDisplay {
            get {
                return illuminantObserverDisplay;
            }
            private set {
                SetValue(ref illuminantObserverDisplay, value, nameof(IlluminantObserverDisplay));
            }
        }
        System.Nullable<double> contrast;
        public System.Nullable<double> Contrast {
            get {
                return contrast;
            }
            private set {
                SetValue(ref contrast, value, nameof(Contrast));
            }
        }
        System.Nullable<double> opacity;
        public System.Nullable<double> Opacity {
            get {
                return opacity;
            }
            private set {
                SetValue(ref opacity, value, nameof(Opacity));
            }
        }
        System.Nullable<double> surfaceTemperature;
        public System.Nullable<double> SurfaceTemperature {
            get {
                return surfaceTemperature;
            }
            private set {
                SetValue(ref surfaceTemperature, value, nameof(SurfaceTemperature));
            }
        }
        System.Nullable<double> ambientTemperature;
        public System.Nullable<double> AmbientTemperature {
            get {
                return ambientTemperature;
            }
            private set {
                SetValue(ref ambientTemperature, value, nameof(AmbientTemperature));
            }
        }
        TemperatureUnitsEnum temperatureUnit;
        public TemperatureUnitsEnum TemperatureUnit {
            get {
                return temperatureUnit;
            }
            private set {
                SetValue(ref temperatureUnit, value, nameof(TemperatureUnit));
            }
        }
        /// <summary>
        /// Looked up from TemperatureUnit on every read. InitializeTemperatures sets that unit to
        /// the user's display unit.
        /// </summary>
        public string DisplayTemperatureUnit => TemperatureUnits.GetLiteralResx(TemperatureUnit);
        SingleTargetSettingsModel singleTargetSettings;
        public SingleTargetSettingsModel SingleTargetSettings {
            get {
                return singleTargetSettings;
            }
            // Replaced by Initialize(IWidgetSettingsModel) whenever it receives a
            // SingleTargetSettingsModel. GetSettings returns this same instance.
            set {
                SetValue(ref singleTargetSettings, value, nameof(SingleTargetSettings));
            }
        }
        RamphastosParameterCommand<bool> setAllSettings;
        /// <summary>
        /// Created lazily on first read; CreateValueCommand receives the field by ref. Executing
        /// the command passes its bool parameter to ApplyAllSettings.
        /// </summary>
        public RamphastosParameterCommand<bool> SetAllSettings => setAllSettings ?? CreateValueCommand(ref setAllSettings, ApplyAllSettings);
        /// <summary>
        /// Casting a null DataSource gives null, so this is false when there is no source or the
        /// flag is unset. Bindings are told to refresh through ConditionSelectionEnabledChanged.
        /// </summary>
        public bool DisplayConditionSelectionViewModel => ((Selratia.Domain.DataContext.DataSource.Interface.IHasConditionNameAndOidListAndDefaultConditionOid)DataSource)?.ConditionSelectionEnabled ?? false;
        EvaluationConditionSelectionViewModel conditionSelectionViewModel;
        public EvaluationConditionSelectionViewModel ConditionSelectionViewModel {
            get {
                return conditionSelectionViewModel;
            }
            private set {
                SetValue(ref conditionSelectionViewModel, value, nameof(ConditionSelectionViewModel));
            }
        }

        /// <summary>
        /// Disposes the previous child first so its SelectionHasChanged handler is detached before
        /// a new child replaces it.
        /// </summary>
        void InitializeConditionSelectionViewModel() {
            DisposeConditionSelectionViewModel();
            ConditionSelectionViewModel = objectFactory.Create<EvaluationConditionSelectionViewModel>();
            // Temporary that holds the default condition when it can be used as an
            // IFactsCondition.
            Selratia.Domain.Interfaces.Domain.IFactsCondition i;
            // Specular geometry comes from the list entry whose oid equals the default oid. It is
            // Wildcard when the list is null, no entry matches, the match is not an
            // IFactsCondition, or its geometry type is null. A null condition list becomes an
            // empty list, and the child is set to single-condition mode.
            ConditionSelectionViewModel.Initialize(SingleTargetSettings?.EvaluationConditionFilter ?? new EvaluationConditionFilterSettings(), ((Selratia.Domain.DataContext.DataSource.Interface.IHasJobVisibilitySettings)DataSource).VisibilitySettings, ((Selratia.Domain.DataContext.DataSource.Interface.IHasIsTemplate)DataSource).IsTemplate, ((i = ((Selratia.Domain.DataContext.DataSource.Interface.IHasConditionNameAndOidListAndDefaultConditionOid)DataSource).ConditionNameAndOidList?.FirstOrDefault(cdm => cdm.ConditionOid == ((Selratia.Domain.DataContext.DataSource.Interface.IHasConditionNameAndOidListAndDefaultConditionOid)DataSource).DefaultConditionOid) as Selratia.Domain.Interfaces.Domain.IFactsCondition) == null ? null : i.GetSpecularGeometryType()) ?? Selratia.Spectrometer.Abstractions.Constants.SpecularGeometryType.Wildcard, (IEnumerable<Selratia.Domain.Interfaces.Domain.IEvaluationConditionWithConditionOidAndName>)(((Selratia.Domain.DataContext.DataSource.Interface.IHasConditionNameAndOidListAndDefaultConditionOid)DataSource).ConditionNameAndOidList ?? new List<IEvaluationConditionWithConditionOidAndName>()), new DefaultConditionOid(((Selratia.Domain.DataContext.DataSource.Interface.IHasConditionNameAndOidListAndDefaultConditionOid)DataSource).DefaultConditionOid), new IsSupportingMultipleConditions(false));
            // Handler removed again in DisposeConditionSelectionViewModel.
            ConditionSelectionViewModel.SelectionHasChanged += OnConditionSelectionChange;
        }

        /// <summary>
        /// Does nothing when no child exists. Otherwise it detaches the handler and clears the
        /// property, which raises a change for ConditionSelectionViewModel.
        /// </summary>
        void DisposeConditionSelectionViewModel() {
            if (ConditionSelectionViewModel is null) return;
            ConditionSelectionViewModel.SelectionHasChanged -= OnConditionSelectionChange;
            ConditionSelectionViewModel = null;
        }

        /// <summary>
        /// Resolves the oid from the currently stored filter, falling back to the data source's
        /// default condition oid when no listed condition fits it.
        /// </summary>
        Guid ConditionSelectionViewModelSelectedItemOid => GetSelectedConditionOid(GetSelectedCondition(SingleTargetSettings?.EvaluationConditionFilter ?? new EvaluationConditionFilterSettings()));

        /// <summary>
        /// Order matters: the stored filter takes over the new evaluation first, so GetSettings
        /// reflects the user's choice. Then the matching condition is resolved, the properties are
        /// refilled, and Title is re-raised because its condition postfix may change.
        /// </summary>
        void OnConditionSelectionChange(object sender, IEvaluationCondition evaluationCondition) {
            SingleTargetSettings?.EvaluationConditionFilter?.TakeOverEvaluations(evaluationCondition);
            var selectedCondition = GetSelectedCondition(evaluationCondition);
            var selectedConditionOid = GetSelectedConditionOid(selectedCondition);
            Initialize(selectedConditionOid);
            OnPropertyChanged(nameof(Title));
        }

        /// <summary>
        /// A null selection means nothing fitted the filter, so the default condition oid is used
        /// instead.
        /// </summary>
        Guid GetSelectedConditionOid(IEvaluationConditionWithConditionOidAndName selectedCondition)
            => selectedCondition is not null
                ? selectedCondition.ConditionOid
                : ((Selratia.Domain.DataContext.DataSource.Interface.IHasConditionNameAndOidListAndDefaultConditionOid
                   )DataSource).DefaultConditionOid;

        /// <summary>
        /// Returns the first listed condition whose FitsEvaluationFilter accepts the evaluation
        /// condition. It returns null when the list is null or empty or nothing fits;
        /// FirstOrDefault on the fresh empty list always gives null.
        /// </summary>
        IEvaluationConditionWithConditionOidAndName GetSelectedCondition(IEvaluationCondition evaluationCondition) => ((Selratia.Domain.DataContext.DataSource.Interface.IHasConditionNameAndOidListAndDefaultConditionOid)DataSource).ConditionNameAndOidList?.FirstOrDefault(i => i.FitsEvaluationFilter(evaluationCondition)) ?? new List<IEvaluationConditionWithConditionOidAndName>().FirstOrDefault();

        /// <summary>
        /// Releases the condition child first, then the handler manager that watches the data
        /// source.
        /// </summary>
        public override void Dispose() {
            DisposeConditionSelectionViewModel();
            DisposePropertyChangedHandlerManager();
        }

        void DisposePropertyChangedHandlerManager() {
            propertyChangedHandlerManager?.Dispose();
            propertyChangedHandlerManager = null;
        }

        /// <summary>
        /// Settings of any other type are ignored and the previous settings model is kept. The
        /// handler manager and the child are built before the properties are filled, because
        /// Initialize() reads the filter stored in these settings. Any exception, including the
        /// ArgumentNullException raised when no measurement or condition is found, is shown and
        /// logged under the Produce module. Properties set before the throw keep their new values.
        /// </summary>
        public override void Initialize(IWidgetSettingsModel widgetSettings) {
            try {
                if (widgetSettings is SingleTargetSettingsModel singleTargetSettingsModel) SingleTargetSettings = singleTargetSettingsModel;
                InitializePropertyChangedHandlerManager();
                InitializeConditionSelectionViewModel();
                Initialize();
            } catch (Exception e) {
                ShowErrorAndLogDetails(logger, e, ColibriModuleEnum.Produce, nameof(Initialize));
            }
        }

        /// <summary>
        /// Replaces any earlier manager, then registers ConditionSelectionEnabledChanged for the
        /// ConditionSelectionEnabled property of the current DataSource.
        /// </summary>
        void InitializePropertyChangedHandlerManager() {
            DisposePropertyChangedHandlerManager();
            propertyChangedHandlerManager = new PropertyChangedHandlerManager();
            propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource, nameof(Selratia.Domain.DataContext.DataSource.Interface.IHasConditionNameAndOidListAndDefaultConditionOid.ConditionSelectionEnabled), ConditionSelectionEnabledChanged);
        }

        void ConditionSelectionEnabledChanged() {
            OnPropertyChanged(nameof(DisplayConditionSelectionViewModel));
        }

        /// <summary>
        /// Returns the live instance, so changes from condition takeover and from ApplyAllSettings
        /// are included in what is returned.
        /// </summary>
        public override IWidgetSettingsModel GetSettings() {
            return SingleTargetSettings;
        }

        /// <summary>
        /// Once Initialize has set Name from the measurement, that name is the title. Otherwise the
        /// title is the localized TARGET literal plus the child's condition postfix; with no child,
        /// adding null leaves just the literal.
        /// </summary>
        public override string Title {
            get {
                if (Name != null) return Name;
                return LiteralsResx.TARGET + ConditionSelectionViewModel?.GetConditionPostFix(((Selratia.Domain.DataContext.DataSource.Interface.IHasConditionNameAndOidListAndDefaultConditionOid)DataSource).ConditionNameAndOidList, forceCallableRecalculation: true, ((Selratia.Domain.DataContext.DataSource.Interface.IHasConditionNameAndOidListAndDefaultConditionOid)DataSource).DefaultConditionOid);
            }
        }

        /// <summary>
        /// Refills the properties for the condition resolved from the stored filter. Unlike
        /// Initialize(IWidgetSettingsModel), it does not catch exceptions, so a missing measurement
        /// or condition is thrown to the caller.
        /// </summary>
        public void Initialize() => Initialize(ConditionSelectionViewModelSelectedItemOid);

        /// <summary>
        /// Picks the first limit whose attribute type matches. The overload below returns "" when
        /// there is no such limit or the limit returns null.
        /// </summary>
        string GetLimitRangeForDisplay(List<JobLimit> targetJobLimits, AttributeType attributeType, int index) => GetLimitRangeForDisplay(targetJobLimits.FirstOrDefault(l => l.AttributeType == attributeType), index);
        string GetLimitRangeForDisplay(JobLimit jobLimit, int index) => jobLimit?.GetLimitRangeForDisplay(index) ?? "";

        /// <summary>
        /// Only the first target job measurement is shown. ArgumentNullException is thrown when
        /// there are no target measurements or no job condition has the given oid. Example: if the
        /// condition's limits contain an L entry, LimitDeltaL becomes that entry's range text at
        /// PassedIndex; with no L entry, it becomes "".
        /// </summary>
        void Initialize(Guid conditionOid) {
            var measurement = ((Selratia.Domain.DataContext.DataSource.Interface.IHasTargetJobMeasurements)DataSource).TargetJobMeasurements?.FirstOrDefault() ?? throw new ArgumentNullException("measurement");
            var evaluationCondition = ((Selratia.Domain.DataContext.DataSource.Interface.IHasJobConditions)DataSource).JobConditions?.FirstOrDefault(c => c.Oid.Equals(conditionOid)) ?? throw new ArgumentNullException("evaluationCondition");
            var measurementPassedIndex = ((Selratia.Domain.DataContext.DataSource.Interface.IHasSettingsPassedIndex)DataSource).PassedIndex;
            var targetJobLimits = evaluationCondition.GetTargetJobLimits();
            LimitDeltaL = GetLimitRangeForDisplay(targetJobLimits, AttributeType.L, measurementPassedIndex);
            LimitDeltaA = GetLimitRangeForDisplay(targetJobLimits, AttributeType.A, measurementPassedIndex);
            LimitDeltaB = GetLimitRangeForDisplay(targetJobLimits, AttributeType.B, measurementPassedIndex);
            LimitDeltaC = GetLimitRangeForDisplay(targetJobLimits, AttributeType.C, measurementPassedIndex);
            LimitDeltaH = GetLimitRangeForDisplay(targetJobLimits, AttributeType.H, measurementPassedIndex);
            Name = measurement.Name;
            ModificationDate = measurement.ModificationDate;
            CreationDate = measurement.CreationDate;
            // The measurement's evaluation under this condition supplies the attribute context
            // from which all attribute-based properties below are read.
            var jobMeasEval = measurement.GetOrCreateEvaluation(evaluationCondition);
            var attributeContext = jobMeasEval.AttributeContext;
            ColorPreview = attributeContext.GetOrCreateAttribute<Selratia.Domain.Attributes.AttributeImplementation.AttrColorPreview>()?.Value ?? "";
            var geometryType = attributeContext.GetOrCreateAttribute<Selratia.Domain.Attributes.AttributeImplementation.Info.AttrGeometryType>()?.Value;
            // The geometry attribute value is converted with an explicit string cast; a missing
            // value gives "".
            Geometry = geometryType != null ? (string)geometryType : "";
            // Instrument and Serial have no fallback and may be null, unlike the other text
            // properties, which fall back to "".
            Instrument = jobMeasEval.InstrumentType()?.DisplayName;
            Serial = jobMeasEval.InstrumentSerialNumber;
            Specular = evaluationCondition.SpecularType?.GetDisplayNameWithoutAsterisk() ?? "";
            // Follows the chain from the job sequence to the colour-quality status; a null
            // anywhere along it shows the placeholder.
            Status = measurement.JobSequence?.ColorQuality?.CurrentStatusAsType?.DisplayName ?? UnknownDisplay;
            Resolution = attributeContext.GetOrCreateAttribute<Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions.AttrSpectrumFormat>()?.Value?.SpectralRangeString ?? "";
            Aperture = attributeContext.GetOrCreateAttribute<Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions.AttrAperture>()?.Value ?? "";
            Id = measurement.Id.ToString();
            User = measurement.JobSequence?.ColibriUser ?? UnknownDisplay;
            LabChDto labChDto;
            // Each L, a, b, C and h component is passed through GetSqlCompatibleValue before the
            // UI model is built. LabCh is null when the attribute yields no value.
            LabCh = (labChDto = attributeContext.GetOrCreateAttribute<Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh.AttrLabCh>()?.Value) != null ? new LabChUiModel(labChDto.L.GetSqlCompatibleValue(), labChDto.a.GetSqlCompatibleValue(), labChDto.b.GetSqlCompatibleValue(), labChDto.C.GetSqlCompatibleValue(), labChDto.h.GetSqlCompatibleValue()) : null;
            FilterDisplayName = attributeContext.GetOrCreateAttribute<Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions.AttrFilter>()?.Value ?? "";
            IlluminantObserverDisplay = evaluationCondition.GetStdIlluminantObserver()?.DisplayName ?? "";
            // The attribute value wraps a nullable number, so Contrast and Opacity are null when
            // either the attribute or its inner value is missing.
            Contrast = attributeContext.GetOrCreateAttribute<Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity.AttrContrast>()?.Value?.Value;
            Opacity = attributeContext.GetOrCreateAttribute<Selratia.Domain.Attributes.AttributeImplementation.TransparencyContrastOpacity.AttrOpacity>()?.Value?.Value;
            // Temperatures are set last, after all other properties for this condition.
            InitializeTemperatures(measurement);
        }

        /// <summary>
        /// Stored temperatures are treated as Celsius and converted to the user's UI temperature
        /// unit, or to Temperature.DefaultEnum() when there are no UI settings. The unit is stored
        /// only after both values.
        /// </summary>
        void InitializeTemperatures(Selratia.Domain.DbEntities.ColorQualityAggregate.JobMeasurement measurement) {
            var displayUnit = userState.UiSettings?.TemperatureUnit ?? Temperature.DefaultEnum();
            double? ConvertTemperature(double? t) => TemperatureUnits.Convert(t, TemperatureUnitsEnum.Celsius, displayUnit);
            // When the measurement data is absent, both temperatures are passed as null to the
            // converter.
            var measurementData = measurement.GetDataAs<AbstractJobMeasurementData>();
            SurfaceTemperature = ConvertTemperature(measurementData?.SurfaceTemperature);
            AmbientTemperature = ConvertTemperature(measurementData?.AmbientTemperature);
            TemperatureUnit = displayUnit;
        }

        /// <summary>
        /// Sets every setting flag in the model to the given state, then raises a change for
        /// SetAllSettings so that bindings reading the command refresh.
        /// </summary>
        void ApplyAllSettings(bool state) {
            SingleTargetSettings?.SetAllSettings(state);
            OnPropertyChanged(nameof(SetAllSettings));
        }
    }
}
