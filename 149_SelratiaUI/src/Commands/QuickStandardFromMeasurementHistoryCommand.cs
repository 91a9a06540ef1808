/*
 * Saves the sample in the parameters as a new library item. A catalog or standard folder gets a
 * standard, and a backing folder gets a substrate. When no folder is supplied, a modal library
 * dialog lets the user pick a folder and name. That dialog offers backing folders only to users
 * holding both substrate permissions, and it checks names against the samples already in the
 * chosen folder. The handler built by OpenFolderEventHandlerAsync does the saving and shows a
 * toast, then a background task selects the new item in the library and may open it after short
 * pauses.
 */
using System.Security.Claims;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.SampleBizServices;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.CustomProperties;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.Interfaces;
using ObriLin.Core;

namespace Selratia.Ui.Commands;

public class QuickStandardFromMeasurementHistoryCommand : BaseCommandAsyncWithBaseResult<QuickStandardFromMeasurementHistoryCommandParameters>
{
    private readonly ILibraryUiService libraryUiService;
    private readonly ISampleRepository sampleRepository;
    private readonly ISubstrateRepository substrateRepository;
    private readonly IStandardFactory standardFactory;
    private readonly ISubstrateFactory substrateFactory;
    private readonly INewMeasurementFactory newMeasurementFactory;
    private readonly IOpenSampleCommand openSampleCommand;
    private readonly IPropertyTypeService propertyTypeService;
    private readonly IStandardService standardService;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;

    public QuickStandardFromMeasurementHistoryCommand(IColibriLoggerSingleton logger,
        ILibraryUiService libraryUiService,
        ISampleRepository sampleRepository,
        ISubstrateRepository substrateRepository,
        IStandardFactory standardFactory,
        ISubstrateFactory substrateFactory,
        INewMeasurementFactory newMeasurementFactory,
        IPropertyTypeService propertyTypeService,
        IObjectFactory objectFactory,
        StandardService standardService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        : base(logger, objectFactory)
    {
        this.libraryUiService = libraryUiService;
        this.sampleRepository = sampleRepository;
        this.substrateRepository = substrateRepository;
        this.standardFactory = standardFactory;
        this.substrateFactory = substrateFactory;
        this.newMeasurementFactory = newMeasurementFactory;
        this.propertyTypeService = propertyTypeService;
        this.standardService = standardService;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;

        // The open command comes from the object factory rather than the constructor arguments;
        // only the background task started by the folder handler uses it, to open a freshly saved
        // sample.
        openSampleCommand = objectFactory.Create<IOpenSampleCommand>();
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.QuickStandardFromMeasurementHistoryCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(
        QuickStandardFromMeasurementHistoryCommandParameters parameters,
        CancellationToken cancellationToken)
    {
        // With a folder already given, the dialog is skipped and the same handler runs directly;
        // the handler catches its own exceptions, so success is returned on this path even when
        // saving failed.
        if (null != parameters.OptionalFolder)
        {
            await OpenFolderEventHandlerAsync(parameters, cancellationToken).Invoke(this, new FolderSelectedEventArgs(parameters.OptionalFolder));

            return CommandResult.CreateSuccessCommandResult();
        }

        // Catalog and standard folders are offered to every user; the backing folder type in
        // higherFolders is added only after the permission check below.
        FolderType[] lowerFolders =
            {
                FolderType.Catalog,
                FolderType.Standard,
            };

        FolderType[] higherFolders =
            {
                FolderType.Backing
            };

        var getFolderTypes = new List<FolderType>(lowerFolders);
        ClaimsPrincipal principal = colibriClaimsPrincipalProvider.ClaimsPrincipal;

        // Both read and write substrate permission are required; a user holding only one of them
        // sees only catalog and standard folders.
        if (principal.HasColibriPermission(Permission.SubstrateR) &&
            principal.HasColibriPermission(Permission.SubstrateW))
        {
            getFolderTypes.AddRange(higherFolders);
        }

        // The dialog receives the folder handler to run on selection, the allowed folder types,
        // parameters.Name as the proposed name and the name-collision check below.
        await libraryUiService.SelectFolderAndNameForItemFromModalLibraryAsync(
                parameters.Root as RamphastosViewModel,
                OpenFolderEventHandlerAsync(parameters, cancellationToken),
                getFolderTypes,
                ColibriModule.ColorSpec,
                null,
                parameters.Name,
                null,
                DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate,
                cancellationToken)
            .ConfigureAwait(false);

        return CommandResult.CreateSuccessCommandResult();
    }

    /// <summary>
    /// Name-collision check used by the dialog: it counts samples matching both the name and the
    /// folder filter and reports whether any exist.
    /// </summary>
    private async Task<bool> DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate(
        string name,
        string folderOid,
        CancellationToken ct)
    {
        Check.ArgumentNullCheck(name, nameof(name), nameof(DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate));
        Check.ArgumentNullCheck(folderOid, nameof(folderOid), nameof(DoesItemWithThisNameAlreadyExistInFolderAsyncDelegate));

        // Guid.Parse throws FormatException for a folder id that is not in Guid format, so the
        // check fails instead of answering false.
        Guid folderGuid = Guid.Parse(folderOid!);

        var filterSet = new SampleFilterSet();
        filterSet.AddNames(name);
        filterSet.AddFolderPks(folderGuid);

        // A count of 0 gives false, meaning the name is free in that folder; a count of 1 or more
        // gives true.
        return await sampleRepository.CountAsync(filterSet, ct).ConfigureAwait(false) > 0;
    }

    /// <summary>
    /// The returned callback captures the parameters and token, so the dialog path and the
    /// direct-folder path save the same sample with the same cancellation.
    /// </summary>
    private OpenFolderEventHandlerAsync OpenFolderEventHandlerAsync(
        QuickStandardFromMeasurementHistoryCommandParameters parameters,
        CancellationToken ct)
    {
        return async (o, args) =>
        {
            try
            {
                // The null check sits inside the try, so a missing folder ends in the error toast
                // rather than escaping the handler.
                Check.NullCheck(args.Folder, nameof(args.Folder), nameof(OpenFolderEventHandlerAsync));
                ILibraryFolderElement folderElement = args.Folder!;
                // Catalog and standard folders both take the standard path, and backing folders
                // take the substrate path; any other type throws, and the catch below reports it
                // as a saving error.
                IPreviewElement item = folderElement.FolderType.Enum switch
                {
                    FolderType.FolderTypeEnum.CatalogId or FolderType.FolderTypeEnum.StandardId => await SaveAsStandardOrCatalogAsync(
                            parameters,
                            args,
                            ct)
                        .ConfigureAwait(false),
                    FolderType.FolderTypeEnum.BackingId => await SaveAsSubstrateAsync(parameters, args, ct).ConfigureAwait(false),
                    _ => throw new ArgumentOutOfRangeException(nameof(args.Folder.FolderType), folderElement.FolderType, "Unsupported folder type for this workflow.")
                };

                parameters.Root.CurrentViewModel.CreateToastr(LiteralsResx.SuccessfullySaved,
                    LiteralsResx.ColorSpec,
                    ToastModel.ToastrTypeEnum.Information,
                    ToastModel.ToastrMessageTypeEnum.Language);

                // The handler does not wait for this task. With no cancellation, the item is
                // selected about 2 seconds after saving, and a sample is opened about 2 seconds
                // after that, roughly 4 seconds in all.
                _ = Task.Run(
                    async () =>
                    {
                        await SleepService.WaitAsync(TimeSpan.FromSeconds(2), ct);
                        await libraryUiService.SelectFolderAndItemAsync(
                                parameters.Root,
                                folderElement.Oid,
                                item.Oid,
                                ct)
                            .ConfigureAwait(false);

                        // Opening happens only for items that are IPreviewSample and only while
                        // the open command reports itself enabled; other items are just selected.
                        if (item is IPreviewSample && openSampleCommand.IsEnabled)
                        {
                            parameters.Root.CurrentViewModel.CreateToastr(LiteralsResx.OpeningElement,
                                LiteralsResx.ColorSpec,
                                ToastModel.ToastrTypeEnum.Information,
                                ToastModel.ToastrMessageTypeEnum.ToastInfo);

                            await SleepService.WaitAsync(TimeSpan.FromSeconds(2), ct);
                            // The open command is started through
                            // SelratiaThreading.CorrectDispatcher instead of directly on the
                            // Task.Run thread.
                            await SelratiaThreading.CorrectDispatcher.BeginInvoke(
                                () =>
                                {
                                    openSampleCommand.ExecuteAsync(
                                        new OpenEntityCommandParameters(item.Oid, parameters.Root, folderElement.FolderType),
                                        ct);
                                });
                        }
                    },
                    ct);
            }
            catch (Exception e)
            {
                // The exception is logged and shown in an error toast with the exception attached,
                // and it is not rethrown to the caller.
                Logger.Error(e.Message, e);
                parameters.Root.CurrentViewModel.CreateToastr(LiteralsResx.ErrorDuringSaving,
                    LiteralsResx.ERROR,
                    ToastModel.ToastrTypeEnum.Information,
                    ToastModel.ToastrMessageTypeEnum.ToastError,
                    e);
            }
        };
    }

    /// <summary>
    /// Builds a standard from the sample's measurements, a template and the chosen folder and name,
    /// saves it through the sample repository and returns it for selection in the library.
    /// </summary>
    private async Task<IPreviewElement> SaveAsStandardOrCatalogAsync(
        QuickStandardFromMeasurementHistoryCommandParameters parameters,
        FolderSelectedEventArgs args,
        CancellationToken ct)
    {
        AbstractSample abstractSample = parameters.Sample;
        var sample = abstractSample as Sample;
        // parameters.Sample must be a concrete Sample; any other AbstractSample leaves the cast
        // null and fails this check.
        Check.ArgumentNullCheck(sample, nameof(sample), nameof(SaveAsStandardOrCatalogAsync));

        Guid standardTemplateOid = parameters.OptionalStandardTemplateOid;

        // An empty template id is replaced by DEFAULT_ITEMS.DEFAULT_STANDARD_OID before the
        // template is loaded.
        if (standardTemplateOid == Guid.Empty)
        {
            standardTemplateOid = DEFAULT_ITEMS.DEFAULT_STANDARD_OID;
        }

        Sample? standardDbTemplate = await sampleRepository.GetSingleAsync(standardTemplateOid, ct).ConfigureAwait(false);

        // If no template is found under that id, a fresh one from the factory is used, so creating
        // the standard still proceeds.
        if (standardDbTemplate == null)
        {
            Logger.DebugFormat("Could not load standard template '{0}'. Create a new one.", standardTemplateOid);
            standardDbTemplate = standardFactory.CreateTemplate();
        }

        // The factory builds a standard from the sample, and only its Measurements list is passed
        // on to the service.
        IList<Measurement> measurements = standardFactory.Create(sample).Measurements;

        Dictionary<string, Property> customProperties = parameters.OptionCustomProperties;

        ILibraryFolderElement folderElement = args.Folder!;
        string name = args.ElementName!;
        FolderType folderType = folderElement.FolderType;
        Guid folderOid = folderElement.Oid;

        Standard standard = await standardService.CreateStandardAsync(standardDbTemplate!,
            measurements,
            customProperties,
            folderType,
            folderOid,
            name,
            ct);

        // The standard built by the service is persisted here, then returned as the preview
        // element the handler selects.
        await sampleRepository.SaveAsync(standard, ct).ConfigureAwait(false);

        return standard;
    }

    /// <summary>
    /// Builds a substrate from the current sample's data, places it in the chosen folder, fills in
    /// its custom properties and saves it through the substrate repository.
    /// </summary>
    private async Task<IPreviewElement> SaveAsSubstrateAsync(
        QuickStandardFromMeasurementHistoryCommandParameters parameters,
        FolderSelectedEventArgs args,
        CancellationToken ct)
    {
        AbstractSample currentSample = parameters.Sample;
        // The sample's measurements pass through newMeasurementFactory.Copy before they are handed
        // to the substrate.
        List<Measurement> measurements = newMeasurementFactory.Copy(currentSample.Measurements);

        Substrate substrate = substrateFactory.CreateSubstrate(
            currentSample.MyId,
            args.ElementName,
            currentSample.Memo,
            currentSample.SampleLifeCycleStatus,
            measurements,
            null,
            null,
            currentSample.CreationDate,
            currentSample.ModificationDate,
            currentSample.Contrast,
            currentSample.BlobSample,
            currentSample.CustomProperties);

        // The folder id is set both on FolderOid and through ChangeFolder.
        substrate.FolderOid = args.Folder!.Oid;
        substrate.ChangeFolder(args.Folder.Oid);

        // The substrate property types are loaded and any the substrate lacks are added, so it
        // carries the full substrate set when saved.
        CustomPropertiesType customPropertiesType = CustomPropertiesType.SUBSTRATE;
        IReadOnlyCollection<Selratia.CustomProperties.Abstractions.PublishedLanguage.CustomPropertyTypeReadOnlyModel> properties =
            await propertyTypeService.GetCustomPropertiesAsync(customPropertiesType, ct);

        propertyTypeService.AddMissingCustomProperties(substrate, customPropertiesType, properties);

        await substrateRepository.SaveAsync(substrate, ct).ConfigureAwait(false);

        return substrate;
    }
}
