/*
 * Opens a selected library or search element by picking the matching open or edit command from the
 * element's runtime type, then, for some types, from a template flag, a report type or the ambient
 * calculation-only context. A search result is first swapped for its loaded element, and a
 * breakdown is replaced by its fulltone standard before the type checks. Samples and substrates
 * need a folder type: when none is passed in, it is read from the entity's parent folder through
 * the folder repository. Every await in the dispatch resumes on the caller's context, so the
 * chosen command runs where the caller started. Elements no branch returns for are logged and give
 * a failed result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Search;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Main.Services
{
    public class OpeningService : IOpeningService
    {
        /// <summary>
        /// Created from the logger singleton interface; used only for the unknown-element warning.
        /// </summary>
        private readonly IColibriLogger logger;

        /// <summary>
        /// One command per kind of element. Each is created once in the constructor and reused for
        /// every call, so commands are shared across calls rather than made per open.
        /// </summary>
        private readonly OpenColorQualityCommand openColorQualityCommand;
        private readonly OpenColorQualityTemplateCommand openColorQualityTemplateCommand;
        private readonly IOpenRecipeCommand openRecipeCommand;
        private readonly IOpenColormatchTemplateCommand openColormatchTemplateCommand;
        private readonly IOpenSampleCommand openSampleCommand;
        private readonly IOpenColorantSetCommand openColorantSetCommand;
        private readonly IOpenQcJobCommand openQcJobCommand;
        /// <summary>
        /// Only used to read the parent folder's type for samples and substrates that arrive
        /// without a folder type.
        /// </summary>
        private readonly IFolderRepository folderRepository;
        private readonly IOpenCanDataCommand openCanDataCommand;
        private readonly OpenProductTemplateCommand openProductTemplateCommand;
        private readonly OpenProductTemplateCalculationCommand openProductTemplateCalculationCommand;
        /// <summary>
        /// Loads the element behind a search result, and loads samples, substrates and fulltone
        /// standards by entity type and id.
        /// </summary>
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly IOpenRecipeReportTemplateCommand openRecipeReportTemplateCommand;
        private readonly IOpenStandardReportTemplateCommand openStandardReportTemplateCommand;
        private readonly IOpenQcReportTemplateCommand openQcReportTemplateCommand;
        private readonly IOpenAdvancedStandardReportTemplateCommand openAdvancedStandardReportTemplateCommand;
        private readonly IOpenAdvancedJobReportTemplateCommand openAdvancedJobReportTemplateCommand;
        private readonly IOpenAdvancedRecipeReportTemplateCommand openAdvancedRecipeReportTemplateCommand;
        private readonly OpenColorQualityReportTemplateCommand openColorQualityReportTemplateCommand;
        private readonly EditBrandAndDesignCommand editBrandAndDesignCommand;
        private readonly EditBrandAndDesignSkuCommand editBrandAndDesignSkuCommand;

        /// <summary>
        /// Only the calculation-only product template command is injected; the logger and every
        /// other command or service come from the object factory. The sample command is requested
        /// by its interface, the others mostly by concrete type.
        /// </summary>
        public OpeningService(IObjectFactory objectFactory, OpenProductTemplateCalculationCommand openProductTemplateCalculationCommand)
        {
            this.openProductTemplateCalculationCommand = openProductTemplateCalculationCommand;
            logger = objectFactory.Create<IColibriLoggerSingleton>();

            openColorQualityCommand = objectFactory.Create<OpenColorQualityCommand>();
            openColorQualityTemplateCommand = objectFactory.Create<OpenColorQualityTemplateCommand>();
            openRecipeCommand = objectFactory.Create<OpenRecipeCommand>();
            openCanDataCommand = objectFactory.Create<OpenCanDataCommand>();
            openProductTemplateCommand = objectFactory.Create<OpenProductTemplateCommand>();
            openRecipeReportTemplateCommand = objectFactory.Create<OpenRecipeReportTemplateCommand>();
            openStandardReportTemplateCommand = objectFactory.Create<OpenStandardReportTemplateCommand>();
            openQcReportTemplateCommand = objectFactory.Create<OpenQcReportTemplateCommand>();
            openQcJobCommand = objectFactory.Create<OpenQcJobCommand>();
            openColorantSetCommand = objectFactory.Create<OpenColorantSetCommand>();
            openSampleCommand = objectFactory.Create<IOpenSampleCommand>();
            openColormatchTemplateCommand = objectFactory.Create<OpenColormatchTemplateCommand>();
            openColorQualityReportTemplateCommand = objectFactory.Create<OpenColorQualityReportTemplateCommand>();
            dataBrowserBizService = objectFactory.Create<IDataBrowserBizService>();
            openAdvancedRecipeReportTemplateCommand = objectFactory.Create<OpenAdvancedRecipeReportTemplateCommand>();
            openAdvancedJobReportTemplateCommand = objectFactory.Create<OpenAdvancedJobReportTemplateCommand>();
            folderRepository = objectFactory.Create<IFolderRepository>();
            editBrandAndDesignCommand = objectFactory.Create<EditBrandAndDesignCommand>();
            editBrandAndDesignSkuCommand = objectFactory.Create<EditBrandAndDesignSkuCommand>();
            openAdvancedStandardReportTemplateCommand = objectFactory.Create<OpenAdvancedStandardReportTemplateCommand>();
        }

        /// <summary>
        /// Event overload: only the first selected element is opened. An empty selection gives
        /// null, which goes to the main overload's argument check, and an event without a folder
        /// gives a null folder type.
        /// </summary>
        public Task<ICommandResultBase> OpenElementAsync(IModalStackProviderAndMainViewModel mainViewModel, object sender, ElementSelectedEventArgs e,
            CancellationToken cancellationToken = default)
        {
            return OpenElementAsync(mainViewModel, e.Elements.FirstOrDefault(), e.Folder?.FolderType, cancellationToken);
        }

        /// <summary>
        /// Returns the result of the command chosen for the element, or a failed CommandResult when
        /// no branch returns.
        /// </summary>
        public async Task<ICommandResultBase> OpenElementAsync(IModalStackProviderAndMainViewModel mainViewModel, IPreviewElement libraryDataElement,
            FolderType folderType, CancellationToken cancellationToken = default)
        {
            Check.ArgumentNullCheck(mainViewModel, nameof(mainViewModel), nameof(OpenElementAsync));
            Check.ArgumentNullCheck(libraryDataElement, nameof(libraryDataElement), nameof(OpenElementAsync));

            IPreviewElement library;
            // The search hit is replaced by the element loaded for it, so every type check below
            // tests the loaded element and not the hit.
            if (libraryDataElement is SearchResult searchResult)
            {
                library = await dataBrowserBizService.LoadSearchedPreviewElementAsync(searchResult, cancellationToken).ConfigureAwait(true);
            }
            else
            {
                library = libraryDataElement;
            }

            // A result element is used as it is, and a recipe is reduced to its last result. A
            // recipe whose last result is null leaves result null and falls through to the type
            // checks below.
            var result = library as IPreviewResult ?? (library as IPreviewRecipe)?.GetLastResult();
            if (result is not null)
            {
                // Colormatch results open in the colormatch template command with the caller's
                // folder type; every other result type opens in the recipe command with a null
                // folder type.
                if (result.GetResultType() == RESULT_TYPE.COLORMATCH)
                {
                    return await openColormatchTemplateCommand.ExecuteAsync(new OpenEntityCommandParameters(result.Oid, mainViewModel, folderType), cancellationToken).ConfigureAwait(true);
                }

                return await openRecipeCommand.ExecuteAsync(new OpenEntityCommandParameters(result.Oid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
            }
            else if (library is Breakdown breakdown)
            {
                var oid = breakdown.FulltoneSampleOid ?? Guid.Empty;
                // This continuation is kept on the UI context, like the other awaits here,
                // so the command that opens the standard runs on the UI thread.
                var fulltoneStandard = await dataBrowserBizService.LoadElementAsync(typeof(Standard), oid, cancellationToken).ConfigureAwait(true);
                // The breakdown itself is never opened. If the load gives something that is not a
                // preview element, library becomes null, every check below fails and the method
                // ends in the unknown-element warning.
                library = fulltoneStandard as IPreviewElement;
            }

            // A new if-chain starts here, so the fulltone standard swapped in for a breakdown
            // above is tested by these checks as well.
            if (library is IPreviewSample || library is IPreviewSubstrate)
            {
                // For Samples and Substrates we know a FolderType already
                if (folderType is not null)
                {
                    return await openSampleCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, folderType), cancellationToken).ConfigureAwait(true);
                }

                // For Fulltones we need to find out the in which Folder we are first
                var sample = (await dataBrowserBizService.LoadElementAsync(typeof(Sample), library.Oid, cancellationToken).ConfigureAwait(true)) as Sample;
                // The sample load is tried first. A folder type is looked up only when the entity
                // has at least one FolderSamples entry; otherwise the substrate load is tried with
                // the same id.
                if (sample is not null && sample.FolderSamples.Count > 0)
                {
                    // The folder type comes from the entity's FolderOid, not from the
                    // FolderSamples entries counted above, and it can be null, which is then
                    // passed on to the command.
                    var folderTypeSample = await TryGetFolderTypeAsync(sample, cancellationToken).ConfigureAwait(true);

                    return await openSampleCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, folderTypeSample), cancellationToken).ConfigureAwait(true);
                }

                // If neither load gives an entity with a folder link, this branch ends without
                // returning and the element is logged as unknown.
                var substrate = (await dataBrowserBizService.LoadElementAsync(typeof(Substrate), library.Oid, cancellationToken).ConfigureAwait(true)) as Substrate;
                if (substrate is not null && substrate.FolderSamples.Count > 0)
                {
                    var folderTypeSubstrate = await TryGetFolderTypeAsync(substrate, cancellationToken).ConfigureAwait(true);

                    return await openSampleCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, folderTypeSubstrate), cancellationToken).ConfigureAwait(true);
                }
            }
            else if (library is IPreviewColorantSet)
            {
                // Colorant sets, jobs and can data are opened by id alone, with a null folder
                // type.
                return await openColorantSetCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
            }
            else if (library is IPreviewJobBase)
            {
                return await openQcJobCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
            }
            else if (library is IPreviewCanData)
            {
                return await openCanDataCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
            }
            else if (library is IPreviewBrand brand)
            {
                // Brands and SKUs go to edit commands that take the preview element itself instead
                // of its id, both with the Brand folder type.
                return await editBrandAndDesignCommand.ExecuteAsync(new EditBrandAndDesignCommandParameters(brand, mainViewModel, FolderType.Brand), cancellationToken).ConfigureAwait(true);
            }
            else if (library is IPreviewSku sku)
            {
                return await editBrandAndDesignSkuCommand.ExecuteAsync(new EditBrandAndDesignSkuCommandParameters(sku, mainViewModel, FolderType.Brand), cancellationToken).ConfigureAwait(true);
            }
            else if (library is IPreviewColorQuality cq)
            {
                // The template flag chooses both the command and the folder type: a template gets
                // ColorQualityTemplate, any other color quality gets ColorQuality.
                if (cq.IsTemplate)
                {
                    return await openColorQualityTemplateCommand.ExecuteAsync(new OpenEntityCommandParameters(cq.Oid, mainViewModel, FolderType.ColorQualityTemplate), cancellationToken).ConfigureAwait(true);
                }

                return await openColorQualityCommand.ExecuteAsync(new OpenEntityCommandParameters(cq.Oid, mainViewModel, FolderType.ColorQuality), cancellationToken).ConfigureAwait(true);
            }
            else if (library is IPreviewProductTemplate)
            {
                var parameters = new OpenEntityCommandParameters(library.Oid, mainViewModel, null);
                // This ambient flag is read at call time. While it is active, product templates
                // open in the calculation-only command, the one command injected through the
                // constructor.
                if (ProductTemplateCalculationOnlyContext.IsActive)
                {
                    return await openProductTemplateCalculationCommand.ExecuteAsync(parameters, cancellationToken).ConfigureAwait(true);
                }

                return await openProductTemplateCommand.ExecuteAsync(parameters, cancellationToken).ConfigureAwait(true);

            }
            else if (library is IPreviewReportSettings reportSettings)
            {
                // ColorantList opens the recipe report template, and JobReport opens the advanced
                // job report template. Report types not listed here fall out of the chain to the
                // unknown-element warning.
                if (reportSettings.ReportType == ReportTypeEnum.ColorantList)
                {
                    return await openRecipeReportTemplateCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
                }
                else if (reportSettings.ReportType == ReportTypeEnum.StandardReport)
                {
                    return await openStandardReportTemplateCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
                }
                else if (reportSettings.ReportType == ReportTypeEnum.Qc)
                {
                    return await openQcReportTemplateCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
                }
                else if (reportSettings.ReportType == ReportTypeEnum.JobReport)
                {
                    return await openAdvancedJobReportTemplateCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
                }
                else if (reportSettings.ReportType == ReportTypeEnum.AdvancedStandardReport)
                {
                    return await openAdvancedStandardReportTemplateCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
                }
                else if (reportSettings.ReportType == ReportTypeEnum.AdvancedRecipeReport)
                {
                    return await openAdvancedRecipeReportTemplateCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
                }
            }
            else if (library is IPreviewColorQualityReportTemplate)
            {
                return await openColorQualityReportTemplateCommand.ExecuteAsync(new OpenEntityCommandParameters(library.Oid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
            }
            else if (library is ProductionDataForPreview productionPreview)
            {
                // Open the result and not the recipe
                return await openRecipeCommand.ExecuteAsync(new OpenEntityCommandParameters(productionPreview.ResultOid, mainViewModel, null), cancellationToken).ConfigureAwait(true);
            }

            // Reached for unmatched types, a null library, unlisted report types, and samples or
            // substrates without a folder link. The caller gets false with the UNKNOWN literal,
            // not an exception.
            logger.WarnFormat("Unknown element: {0} / unknown folder-type: {1}.", library, folderType);
            return new CommandResult(false, LiteralsResx.UNKNOWN);
        }

        /// <summary>
        /// Returns null instead of a folder type when the repository returns no folder. A null
        /// FolderOid is sent as Guid.Empty. ConfigureAwait(false) only affects this method, because
        /// the caller's own await resumes on its context.
        /// </summary>
        private async Task<FolderType> TryGetFolderTypeAsync(IEntityWithParentFolderOid sample, CancellationToken cancellationToken)
        {
            var folderSlim = await folderRepository.GetSingleSlimAsync(sample.FolderOid ?? Guid.Empty, cancellationToken).ConfigureAwait(false);
            FolderType folderType = null;
            if (folderSlim is not null)
            {
                folderType = FolderType.GetFolderType(folderSlim.FolderType);
            }
            return folderType;
        }
    }
}
