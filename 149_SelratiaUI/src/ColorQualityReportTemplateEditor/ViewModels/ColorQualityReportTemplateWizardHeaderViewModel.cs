/*
 * Builds the header step of the colour quality report template wizard. It mirrors the footer step,
 * except that every child is initialized with a true flag. The constructor sets a title that
 * depends on whether the global settings context is active. Initialize then stores the template
 * and creates the preview, the style editor and the left, centre and right data field selectors
 * through the object factory. Callers must run Initialize before reading the child view models and
 * Dispose when the step is discarded.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.ColorQualityReportTemplateEditor.ViewModels
{
    /// <summary>
    /// Configures the content, style of the header footer.
    /// </summary>
    public class ColorQualityReportTemplateWizardHeaderViewModel : ColibriViewModel
        , IColorQualityReportViewModel
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IObjectFactory objectFactory;

        private bool loading;

        private string settingsTitle;
        private ColorQualityReportTemplateHeaderFooterStyleViewModel headerFooterStyleViewModel;
        private ColorQualityReportTemplateHeaderFooterPreviewViewModel headerFooterPreviewViewModel;
        private ColorQualityReportTemplateDataFieldSelectorViewModel leftDataFieldSelectorViewModel;
        private ColorQualityReportTemplateDataFieldSelectorViewModel centerDataFieldSelectorViewModel;
        private ColorQualityReportTemplateDataFieldSelectorViewModel rightDataFieldSelectorViewModel;

        /// <summary>
        /// The global settings context is read only here, so the title reflects that context as it
        /// was at construction.
        /// </summary>
        public ColorQualityReportTemplateWizardHeaderViewModel(IObjectFactory objectFactory, IColibriLoggerSingleton log, IWhiteLabelService whiteLabelService)
        {
            WatchPropertyChanges = true;
            this.objectFactory = objectFactory;
            this.log = log;

            // For example, with the context active the title reads "<whitened template name> -
            // <whitened default header>"; without it, the title is just the whitened header
            // literal.
            var headerTitle = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplateDefaultHeader) : whiteLabelService.Whiten(LiteralsResx.Header);
            SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplate) + " - " + headerTitle : headerTitle;
        }

        /// <summary>
        /// The template is assigned before the children because each Initialize call below is given
        /// the property, not the parameter.
        /// </summary>
        public void Initialize(ColorQualityReportTemplate colorQualityReportTemplate)
        {
            this.log.Debug("Initialize ColorQualityReportTemplateWizardHeaderViewModel");
            ColorQualityReportTemplate = colorQualityReportTemplate;

            // The true argument marks the header for every child, and this is the only difference
            // from the footer step's calls.
            HeaderFooterPreviewViewModel = this.objectFactory.Create<ColorQualityReportTemplateHeaderFooterPreviewViewModel>();
            HeaderFooterPreviewViewModel.Initialize(ColorQualityReportTemplate, true);

            HeaderFooterStyleViewModel = this.objectFactory.Create<ColorQualityReportTemplateHeaderFooterStyleViewModel>();
            HeaderFooterStyleViewModel.Initialize(ColorQualityReportTemplate, true);

            // Each selector is tied to one header slot through its position value; all three edit
            // the same template.
            LeftDataFieldSelectorViewModel = this.objectFactory.Create<ColorQualityReportTemplateDataFieldSelectorViewModel>();
            LeftDataFieldSelectorViewModel.Initialize(ColorQualityReportTemplate, Model.HeaderFooterPositionEnumeration.Left, true);

            CenterDataFieldSelectorViewModel = this.objectFactory.Create<ColorQualityReportTemplateDataFieldSelectorViewModel>();
            CenterDataFieldSelectorViewModel.Initialize(ColorQualityReportTemplate, Model.HeaderFooterPositionEnumeration.Center, true);

            RightDataFieldSelectorViewModel = this.objectFactory.Create<ColorQualityReportTemplateDataFieldSelectorViewModel>();
            RightDataFieldSelectorViewModel.Initialize(ColorQualityReportTemplate, Model.HeaderFooterPositionEnumeration.Right, true);
        }

        /// <summary>
        /// This is the one template instance that all five children are bound to in Initialize.
        /// </summary>
        [DoNotSerializeToUi]
        public ColorQualityReportTemplate ColorQualityReportTemplate { get; set; }

        public bool Loading
        {
            get => loading;
            private set => SetValue(ref loading, value);
        }

        /// <summary>
        /// Always true, so no header setting is checked in this step.
        /// </summary>
        public bool IsValid() => true;

        /// <summary>
        /// The setter is public, so code outside this class may overwrite the title built in the
        /// constructor.
        /// </summary>
        public string SettingsTitle
        {
            get
            {
                return settingsTitle;
            }

            set
            {
                SetValue(ref settingsTitle, value);
            }
        }

        public ColorQualityReportTemplateHeaderFooterStyleViewModel HeaderFooterStyleViewModel
        {
            get => headerFooterStyleViewModel;
            private set => SetValue(ref headerFooterStyleViewModel, value);
        }

        public ColorQualityReportTemplateHeaderFooterPreviewViewModel HeaderFooterPreviewViewModel
        {
            get => headerFooterPreviewViewModel;
            private set => SetValue(ref headerFooterPreviewViewModel, value);
        }

        public ColorQualityReportTemplateDataFieldSelectorViewModel LeftDataFieldSelectorViewModel
        {
            get => leftDataFieldSelectorViewModel;
            private set => SetValue(ref leftDataFieldSelectorViewModel, value);
        }

        public ColorQualityReportTemplateDataFieldSelectorViewModel CenterDataFieldSelectorViewModel
        {
            get => centerDataFieldSelectorViewModel;
            private set => SetValue(ref centerDataFieldSelectorViewModel, value);
        }

        public ColorQualityReportTemplateDataFieldSelectorViewModel RightDataFieldSelectorViewModel
        {
            get => rightDataFieldSelectorViewModel;
            private set => SetValue(ref rightDataFieldSelectorViewModel, value);
        }

        /// <summary>
        /// Disposes the five children in the order they were created and skips any that are still
        /// null. The template is left untouched because it is owned by the caller.
        /// </summary>
        public void Dispose()
        {
            HeaderFooterPreviewViewModel?.Dispose();
            HeaderFooterStyleViewModel?.Dispose();
            LeftDataFieldSelectorViewModel?.Dispose();
            CenterDataFieldSelectorViewModel?.Dispose();
            RightDataFieldSelectorViewModel?.Dispose();
        }
    }
}
