/*
 * Lets the user pick a color quality report template from a modal library and builds a report from
 * it for the color quality job the context menu was opened on. CanExecute accepts a color quality
 * preview, or a search result that maps to the color quality folder type. OnExecuteAsync opens the
 * template picker and hands it a selection callback, a link builder and a route expression, all
 * tied to the job oid from GetColorQualityOid. When a template is chosen, the callback resolves
 * the full ColorQuality entity, loading it if needed, and delegates to
 * CreateReportFromColorQualityReportTemplateCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using Selratia.Ui.SingleReports.ViewModels;

namespace Selratia.Ui.Commands;

public class
    QuickCreateReportFromColorQualityReportTemplateContextMenuCommand :
        BaseCommandAsyncWithBaseResult<QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters>,
        IContextMenuCommand<QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters>,
        IContextMenuBaseCommand
{
    /// <summary>
    /// Inner command that does the actual report creation once both the job and the template are
    /// known.
    /// </summary>
    private readonly CreateReportFromColorQualityReportTemplateCommand createReportFromColorQualityReportTemplateCommand;
    /// <summary>
    /// Used only to load the ColorQuality entity when the preview element is not already one.
    /// </summary>
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly ILibraryUiService libraryUiService;

    public QuickCreateReportFromColorQualityReportTemplateContextMenuCommand(
        IColibriLoggerSingleton logger,
        ILibraryUiService libraryUiService,
        CreateReportFromColorQualityReportTemplateCommand createReportFromColorQualityReportTemplateCommand,
        IObjectFactory objectFactory,
        IDataBrowserBizService dataBrowserBizService) : base(logger, objectFactory)
    {
        this.libraryUiService = libraryUiService;
        this.createReportFromColorQualityReportTemplateCommand = createReportFromColorQualityReportTemplateCommand;
        this.dataBrowserBizService = dataBrowserBizService;
    }

    /// <summary>
    /// Both casts are tried independently, so an element may qualify either directly as a color
    /// quality preview or as a search result whose data type maps to FolderType.ColorQuality.
    /// </summary>
    public bool CanExecute(
        QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters parameters)
    {
        IPreviewColorQuality? previewElement = parameters.PreviewElement as IPreviewColorQuality;
        IPreviewSearchResult? result = parameters.PreviewElement as IPreviewSearchResult;
        FolderType? folderType = null;
        if (result != null)
        {
            folderType = FolderType.GetFolderType(result.SearchDataTypeSafe.TypeEnum);
        }

        // Any other element leaves folderType null, which is not equal to ColorQuality, so the
        // command is rejected.
        if (previewElement == null && folderType != FolderType.ColorQuality)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Signature of the selection handler; the command result returned from OnExecuteAsync carries
    /// an instance of it.
    /// </summary>
    private delegate Task<ICommandResultBase?> OnColorQualityReportTemplateSelectedDelegate(
        object sender,
        ElementSelectedEventArgs elementSelectedEventArgs,
        IMainViewModel mainViewModel,
        QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters parameters,
        CancellationToken cancellationToken);

    protected override async Task<ICommandResultBase?> OnExecuteAsync(
        QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters parameters,
        CancellationToken cancellationToken)
    {
        IPreviewElement element = parameters.PreviewElement;

        // Computed before the modal opens so that the route always refers to the job the menu was
        // opened on.
        string linkCreatorExpression = GetLinkCreatorExpression(element);

        // On select template, do something.
        await this.libraryUiService
            .SelectColorQualityReportTemplateFromModalLibraryAsync(parameters.MainViewModel.CurrentViewModel, async (sender, args) => await this.OpenElementOverrideWithCatchAsync(
                this.Logger,
                this.OnColorQualityReportTemplateSelectedAsync,
                sender,
                args.GetNonGenericArgs(),
                parameters.MainViewModel,
                parameters,
                cancellationToken).ConfigureAwait(false), null, cancellationToken, list => GetMenuLink(list, element, "_blank"), linkCreatorExpression, "_blank").ConfigureAwait(false);

        // Reached only after the modal library call has completed; the result reports success and
        // carries the selection handler, not the report result itself.
        return new CommandResult<OnColorQualityReportTemplateSelectedDelegate>(true, string.Empty,
            OnColorQualityReportTemplateSelectedAsync);
    }

    /// <summary>
    /// Only the first selected oid is used and any others are ignored; with an empty selection
    /// there is no link, so null is returned.
    /// </summary>
    public static MenuLink? GetMenuLink(IList<Guid> list, IPreviewElement previewElement, string linkTarget)
    {
        Guid oid = GetColorQualityOid(previewElement);
        if (list.Count <= 0)
        {
            return null;
        }

        return new MenuLink(ColorQualitySingleReportViewModel.BuildRoute(oid, list[0]), linkTarget);
    }

    /// <summary>
    ///     Get the expression to navigate to a folder of a color quality job
    /// </summary>
    /// <returns>An expression that might translate to main/colorqualityreport/DEADBEEF-DEAD-BEEF-DEAD-DEADBEEFDEAD/</returns>
    public static string GetLinkCreatorExpression(IPreviewElement previewElement)
    {
        // Guid concatenation uses the default hyphenated form, so a job oid 1234…cdef yields
        // "main/colorqualityreport/1234…cdef/{{currentOid}}", with the placeholder kept literally.
        Guid oid = GetColorQualityOid(previewElement);
        return "main/colorqualityreport/" + oid + "/{{currentOid}}";
    }

    public static Guid GetColorQualityOid(IPreviewElement previewElement)
    {
        // A color quality preview supplies its own Oid, a search result supplies the oid of the
        // item it found, and any other element falls back to Guid.Empty.
        Guid oid = previewElement is IPreviewColorQuality iPreviewColorQuality ? iPreviewColorQuality.Oid :
        previewElement is IPreviewSearchResult iPreviewSearchResult ? iPreviewSearchResult.ItemOid : Guid.Empty;
        return oid;
    }

    /// <summary>
    /// Runs inside OpenElementOverrideWithCatchAsync when the user confirms a template in the modal
    /// library.
    /// </summary>
    private async Task<ICommandResultBase?> OnColorQualityReportTemplateSelectedAsync(
        object sender,
        ElementSelectedEventArgs elementSelectedEventArgs,
        IMainViewModel mainViewModel,
        QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters parameters,
        CancellationToken cancellationToken)
    {
        Logger.DebugFormat("OpenElementOverride, sender '{0}'.", sender);
        // Only the first selected element is considered; an empty selection, or one that is not a
        // ColorQualityReportTemplate, ends in the exception below.
        ColorQualityReportTemplate? colorQualityReportTemplate =
            elementSelectedEventArgs.Elements.FirstOrDefault() as ColorQualityReportTemplate;
        if (colorQualityReportTemplate == null)
        {
            throw new InvalidOperationException("Invalid element, only 'ColorQualityReportTemplate' allowed.");
        }

        // Works from the element captured in parameters, not from the sender of the selection
        // event.
        ColorQuality quality = this.GetJobAsync(parameters);

        CreateReportFromColorQualityReportTemplateCommandParameters param =
            new CreateReportFromColorQualityReportTemplateCommandParameters(parameters.MainViewModel, quality,
                colorQualityReportTemplate);
        // The inner command's result is passed back unchanged as the result of the selection.
        return await this.createReportFromColorQualityReportTemplateCommand.ExecuteAsync(param, cancellationToken)
            .ConfigureAwait(false);
    }

    private ColorQuality GetJobAsync(
        QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters parameters)
    {
        // An element that is already the full entity needs no loading.
        if (parameters.PreviewElement is ColorQuality quality)
        {
            return quality;
        }

        // The load runs on the thread pool and the caller blocks until it finishes;
        // CancellationToken.None means the command's token cannot cancel it.
        quality =
            (Task.Run(() => this.dataBrowserBizService.LoadElementAsync(parameters.PreviewElement, CancellationToken.None))
                .GetAwaiter()
                .GetResult() as ColorQuality)!;
        // A load that yields anything other than a ColorQuality reaches this check as null.
        if (quality == null)
        {
            throw new Exception("Could not load color quality job for report.");
        }

        return quality;
    }

    public override ColibriCommandType ColibriCommandType =>
        ColibriCommandType.QuickCreateReportFromColorQualityReportTemplateColibriCommand;
}

public class QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters : ContextMenuParameters
{
    /// <summary>
    /// The right-clicked element; it is used both for the job oid and for loading the job.
    /// </summary>
    public readonly IPreviewElement PreviewElement;

    public readonly IMainViewModel MainViewModel;

    public QuickCreateReportFromColorQualityReportTemplateContextMenuCommandParameters(IMainViewModel mainViewModel,
        IPreviewElement previewElement)
    {
        this.PreviewElement = previewElement;
        this.MainViewModel = mainViewModel;
    }
}
