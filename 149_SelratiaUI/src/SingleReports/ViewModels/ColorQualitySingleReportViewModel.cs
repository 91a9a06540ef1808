/*
 * View model for a routed report page on one color quality. InitAsync fills the template's header,
 * footer and layout fields from the color quality, builds report widgets through the factory, and
 * subscribes to each nested widget view model's render-finished event. Loading stays true until
 * the number of finished callbacks reaches the number of subscribed widgets. The two commands hand
 * this view model and its window to the PDF service, then report the outcome as a toast and call
 * back into the page through the JavaScript view model. The style properties turn the template's
 * font flags and page size into CSS values and a pixel width, so they need InitAsync to have set
 * the template.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Reporting;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using Selratia.Ui.Gridster.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.SingleReports.Models;
using Selratia.Ui.SingleReports.Services;
using HtmlAgilityPack;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.SingleReports.ViewModels
{
    /// <summary>
    /// GetRoute rebuilds this pattern, prefixed with main/, from the Oids of the loaded color
    /// quality and template.
    /// </summary>
    [RamphastosRouting("colorqualityreport/{ColorQualityOid}/{ColorQualityReportTemplateOid}")]
    public class ColorQualitySingleReportViewModel : ColibriViewModel, IRouting
    {
        public const string Route = "colorqualityreport";
        /// <summary>
        /// Fallback passed for the HtmlDomTimeoutInSeconds setting read in the constructor.
        /// </summary>
        public const int DefaultHtmlDomTimeoutInSeconds = 120;
        /// <summary>
        /// Static with a count of 1, so render-finished callbacks from every instance of this view
        /// model run one at a time through it.
        /// </summary>
        private static readonly SemaphoreSlim SemaphoreSlim = new(1, 1);
        private readonly IColibriLogger log;
        private readonly IColorQualityReportWidgetFactory colorQualityReportWidgetFactory;
        private readonly IReportUnitHelper reportUnitHelper;
        private readonly IAppType appType;
        private readonly IPdfColorQualitySingleReportService pdfColorQualitySingleReportService;
        private readonly TimeSpan htmlDomTimeout;
        /// <summary>
        /// The exact set of view models that were subscribed, kept so DetachRenderedEvents can
        /// unsubscribe the same ones.
        /// </summary>
        private IList<ColibriViewModel> viewModelsWithAttachedEvent;
        private ColorQuality colorQuality;
        private ColorQualityReportTemplate colorQualityReportTemplate;
        private bool generatingReport;
        private bool loading;
        private bool disableButtons;
        private bool downloadAvailable;
        private string pdfBase64;
        private ImprovedObservableCollection<ReportWidget> widgets;
        private RamphastosVoidCommand createPdfCommand;
        private RamphastosVoidCommand printCommand;

        public static string BuildRoute(Guid colorQualityOid, Guid reportTemplateOid)
        {
            // For example, this gives
            // main/colorqualityreport/{colorQualityOid}/{reportTemplateOid} with both GUIDs in
            // their default string form.
            return $"main/{Route}/{colorQualityOid}/{reportTemplateOid}";
        }

        public static string BuildRoute(Guid colorQualityOid)
        {
            return $"main/{Route}/{colorQualityOid}";
        }

        public string GetRoute()
        {
            return BuildRoute(ColorQualityOid, ColorQualityReportTemplateOid);
        }

        public ColorQualitySingleReportViewModel(IColibriLogger log, IColorQualityReportWidgetFactory colorQualityReportWidgetFactory, IReportUnitHelper reportUnitHelper, IPdfColorQualitySingleReportService pdfColorQualitySingleReportService, IAppType appType, IConfigurationManager configurationManager)
        {
            WatchPropertyChanges = true;
            this.colorQualityReportWidgetFactory = colorQualityReportWidgetFactory;
            this.reportUnitHelper = reportUnitHelper;
            this.appType = appType;
            this.log = log;
            this.pdfColorQualitySingleReportService = pdfColorQualitySingleReportService;
            Widgets = new ImprovedObservableCollection<ReportWidget>();
            // A setting of 30 gives a 30-second timeout. The value is later passed as the delay to
            // CreatePdfAsync.
            htmlDomTimeout = TimeSpan.FromSeconds(configurationManager.GetSettingAsInt("HtmlDomTimeoutInSeconds", DefaultHtmlDomTimeoutInSeconds));
        }

        public async Task InitAsync(ColorQuality cq, ColorQualityReportTemplate reportTemplate)
        {
            ColorQuality = cq;
            ColorQualityReportTemplate = reportTemplate;
            CopyDataFromColorQualityToColorQualityReport();
            // Field values are copied into the template first, so the factory builds widgets from
            // the filled-in template.
            var newWidgets = colorQualityReportWidgetFactory.InitColorQualitySingleReportWidgets(cq, reportTemplate);
            Widgets.AddRange(newWidgets);

            //no widget was created, add info about it
            if (!Widgets.Any())
            {
                Widgets.Add(colorQualityReportWidgetFactory.ErrorWidget(LiteralsResx.ReportError));
            }

            // The counter and the subscription list are reset before events are attached, so
            // counting starts at zero.
            WidgetsReady = 0;
            viewModelsWithAttachedEvent = new List<ColibriViewModel>();
            AttachOnRenderFinishedEvents();
            // Loading is turned on only when at least one widget will report back.
            // WidgetFinishedAngular turns it off again, so with no subscribed widgets the page
            // never enters the loading state.
            if (WidgetCountToWaitFor > 0)
            {
                Loading = true;
                await SleepService.WaitForLoadingAnimationAsync(CancellationToken.None).ConfigureAwait(false);
            }
        }
        private void CopyDataFromColorQualityToColorQualityReport()
        {
            // Header and footer fields receive the raw value object, while layout items receive
            // its string form.
            CopyDataFieldEnumerationToDataFieldValue(ColorQualityReportTemplate.Data.Header);
            CopyDataFieldEnumerationToDataFieldValue(ColorQualityReportTemplate.Data.Footer);
            foreach (var layoutPage in ColorQualityReportTemplate.Data.Layout.LayoutPages)
            {
                foreach (var dataFieldGridsterItem in layoutPage.ReportTemplateGridsterItems)
                {
                    if (dataFieldGridsterItem.GridsterElementType != ReportTemplateGridsterElementType.DataField)
                    {
                        //Static Data Field doesn't have DataFieldEnumeration assigned
                        CopyDataFieldEnumerationToLabelValue(dataFieldGridsterItem);
                    }
                }
            }
        }
        private void CopyDataFieldEnumerationToDataFieldValue(ColorQualityReportTemplateHeaderFooterContainer container)
        {
            CopyDataFieldEnumerationToDataFieldValue(container.Left);
            CopyDataFieldEnumerationToDataFieldValue(container.Center);
            CopyDataFieldEnumerationToDataFieldValue(container.Right);
        }
        private void CopyDataFieldEnumerationToDataFieldValue(ColorQualityReportTemplateDataField dataField)
        {
            object? value = GetColorQualityDataFieldValue(dataField.DataFieldEnumeration);
            // A null result leaves the template's existing value in place. This happens for an
            // enumeration with no match here, or when the color quality property is null.
            if (value != null)
            {
                dataField.DataFieldValue = value;
            }
        }
        private void CopyDataFieldEnumerationToLabelValue(ReportTemplateGridsterItem dataFieldGridsterItem)
        {
            object? value = GetColorQualityDataFieldValue(dataFieldGridsterItem.DataFieldEnumeration);
            if (value != null)
            {
                dataFieldGridsterItem.LabelValue = value.ToString();
            }
        }
        /// <summary>
        /// Maps a template field kind to its value. The color quality kinds read the current
        /// colorQuality. Page and PageXofY return literal text containing &amp;P; and &amp;p;
        /// tokens, which this class never substitutes. Date and DateTime use the current culture's
        /// short formats, with the time joined to the date by one space.
        /// </summary>
        private object? GetColorQualityDataFieldValue(ReportTemplateDataFieldEnumeration dataFieldEnumeration)
        {
            switch (dataFieldEnumeration)
            {
                case ReportTemplateDataFieldEnumeration.ColorQualityComment:
                    return colorQuality.Memo;
                case ReportTemplateDataFieldEnumeration.ColorQualityName:
                    return colorQuality.Name;
                case ReportTemplateDataFieldEnumeration.ColorQualityFolderPath:
                    return colorQuality.FolderPath;
                case ReportTemplateDataFieldEnumeration.ColorQualityPassedFailed:
                    return colorQuality.PassedIndex;
                case ReportTemplateDataFieldEnumeration.ColorQualityScore:
                    return colorQuality.Score;
                case ReportTemplateDataFieldEnumeration.ColorQualityUser:
                    return colorQuality.ColibriUser;
                case ReportTemplateDataFieldEnumeration.Page:
                    return "&P;";
                case ReportTemplateDataFieldEnumeration.PageXofY:
                    return "Page &p; of &P;";
                case ReportTemplateDataFieldEnumeration.Date:
                    return DateTime.Now.ToShortDateString();
                case ReportTemplateDataFieldEnumeration.DateTime:
                    return DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                default:
                    return null;
            }
        }
        /// <summary>
        /// Collects the widget view models to wait for. These come from two places: a
        /// ColorQualitySingleWidgetViewModel directly on a widget, or one inside a gridster item
        /// one level down. Only inner WidgetViewModels that are ColibriViewModels count. Widgets of
        /// any other type add nothing.
        /// </summary>
        private void AttachOnRenderFinishedEvents()
        {
            foreach (ReportWidget widget in Widgets)
            {
                switch (widget.ViewModel)
                {
                    case ColorQualitySingleWidgetViewModel colorQualitySingleWidgetViewModel:
                        if (colorQualitySingleWidgetViewModel.WidgetViewModel is ColibriViewModel colibriViewModel)
                        {
                            viewModelsWithAttachedEvent.Add(colibriViewModel);
                        }
                        break;
                    case GridsterViewModel gridsterViewModel:
                        foreach (var gridsterItem in gridsterViewModel.GridsterItems)
                        {
                            if (gridsterItem.ViewModel is ColorQualitySingleWidgetViewModel cqsWidgetViewModel && cqsWidgetViewModel.WidgetViewModel is ColibriViewModel vm)
                            {
                                viewModelsWithAttachedEvent.Add(vm);
                            }
                        }
                        break;
                }
            }
            // The wait limit is twice the summed expected render times, added up in a long
            // accumulator. For example, 500, 1000 and 1500 ms sum to 3000, giving 6000 ms, and
            // every widget gets that same limit.
            var maxWaitTime = TimeSpan.FromMilliseconds(viewModelsWithAttachedEvent.Aggregate(0L, (acc, x) => acc + x.ExpectedMillisToRender) * 2);
            foreach (var vm in viewModelsWithAttachedEvent)
            {
                AttachRenderFinishedEventsToViewmodel(vm, maxWaitTime);
            }
            // The count is set from the list that was subscribed, and the completion check
            // compares against it.
            WidgetCountToWaitFor = viewModelsWithAttachedEvent.Count;
        }
        private void AttachRenderFinishedEventsToViewmodel(ColibriViewModel colibriVm, TimeSpan maxWaitTime)
        {
            colibriVm.TryWaitForAnimationsToFinish = true;
            colibriVm.MaxWaitTimeForAngularRender = maxWaitTime;
            // Every subscribed widget shares the same handler, which counts completions on this
            // instance.
            colibriVm.AngularRenderFinished += OnWidgetFinishedAngular;
        }
        /// <summary>
        /// Uses the stored list, so only handlers added by AttachOnRenderFinishedEvents are
        /// removed.
        /// </summary>
        private void DetachRenderedEvents()
        {
            foreach (var vm in viewModelsWithAttachedEvent)
            {
                vm.AngularRenderFinished -= OnWidgetFinishedAngular;
            }
        }

        private int WidgetCountToWaitFor { get; set; }
        private int WidgetsReady { get; set; }

        private void OnWidgetFinishedAngular(object? sender, FinishedRenderingEventArgs args)
        {
            // The event handler is synchronous. It runs the async work on the thread pool and
            // blocks the raising thread until that work completes.
            Task.Run(async () => await WidgetFinishedAngular(args)).Wait();
        }
        private async Task WidgetFinishedAngular(FinishedRenderingEventArgs args)
        {
            var waitSuccess = false;
            try
            {
                // An infinite wait returns only once the semaphore is taken, or throws if
                // RamphastosCancellationToken is cancelled. In the throwing case waitSuccess stays
                // false, so finally does not release a slot that was never taken.
                waitSuccess = SemaphoreSlim.Wait(-1, RamphastosCancellationToken);
                var status = args.Status;
                //callbacks can be called in any order
                if (++WidgetsReady >= WidgetCountToWaitFor)
                {
                    Loading = false;
                    await SleepService.WaitForLoadingAnimationAsync(CancellationToken.None).ConfigureAwait(false);
                    DetachRenderedEvents();
                }
            }
            finally
            {
                if (waitSuccess)
                {
                    SemaphoreSlim.Release();
                }
            }
        }

        [RamphastosSerializeSessionOnly]
        public ColorQuality ColorQuality
        {
            get => colorQuality;
            set => SetValue(ref colorQuality, value);
        }
        [RamphastosSerializeSessionOnly]
        public ColorQualityReportTemplate ColorQualityReportTemplate
        {
            get => colorQualityReportTemplate;
            set => SetValue(ref colorQualityReportTemplate, value);
        }
        /// <summary>
        /// Reads Oid through a cast to ModelBase, so this needs ColorQuality to be set by InitAsync
        /// first.
        /// </summary>
        public Guid ColorQualityOid => ((ModelBase)ColorQuality).Oid;
        public Guid ColorQualityReportTemplateOid => ((ModelBase)ColorQualityReportTemplate).Oid;
        public bool GeneratingReport
        {
            get => generatingReport;
            set => SetValue(ref generatingReport, value);
        }
        public bool Loading
        {
            get => loading;
            set => SetValue(ref loading, value);
        }
        public bool DisableButtons
        {
            get => disableButtons;
            set => SetValue(ref disableButtons, value);
        }

        public bool DownloadAvailable
        {
            get => downloadAvailable;
            set => SetValue(ref downloadAvailable, value);
        }

        public string PdfBase64
        {
            get => pdfBase64;
            set => SetValue(ref pdfBase64, value);
        }

        public bool IsOnline => appType.IsWebCase;

        /// <summary>
        /// Falls back to "report" when there is no color quality or its name is null or empty.
        /// </summary>
        public string ReportName => ColorQuality != null && !string.IsNullOrEmpty(ColorQuality.Name) ? ColorQuality.Name : "report";

        public ImprovedObservableCollection<ReportWidget> Widgets
        {
            get => widgets;
            set => SetValue(ref widgets, value);
        }

        /// <summary>
        /// Portrait uses the page size's X as the width, and any other orientation uses Y. The
        /// value is converted from the size's own unit to pixels and truncated to an int.
        /// </summary>
        public int Width
        {
            get
            {
                var size = ReportTemplatePageSize.GetReportTemplatePageSizeByEnum(ColorQualityReportTemplate.PageSize);
                var widthInTemplateUnits = ColorQualityReportTemplate.Orientation == ReportTemplateOrientationEnumeration.Portrait ? size.X : size.Y;
                var widthInPix = reportUnitHelper.ConvertUnit(widthInTemplateUnits, size.UnitEnumeration, ReportTemplateUnitEnumeration.Pixel, true);
                return (int)widthInPix;
            }
        }

        public string Font => ColorQualityReportTemplate.Font;

        public string FontStyle
        {
            get
            {
                ColorQualityReportFontStyle fontStyle = ColorQualityReportTemplate.FontStyle;
                bool isItalic = fontStyle.HasFlag(ColorQualityReportFontStyle.Italic);
                return isItalic ? "italic" : "normal";
            }
        }

        /// <summary>
        /// Flags are appended in a fixed order, each with a trailing space. Strikeout plus
        /// Underline gives "line-through underline ", and neither gives an empty string.
        /// </summary>
        public string TextDecoration
        {
            get
            {
                ColorQualityReportFontStyle fontStyle = ColorQualityReportTemplate.FontStyle;
                string isUnderlined = string.Empty;

                if (fontStyle.HasFlag(ColorQualityReportFontStyle.Strikeout))
                {
                    isUnderlined += "line-through ";
                }
                if (fontStyle.HasFlag(ColorQualityReportFontStyle.Underline))
                {
                    isUnderlined += "underline ";
                }
                return isUnderlined;
            }
        }

        public string FontWeight
        {
            get
            {
                ColorQualityReportFontStyle fontStyle = ColorQualityReportTemplate.FontStyle;
                bool isBold = fontStyle.HasFlag(ColorQualityReportFontStyle.Bold);
                return isBold ? "bold" : "normal";
            }
        }

        public string BackgroundColor => ColorQualityReportTemplate.BackgroundColor;

        public RamphastosVoidCommand CreatePdfCommand
        {
            // Created once on first access and reused afterwards.
            get => createPdfCommand ??= CreateCommand(ref createPdfCommand, CreatePdf);
        }
        private async Task CreatePdf()
        {
            try
            {
                GeneratingReport = true;
                // ConfigureAwait(true) resumes on the captured context for the toast and
                // JavaScript calls that follow.
                var generated = await pdfColorQualitySingleReportService.CreatePdfAsync(this, WindowModel, htmlDomTimeout).ConfigureAwait(true);
                // False is returned for a missing window model or a blank cleaned DOM, and is
                // shown as a Cancelled warning. Exceptions go to the error toast instead.
                if (generated)
                {
                    CreateToastr(LiteralsResx.PdfCreationSuccessful, LiteralsResx.ReportTemplate, ToastrTypeEnum.ColorQualityReport, ToastrMessageTypeEnum.ToastInfo);
                }
                else
                {
                    CreateToastr(LiteralsResx.Cancelled, LiteralsResx.ReportTemplate, ToastrTypeEnum.ColorQualityReport, ToastrMessageTypeEnum.ToastWarning);
                }
            }
            catch (Exception ex)
            {
                log.Error(MethodBase.GetCurrentMethod()?.Name, ex);
                CreateToastr(ex.Message, LiteralsResx.ReportTemplate, ToastrTypeEnum.ColorQualityReport, ToastrMessageTypeEnum.ToastError, ex);
            }
            finally
            {
                // The finally block clears both flags and calls reportRecovery on the page after
                // success, failure or exception. That call is bound at runtime through dynamic.
                GeneratingReport = false;
                DisableButtons = false;
                //restore html layout
                ((dynamic)JavaScriptViewModel).reportRecovery();
            }
        }

        public RamphastosVoidCommand PrintCommand
        {
            // With WebPdfColorQualitySingleReportService injected, PrintPdfAsync throws
            // NotSupportedException, which is logged and shown as an error toast. In every
            // outcome, finally then calls addMargins through the JavaScript view model and clears
            // both flags.
            get => printCommand ??= CreateCommand(ref printCommand, async () =>
            {
                try
                {
                    GeneratingReport = true;
                    await pdfColorQualitySingleReportService.PrintPdfAsync(this, WindowModel);
                }
                catch (Exception ex)
                {
                    GeneratingReport = false;
                    DisableButtons = false;
                    log.Error(MethodBase.GetCurrentMethod()?.Name, ex);
                    CreateToastr(ex.Message, LiteralsResx.ReportTemplate, ToastrTypeEnum.ColorQualityReport, ToastrMessageTypeEnum.ToastError, ex);
                }
                finally
                {
                    ((dynamic)JavaScriptViewModel).addMargins();
                    GeneratingReport = false;
                    DisableButtons = false;
                }
            });
        }
    }
}
