/*
 * Turns the measurement previews of its data source into eight color preview strings for display:
 * substrate, target, predicted and physical, each split into an over-white and an over-black part
 * by the color coordinate calculator. Initialize subscribes to three data source events, and each
 * handler recomputes every preview through UpdateView; Dispose removes the same three handlers.
 * Three indicator flags record which over-white/over-black mode is shown, and each Set*Indicator
 * method leaves exactly one of them true. When a split yields an empty over-black part, the
 * over-white part is copied into it.
 */
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using System;
using System.ComponentModel;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Domain.DataContext.DataSource.Interface;

namespace Selratia.Ui.Widgets.Shade.ViewModels
{
    public class ShadeViewModel : DataContextWidgetViewModel<Guid, IRecipeResultMeasurementPreviewDataSource>, IShadeWidget
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private string substrateWhiteColorPreview;
        private string substrateBlackColorPreview;
        private string targetOverWhiteColorPreview;
        private string targetOverBlackColorPreview;
        private string predictedOverWhiteColorPreview;
        private string predictedOverBlackColorPreview;
        private string physicalOverWhiteColorPreview;
        private string physicalOverBlackColorPreview;
        private bool isOverWhiteAndOverBlackIndicatorVisible;
        private bool isOverWhiteIndicatorVisible;
        private bool isOverBlackIndicatorVisible;

        public ShadeViewModel(IColibriLoggerSingleton logger, IColorCoordinateCalculator colorCoordinateCalculator)
        {
            this.logger = logger;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            WatchPropertyChanges = false;
            // Every preview starts as an empty string rather than null, so bindings see strings
            // before Initialize has run.
            InitWithDefaultValues();
        }

        public string SubstrateWhiteColorPreview { get => substrateWhiteColorPreview; private set => SetValue(ref substrateWhiteColorPreview, value); }

        public string SubstrateBlackColorPreview { get => substrateBlackColorPreview; private set => SetValue(ref substrateBlackColorPreview, value); }
        public string TargetOverWhiteColorPreview { get => targetOverWhiteColorPreview; private set => SetValue(ref targetOverWhiteColorPreview, value); }
        public string TargetOverBlackColorPreview { get => targetOverBlackColorPreview; private set => SetValue(ref targetOverBlackColorPreview, value); }

        public string PredictedOverWhiteColorPreview { get => predictedOverWhiteColorPreview; private set => SetValue(ref predictedOverWhiteColorPreview, value); }

        public string PredictedOverBlackColorPreview { get => predictedOverBlackColorPreview; private set => SetValue(ref predictedOverBlackColorPreview, value); }

        public string PhysicalOverWhiteColorPreview { get => physicalOverWhiteColorPreview; private set => SetValue(ref physicalOverWhiteColorPreview, value); }

        public string PhysicalOverBlackColorPreview { get => physicalOverBlackColorPreview; private set => SetValue(ref physicalOverBlackColorPreview, value); }
        public bool IsOverWhiteAndOverBlackIndicatorVisible { get => isOverWhiteAndOverBlackIndicatorVisible; private set => SetValue(ref isOverWhiteAndOverBlackIndicatorVisible, value); }
        public bool IsOverWhiteIndicatorVisible { get => isOverWhiteIndicatorVisible; private set => SetValue(ref isOverWhiteIndicatorVisible, value); }
        public bool IsOverBlackIndicatorVisible { get => isOverBlackIndicatorVisible; private set => SetValue(ref isOverBlackIndicatorVisible, value); }

        /// <summary>
        /// Assigned from DataSource by the private Initialize. While it is null, each
        /// null-conditional chain in UpdateView falls back to an empty string.
        /// </summary>
        private IHasRecipeResultMeasurementPreviews RecipeResultMeasurementPreviews { get; set; }

        /// <summary>
        /// Each Set*Indicator method writes all three flags so that exactly one is true. Switch
        /// modes by calling one of these methods rather than setting single flags.
        /// </summary>
        public void SetOverWhiteAndOverBlackIndicator()
        {
            IsOverWhiteAndOverBlackIndicatorVisible = true;
            IsOverWhiteIndicatorVisible = false;
            IsOverBlackIndicatorVisible = false;
        }

        public void SetOverWhiteIndicator()
        {
            IsOverWhiteAndOverBlackIndicatorVisible = false;
            IsOverWhiteIndicatorVisible = true;
            IsOverBlackIndicatorVisible = false;
        }

        public void SetOverBlackIndicator()
        {
            IsOverWhiteAndOverBlackIndicatorVisible = false;
            IsOverWhiteIndicatorVisible = false;
            IsOverBlackIndicatorVisible = true;
        }

        /// <summary>
        /// The handlers are attached before the first UpdateView, so later data source changes
        /// trigger a recompute. widgetSettings is not used, and DataSource itself becomes the
        /// preview source.
        /// </summary>
        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            DataSource.PropertyChanged += DataSourceOnPropertyChanged;
            DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;
            DataSource.RecipePredictionChanged += DataSourceOnRecipePredictionChanged;
            Initialize(DataSource);
        }

        /// <summary>
        /// Returns null; this widget keeps no settings of its own.
        /// </summary>
        public override IWidgetSettingsModel GetSettings()
        {
            return null;
        }

        public override string Title {get => LiteralsResx.ShadePreview;}
        /// <summary>
        /// Detaches the three handlers added in Initialize. The early return lets Dispose run when
        /// DataSource was never set without throwing.
        /// </summary>
        public override void Dispose()
        {
            if (DataSource == null)
                return;

            DataSource.PropertyChanged -= DataSourceOnPropertyChanged;
            DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;
            DataSource.RecipePredictionChanged -= DataSourceOnRecipePredictionChanged;
        }

        /// <summary>
        /// The combined over-white-and-over-black mode is the starting mode; UpdateView then fills
        /// all eight previews from the new source.
        /// </summary>
        private void Initialize(IHasRecipeResultMeasurementPreviews hasRecipeResultMeasurementPreviews)
        {
            RecipeResultMeasurementPreviews = hasRecipeResultMeasurementPreviews;
            SetOverWhiteAndOverBlackIndicator();
            UpdateView();
        }

        /// <summary>
        /// All three handlers ignore their event arguments and recompute every preview.
        /// </summary>
        private void DataSourceOnRecipePredictionChanged(Domain.Events.RecipePredictionChangedEventArgs recipePredictionChangedEventArgs)
        {
            UpdateView();
        }

        private void DataSourceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateView();
        }

        private void DataSourceOnSequenceChanged(Domain.Events.SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
        {
            UpdateView();
        }

        /// <summary>
        /// IsOverWhiteAndOverBlackIndicatorVisible is not set here. It keeps its field default of
        /// false until Initialize selects the combined mode.
        /// </summary>
        private void InitWithDefaultValues()
        {
            SubstrateWhiteColorPreview = string.Empty;
            SubstrateBlackColorPreview = string.Empty;
            TargetOverBlackColorPreview = string.Empty;
            TargetOverWhiteColorPreview = string.Empty;
            PredictedOverBlackColorPreview = string.Empty;
            PredictedOverWhiteColorPreview = string.Empty;
            PhysicalOverBlackColorPreview = string.Empty;
            PhysicalOverWhiteColorPreview = string.Empty;
            IsOverWhiteIndicatorVisible = false;
            IsOverBlackIndicatorVisible = false;
        }

        /// <summary>
        /// Handles the four previews in the same three steps. It reads the ColorPreview, which is
        /// empty when the source, the preview or the string is null. It splits that value into
        /// over-white and over-black parts, then fills an empty over-black part from the over-white
        /// part.
        /// </summary>
        private void UpdateView()
        {
            logger.DebugFormat("Updating {0}", GetType());
            // Example: when TargetSubstratePreview() returns null, substrateLocColor is an empty
            // string and the split receives an empty string.
            var substrateLocColor = RecipeResultMeasurementPreviews?.TargetSubstratePreview()?.ColorPreview ?? string.Empty;
            colorCoordinateCalculator.SplitWhiteBlackColorPreview(substrateLocColor,
                out var substrateWhiteLocColor, out var substrateBlackLocColor);

            SubstrateWhiteColorPreview = substrateWhiteLocColor;
            SubstrateBlackColorPreview = substrateBlackLocColor;
            // The setter lambda lets the shared helper write back into this particular over-black
            // property.
            UserOverWhiteAsOverBlackIfOverWhiteIsEmpty(SubstrateWhiteColorPreview, SubstrateBlackColorPreview, s => SubstrateBlackColorPreview = s);

            var physicalLocColor = RecipeResultMeasurementPreviews?.PhysicalPreview()?.ColorPreview ?? string.Empty;
            colorCoordinateCalculator.SplitWhiteBlackColorPreview(physicalLocColor, out var physicalWhiteLocColor,
                out var physicalBlackLocColor);

            PhysicalOverWhiteColorPreview = physicalWhiteLocColor;
            PhysicalOverBlackColorPreview = physicalBlackLocColor;
            UserOverWhiteAsOverBlackIfOverWhiteIsEmpty(PhysicalOverWhiteColorPreview, PhysicalOverBlackColorPreview, s => PhysicalOverBlackColorPreview = s);

            var predictedLocColor = RecipeResultMeasurementPreviews?.PredictedPreview()?.ColorPreview ?? string.Empty;
            colorCoordinateCalculator.SplitWhiteBlackColorPreview(predictedLocColor,
                out var predictedWhiteLocColor, out var predictedBlackLocColor);

            PredictedOverWhiteColorPreview = predictedWhiteLocColor;
            PredictedOverBlackColorPreview = predictedBlackLocColor;
            UserOverWhiteAsOverBlackIfOverWhiteIsEmpty(PredictedOverWhiteColorPreview, PredictedOverBlackColorPreview, s => PredictedOverBlackColorPreview = s);

            var targetLocColor = RecipeResultMeasurementPreviews?.TargetPreview()?.ColorPreview ?? string.Empty;
            colorCoordinateCalculator.SplitWhiteBlackColorPreview(targetLocColor, out var targetOverWhiteLocColor,
                out var targetOverBlackLocColor);

            TargetOverWhiteColorPreview = targetOverWhiteLocColor;
            TargetOverBlackColorPreview = targetOverBlackLocColor;
            UserOverWhiteAsOverBlackIfOverWhiteIsEmpty(TargetOverWhiteColorPreview, TargetOverBlackColorPreview, s => TargetOverBlackColorPreview = s);
        }

        /// <summary>
        /// When overBlack is null or empty, the setter writes overWhite into the over-black
        /// property; otherwise nothing changes. Example: a split into "A" and "" ends with both the
        /// over-white and the over-black preview showing "A".
        /// </summary>
        private void UserOverWhiteAsOverBlackIfOverWhiteIsEmpty(string overWhite, string overBlack, Action<string> overBlackSetter)
        {
            if (string.IsNullOrEmpty(overBlack))
            {
                overBlackSetter(overWhite);
            }
        }
    }
}
