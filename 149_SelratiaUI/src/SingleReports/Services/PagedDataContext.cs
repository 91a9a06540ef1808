/*
 * Pairs a data context with a list of report template layout pages.
 */
using Selratia.Domain.DataContext;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Ui.CustomProperties;
using Selratia.Ui.SingleReports.ViewModels;
using Selratia.Ui.TabMenu.ViewModels;
using HtmlAgilityPack;
using ObriLin.Core;

namespace Selratia.Ui.SingleReports.Services
{
    /// <summary>
    /// Both properties are get-only and are set once in the constructor, which stores the given
    /// list reference as it is, so changes made to that list through the property or by the caller
    /// are visible to both.
    /// </summary>
    internal class PagedDataContext
    {
        public List<ColorQualityReportTemplateLayoutPage> Pages { get; }
        public IColibriDataContext DataContext { get; }

        public PagedDataContext(IColibriDataContext dataContext, List<ColorQualityReportTemplateLayoutPage> pages)
        {
            DataContext = dataContext;
            Pages = pages;
        }
    }
}
