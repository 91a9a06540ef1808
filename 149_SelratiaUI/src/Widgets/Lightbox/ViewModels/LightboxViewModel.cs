/*
 * Shows a lightbox with one shade panel for each job condition of the attached data source, each
 * paired with a title. Initialize subscribes to the data source's sequence and recipe prediction
 * events, and both handlers rebuild the whole view. UpdateView reads the predicted, sample, target
 * and substrate previews for each condition. It wraps those previews in a fixed private data
 * source and hands that to a new ShadeViewModel. Dispose unsubscribes the same two handlers.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Widgets.Shade.ViewModels;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Widgets.Lightbox.ViewModels
{
    public class LightboxViewModel : DataContextWidgetViewModel<Guid, IEditJobMeasurementRecipeWidgetDataSource>, ILightboxWidget
        
    {
        private readonly IObjectFactory objectFactory;
        private readonly IColibriLoggerSingleton logger;
        /// <summary>
        /// Replaced wholesale on each rebuild rather than edited in place, so a stale item never
        /// lingers.
        /// </summary>
        private ImprovedObservableCollection<ShadeViewModel> shadeViewModels = new();
        private ImprovedObservableCollection<string> titles = new();

        public LightboxViewModel(IObjectFactory objectFactory, IColibriLoggerSingleton logger)
        {
            this.objectFactory = objectFactory;
            this.logger = logger;

            WatchPropertyChanges = false;
        }

        public ImprovedObservableCollection<ShadeViewModel> ShadeViewModels
        {
            get => shadeViewModels;
            private set => SetValue(ref shadeViewModels, value);
        }

        /// <summary>
        /// The data source must already be attached, because it is used here without a null check,
        /// unlike in Dispose. The view is built once right away, so it shows data before the first
        /// event arrives.
        /// </summary>
        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            base.DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;
            base.DataSource.RecipePredictionChanged += DataSourceOnRecipePredictionChanged;

            UpdateView();
        }

        /// <summary>
        /// Returns early when no data source was ever attached, since there is then nothing to
        /// unsubscribe.
        /// </summary>
        public override void Dispose()
        {
            if (base.DataSource is null)
            {
                logger.Debug("No datasource");
                return;
            }
            base.DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;
            base.DataSource.RecipePredictionChanged -= DataSourceOnRecipePredictionChanged;
        }

        /// <summary>
        /// Returns null because this widget has no settings of its own.
        /// </summary>
        public override IWidgetSettingsModel GetSettings() => null;

        public ImprovedObservableCollection<string> Titles
        {
            get => titles;
            private set => SetValue(ref titles, value);
        }

        public override string Title => LiteralsResx.Lightbox;

        /// <summary>
        /// The event arguments are ignored, and every change leads to a full rebuild.
        /// </summary>
        private void DataSourceOnRecipePredictionChanged(RecipePredictionChangedEventArgs recipePredictionChangedEventArgs)
        {
            UpdateView();
        }

        private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
        {
            UpdateView();
        }

        /// <summary>
        /// Builds into local collections and assigns them only after the loop, so bindings see each
        /// list change once, already complete. The two lists stay index-aligned: with three job
        /// conditions, ShadeViewModels[i] and Titles[i] both belong to condition i.
        /// </summary>
        private void UpdateView()
        {
            var shadeViewModels = new ImprovedObservableCollection<ShadeViewModel>();
            var titles = new ImprovedObservableCollection<string>();
            
            foreach (var jobCondition in base.DataSource.JobConditions)
            {
                // The display name of this illuminant and observer pair becomes the panel's title.
                var stdIlluminantObserver = StdIlluminantObserver.TryFromIllAndObs(jobCondition.StdIlluminant,
                    jobCondition.StdObserver);

                // The null-conditional chain turns a missing measurement or evaluation into a null
                // preview string instead of an exception; the same holds for the next three
                // lookups.
                var predictedPreview = base.DataSource
                    .PredictedMeasurement
                    ?.GetOrCreateEvaluation(jobCondition)
                    ?.ColorPreview;

                var physical = base.DataSource
                    .SampleMeasurement
                    ?.GetOrCreateEvaluation(jobCondition)
                    ?.ColorPreview;

                var target = base.DataSource
                    .TargetMeasurement
                    ?.GetOrCreateEvaluation(jobCondition)
                    ?.ColorPreview;

                var jobSubstrateTargetColorPreview =
                    base.DataSource
                        .JobSubstrate
                        ?.Measurement
                        ?.GetOrCreateEvaluation(jobCondition)
                        ?.ColorPreview;

                var lightboxDataSource = new ShadeViewModelDataSource(
                    predictedPreview,
                    physical,
                    target,
                    jobSubstrateTargetColorPreview
                );

                // SetContext must come before Initialize so the shade view model has its context
                // and previews when it initializes; it gets no settings.
                var shadeViewModel = objectFactory.Create<ShadeViewModel>();
                shadeViewModel.SetContext(Context, lightboxDataSource);
                shadeViewModel.Initialize(null);

                shadeViewModels.Add(shadeViewModel);
                titles.Add(stdIlluminantObserver.DisplayName);
            }

            // Assigning through the property setters goes through SetValue, which lets bound views
            // pick up the new collections.
            ShadeViewModels = shadeViewModels;
            Titles = titles;
        }

        /// <summary>
        /// A fixed snapshot of four previews taken at build time. Its events are never raised and
        /// Dispose holds nothing to release, because a rebuild replaces the whole object.
        /// </summary>
        private class ShadeViewModelDataSource : IRecipeResultMeasurementPreviewDataSource
        {
            private readonly ColorPreviewReadonly predictedPreview;
            private readonly ColorPreviewReadonly physicalPreview;
            private readonly ColorPreviewReadonly targetPreview;
            private readonly ColorPreviewReadonly targetSubstratePreview;

            /// <summary>
            /// Each string is wrapped even when null, so the four accessors never return null
            /// themselves.
            /// </summary>
            public ShadeViewModelDataSource(string predictedPreview, string physicalPreview, string targetPreview, string targetSubstratePreview)
            {
                this.predictedPreview = new ColorPreviewReadonly(predictedPreview);
                this.physicalPreview = new ColorPreviewReadonly(physicalPreview);
                this.targetPreview = new ColorPreviewReadonly(targetPreview);
                this.targetSubstratePreview = new ColorPreviewReadonly(targetSubstratePreview);
            }

            public IHasColorPreviewReadonly PredictedPreview() => predictedPreview;
            public IHasColorPreviewReadonly PhysicalPreview() => physicalPreview;
            public IHasColorPreviewReadonly TargetPreview() => targetPreview;
            public IHasColorPreviewReadonly TargetSubstratePreview() => targetSubstratePreview;
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            public event RecipePredictionChangedEventHandler RecipePredictionChanged;
            public event SelectedJobSequenceChangedEventHandler SelectedSequenceChanged;
            public void Dispose()
            {
            }
        }

        private class ColorPreviewReadonly : IHasColorPreviewReadonly
        {
            public ColorPreviewReadonly(string colorPreview)
            {
                ColorPreview = colorPreview;
            }

            public string ColorPreview { get; }
        }
    }
}
