using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.SampleUtils;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.UserAggregate;
using Selratia.Domain.Tuples;

namespace Selratia.Services.SampleUtils;

/// <summary>
///     Checks, whether a file path or name is valid, according to the SavePathSchema in the Standard aggregate.
/// </summary>
public class StandardPathBuilder : IStandardPathBuilder {
    private readonly IColibriLoggerSingleton logger;
    private readonly IPathBuilderService pathBuilderService;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IColibriStatusPoco colibriStatusPoco;
    private readonly IDateTimeAdapter dateTimeAdapter;
    private readonly IAppType appType;
    private readonly IFolderRepository folderRepository;
    private readonly IColibriUserGroupRepository colibriUserGroupRepository;
    private readonly IUserState userState;
    private readonly IFolderFactory folderFactory;
    private readonly IUserGroupFolderFactory userGroupFolderFactory;

    /// <summary>
    /// Opening text of a conditional tag in the schema; its detection is ordinal so culture rules
    /// cannot change the match.
    /// </summary>
    private const string IfLessTagBegin = "<If-Less(";

    public StandardPathBuilder(IPathBuilderService pathBuilderService,
                               IColibriLoggerSingleton logger,
                               IColorCoordinateCalculator colorCoordinateCalculator,
                               IColibriStatusPoco colibriStatusPoco,
                               IColibriUserGroupRepository colibriUserGroupRepository,
                               IDateTimeAdapter dateTimeAdapter,
                               IFolderRepository folderRepository,
                               IAppType appType,
                               IUserState userState,
                               IFolderFactory folderFactory,
                               IUserGroupFolderFactory userGroupFolderFactory) {
        this.pathBuilderService = pathBuilderService;
        this.logger = logger;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.colibriStatusPoco = colibriStatusPoco;
        this.colibriUserGroupRepository = colibriUserGroupRepository;
        this.dateTimeAdapter = dateTimeAdapter;
        this.folderRepository = folderRepository;
        this.appType = appType;
        this.userState = userState;
        this.folderFactory = folderFactory;
        this.userGroupFolderFactory = userGroupFolderFactory;
    }

    /// <summary>
    ///     Set the sample name according to the SavePathSchema in the Standard aggregate.<br></br> Does not set the folder
    ///     name.<br></br>
    ///     Expected not to be called for child standards, because we do not want to set the standard name at a later stage.
    ///     Logs relevant details.
    /// </summary>
    /// <param name="standard"></param>
    /// <param name="destinationFolderPath"></param>
    /// <param name="savePathSchema"></param>
    /// <param name="ct"></param>
    /// <returns>Result of SampleName and a value indicating if validation was successful.</returns>
    public async Task<Tuple<bool, string>> TrySetNameFromSavePathSchemaAsync(Standard standard, string destinationFolderPath, string savePathSchema, FolderType folderType, CancellationToken ct = default) {
        // The folder type is not used here; only the name part of the built path is kept, and the
        // folder of the standard is left unchanged.
        var path = await GetPathAndNameAsync(standard, destinationFolderPath, savePathSchema, ct).ConfigureAwait(false);

        if (string.IsNullOrEmpty(path)) {
            logger.Debug("No save path set.");
            return new Tuple<bool, string>(false, "");
        }

        pathBuilderService.SplitPathAndName(path, out _, out var name);
        // Overwrites the name that GetPathAndNameAsync may have just substituted into the schema,
        // so calling this twice can feed the new name back into the pattern.
        standard.Name = name;
        return new Tuple<bool, string>(true, name);
    }

    public async Task<Tuple<bool, string>> TryCreateAndSetFolderFromSavePathSchemaAsync(Standard standard, string destinationFolderPath, string savePathSchema, FolderType folderType, CancellationToken ct = default) {
        var path = await GetPathAndNameAsync(standard, destinationFolderPath, savePathSchema, ct).ConfigureAwait(false);

        if (string.IsNullOrEmpty(path)) {
            logger.Debug("No save path set.");
            return new Tuple<bool, string>(false, "");
        }

        // Only the folder part is used; the built file name is discarded here.
        pathBuilderService.SplitPathAndName(path, out var folderPath, out _);

        // We are passing 0 as the folder creation option because this is intended for export saving and should involve a path including user folder. 
        Folder leafFolder = await folderRepository.TryCreateFolderPathAndGetLeafFolderAsync(userState, folderPath, folderType, new FolderCreationOption(0), logger, folderFactory, userGroupFolderFactory, ct).ConfigureAwait(false);
        standard.FolderOid = leafFolder.Oid;

        return new Tuple<bool, string>(true, folderPath);
    }

    /// <summary>
    ///     Determines whether a valid path and file name could be created with regard to the save path schema and the
    ///     settings in colibriApp.
    /// </summary>
    /// <param name="standard"></param>
    /// <param name="destinationFolderPath"></param>
    /// <param name="savePathSchema"></param>
    /// <param name="ct"></param>
    /// <returns></returns>
    public async Task<bool> CanGenerateValidPathAndNameAsync(Standard standard,
                                                             string destinationFolderPath,
                                                             string savePathSchema,
                                                             CancellationToken ct = default) {
        // Empty path from GetPathAndNameAsync gives empty folder and name parts, which this method
        // reports as false.
        var path = await GetPathAndNameAsync(standard, destinationFolderPath, savePathSchema, ct).ConfigureAwait(false);
        pathBuilderService.SplitPathAndName(path, out var folderPath, out var fileName);

        return !string.IsNullOrEmpty(folderPath)
            && !string.IsNullOrEmpty(fileName);
    }

    private string GetCompleteSavePath(string destinationFolderPath, string savePathSchema) {
        // A joined path starts with '/' when the destination folder is empty, e.g. "" and "{L}/x"
        // give "/{L}/x", which the repository strips to "{L}/x".
        var completeSavePath = string.Concat(destinationFolderPath, '/', savePathSchema);
        return folderRepository.RemoveLeadingSlash(completeSavePath);
    }

    /// <summary>
    ///     Creates a valid path and filename from the values specified in the settings of colibri app and in the standard.
    ///     Log and return empty string when no path can be created.
    /// </summary>
    /// <param name="standard"></param>
    /// <param name="destinationFolderPath">
    ///     Passed destination folder path; can be module specific, such as colibri/data/import or
    ///     colibri/data/print_sample
    /// </param>
    /// <param name="savePathSchema">
    ///     The specific save path to be used, residing in e.g. SaveFileSchemaAttributeConfiguration or
    ///     StandardPathAttributeConfiguration
    /// </param>
    /// <param name="ct"></param>
    /// <returns>A valid path and filename.</returns>
    public async Task<string> GetPathAndNameAsync(Standard standard, string destinationFolderPath, string savePathSchema, CancellationToken ct = default) {
        var completeSavePath = GetCompleteSavePath(destinationFolderPath, savePathSchema);

        if (completeSavePath == null) {
            logger.WarnFormat("SavePathSchema not defined in '{0}'", GetType().Name);
            return "";
        }

        var completeSavePathStringBuilder = new StringBuilder(completeSavePath);

        // Only the first measurement and its first spectrum over white feed the colour tags; later
        // measurements never affect the path.
        var firstMeasurement = standard.Measurements?.FirstOrDefault();

        var standardName = standard.Name;
        // The standard name and folder path are substituted before the colour tags, so any tag
        // text inside those values is also replaced by the later steps.
        pathBuilderService.ReplaceStandardName(completeSavePathStringBuilder, standardName);
        await pathBuilderService.ReplaceStandardFolderPathAsync(standard.Oid, completeSavePathStringBuilder, ct).ConfigureAwait(false);

        var spectrumOverWhite = firstMeasurement?.SpectraOverWhite.FirstOrDefault();
        var spectrumValues = spectrumOverWhite?.SpectralData;

        // Without a spectrum the L, a, b, C, h and If-Less tags stay unreplaced in the returned
        // path; only a warning is logged.
        if (spectrumValues is null) {
            logger.WarnFormat("No spectrum found in '{0}'.", GetType());
        }
        else {
            // Colour values use the application's default illuminant and observer, with bandpass
            // correction taken from the spectrum's own condition.
            var labCh = colorCoordinateCalculator.LabChFromSpectrum(spectrumValues,
                                                                                    colibriStatusPoco.DefaultStdIlluminant,
                                                                                    colibriStatusPoco.DefaultStdObserver,
                                                                                    spectrumOverWhite.SpectrumCondition.GetBandpassCorrectedState());

            completeSavePathStringBuilder = pathBuilderService.ReplaceLValue(completeSavePathStringBuilder, labCh.L);
            completeSavePathStringBuilder = pathBuilderService.ReplaceAValue(completeSavePathStringBuilder, labCh.a);
            completeSavePathStringBuilder = pathBuilderService.ReplaceBValue(completeSavePathStringBuilder, labCh.b);
            completeSavePathStringBuilder = pathBuilderService.ReplaceCValue(completeSavePathStringBuilder, labCh.C);
            completeSavePathStringBuilder = pathBuilderService.ReplaceHValue(completeSavePathStringBuilder, labCh.h);

            // Repeats until no If-Less opening remains; ReplaceIfLess must remove or consume the
            // tag at the given position each time, or this loop never ends.
            while (completeSavePathStringBuilder.ToString().IndexOf(IfLessTagBegin, StringComparison.Ordinal) != -1) {
                // Always the first remaining occurrence, so nested or repeated tags are resolved
                // from left to right.
                var ifLessTagStringPosition = completeSavePathStringBuilder.ToString().IndexOf(IfLessTagBegin, StringComparison.Ordinal);

                completeSavePathStringBuilder = pathBuilderService.ReplaceIfLess(completeSavePathStringBuilder, ifLessTagStringPosition, labCh);
            }
        }

        var userId = userState.GetUserId();
        pathBuilderService.ReplaceUser(completeSavePathStringBuilder, userId);

        var defaultGroupOid = userState.GetFolderAccessDefaultGroupOid(logger);
        // A missing default group leaves the group tag in the path unreplaced instead of failing
        // the build.
        var defaultGroup = await colibriUserGroupRepository.GetSingleAsync(defaultGroupOid, ct).ConfigureAwait(false);
        if (defaultGroup is null) {
            logger.WarnFormat("Could not find user group '{0}' in '{1}'", defaultGroupOid, GetType());
        }
        else {
            var groupName = defaultGroup.Name;
            pathBuilderService.ReplaceGroup(completeSavePathStringBuilder, groupName);
        }

        // The date is taken in UTC, so near midnight it can differ from the local calendar date.
        pathBuilderService.ReplaceDate(completeSavePathStringBuilder, dateTimeAdapter.UtcNow, appType);

        return completeSavePathStringBuilder.ToString();
    }
}
