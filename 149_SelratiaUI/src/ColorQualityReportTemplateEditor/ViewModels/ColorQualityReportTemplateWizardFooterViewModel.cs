/*
 * Builds the footer step of the colour quality report template wizard. The constructor picks a
 * localized title, and Initialize binds one template to five child view models: a preview, a style
 * editor and three data field selectors for the left, centre and right slots. Each child is made
 * by the object factory and then initialized with that template and a false flag, where the header
 * step passes true. The child properties stay null until Initialize runs, and Dispose releases
 * whichever children exist.
 */
using System;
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
    /// Event data naming a layout page by its oid, together with its page type before and after a
    /// change.
    /// </summary>
    public class PageTypeChangedEventArgs : EventArgs
    {
        public Guid LayoutPageOid { get; set; }

        public JobLayoutTabType OldPageType { get; set; }

        public JobLayoutTabType NewPageType { get; set; }
    }

    /// <summary>
    /// Configures the content, style of the header footer.
    /// </summary>
    public class ColorQualityReportTemplateWizardFooterViewModel : ColibriViewModel
        , IColorQualityReportViewModel
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IObjectFactory objectFactory;

        private bool loading;
        private ColorQualityReportTemplateHeaderFooterStyleViewModel headerFooterStyleViewModel;
        private ColorQualityReportTemplateHeaderFooterPreviewViewModel headerFooterPreviewViewModel;
        private ColorQualityReportTemplateDataFieldSelectorViewModel leftDataFieldSelectorViewModel;
        private ColorQualityReportTemplateDataFieldSelectorViewModel centerDataFieldSelectorViewModel;
        private ColorQualityReportTemplateDataFieldSelectorViewModel rightDataFieldSelectorViewModel;
        private string settingsTitle;

        /// <summary>
        /// The title is worked out once here from the global settings context, and the context is
        /// not read again by this class.
        /// </summary>
        public ColorQualityReportTemplateWizardFooterViewModel(IObjectFactory objectFactory, IColibriLoggerSingleton log, IWhiteLabelService whiteLabelService)
        {
            WatchPropertyChanges = true;
            this.objectFactory = objectFactory;
            this.log = log;

            // With the global settings context active, the title becomes "<whitened template name>
            // - <whitened default footer>"; otherwise it is only the whitened footer literal, with
            // no prefix or dash.
            var footerTitle = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplateDefaultFooter) : whiteLabelService.Whiten(LiteralsResx.Footer);
            SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive ? whiteLabelService.Whiten(LiteralsResx.ColorQualityReportTemplate) + " - " + footerTitle : footerTitle;
        }

        /// <summary>
        /// The template is stored first because every child below is initialized with this same
        /// instance; each call makes a new set of children.
        /// </summary>
        public void Initialize(ColorQualityReportTemplate colorQualityReportTemplate)
        {
            this.log.Debug("Initialize ColorQualityReportTemplateWizardFooterViewModel");
            ColorQualityReportTemplate = colorQualityReportTemplate;

            // The false argument tells each child it is working on the footer; the header step
            // makes the same calls with true.
            HeaderFooterPreviewViewModel = this.objectFactory.Create<ColorQualityReportTemplateHeaderFooterPreviewViewModel>();
            HeaderFooterPreviewViewModel.Initialize(ColorQualityReportTemplate, false);

            HeaderFooterStyleViewModel = this.objectFactory.Create<ColorQualityReportTemplateHeaderFooterStyleViewModel>();
            HeaderFooterStyleViewModel.Initialize(ColorQualityReportTemplate, false);

            // The three selectors differ only by the position they are given, so each one edits a
            // single footer slot: Left, Center or Right.
            LeftDataFieldSelectorViewModel = this.objectFactory.Create<ColorQualityReportTemplateDataFieldSelectorViewModel>();
            LeftDataFieldSelectorViewModel.Initialize(ColorQualityReportTemplate, Model.HeaderFooterPositionEnumeration.Left, false);

            CenterDataFieldSelectorViewModel = this.objectFactory.Create<ColorQualityReportTemplateDataFieldSelectorViewModel>();
            CenterDataFieldSelectorViewModel.Initialize(ColorQualityReportTemplate, Model.HeaderFooterPositionEnumeration.Center, false);

            RightDataFieldSelectorViewModel = this.objectFactory.Create<ColorQualityReportTemplateDataFieldSelectorViewModel>();
            RightDataFieldSelectorViewModel.Initialize(ColorQualityReportTemplate, Model.HeaderFooterPositionEnumeration.Right, false);
        }

        /// <summary>
        /// The same instance is handed to all five children in Initialize; it is null until then
        /// unless a caller assigns it.
        /// </summary>
        [DoNotSerializeToUi]
        public ColorQualityReportTemplate ColorQualityReportTemplate { get; set; }

        public bool Loading
        {
            get => loading;
            private set => SetValue(ref loading, value);
        }

        /// <summary>
        /// Reports valid whatever the template holds, so no footer setting is checked here.
        /// </summary>
        public bool IsValid() => true;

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
        /// The setter is public, so a caller can replace the title built in the constructor.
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

        /// <summary>
        /// The null-conditional calls let Dispose run before Initialize, when no children exist
        /// yet, without throwing. The template is not disposed here, since it comes from the
        /// caller.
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
