using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.Services.Report.ReportBase;
using Selratia.Domain.DbEntities.Settings.UserSettings;
using Selratia.Domain.DbEntities.SpectroSettings;
using Selratia.Domain.Enums.ColorSettings;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Common;
using Selratia.Domain.Interfaces.DbEntities.Services.Report.ReportBase;
using Selratia.Domain.Interfaces.Events.Error;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ColorSettings;
using Selratia.Domain.Interfaces.Services.Printing;
using Selratia.Domain.Interfaces.Services.Report;
using Selratia.Domain.Interfaces.Services.UiTab;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.QueryOptions;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Specify.Domain.DbEntities.NumericCharacteristicAggregate;
using Selratia.Specify.Domain.ReportDtos.AssessmentCriteriaBatch;
using Selratia.Ui.CustomProperties;
using Selratia.Ui.SingleReports.ViewModels;
using Selratia.Ui.SingleReports.ViewModels.ControlBar;
using Selratia.Ui.SingleReports.ViewModels.ControlBar.ControlBarType;
using Selratia.Ui.SingleReports.ViewModels.Widgets.WidgetReportDescriptions;
using Selratia.Ui.SingleReports.ViewModels.Widgets.WidgetReportDescriptions.Standard;
using Selratia.Ui.TabMenu.UiServices;
using Selratia.Ui.TabMenu.ViewModels;
using HtmlAgilityPack;
using ObriLin.Core;
using ObriLin.Core.RamphastosTemplateRenderers;
using ObriLin.Core.Tags;
using ObriLin.Core.Tags.Interfaces;
using ObriLin.Services.UiJavaScriptServices;

namespace Selratia.Ui.SingleReports.Services
{
    /// <summary>
    /// Pairs a data context with the layout pages that are rendered from it, so both travel
    /// together through the PDF pipeline.
    /// </summary>
    internal class PagedDataContext
    {
        public List<ColorQualityReportTemplateLayoutPage> Pages { get; }
        public IColibriDataContext DataContext { get; }

        /// <summary>
        /// Stores the list reference as given; callers that change the list afterwards change the
        /// pages seen here.
        /// </summary>
        public PagedDataContext(IColibriDataContext dataContext, List<ColorQualityReportTemplateLayoutPage> pages)
        {
            DataContext = dataContext;
            Pages = pages;
        }
    }
}
