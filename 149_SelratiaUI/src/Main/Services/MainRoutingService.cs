/*
 * Maps a route name plus its string arguments to the view model the main window should show. It
 * runs the matching command and returns the main view model's CurrentViewModel when the command
 * reports success, or null otherwise. ResolveRoutingChild is the one switch that picks a handler.
 * Each handler parses its arguments (mostly Guids), loads entities through the repositories or the
 * user-state cache, and executes a command created by the object factory. Async commands run on
 * the thread pool and are blocked on, so every entry point stays synchronous. The library and
 * folder selection routes instead store a pending path in user state, navigate back, and finish
 * later from callbacks that serialize the chosen items to JSON and route to a callback URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Search;
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Main.Models;
using Selratia.Ui.Main.ViewModels;
using Selratia.Ui.Modal.ViewModels;
using Newtonsoft.Json;
using ObriLin.Core;
using ObriLin.Core.Routing;

using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;

using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Commands;
using Selratia.Domain;

using Selratia.ColorHub.Abstractions;
using Selratia.BrandAndDesign.Abstractions;

namespace Selratia.Ui.Main.Services
{
  /**
    * @brief This is a service that handles the routing between the different view models.
    * A lot of checks happen here as users and humans in general are unpredictable, and we cannot trust that they will not try to access a route that does not exist or is not supported.
   */
  public class MainRoutingService : IMainRoutingService
  {
    /// <summary>
    /// Used by every handler to record why a route yielded null; the debug lines trace the route
    /// name and its arguments.
    /// </summary>
    private readonly IColibriLoggerSingleton log;
    /// <summary>
    /// Created in the constructor through the object factory rather than injected; it runs the
    /// new-job and open-job color quality commands.
    /// </summary>
    private readonly IMainMenuService mainMenuService;
    private readonly IColorQualityRepository colorQualityRepository;
    private readonly IColorQualityReportTemplateRepository colorQualityReportTemplateRepository;
    private readonly ILibraryUiService libraryUiService;
    /// <summary>
    /// Creates the commands, view models and user state on demand; handlers create a fresh command
    /// on each route call.
    /// </summary>
    private readonly IObjectFactory objectFactory;
    private readonly IStandardRepository standardRepository;
    /// <summary>
    /// Loads searched elements for the context menu route; when that load returns null, the
    /// measurement history keeper below is the fallback source.
    /// </summary>
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly IMeasurementHistoryKeeper measurementHistoryKeeper;

    /**
     * @brief Constructor for the MainRoutingService class.
     * @param colorQualityRepository The repository for color quality objects.
     * @param colorQualityReportTemplateRepository The repository for color quality report templates.
     * @param log The logger.
     * @param libraryUiService The library interface service.
    */
    public MainRoutingService(IColorQualityRepository colorQualityRepository,
      IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
      IColibriLoggerSingleton log,
      ILibraryUiService libraryUiService,
      IObjectFactory objectFactory,
      IStandardRepository standardRepository,
      IDataBrowserBizService dataBrowserBizService,
      IMeasurementHistoryKeeper measurementHistoryKeeper)
    {
      this.colorQualityRepository = colorQualityRepository;
      this.colorQualityReportTemplateRepository= colorQualityReportTemplateRepository;
      this.log = log;
      this.libraryUiService = libraryUiService;
      this.objectFactory = objectFactory;
      this.standardRepository = standardRepository;
      this.dataBrowserBizService = dataBrowserBizService;
      this.measurementHistoryKeeper = measurementHistoryKeeper;

      // This uses objectFactory, so it must stay after that field is assigned; earlier, Create
      // would be called on a null field.
      mainMenuService = this.objectFactory.Create<IMainMenuService>();
    }


    /**
      * @brief This handles the view model change based on the route.
      * @param mainViewModel The current main view model.
      * @param baseRoute The base route that will be resolved.
      * @param cancellationToken The cancellation token.
      * @param routeArguments The arguments for the route.
      * @return The new view model that will be shown.
      *
      * This method is used to resolve the view model that will be shown based on the route that is passed in.
      * It is a switch statement that has all the different routes that are supported.
      * Each case will handle just that route and it's parameters.
      */
    public RamphastosViewModel ResolveRoutingChild(IModalStackProviderAndMainViewModel mainViewModel, string baseRoute, 
     CancellationToken cancellationToken, params string[] routeArguments)
    {

      log.DebugFormat("Routing to base route '{0}'", baseRoute);

      // Matching is ordinal and case-sensitive, so 'Library' does not hit 'library'; any route not
      // listed falls through to the final return null.
      switch (baseRoute)
      {
        // The wizard route and the plain colorquality route both start a new job when the first
        // argument is empty; they differ in how an existing job is opened.
        case "colorqualitywizard":
        return  HandleColorQualityWizardRamphastosViewModelRoute(mainViewModel, baseRoute, cancellationToken, routeArguments);
        
        case "colorquality":
          return HandleColorQualityRoute(mainViewModel, cancellationToken, routeArguments);

        case "colorqualityreport":
         return HandleColorQualityReportRoute(mainViewModel, cancellationToken, routeArguments);

        case "colorqualityswap":
          return HandleColorQualitySwapMeasurementRoute(mainViewModel, routeArguments, cancellationToken);

        case "importexport":
          return HandleImportExportRoute(mainViewModel, cancellationToken);

        case "globalsettings":
          return HandleGlobalSettingsRoute(mainViewModel, cancellationToken);

        case "producttemplate":
          return HandleProductTemplateEditorRoute(mainViewModel, cancellationToken, routeArguments);

        case "colorqualityreporttemplate":
          return HandleColorQualityReportTemplateWizardMainViewModelRoute(mainViewModel, cancellationToken, routeArguments);

        case "library":
          return HandleLibraryRoute(mainViewModel, routeArguments, cancellationToken);

        // MainMenuCommand and ContextMenuCommand carry a command identifier as the first argument
        // rather than an entity Oid.
        case "MainMenuCommand":
          return HandleCommandRoute(mainViewModel, routeArguments, cancellationToken);

        case "ContextMenuCommand":
          return HandleContextMenuCommandRoute(mainViewModel, routeArguments, cancellationToken);

        // These three routes create nothing: they return the current view model only when it
        // already has the expected type, and otherwise break out to return null.
        case "lib":
        if (mainViewModel.CurrentViewModel.GetType() == typeof(NewLibraryViewModel))
        {
          return mainViewModel.CurrentViewModel;
        }
        break;

        case "ColorHub":
        if (mainViewModel.CurrentViewModel.GetType() == typeof(Ui.ColorHubPackageTool.ViewModels.ColorHubPackageToolViewModel))
        {
          return mainViewModel.CurrentViewModel;
        }
        break;


        case "BrandAndDesign":
        if (mainViewModel.CurrentViewModel.GetType() == typeof(Ui.BrandAndDesign.ViewModels.BrandAndDesignViewModel))
        {
          return mainViewModel.CurrentViewModel;
        }
        break;

        // Unlike the cases above, a type mismatch does not yield null; it opens the editor for the
        // Oid in the first argument.
        case "BrandAndDesignEdit":
        if (mainViewModel.CurrentViewModel.GetType() == typeof(Ui.BrandAndDesign.ViewModels.EditBrandAndDesignViewModel))
        {
          return mainViewModel.CurrentViewModel;
        }
        return HandleEditBrandAndDesignRoute(mainViewModel, cancellationToken, routeArguments);

        // The selection routes start background work and return null at once; the chosen result
        // arrives later through a second routing call.
        case "librarySelect":
          HandleLibrarySelect(mainViewModel, cancellationToken, routeArguments);
        return null;

        case "folderSelect":
          HandleFolderSelect(mainViewModel, cancellationToken, routeArguments);

        return null;


      }

      // Reached by the break cases and by any unknown route name.
      return null;
    }

    /// <summary>
    /// Opens the brand and design editor for the Guid in the first argument. A missing, empty or
    /// unparseable argument, or a failed view-model switch, yields null after logging.
    /// </summary>
    private RamphastosViewModel HandleEditBrandAndDesignRoute(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken, params string[] routeArguments)
    {
      if (routeArguments == null || routeArguments.Length == 0 || string.IsNullOrEmpty(routeArguments[0]))
      {
        log.Debug("No routing argument for brand and design route.");
        return null;
      }

      string arg = routeArguments[0];
      Guid brandAndDesignOid;

      if (Guid.TryParse(arg, out brandAndDesignOid))
      {
        // The external path is reset to empty here, whereas the selection routes below set it;
        // opening the editor therefore discards any path they stored.
        IUserState userState = objectFactory.Create<IUserState>();
        userState.ExternalUrlLastPath = "";
        var lvm = objectFactory.Create<Ui.BrandAndDesign.ViewModels.EditBrandAndDesignViewModel>();

        lvm.Oid = brandAndDesignOid;
        // SetCurrentViewModelAsync runs on the thread pool and this synchronous method blocks on
        // its Result; a false result falls through to the error and debug logs.
        if (Task.Run(() => mainViewModel.SetCurrentViewModelAsync(lvm, cancellationToken), cancellationToken).Result)
        {
          return mainViewModel.CurrentViewModel;
        }

        log.Error("Command to open BrandAndDesign did not succeed.");
      }
      else
      {
        log.ErrorFormat("{0} is not a valid Guid.", routeArguments[0]);
      }

      // Reached on both failure paths: a parse failure and an unsuccessful switch.
      log.DebugFormat("Not valid routeArguments {0}", string.Join(",", routeArguments));

      return null;
    }

    /// <summary>
    /// Handles librarySelect. The arguments are the element types, a URL-encoded back route, a
    /// URL-encoded choose route and an optional URL-encoded parameter suffix. It stores the choose
    /// route plus the parameter in user state, navigates to the back route, then opens a modal
    /// library picker whose callbacks route back with the result. With fewer than three arguments,
    /// the indexing throws IndexOutOfRangeException.
    /// </summary>
    public void HandleLibrarySelect(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken,
      params string[] routeArguments)
    {
      //input looks like this: "librarySelect/{type}/{backNavigationRoute}/{chooseButtonRoute}/parameterstuff";
      string elementType = routeArguments[0];
      // Each comma-separated name must parse as a FolderTypeDtoEnum member, or Enum.Parse throws
      // ArgumentException before any state changes. For example, a value with two names yields a
      // two-element FolderType array, which the picker receives as its allowed types.
      FolderType[] parsedTypes = elementType.Split(',').Select(type => FolderTypeDtoMap.Get((Enum.Parse<FolderTypeDtoEnum>(type)))).ToArray();
      string backNavigationRoute = HttpUtility.UrlDecode(routeArguments[1]); //escaped for this purpose
      string chooseButtonRoute = HttpUtility.UrlDecode(routeArguments[2]); //escaped for this purpose
      // Stays empty when no fourth argument is given, so the stored path is the choose route
      // alone.
      string param = "";
      if (routeArguments.Length > 3) {
        param = HttpUtility.UrlDecode(routeArguments[3]); //escaped for this purpose
      }

      var userState = objectFactory.Create<IUserState>();
      userState.ExternalUrlLastPath = chooseButtonRoute + param;
      // Navigation happens before the picker opens. This call appends a slash, whereas the success
      // callback below appends the JSON to the back route with no separator.
      RoutingHandler.Route(mainViewModel.MainWindowModel as MainWindowModel, backNavigationRoute + "/");

      // The outer task is neither awaited nor stored, so this method returns before the user picks
      // anything, and exceptions from the picker are not observed here.
      Task.Run(() => libraryUiService.SelectFolderFromModalLibraryWithElementAsync
                      (mainViewModel.CurrentViewModel,
                      async (_, eventArgs) =>
                      {
                        var elements = eventArgs.Elements;
                        // An empty selection routes nothing, so the app stays on the back route.
                        if (elements.Count > 0)
                        {
                          IList<LibraryElementDto> dtos =  new List<LibraryElementDto>();
                          // Only the first element decides the type stamped on every DTO; the
                          // switch has just a default branch, so every type takes the same path.
                          LibraryElementTypeEnum type = dataBrowserBizService.GetLibraryElementType(elements.First(), null);
                          switch (type)
                          {
                          
                            default:
                                //when selected a sample or standard
                                foreach (var element in elements.OfType<IPreviewLibraryElement>())
                                {
                                dtos.Add(new LibraryElementDto(element.Oid, element.Name,element.GetColorPreview(), type));
                                }
                              break;
                          }
                          var json = JsonConvert.SerializeObject(dtos, Formatting.None);
                          json = Uri.EscapeDataString(json); //escaped to support special characters
                          json = Uri.EscapeDataString(json); //escaped twice to make it appear in route arguments as if it's base 64
                          // Worked example: a space in a name becomes %20 after the first escape
                          // and %2520 after the second; that string is appended directly to the
                          // decoded back route.
                          var callBack = backNavigationRoute + json;
                          await Task.Delay(10); //let js return the value, we cant overwrite the window.model
                          RoutingHandler.Route(mainViewModel.MainWindowModel as MainWindowModel, callBack);
                        }
                      }, parsedTypes,
                      () => {
                        // this can lead to a Exception in DialogService, because the current viewmodel is probably not the MainViewModel, and we just dont
                        // have a option to get back and be silent, we maybe can not expect that the back arg exists
                        if (((MainWindowModel)mainViewModel.MainWindowModel).TryGetRecentRoute(out string recentRoute))
                        {
                          // Cancel callback: it returns to the most recent route only when one is
                          // recorded; otherwise nothing is routed.
                          RoutingHandler.Route(mainViewModel.MainWindowModel as MainWindowModel, recentRoute);
                        }
                      }, cancellationToken).ConfigureAwait(false), cancellationToken);
    }


    /// <summary>
    /// Follows the same flow as HandleLibrarySelect, but the picker yields one folder instead of a
    /// list of elements; the back route and the callback differ in the ways noted below.
    /// </summary>
    public void HandleFolderSelect(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken,
      params string[] routeArguments)
    {
      //input looks like this: "folderSelect/{type}/{backNavigationRoute}/{chooseButtonRoute}/parameterstuff";
      string elementType = routeArguments[0];
      // Same parsing rule as above: an unknown type name throws before user state is written or
      // any navigation happens.
      FolderType[] parsedTypes = elementType.Split(',').Select(type => FolderTypeDtoMap.Get((Enum.Parse<FolderTypeDtoEnum>(type)))).ToArray();
      string backNavigationRoute = HttpUtility.UrlDecode(routeArguments[1]); //escaped for this purpose
      string chooseButtonRoute = HttpUtility.UrlDecode(routeArguments[2]); //escaped for this purpose
      string param = "";
      if (routeArguments.Length > 3)
      {
        param = HttpUtility.UrlDecode(routeArguments[3]); //escaped for this purpose
      }

      var userState = objectFactory.Create<IUserState>();
      userState.ExternalUrlLastPath = chooseButtonRoute + param;
      // Unlike library selection, no trailing slash is appended before navigating.
      RoutingHandler.Route(mainViewModel.MainWindowModel as MainWindowModel, backNavigationRoute );

      Task.Run(() => libraryUiService.SelectFolderFromModalLibraryAsync
                        (mainViewModel.CurrentViewModel,
                          async (_, eventArgs) =>
                          {
                            var element = eventArgs.Folder;
                            // A null folder ends the callback without routing back.
                            if (element is not null)
                            {
                              // The folder's FolderType is mapped back to the DTO enum, so the
                              // callback carries the same kind of value the request used.
                              var folder = new LibraryFolderDto(element.Oid, element.Name, FolderTypeDtoMap.Reverse(element.FolderType));
                              var json = JsonConvert.SerializeObject(folder, Formatting.None);
                              // Escaped only once, unlike the element list in HandleLibrarySelect,
                              // which is escaped twice; a space therefore arrives as %20.
                              json = Uri.EscapeDataString(json); //escaped to support special characters
                              var callBack = backNavigationRoute + json;
                              // This delay honours the cancellation token, so cancelling during it
                              // throws TaskCanceledException and skips the callback route.
                              await Task.Delay(10, cancellationToken); //let js return the value, we cant overwrite the window.model in index.html
                              RoutingHandler.Route(mainViewModel.MainWindowModel as MainWindowModel, callBack);
                            }
                          }, parsedTypes,
                                () => {
                                  // this can lead to a Exception in DialogService, so we dont want to handle it.
                                  // this can happen because the current viewmodel is probably not the MainViewModel, and we just dont
                                  // have a option to get back and be silent, we maybe can not expect that the back arg exists
                                  if (((MainWindowModel)mainViewModel.MainWindowModel).TryGetRecentRoute(out string recentRoute))
                                  {
                                    RoutingHandler.Route(mainViewModel.MainWindowModel as MainWindowModel, recentRoute);
                                  }
                                }, cancellationToken).ConfigureAwait(false), cancellationToken);
    }


    /// <summary>
    /// Opens the color quality wizard. With no first argument it runs the new-job command;
    /// otherwise it loads the job by Guid and opens it in the wizard. Any exception, including an
    /// AggregateException from blocking on a faulted task, is caught and logged, so this route
    /// returns null rather than throwing.
    /// </summary>
    private RamphastosViewModel HandleColorQualityWizardRamphastosViewModelRoute(
      IModalStackProviderAndMainViewModel mainViewModel, string baseRoute, 
      CancellationToken cancellationToken, params string[] routeArguments )
    {
      try
      {
        if (routeArguments is null || routeArguments.Length == 0 || string.IsNullOrEmpty(routeArguments[0]))
        {
          // start a new default colorquality
          var startNewResult = Task.Run(() => mainMenuService.ExecuteMainMenuCommandAsync<NewColorQualityCommand>(mainViewModel, cancellationToken), cancellationToken)
                                    .Result;

          if (startNewResult.Success)
          {
            // The new-job menu entry is marked only after success; a failed start leaves the menu
            // unchanged and falls through to the final log.
            mainViewModel.MarkUiElementActive(ColibriCommandType.NewColorQualityColibriCommand);
            return mainViewModel.CurrentViewModel;
          }
        }
        else
        {
          string colorQualityOidRaw = routeArguments[0];

          if (!Guid.TryParse(colorQualityOidRaw, out var colorQualityOid))
          {
            log.ErrorFormat("Could not parse argument '{0}'.", colorQualityOidRaw);
            return null;
          }

          // Read straight from the repository; a job that was never saved is not found, which the
          // log below reports.
          var colorQuality = colorQualityRepository.GetSingle(colorQualityOid, cancellationToken);
          if (colorQuality is null)
          {
            log.ErrorFormat("Could not load ColorQuality with Oid '{0}', this means the affected job has not been saved yet.", colorQualityOid);
            return null;
          }

          // Templates and ordinary jobs are opened with different folder types, chosen from
          // IsTemplate.
          var parameters = new ColorQualityWizardOpenFileCommandParameters(colorQuality,
            mainViewModel,
            colorQuality.IsTemplate ? FolderType.ColorQualityTemplate : FolderType.ColorQuality,
            true, false);

         var commandResult = Task.Run(() => mainMenuService.ExecuteOpenEntityAsync<OpenColorQualityWizardCommand>(parameters, cancellationToken), cancellationToken)
                                 .Result;
         if (commandResult.Success)
         {
            mainViewModel.MarkUiElementActive(ColibriCommandType.EditColorQualityColibriCommand);
            return mainViewModel.CurrentViewModel;
         }

         log.ErrorFormat("Command to open ColorQuality did not succeed. Error message: {0}", commandResult.Message);
        }
      }
      catch (Exception ex)
      {
        log.ErrorFormat("Unexpected error while handling route {0}. Problem: '{1}'.", baseRoute, ex);
        return null;
      }

      // Reached when the new-job command or the open command fails.
      log.ErrorFormat("Could not handle route {0}.", baseRoute);
      return null;
    }

    /// <summary>
    /// Opens a product template by the Guid in the first argument. A null or empty argument list
    /// becomes an empty string, which fails TryParse and returns null.
    /// </summary>
    private RamphastosViewModel HandleProductTemplateEditorRoute(IMainViewModel mainViewModel, CancellationToken cancellationToken, params string[] routeArguments)
    {
      var productTemplateOidRaw = routeArguments?.FirstOrDefault() ?? "";
      if (!Guid.TryParse(productTemplateOidRaw, out var productTemplateOid))
      {
        log.ErrorFormat("Could not parse argument '{0}' as Guid. Cannot open ProductTemplate", productTemplateOidRaw);
        return null;
      }

      var openProductTemplateCommand = objectFactory.Create<OpenProductTemplateCommand>();
      // The command is created once and kept, so its ColibriCommandType can mark the matching menu
      // entry active afterwards.
      var openResult = Task.Run(() => openProductTemplateCommand.ExecuteAsync(new Selratia.Ui.Commands.OpenEntityCommandParameters(productTemplateOid,
          mainViewModel,
          FolderType.ProductTemplate), cancellationToken),
        cancellationToken)
                           .Result;
      if (openResult.Success)
      {
        mainViewModel.MarkUiElementActive(openProductTemplateCommand.ColibriCommandType);
        return mainViewModel.CurrentViewModel;
      }

      log.ErrorFormat("Command to open ProductTemplate did not succeed. Error message: {0}", openResult.Message);

      return null;
    }


    /// <summary>
    /// Same pattern as the product template route, applied to a color quality report template and
    /// its folder type.
    /// </summary>
    private RamphastosViewModel HandleColorQualityReportTemplateWizardMainViewModelRoute(IMainViewModel mainViewModel,
      CancellationToken cancellationToken, params string[] routeArguments)
    {
      var colorQualityReportTemplateOidRaw = routeArguments?.FirstOrDefault() ?? "";
      if (!Guid.TryParse(colorQualityReportTemplateOidRaw, out var colorQualityReportTemplateOid))
      {
        log.ErrorFormat("Could not parse argument '{0}' as Guid. Cannot open color quality report template.", colorQualityReportTemplateOidRaw);
        return null;
      }
      var openProductTemplateCommand = objectFactory.Create<OpenColorQualityReportTemplateCommand>();
      var openResult = Task.Run(() => openProductTemplateCommand.ExecuteAsync(new Selratia.Ui.Commands.OpenEntityCommandParameters(colorQualityReportTemplateOid,
        mainViewModel, FolderType.ColorQualityReportTemplate), cancellationToken),
        cancellationToken).Result;
      if (openResult.Success)
      {
        mainViewModel.MarkUiElementActive(openProductTemplateCommand.ColibriCommandType);
        return mainViewModel.CurrentViewModel;
      }

      log.ErrorFormat("Command to open ProductTemplate did not succeed. Error message: {0}", openResult.Message);

      return null;
    }



    /// <summary>
    /// Handles colorquality in three shapes. No argument starts a new job.
    /// 'fromBrandItem/{sku}/{template}' starts a job from a brand item and a template. A Guid opens
    /// the saved job in the regular editor rather than the wizard.
    /// </summary>
    private RamphastosViewModel HandleColorQualityRoute(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken, params string[] routeArguments)
    {
      if (routeArguments is null || routeArguments.Length == 0 || string.IsNullOrEmpty(routeArguments[0]))
      {
        // start a new default color quality
        var startNewResult = Task.Run(() => mainMenuService.ExecuteMainMenuCommandAsync<NewColorQualityCommand>(mainViewModel, cancellationToken), cancellationToken).Result;

        if (startNewResult.Success)
        {
          mainViewModel.MarkUiElementActive(ColibriCommandType.NewColorQualityColibriCommand);
          return mainViewModel.CurrentViewModel;
        }

        log.ErrorFormat("Command to go to wizard did not succeed. Error message: {0}", startNewResult.Message);
        return null;
      }

      // load existing color quality
      if (routeArguments[0] == "fromBrandItem")
      {
        // The count includes the literal 'fromBrandItem', so exactly two Guids must follow. Any
        // other count throws ArgumentException out through ResolveRoutingChild, because nothing on
        // that path catches it.
        if (routeArguments.Length != 3)
        {
          throw new ArgumentException("Excepted exactly 2 route arguments for 'fromBrandItem' route: 'fromBrandItem/{brand-item-id}/{colorquality-template-id}'");
        }

        Guid skuOid;
        try
        {
          // new Guid throws FormatException on malformed text; the catch turns that into a logged
          // null result.
          skuOid = new Guid(routeArguments[1]);
        }
        catch (Exception)
        {
          log.ErrorFormat("parameter({0}) for skuOid could not be parsed to a GUID", routeArguments[1]);
          return null;
        };

        Guid colorQualityTemplateOid;
        try
        {
          colorQualityTemplateOid = new Guid(routeArguments[2]);
        }
        catch (Exception)
        {
          log.ErrorFormat("parameter({0}) for ColorQuality job template could not be parsed to a GUID", routeArguments[2]);
          return null;
        };

        var fromBrandItemCommandParameters = new NewColorQualityFromBrandItemCommand.NewColorQualityFromBrandItemCommandParameters(mainViewModel, skuOid, colorQualityTemplateOid);
        // No cancellation token is passed to Task.Run here, only to ExecuteAsync.
        var startNewResult = Task.Run(() => objectFactory.Create<NewColorQualityFromBrandItemCommand>().ExecuteAsync(fromBrandItemCommandParameters, cancellationToken)).Result;

        if (startNewResult.Success)
        {
          mainViewModel.MarkUiElementActive(ColibriCommandType.NewColorQualityColibriCommand);
          return mainViewModel.CurrentViewModel;
        }

        log.ErrorFormat("Command to start ColorQuality from BrandItem did not succeed. Error message: {0}", startNewResult.Message);
        // The error toast is posted from a detached task after two seconds, so this method returns
        // null at once without waiting for it.
        _ = Task.Run(async () =>
        {
          await Task.Delay(TimeSpan.FromSeconds(2));
          mainViewModel.ShowMessage(startNewResult.Message, LiteralsResx.ERROR, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastWarning);
        });
        return null;
      }


      string colorQualityOidRaw = routeArguments[0];
      // No TryParse here: a malformed Oid makes new Guid throw FormatException, which reaches the
      // caller.
      Guid colorQualityOid = new Guid(colorQualityOidRaw);

      var colorQuality = colorQualityRepository.GetSingle(colorQualityOid, cancellationToken);

      if (colorQuality is null)
      {
        log.DebugFormat("Could not load job '{0}'.", colorQualityOid);
        return null;
      }

      // Opened with the ColorQuality folder type whatever IsTemplate holds, unlike the wizard
      // route.
      var parameters = new ColorQualityOpenCommandParameters(colorQuality, mainViewModel, FolderType.ColorQuality, false);

      var commandResult = Task.Run(() => mainMenuService.ExecuteOpenEntityAsync<OpenColorQualityCommand>(parameters, cancellationToken), cancellationToken)
                              .Result;

      if (commandResult.Success)
      {
        mainViewModel.MarkUiElementActive(ColibriCommandType.EditColorQualityColibriCommand);
        return mainViewModel.CurrentViewModel;
      }

      log.ErrorFormat("Command to open ColorQuality did not succeed. Error message: {0}", commandResult.Message);
      return null;
    }

    /// <summary>
    /// Reads the job Guid from argument 0 and the report template Guid from argument 1, leaving
    /// Guid.Empty for any value that is missing or unparseable. Example: ['x', '&lt;guid&gt;']
    /// gives an empty job Oid but still parses the template, while a null or empty list returns
    /// both empty.
    /// </summary>
    public void ParseColorQualityJobAndTemplateParameter(out Guid colorQualityOid, out Guid colorQualityReportTemplateOid, params string[] routeArguments)
    {
      log.DebugFormat($"Trying to parse route arguments for ColorQuality job and ReportTemplate.");

      colorQualityOid = Guid.Empty;
      colorQualityReportTemplateOid = Guid.Empty;

      var colorQualityOidRaw = routeArguments?.ElementAtOrDefault(0);
      if (string.IsNullOrEmpty(colorQualityOidRaw))
      {
        log.Info("No routing argument for color quality report route.");
        return;
      }

      colorQualityOid = Guid.TryParse(colorQualityOidRaw, out var localColorQualityOid) ? localColorQualityOid : Guid.Empty;

      var colorQualityReportTemplateOidRaw = routeArguments?.ElementAtOrDefault(1);
      if (string.IsNullOrEmpty(colorQualityReportTemplateOidRaw))
      {
        log.InfoFormat("Could not parse second argument for the report template: '{0}'", colorQualityReportTemplateOidRaw);
        return;
      }

      colorQualityReportTemplateOid = Guid.TryParse(colorQualityReportTemplateOidRaw, out var localColorQualityReportTemplateOid) ? localColorQualityReportTemplateOid : Guid.Empty;
    }


    /// <summary>
    /// Builds a report for a job. It loads the job from the user-state cache or, failing that, from
    /// the repository, picks a report template, and runs the create-report command.
    /// </summary>
    private RamphastosViewModel HandleColorQualityReportRoute(IMainViewModel mainViewModel, CancellationToken cancellationToken, params string[] routeArguments)
    {
      ParseColorQualityJobAndTemplateParameter(out var colorQualityOid, out var colorQualityReportTemplateOid, routeArguments);

      if (colorQualityOid == Guid.Empty)
      {
        log.Warn("ColorQualityOid is empty");
        return null;
      }

      // The cache is tried first, so a job held there is reported without any repository read.
      if (!objectFactory.Create<IUserState>().ColorQualityUserCache.TryGet(colorQualityOid, out var colorQuality))
      {
        colorQuality = colorQualityRepository.GetSingle(colorQualityOid, cancellationToken);
      }

      if (colorQuality is null)
      {
        log.ErrorFormat("Could not load ColorQuality job '{0}'.", colorQualityOid);
        return null;
      }

      // Template choice, in order: the second route argument, then the template Oid stored on the
      // job, then the default template. Example: a route with only a job Oid, whose job stores
      // template T, uses T.
      if ((colorQualityReportTemplateOid == Guid.Empty) && (colorQuality.ColorQualityReportTemplateOid != null) && (colorQuality.ColorQualityReportTemplateOid != Guid.Empty))
      {
        log.Info("No second argument for the report template. We try to take it from the job itself.");
        colorQualityReportTemplateOid = colorQuality.ColorQualityReportTemplateOid.Value;
      }

      ColorQualityReportTemplate reportTemplateElement;
      // An Oid equal to the default template's Oid also goes to GetOrCreateDefaultTemplate instead
      // of a plain lookup.
      if ((colorQualityReportTemplateOid != Guid.Empty) && !colorQualityReportTemplateOid.Equals(DEFAULT_ITEMS.DefaultColorQualityReportTemplateOid))
      {
        reportTemplateElement = colorQualityReportTemplateRepository.GetSingle(colorQualityReportTemplateOid, cancellationToken);
      }
      else
      {
        log.Info("No report template found. We take the default template.");
        // CancellationToken.None lets the default template be fetched or created even while the
        // route is being cancelled; cancellation is checked right after.
        reportTemplateElement = colorQualityReportTemplateRepository.GetOrCreateDefaultTemplate(CancellationToken.None);
      }

      if (cancellationToken.IsCancellationRequested)
      {
        log.DebugFormat(" HandleColorQualityReportRoute canceled for {0}", colorQuality.Name);
        return null;
      }

      // A template that was named, either explicitly or on the job, but that the repository cannot
      // find falls back to the default. The route throws only when even the default returns null.
      if (reportTemplateElement is null)
      {
        log.InfoFormat("Template not found for {0} and template oid {1}  (route:'{2}').", 
            colorQuality.Name, colorQualityReportTemplateOid, string.Join(" ", routeArguments));

        reportTemplateElement = colorQualityReportTemplateRepository.GetOrCreateDefaultTemplate(CancellationToken.None);
        if (reportTemplateElement is null)
        {
          log.DebugFormat("Default Report Template not found for {0} and template oid {1}  (route:'{2}').",
              colorQuality.Name, DEFAULT_ITEMS.DefaultColorQualityReportTemplateOid, string.Join(" ", routeArguments));
          throw new Exception("Template not found");
        }

        log.Info("Fallback to default report template");
      }

      var createReportFromColorQualityReportTemplateCommand =
        objectFactory.Create<CreateReportFromColorQualityReportTemplateCommand>();

      var createReportFromColorQualityReportTemplateCommandParameters =
        new CreateReportFromColorQualityReportTemplateCommandParameters(mainViewModel, colorQuality, reportTemplateElement);

      // Unlike most routes, success here returns the current view model without marking a menu
      // element active.
      var result = Task.Run(() => createReportFromColorQualityReportTemplateCommand.ExecuteAsync(createReportFromColorQualityReportTemplateCommandParameters, cancellationToken), cancellationToken).Result;

      if (result.Success)
      {
        return mainViewModel.CurrentViewModel;
      }

      log.ErrorFormat("Command to open ColorQualitySingleReport did not succeed. Error message: {0}", result.Message);
      return null;
    }

    /// <summary>
    /// Opens global settings. Like import/export and the plain library route, it takes no arguments
    /// and marks the command's own menu entry on success.
    /// </summary>
    private RamphastosViewModel HandleGlobalSettingsRoute(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken)
    {
      var globalSettingsCommand = objectFactory.Create<GlobalSettingsCommand>();

      var commandResult = Task.Run(() => globalSettingsCommand.ExecuteAsync(mainViewModel, cancellationToken), cancellationToken).Result;

      if (commandResult.Success)
      {
        mainViewModel.MarkUiElementActive(globalSettingsCommand.ColibriCommandType);
        return mainViewModel.CurrentViewModel;
      }

      log.ErrorFormat("Command to open GlobalSettings did not succeed. Error message: {0}", commandResult.Message);

      return null;
    }

    private RamphastosViewModel HandleImportExportRoute(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken)
    {
      var importExportCommand = objectFactory.Create<OpenImportExportCommand>();

      var commandResult = Task.Run(() => importExportCommand.ExecuteAsync(mainViewModel, cancellationToken), cancellationToken)
                              .Result;

      if (commandResult.Success)
      {
        mainViewModel.MarkUiElementActive(importExportCommand.ColibriCommandType);
        return mainViewModel.CurrentViewModel;
      }

      log.ErrorFormat("Command to open Import/Export did not succeed. Error message: {0}", commandResult.Message);

      return null;
    }


    /// <summary>
    /// Plain library route; it is also the fallback for every non-matching case of the overload
    /// below.
    /// </summary>
    private RamphastosViewModel HandleLibraryRoute(IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken)
    {
      var openLibraryCommand = objectFactory.Create<OpenLibraryCommand>();

      var commandResult = Task.Run(() => openLibraryCommand.ExecuteAsync(mainViewModel, cancellationToken), cancellationToken)
                              .Result;

      if (commandResult.Success)
      {
        mainViewModel.MarkUiElementActive(openLibraryCommand.ColibriCommandType);
        return mainViewModel.CurrentViewModel;
      }

      log.ErrorFormat("Command to open Library did not succeed. Error message: {0}", commandResult.Message);

      return null;
    }

    /// <summary>
    /// With at least two arguments, ['standards', '&lt;oid&gt;'] opens the library and then selects
    /// that standard inside its folder. An unknown type, an unparseable Oid, or a standard with no
    /// folder falls back to opening the library alone.
    /// </summary>
    private RamphastosViewModel HandleLibraryRoute(IModalStackProviderAndMainViewModel mainViewModel, string[] routeArguments, CancellationToken cancellationToken)
    {
      // there are additional arguments (used by mainbar/aside search results)
      if (routeArguments.Length > 1)
      {
        var searchedDataType = routeArguments[0];
        if (Guid.TryParse(routeArguments[1], out var oid))
        {
          Guid? selectFolderOid = null;
          switch (searchedDataType)
          {
            case "standards":
              {
                var item = standardRepository.GetSingle(oid, cancellationToken);
                if (item is null || item.FolderOid.HasValue == false)
                {
                  log.Info($"Standard or folder for standard with oid {oid} was null. Continuing with regular routing.");
                  return HandleLibraryRoute(mainViewModel, cancellationToken);
                }

                selectFolderOid = item.FolderOid.Value;
                break;
              }
            default:
              {
                log.Info($"Routing for type {searchedDataType} not supported. Continuing with regular library routing");
                return HandleLibraryRoute(mainViewModel, cancellationToken);
              }
          }

          var openLibraryCommand = objectFactory.Create<OpenLibraryCommand>();

          var commandResult = Task.Run(() => openLibraryCommand.ExecuteAsync(mainViewModel, cancellationToken), cancellationToken)
                                  .Result;

          if (commandResult.Success)
          {
            // ugly hack, but we need to make sure the library is loaded before we can select anything
            mainViewModel.MarkUiElementActive(openLibraryCommand.ColibriCommandType);
            // Blocks until the folder and item are selected, so the returned view model already
            // shows the selection; Wait with the token throws OperationCanceledException when
            // cancelled.
            Task.Run(() => libraryUiService.SelectFolderAndItemAsync(mainViewModel, selectFolderOid.Value, oid, cancellationToken), cancellationToken).Wait(cancellationToken);
            return mainViewModel.CurrentViewModel;
          }
          log.ErrorFormat("Command to open Library did not succeed. Error message: {0}", commandResult.Message);
          return null;
        }
        log.Info($"Could not parse oid {routeArguments[1]}. Continuing with regular library routing");
      }
      return HandleLibraryRoute(mainViewModel, cancellationToken);
    }

    /// <summary>
    /// Runs a navigation bar menu item by the id in the first argument. When the main view model is
    /// not a MainViewModel, the lookup yields null and so does the route; a failed action shows a
    /// warning toast and also returns null.
    /// </summary>
    private static RamphastosViewModel HandleCommandRoute(IModalStackProviderAndMainViewModel mainViewModel, IEnumerable<string> routeArguments, CancellationToken cancellationToken)
    {
      // id was provided in the URL
      string menuItemId = routeArguments.FirstOrDefault();
      //try a menu match on the navbar entries
      var menuItem = (mainViewModel as MainViewModel)?.NavigationBarViewModel.TryGetMenuItemById(menuItemId);
      if (menuItem is not null)
      {
        var menuItemTask = Task.Run(() => menuItem.NavigationActionAsync(mainViewModel, cancellationToken), cancellationToken).Result;
        if (menuItemTask.Success)
        {
          return mainViewModel.CurrentViewModel;
        }
        mainViewModel.ShowMessage(menuItemTask.Message, LiteralsResx.ERROR, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastWarning);
      }

      return null;
    }

    /// <summary>
    /// Runs a context menu command for searched items. The arguments are a command id, a search
    /// data type name and a comma-separated list of item Oids. The work runs on the thread pool and
    /// this method blocks until it finishes, then returns null in every case.
    /// </summary>
    public RamphastosViewModel HandleContextMenuCommandRoute(IModalStackProviderAndMainViewModel mainViewModel, IEnumerable<string> routeArguments, CancellationToken ct = default)
    {
      var arguments = routeArguments.ToArray();
      log.DebugFormat("handle context menu command for {0} route arguments '{1}'", arguments.Length, string.Concat(arguments.Select(i => i + " | ")));

      var t = Task.Run(async () =>
      {
        var commandIdAsString = arguments.ElementAtOrDefault(0) ?? "";
        var firstRouteType = arguments.ElementAtOrDefault(1) ?? "";
        // Worked example: '<g1>,abc,<g2>' yields two Guids, because 'abc' maps to Guid.Empty and
        // is filtered out; a missing third argument splits to one empty string and yields an empty
        // array.
        var firstRouteOidArray = (arguments.ElementAtOrDefault(2) ?? "").Split(',').Select(i => Guid.TryParse(i, out var id) ? id : Guid.Empty).Where(i => i != Guid.Empty).ToArray();
        // True only when at least one Oid parsed, since the Empty entries were already removed.
        var hasCheckedOid = firstRouteOidArray.FirstOrDefault() != Guid.Empty;
        var hasParsedSearchDataType = Enum.TryParse<SearchDataTypeEnum>(firstRouteType, out var searchDataTypeEnum);

        async Task<IPreviewElement?> LoadSearchedElementAsync(SearchDataTypeEnum searchDataTypeEnum, Guid itemOid)
        {
          var sr = new SearchResult { SearchDataTypeEnum = searchDataTypeEnum, ItemOid = itemOid };
          // Loads through the data browser service first; a null result is retried against the
          // in-memory measurement history by Oid.
          object loadedItem = await dataBrowserBizService.LoadSearchedElementAsync(sr, ct);
          if (loadedItem is null)
          {
            //try measurement history keeper as fallback
            loadedItem = measurementHistoryKeeper.MeasurementHistory.FirstOrDefault(i => i.Oid == itemOid);
            if (loadedItem == null)
            {
              log.ErrorFormat("Could not load item '{0}' of type '{1}'.", itemOid, searchDataTypeEnum);
            }
          }
       
          // An item that loads but is not an IPreviewElement also becomes null here and is skipped
          // by the caller.
          return loadedItem as IPreviewElement;
        }

        // The default-template command needs a parsed Oid, a parsed search type and a matching
        // command name; items are loaded only after all three hold.
        if (hasCheckedOid && hasParsedSearchDataType && commandIdAsString == ColibriCommandType.QuickColorQualityJobFromDefaultTemplateColibriCommand.HumanReadableName) //optimization: only load all items if we find somethin that matches the same command. if it wasnt found, we return null
        {
          var elements = new List<IPreviewElement>();
          foreach (var itemOid in firstRouteOidArray)
          {
            var element = await LoadSearchedElementAsync(searchDataTypeEnum, itemOid);
            if (element is not null)
            {
              elements.Add(element);
            }
          }

          var result =
            await objectFactory
              .Create<QuickColorQualityJobFromDefaultTemplateCommand>()
              .ExecuteAsync(new ContextMenuCommandParameters(elements, mainViewModel, null, commandIdAsString),
                ct);

          if (result.Success)
          {
            return;
          }

          mainViewModel.ShowMessage(result.Message, LiteralsResx.ERROR, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastInfo);
          return;
        }

        //same command as above, but with a custom template selection
        if (commandIdAsString == ColibriCommandType.PreQuickColorQualityJobFromTemplateColibriCommand.HumanReadableName)
        {
          var elements = new List<IPreviewElement>();
          foreach (var itemOid in firstRouteOidArray)
          {
            var element = await LoadSearchedElementAsync(searchDataTypeEnum, itemOid);
            if (element is not null)
            {
              elements.Add(element);
            }
          }

          var result =
            await objectFactory
              .Create<PreQuickColorQualityJobFromTemplateCommand>()
              .ExecuteAsync(new ContextMenuCommandParameters(elements, mainViewModel, null, commandIdAsString),
                ct);

          if (result.Success)
          {
            return;
          }

          mainViewModel.ShowMessage(result.Message, LiteralsResx.ERROR, ToastrTypeEnum.Warning, ToastrMessageTypeEnum.ToastInfo);
          return;
        }

        // Reached for any other command id, and for the default-template command when its Oid or
        // type check fails.
        log.Debug("Command not handled");
      });

      // Wait(ct) throws OperationCanceledException when cancelled, and AggregateException when the
      // inner work throws.
      t.Wait(ct);

      // this is used to retrigger the contextmenu load
      return null;
    }

    /// <summary>
    /// Swaps the standard of a color quality job. The command extracts its own parameters from the
    /// arguments and returns null when it cannot; in that case the command is not run.
    /// </summary>
    private RamphastosViewModel HandleColorQualitySwapMeasurementRoute(IModalStackProviderAndMainViewModel mainViewModel, IEnumerable<string> routeArguments, CancellationToken cancellationToken)
    {
      var arguments = routeArguments.ToArray();
      
      var swapStandardCmd = objectFactory.Create<SwapStandardCommand>();
      if (swapStandardCmd.ExtractSwapStandardCommandParams(mainViewModel, arguments, cancellationToken) is {} swapStandardCmdParams)
      {
        var t = Task.Run(() => swapStandardCmd.ExecuteAsync(swapStandardCmdParams, cancellationToken), cancellationToken).Result;
        if (t.Success)
        {
          return mainViewModel.CurrentViewModel;
        }
      }

      // Logged both when parameters could not be extracted and when the swap command reports
      // failure.
      log.ErrorFormat("Could not parse route arguments: '{0}'", string.Concat(arguments.Select(i => i + "; ")));
      return null;
    }
  }
}
