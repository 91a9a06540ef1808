/*
 * Sends locally stored recipes to a color hub backend and returns what the hub accepted or
 * rejected. Each public method reads the illuminant/observer settings, the physical-or-predicted
 * mode and the optional SKU property type id. It then loads recipes through the Selratia recipe
 * repository, maps them with HubMapper and posts a request to a URI built from the backend URL
 * setting and the platform id. There are four request kinds: fast-track recipe-and-shade,
 * pool-recipe push, direct-track recipe-only push with a dry-run simulation, and direct-track push
 * with direct product assignment. The folder variants collect the recipe oids of a folder tree and
 * delegate to the matching list-based method.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Services.Hub.Converter;
using Selratia.Services.Hub.Util.Interfaces;
using Selratia.ColorHub.Abstractions.Dtos.DirectTrack;
using Selratia.ColorHub.Abstractions.Dtos.FastTrack;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Domain.RepositoryExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.Concerns.DaltelixHub;

/// <summary>
/// Holds only injected services. Settings, platform id and product data are fetched again on every
/// call, so a change to the hub settings takes effect on the next push.
/// </summary>
public class SendRecipeToColorHubDestinationService : ISendRecipeToColorHubDestinationService
{
  private readonly IUserState userState;
  private readonly IColibriLoggerSingleton logger;
  private readonly IRecipeRepository recipeRepository;
  private readonly IHubProductService hubProductService;
  private readonly IHubSettingService hubSettingService;
  private readonly ISelratiaRecipeRepository colibriRecipeRepository;
  private readonly ISelratiaColorRepository colibriColorRepository;
  private readonly IColibriStatusPoco colibriStatusPoco;
  private readonly IFolderRepository folderRepository;
  private readonly HubMapper hubMapper;
  private readonly IHubPushAndForwardService hubPushAndForwardService;

  private readonly IColibriPlatformProvider colibriPlatformProvider;

  public SendRecipeToColorHubDestinationService(
    IUserState userState,
    IColibriLoggerSingleton logger,
    IRecipeRepository recipeRepository,
    IHubProductService hubProductService,
    IHubSettingService hubSettingService,
    ISelratiaRecipeRepository colibriRecipeRepository,
    ISelratiaColorRepository colibriColorRepository,
    IColibriStatusPoco colibriStatusPoco,
    HubMapper hubMapper,
    IFolderRepository folderRepository,
    IHubPushAndForwardService hubPushAndForwardService,
    IColibriPlatformProvider colibriPlatformProvider
  )
  {
    this.userState = userState;
    this.logger = logger;
    this.hubMapper = hubMapper;
    this.recipeRepository = recipeRepository;
    this.hubProductService = hubProductService;
    this.hubSettingService = hubSettingService;
    this.colibriRecipeRepository = colibriRecipeRepository;
    this.colibriColorRepository = colibriColorRepository;
    this.colibriStatusPoco = colibriStatusPoco;
    this.folderRepository = folderRepository;
    this.hubPushAndForwardService = hubPushAndForwardService;
    this.colibriPlatformProvider = colibriPlatformProvider;
  }

  /// <summary>
  /// Evaluated on every access. If the settings DTO or its URL is null, string concatenation treats
  /// it as empty, so the built URIs start with "/api/..." and have no host.
  /// </summary>
  private string? ExternalUrlColorHubBackend
  {
    get { return userState.GetSettingsDto()?.ExternalUrlColorHubBackend; }
  }


  /// <summary>
  /// Sends recipes together with their standard-sample shades to the fast-track endpoint for one
  /// product and collection. On success the list is empty or holds one warning per hub-reported
  /// error. Any exception inside the try block becomes a single generic warning. Settings lookups
  /// before the try are not caught and propagate.
  /// </summary>
  public async Task<IReadOnlyCollection<ColibriWarning>?> PushAndForwardRecipeAndShadeToColorHubAsync(
    IReadOnlyCollection<Guid> recipeOids,
    Guid productTemplateOid,
    Guid collectionOid,
    bool takePhysicalAsStandard,
    IProgress<ProgressInformation>? progress,
    CancellationToken ct = default
  )
  {
    Check.ArgumentNullCheck(recipeOids, nameof(recipeOids));
    var warnings = new List<ColibriWarning>();

    // Progress is reported as Started before any settings are read, so a failure in the lookups
    // below leaves the caller at Started.
    progress?.Report(new ProgressInformation(LiteralsResx.Started));

    var uri = GetPushAndForwardRecipeAndShadeUri();
    logger.DebugFormat("Push and forward recipes and shades to hub: '{0}'", uri);

    // These values are read before the try block. A failing settings call, or an unknown default
    // illuminant/observer pair in GetRgbIlluminant, throws to the caller instead of producing a
    // warning.
    var optionalPropertyTypeIdForRecipe = await GetOptionalPropertyTypeIdForSkuAsync(ct);
    var hubPhysicalOrPredictedMode = await hubSettingService.GetHubPhysicalOrPredictedModeAsync(ct);

    IlluminantObserverDtoEnum rgbIlluminant = GetRgbIlluminant();

    List<IlluminantObserverDtoEnum> illuminants = GetIllObsList();

    try
    {
      // The product is resolved before recipes are loaded, so a template with zero or several
      // products fails fast without touching the recipe repository.
      var product = await GetProductAsync(productTemplateOid, ct);
      var recipes = await colibriRecipeRepository.GetRecipesFromSelratiaAsync(
        recipeOids.ToList(),
        illuminants,
        rgbIlluminant,
        hubPhysicalOrPredictedMode,
        optionalPropertyTypeIdForRecipe,
        progress,
        ct
      );

      logger.DebugFormat("Loaded {0} recipes.", recipes.Recipes.Count);

      // Each recipe maps to one standard sample, and the colors for all of those samples are
      // fetched in one repository call.
      var sampleOids = recipes.RecipeToStandardSampleDict.Values.ToList();
      var standardSamples = await colibriColorRepository.GetColorsAsync(
        sampleOids,
        illuminants,
        rgbIlluminant,
        "",
        ct
      );

      List<FastTrackRecipeAndShadeRequestItemDto> items = new();

      foreach (var recipe in recipes.Recipes)
      {
        // Every loaded recipe must have a mapped sample and a loaded color. One missing entry
        // throws, the catch turns it into one generic warning, and nothing is sent for any recipe.
        if (!recipes.RecipeToStandardSampleDict.TryGetValue(recipe.SourceId, out var sampleOid))
        {
          throw new Exception($"Could not find mapped sample oid for recipe '{recipe.SourceId}'.");
        }

        // This is a linear search per recipe over the loaded colors. When several colors share the
        // SourceOid, the first one is used.
        var color = standardSamples.FirstOrDefault(i => i.SourceOid == sampleOid);
        if (color == null)
        {
          throw new Exception($"Could not find color '{sampleOid}'.");
        }

        var recipeDto = hubMapper.Map(recipe);
        var colorDto = hubMapper.Map(color);
        // The shade always takes the recipe's Sku, overwriting whatever the mapper produced for
        // the color.
        colorDto.Sku = recipeDto.Sku;
        // When the caller asks to treat the physical sample as the standard, the shade is also
        // renamed to the recipe's source name.
        if (takePhysicalAsStandard)
        {
          colorDto.SourceName = recipeDto.SourceName;
        }
        items.Add(new FastTrackRecipeAndShadeRequestItemDto(colorDto, recipeDto));
      }

      var requestDto = new FastTrackRecipeAndShadeRequestDto(product.ProductId, collectionOid, items);
      var result = await hubPushAndForwardService.SendAsync(uri, requestDto, ct);
      logger.DebugFormat("Pushed and forwarded recipes: {0}", result.ForwardedRecipes.Count);
      logger.DebugFormat("Pushed and forwarded shades: {0}", result.ForwardedShades.Count);

      // Hub-side errors are returned as warnings, but progress still reports COMPLETED below,
      // because only exceptions lead to the ERROR state.
      if (result.Errors.Count > 0)
      {
        foreach (var error in result.Errors)
        {
          warnings.Add(new ColibriWarning
          {
            Name = LiteralsResx.ERROR,
            Description = error
          });

          logger.Error(error);
        }
      }

      progress?.Report(new ProgressInformation(LiteralsResx.COMPLETED));
    }
    catch (Exception ex)
    {
      // The warning carries only the generic ERROR literal. The exception text and stack go to the
      // log only.
      warnings.Add(new ColibriWarning
      {
        Name = LiteralsResx.ERROR,
        Description = LiteralsResx.ERROR
      });
      logger.Error(ex);
      progress?.Report(new ProgressInformation(LiteralsResx.ERROR));
    }

    return warnings;
  }

  /// <summary>
  /// Exactly one product must exist for the template. For example, 0 or 2 previews throw
  /// InvalidOperationException, so Single() is only reached when the count is 1.
  /// </summary>
  private async Task<ProductPreview> GetProductAsync(Guid productTemplateOid, CancellationToken ct)
  {
    var productPreviews = await hubProductService.GetProductsByProductTemplateOidAsync(productTemplateOid, ct);
    if (productPreviews.Count != 1)
      throw new InvalidOperationException($"Unexpected number of products: {productPreviews.Count}");
    return productPreviews.Single();
  }

  /// <summary>
  /// Converts every favoured standard illuminant/observer from the status object into the hub enum,
  /// keeping the order. These are the illuminants requested for recipe and color data.
  /// </summary>
  private List<IlluminantObserverDtoEnum> GetIllObsList()
  {
    return colibriStatusPoco.DbFavouredStdIllObs
      .Select(IlluminantObserverConverter.Map)
      .ToList();
  }

  /// <summary>
  /// Combines the default illuminant and default observer into one standard pair and maps it to the
  /// hub enum used for RGB values.
  /// </summary>
  private IlluminantObserverDtoEnum GetRgbIlluminant()
  {
    var sio = StdIlluminantObserver.TryFromIllAndObs(
      colibriStatusPoco.DefaultStdIlluminant,
      colibriStatusPoco.DefaultStdObserver
    );

    // A combination that TryFromIllAndObs cannot resolve yields null here and throws
    // ArgumentNullException. All callers except the simulation invoke this outside their try
    // block.
    ArgumentNullException.ThrowIfNull(sio);

    return IlluminantObserverConverter.Map(sio);
  }

  /// <summary>
  /// Pushes recipes to the pool-recipe endpoint, either push-only or push-and-forward. It returns
  /// (success, progress text, response DTO). The DTO always carries ErrorMessages. Errors reported
  /// by the hub are added there but leave the success flag true, so only thrown exceptions make it
  /// false.
  /// </summary>
  public async Task<Tuple<bool, string,
      CreatedColorHubRecipesAfterPushResponseDto?>>
    PushRecipesToColorHubAsync(
      IReadOnlyCollection<Guid> recipeOids,
      HubRecipePushMode mode,
      IProgress<ProgressInformation>? progress,
      CancellationToken ct = default
    )
  {
    Check.ArgumentNullCheck(recipeOids, nameof(recipeOids));
    progress?.Report(new ProgressInformation(LiteralsResx.Started));

    // An unsupported mode throws here, before progress moves past Started and outside the try
    // block.
    var uri = mode switch
    {
      HubRecipePushMode.PushOnly          => ExternalUrlColorHubBackend
                                             + "/api/" + colibriPlatformProvider.GetPlatformId() + "/pool-recipes/push",
      HubRecipePushMode.PushAndForwardOwn => ExternalUrlColorHubBackend
                                             + "/api/" + colibriPlatformProvider.GetPlatformId()
                                             + "/pool-recipes/push-and-forward",
      _                                   => throw new ArgumentOutOfRangeException(nameof(mode), mode, null)
    };

    logger.DebugFormat("Push recipes to hub: '{0}'", uri);

    IlluminantObserverDtoEnum rgbIlluminant = GetRgbIlluminant();

    List<IlluminantObserverDtoEnum> illuminants = GetIllObsList();
    string? optionalPropertyTypeIdForRecipe = await GetOptionalPropertyTypeIdForSkuAsync(ct);
    var hubPhysicalOrPredictedMode = await hubSettingService.GetHubPhysicalOrPredictedModeAsync(ct);

    // ErrorMessages is initialised before the try so that both the hub errors and a caught
    // exception message can be appended.
    CreatedColorHubRecipesAfterPushResponseDto returnObject = new CreatedColorHubRecipesAfterPushResponseDto();
    returnObject.ErrorMessages = new List<string>();
    bool errorOccured = false;

    try
    {
      var recipes = await colibriRecipeRepository.GetRecipesFromSelratiaAsync(
        recipeOids.ToList(),
        illuminants,
        rgbIlluminant,
        hubPhysicalOrPredictedMode,
        optionalPropertyTypeIdForRecipe,
        progress,
        ct
      );

      logger.DebugFormat("Loaded {0} recipes.", recipes.Recipes.Count);
      // An empty result or any repository error aborts the whole push. The message appends "|"
      // after each error, so ["a","b"] gives "Error sending recipes to PWI: a|b|".
      if (recipes.Recipes.Count == 0 || recipes.Errors.Count > 0)
      {
        throw new Exception("Error sending recipes to PWI: " + string.Concat(recipes.Errors.Select(i => i + "|")));
      }

      switch (mode)
      {
        case HubRecipePushMode.PushOnly:
          // Push-only sends the loaded recipes unchanged; the fast-track and direct-track paths
          // map them first. The response's accepted, existing and missing-ingredient lists are
          // only logged; just its ErrorMessages are returned.
          var pushAndForwardResponse = await hubPushAndForwardService.PushAsync(uri, recipes.Recipes, ct);

          logger.DebugFormat("AcceptedRecipes: {0}", pushAndForwardResponse.AcceptedRecipes.Count);
          logger.DebugFormat("AlreadyExistingRecipes: {0}", pushAndForwardResponse.AlreadyExistingRecipes.Count);
          logger.DebugFormat("MissingIngredientRecipes: {0}", pushAndForwardResponse.MissingIngredientRecipes.Count);
          returnObject.ErrorMessages.AddRange(pushAndForwardResponse.ErrorMessages);
          break;

        case HubRecipePushMode.PushAndForwardOwn:
          // Same as push-only, but on the push-and-forward endpoint, whose response also lists
          // forwarded recipes.
          var response = await hubPushAndForwardService.PushAndForwardAsync(uri, recipes.Recipes, ct);

          logger.DebugFormat("ForwardedRecipes: {0}", response.ForwardedRecipes.Count);
          logger.DebugFormat("AcceptedRecipes: {0}", response.AcceptedRecipes.Count);
          logger.DebugFormat("AlreadyExistingRecipes: {0}", response.AlreadyExistingRecipes.Count);
          logger.DebugFormat("MissingIngredientRecipes: {0}", response.MissingIngredientRecipes.Count);
          returnObject.ErrorMessages.AddRange(response.ErrorMessages);
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
      }
    }
    catch (Exception ex)
    {
      logger.Error(ex);
      errorOccured = true;
      returnObject.ErrorMessages.Add(ex.Message);
    }

    // Every collected message is logged at error level, including the exception message added in
    // the catch.
    foreach (var error in returnObject.ErrorMessages)
    {
      logger.Error(error);
    }

    // The same literal is reported to progress and returned as the tuple's second item.
    string progressResult = errorOccured ? LiteralsResx.ERROR : LiteralsResx.COMPLETED;
    progress?.Report(new ProgressInformation(progressResult));
    return new Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto?>(
      !errorOccured,
      progressResult,
      returnObject
    );
  }

  /// <summary>
  /// Expands the folder and all its subfolders into recipe oids, then runs the pool push with them.
  /// </summary>
  public async Task<Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto?>>
    PushRecipeFolderToColorHubAsync(
      Guid recipeFolderOid,
      HubRecipePushMode mode,
      IProgress<ProgressInformation>? progress,
      CancellationToken ct = default
    )
  {
    var uniqueOids = await GetRecipeOidsForFolderAsync(recipeFolderOid, ct);

    return await PushRecipesToColorHubAsync(uniqueOids, mode, progress, ct);
  }

  /// <summary>
  /// Pushes recipes to the direct-track recipe-only endpoint. It returns (success, progress text,
  /// DTO). Here any hub-reported error does set success to false. AcceptedRecipes receives the
  /// created-or-updated recipes. ExistingRecipes and InvalidRecipes are initialised but stay empty.
  /// </summary>
  public async Task<Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto?>>
    PushRecipeOnlyToColorHubAsync(
      IReadOnlyCollection<Guid> recipeOids,
      HubRecipePushMode mode,
      IProgress<ProgressInformation>? progress,
      CancellationToken ct = default
    )
  {
    Check.ArgumentNullCheck(recipeOids, nameof(recipeOids));
    progress?.Report(new ProgressInformation(LiteralsResx.Started));

    var uri = GetPushRecipeOnlyUri(mode);
    logger.DebugFormat("Push recipes to hub: '{0}'", uri);

    IlluminantObserverDtoEnum rgbIlluminant = GetRgbIlluminant();

    List<IlluminantObserverDtoEnum> illuminants = GetIllObsList();
    string? optionalPropertyTypeIdForRecipe = await GetOptionalPropertyTypeIdForSkuAsync(ct);
    var hubPhysicalOrPredictedMode = await hubSettingService.GetHubPhysicalOrPredictedModeAsync(ct);

    // All result lists are created up front, since the later casts to List<object> depend on
    // AcceptedRecipes being a List<object>.
    var results = new CreatedColorHubRecipesAfterPushResponseDto();
    results.ErrorMessages = new List<string>();
    results.AcceptedRecipes = new List<object>();
    results.ExistingRecipes = new List<object>();
    results.InvalidRecipes = new List<object>();
    bool errorOccured = false;

    try
    {
      var recipes = await colibriRecipeRepository.GetRecipesFromSelratiaAsync(
        recipeOids.ToList(),
        illuminants,
        rgbIlluminant,
        hubPhysicalOrPredictedMode,
        optionalPropertyTypeIdForRecipe,
        progress,
        ct
      );

      logger.DebugFormat("Loaded {0} recipes.", recipes.Recipes.Count);
      if (recipes.Recipes.Count == 0 || recipes.Errors.Count > 0)
      {
        throw new Exception("Error sending recipes to PWI: " + string.Concat(recipes.Errors.Select(i => i + "|")));
      }

      // Recipes are mapped to hub DTOs here, and the same request object is used for both modes.
      var requestDto = new PushRecipeOnlyRequestDto(recipes.Recipes.Select(hubMapper.Map).ToList());

      switch (mode)
      {
        case HubRecipePushMode.PushOnly:
          // The response's Errors are merged into ErrorMessages so that the check after the switch
          // can detect them.
          var pushResponse = await hubPushAndForwardService.PushRecipeOnlyAsync(uri, requestDto, ct);

          logger.DebugFormat("CreatedOrUpdatedRecipes: {0}", pushResponse.CreatedOrUpdatedRecipes.Count);
          ((List<object>)results.AcceptedRecipes).AddRange(pushResponse.CreatedOrUpdatedRecipes);
          results.ErrorMessages.AddRange(pushResponse.Errors);
          break;

        case HubRecipePushMode.PushAndForwardOwn:
          // The forwarded recipes are only logged. Just the created-or-updated recipes end up in
          // AcceptedRecipes.
          var pushAndForwardResponse = await hubPushAndForwardService.PushAndForwardRecipeOnlyAsync(uri, requestDto, ct);

          logger.DebugFormat("CreatedOrUpdatedRecipes: {0}", pushAndForwardResponse.CreatedOrUpdatedRecipes.Count);
          logger.DebugFormat("ForwardedRecipes: {0}", pushAndForwardResponse.ForwardedRecipes.Count);
          ((List<object>)results.AcceptedRecipes).AddRange(pushAndForwardResponse.CreatedOrUpdatedRecipes);
          results.ErrorMessages.AddRange(pushAndForwardResponse.Errors);
          break;

        default:
          throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
      }

      // Unlike the pool push, a non-empty hub error list marks the whole call as failed.
      if (results.ErrorMessages.Count > 0)
      {
        errorOccured = true;
      }
    }
    catch (Exception ex)
    {
      logger.Error(ex);
      errorOccured = true;
      results.ErrorMessages.Add(ex.Message);
    }

    foreach (var error in results.ErrorMessages)
    {
      logger.Error(error);
    }

    string progressResult = errorOccured ? LiteralsResx.ERROR : LiteralsResx.COMPLETED;
    progress?.Report(new ProgressInformation(progressResult));
    return new Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto?>(
      !errorOccured,
      progressResult,
      results
    );
  }

  /// <summary>
  /// Dry run of the recipe-only push. It sends no progress updates and has every step inside the
  /// try, so even settings or illuminant failures come back as (false, message, null) instead of
  /// throwing.
  /// </summary>
  public async Task<Tuple<bool, string, SimulatePushRecipeOnlyResult?>>
    SimulatePushRecipeOnlyToColorHubAsync(
      IReadOnlyCollection<Guid> recipeOids,
      CancellationToken ct = default
    )
  {
    Check.ArgumentNullCheck(recipeOids, nameof(recipeOids));

    var uri = GetSimulatePushRecipeOnlyUri();
    logger.DebugFormat("Simulate push recipes to hub: '{0}'", uri);

    try
    {
      IlluminantObserverDtoEnum rgbIlluminant = GetRgbIlluminant();
      List<IlluminantObserverDtoEnum> illuminants = GetIllObsList();
      string? optionalPropertyTypeIdForRecipe = await GetOptionalPropertyTypeIdForSkuAsync(ct);
      var hubPhysicalOrPredictedMode = await hubSettingService.GetHubPhysicalOrPredictedModeAsync(ct);

      var recipes = await colibriRecipeRepository.GetRecipesFromSelratiaAsync(
        recipeOids.ToList(),
        illuminants,
        rgbIlluminant,
        hubPhysicalOrPredictedMode,
        optionalPropertyTypeIdForRecipe,
        progress: null,
        ct
      );

      // Read failures are returned rather than thrown. The message uses the same "|"-suffixed join
      // as the push methods.
      if (recipes.Recipes.Count == 0 || recipes.Errors.Count > 0)
      {
        string msg = "Error reading recipes for simulation: " + string.Concat(recipes.Errors.Select(i => i + "|"));
        logger.Error(msg);
        return new Tuple<bool, string, SimulatePushRecipeOnlyResult?>(false, msg, null);
      }

      var requestDto = new PushRecipeOnlyRequestDto(recipes.Recipes.Select(hubMapper.Map).ToList());
      var simulation = await hubPushAndForwardService.SimulatePushRecipeOnlyAsync(uri, requestDto, ct);

      // The simulation lists may be null, so each count falls back to 0.
      logger.DebugFormat("Simulation: {0} would be created, {1} would be replaced, {2} blocked.",
        simulation.AcceptedRecipes?.Count ?? 0,
        simulation.AlreadyExistingRecipes?.Count ?? 0,
        simulation.MissingIngredientRecipes?.Count ?? 0);

      // Builds name, SKU and RGB previews keyed by recipe SourceId. A duplicate SourceId would
      // make ToDictionary throw, which the catch returns as a failure.
      var recipePreviews = recipes.Recipes.ToDictionary(
        recipe => recipe.SourceId,
        recipe => new RecipePreview(recipe.SourceName, recipe.Sku, recipe.Rgb.R, recipe.Rgb.G, recipe.Rgb.B)
      );

      // The result carries the oids as requested by the caller, not only the ones that were
      // loaded.
      var result = new SimulatePushRecipeOnlyResult(simulation, recipeOids.ToList(), recipePreviews);

      return new Tuple<bool, string, SimulatePushRecipeOnlyResult?>(true, LiteralsResx.COMPLETED, result);
    }
    catch (Exception ex)
    {
      logger.Error("Could not simulate the recipe push.", ex);
      return new Tuple<bool, string, SimulatePushRecipeOnlyResult?>(false, ex.Message, null);
    }
  }

  /// <summary>
  /// Folder-tree variant of the simulation; the oids are collected the same way as for the real
  /// push.
  /// </summary>
  public async Task<Tuple<bool, string, SimulatePushRecipeOnlyResult?>>
    SimulatePushRecipeOnlyFolderToColorHubAsync(
      Guid recipeFolderOid,
      CancellationToken ct = default
    )
  {
    var uniqueOids = await GetRecipeOidsForFolderAsync(recipeFolderOid, ct);

    return await SimulatePushRecipeOnlyToColorHubAsync(uniqueOids, ct);
  }

  /// <summary>
  /// Folder-tree variant of the recipe-only push, with the same mode handling and result shape.
  /// </summary>
  public async Task<Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto?>>
    PushRecipeOnlyFolderToColorHubAsync(
      Guid recipeFolderOid,
      HubRecipePushMode mode,
      IProgress<ProgressInformation>? progress,
      CancellationToken ct = default
    )
  {
    var uniqueOids = await GetRecipeOidsForFolderAsync(recipeFolderOid, ct);

    return await PushRecipeOnlyToColorHubAsync(uniqueOids, mode, progress, ct);
  }

  /// <summary>
  /// Collects recipe oids from the folder and every subfolder, one repository query per folder.
  /// </summary>
  private async Task<List<Guid>> GetRecipeOidsForFolderAsync(Guid recipeFolderOid, CancellationToken ct)
  {
    var folderOids = await folderRepository.GetFolderOidsByFoldersAndSubFoldersAsync(
      userState,
      recipeFolderOid,
      ct
    );

    var resultOids = new List<Guid>();

    foreach (var oid in folderOids)
    {
      var recipes = await recipeRepository.GetByFolderAsync(oid, true, true, true, ct);
      // The HashSet removes duplicates only within one folder. A recipe returned for two folders
      // appears twice in the list.
      resultOids.AddRange(new HashSet<Guid>(recipes.Select(r => r.Oid)));
    }

    return resultOids;
  }

  /// <summary>
  /// Sends recipes to the direct-track endpoint that pushes them and assigns them straight to the
  /// product of the given template. It returns (success, progress text, DTO). Any hub error sets
  /// success to false. AcceptedRecipes holds the forwarded recipes. Unlike the other push methods,
  /// the error messages are not logged one by one.
  /// </summary>
  public async Task<Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto?>>
    PushRecipeAndDirectlyAssignToColorHubAsync(
      IReadOnlyCollection<Guid> recipeOids,
      Guid productTemplateOid,
      IProgress<ProgressInformation>? progress,
      CancellationToken ct = default
    )
  {
    Check.ArgumentNullCheck(recipeOids, nameof(recipeOids));
    progress?.Report(new ProgressInformation(LiteralsResx.Started));

    // The platform id is a path segment here, whereas the recipe-only endpoints pass it as a query
    // parameter.
    var uri = ExternalUrlColorHubBackend
              + "/api/" + colibriPlatformProvider.GetPlatformId() + "/direct-track/push-recipe-and-assign-directly";

    logger.DebugFormat("Push recipes to hub and directly assign: '{0}'", uri);

    IlluminantObserverDtoEnum rgbIlluminant = GetRgbIlluminant();

    List<IlluminantObserverDtoEnum> illuminants = GetIllObsList();
    // Both settings lookups run before the try, so their failures propagate to the caller with
    // progress left at Started.
    var physicalOrPredictedMode = await hubSettingService.GetHubPhysicalOrPredictedModeAsync(ct);
    string? optionalPropertyTypeIdForRecipe = await GetOptionalPropertyTypeIdForSkuAsync(ct);

    CreatedColorHubRecipesAfterPushResponseDto returnObject = new CreatedColorHubRecipesAfterPushResponseDto();
    returnObject.ErrorMessages = new List<string>();
    returnObject.AcceptedRecipes = new List<object>();
    returnObject.ExistingRecipes = new List<object>();
    returnObject.InvalidRecipes = new List<object>();
    bool errorOccured = false;

    try
    {
      // Loading, validation and product resolution all happen in the helper, so their exceptions
      // are caught below.
      var requestDto = await CreateDirectTrackPushRecipeAndAssignRequestDtoAsync(
        recipeOids,
        productTemplateOid,
        illuminants,
        rgbIlluminant,
        physicalOrPredictedMode,
        optionalPropertyTypeIdForRecipe,
        progress: progress,
        ct: ct
      );

      var response = await hubPushAndForwardService.SendAsync(uri, requestDto, ct);

      logger.DebugFormat("CreatedOrUpdatedRecipes: {0}", response.CreatedOrUpdatedRecipes.Count);
      logger.DebugFormat("ForwardedRecipes: {0}", response.ForwardedRecipes.Count);
      ((List<object>)returnObject.AcceptedRecipes).AddRange(response.ForwardedRecipes);
      returnObject.ErrorMessages.AddRange(response.Errors);

      if (returnObject.ErrorMessages.Count > 0)
      {
        errorOccured = true;
      }
    }
    catch (Exception ex)
    {
      logger.Error(ex);
      errorOccured = true;
      returnObject.ErrorMessages.Add(ex.Message);
    }

    string progressResult = errorOccured ? LiteralsResx.ERROR : LiteralsResx.COMPLETED;
    progress?.Report(new ProgressInformation(progressResult));
    return new Tuple<bool, string, CreatedColorHubRecipesAfterPushResponseDto?>(
      !errorOccured,
      progressResult,
      returnObject
    );
  }

  /// <summary>
  /// Loads and validates the recipes, resolves the single product for the template, and pairs each
  /// mapped recipe with its standard sample id and source name.
  /// </summary>
  private async Task<DirectTrackPushRecipeAndAssignRequestDto>
    CreateDirectTrackPushRecipeAndAssignRequestDtoAsync(
      IReadOnlyCollection<Guid> recipeOids,
      Guid productTemplateOid,
      IReadOnlyCollection<IlluminantObserverDtoEnum> illuminants,
      IlluminantObserverDtoEnum rgbIlluminant,
      HubPhysicalOrPredictedMode physicalOrPredictedMode,
      string? optionalPropertyTypeIdForRecipe,
      IProgress<ProgressInformation>? progress,
      CancellationToken ct = default
    )
  {
    // Oids and illuminants are passed as arrays; the other callers pass lists.
    var recipes = await colibriRecipeRepository.GetRecipesFromSelratiaAsync(
      recipeOids.ToArray(),
      illuminants.ToArray(),
      rgbIlluminant,
      physicalOrPredictedMode,
      optionalPropertyTypeIdForRecipe,
      progress,
      ct
    );

    logger.DebugFormat("Loaded {0} recipes.", recipes.Recipes.Count);
    // Any repository error or an empty result throws with the "|"-joined error text, before the
    // product lookup runs.
    if (recipes.Recipes.Count == 0 || recipes.Errors.Count > 0)
    {
      throw new Exception("Error sending recipes to PWI: " + string.Concat(recipes.Errors.Select(i => i + "|")));
    }

    // This is only reached when recipes loaded cleanly, so a product-count error is raised only
    // after the repository load has succeeded.
    var productPreview = await GetProductAsync(productTemplateOid, ct);

    return new DirectTrackPushRecipeAndAssignRequestDto(
      productPreview.ProductId,
      recipes.Recipes.Select(i => new FastTrackRecipeAndAssignDirectlyRequestItemDto(
        i.StandardSampleId,
        i.SourceName,
        hubMapper.Map(i)
      )).ToList()
    );
  }


  /// <summary>
  /// The fast-track path puts the platform id in the path. For platform id "p1" the URI is
  /// "{backend}/api/p1/fasttrack/push-and-forward-recipe-and-shade".
  /// </summary>
  private string GetPushAndForwardRecipeAndShadeUri()
  {
    var path = "api/{platform}/fasttrack".Replace("{platform}", colibriPlatformProvider.GetPlatformId());
    return $"{ExternalUrlColorHubBackend}/{path}/push-and-forward-recipe-and-shade";
  }

  /// <summary>
  /// Chooses the recipe-only endpoint by mode and appends the platform as a query parameter. Any
  /// other mode throws ArgumentOutOfRangeException before anything is loaded.
  /// </summary>
  private string GetPushRecipeOnlyUri(HubRecipePushMode mode)
  {
    string uriPath = mode switch
    {
      HubRecipePushMode.PushOnly => "/api/direct-track/push-recipe-only",
      HubRecipePushMode.PushAndForwardOwn => "/api/direct-track/push-and-forward-recipe-only",
      _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, null),
    };

    return ExternalUrlColorHubBackend + uriPath + $"?platform={colibriPlatformProvider.GetPlatformId()}";
  }

  /// <summary>
  /// Simulation has a single endpoint with no mode, and it uses the same query-parameter form as
  /// the recipe-only push.
  /// </summary>
  private string GetSimulatePushRecipeOnlyUri()
  {
    return ExternalUrlColorHubBackend
           + "/api/direct-track/simulate-push-recipe-only"
           + $"?platform={colibriPlatformProvider.GetPlatformId()}";
  }

  /// <summary>
  /// The result is handed unchanged to every recipe repository load as the optional property type
  /// id for the SKU.
  /// </summary>
  private Task<string?> GetOptionalPropertyTypeIdForSkuAsync(CancellationToken ct)
    => hubSettingService.GetRecipeSkuPropertyTypeIdIfSetAsync(ct);
}
