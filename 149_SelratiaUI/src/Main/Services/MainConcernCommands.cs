/*
 * Handles named commands that an embedded concern sends to the main window and answers them
 * through post messages. Each public method marked with CrossConcernCommand takes the main view
 * model, a numeric command id and a typed parameter object, performs one action, and usually
 * replies by calling RespondToPostMessageCommand with the same id. The reply's Command field
 * echoes one of the caller's callback names (OnCompletion, OnCancel or OnFailure), so the caller
 * learns the outcome from which name comes back. Library picking and averaging answer from
 * callbacks that run when a modal dialog closes, while toast, trigger and edit-recipe commands
 * send no reply and only return a bool. SendSingleMeasurementCommand pushes a message the other
 * way, and SerializeForUi gives a compact camel-case JSON form of any object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateV2;
using Selratia.Domain.DbEntities.Reporting;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.Spectro;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Domain.Tuples;
using Selratia.Domain.Tuples.BrandAndDesign;
using Selratia.Domain.Tuples.Measurements;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Enum;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Library.Backend.Abstractions.Dto;
using Selratia.Library.Backend.Abstractions.Enums;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Services.Concerns.Abstractions.DTOs;
using Selratia.Services.Interfaces;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Specify.Domain;
using Selratia.Spectrometer.Abstractions.Constants;
using Newtonsoft.Json;
using ObriLin.Core;
using Selratia.Ui.Interfaces;
using Selratia.Ui.ProductionAssessment.Services;
using Selratia.Ui.Widgets.MeasurementsComparison.Models;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;

namespace Selratia.Ui.Main.Services
{
    /// <summary>
    /// Holds no state beyond the injected services, so each command call stands on its own; the
    /// nested types define the parameter and reply shapes exchanged with the concern.
    /// </summary>
    public class MainConcernCommands
    {
        public enum CommandStatus
        {
            Completed,
            Cancelled,
            Failed
        }

        /// <summary>
        /// Input for both folder and element selection: FolderTypes limits which library folders
        /// are offered, and the three strings are the command names echoed back in the reply's
        /// Command field for the matching outcome.
        /// </summary>
        public class LibraryItemSelectParameters
        {
            public FolderTypeDtoEnum[] FolderTypes { get; set; }
            public string OnCompletion { get; set; }
            public string OnCancel { get; set; }
            public string OnFailure { get; set; }
        }

        /// <summary>
        /// Reply for folder selection; Parameters is null on cancel and failure, and Error carries
        /// text only on failure.
        /// </summary>
        public class LibraryFolderSelectResponse
        {
            public LibraryFolderDto? Parameters { get; set; }
            public string Command { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// Reply for element selection; Parameters lists each chosen element followed by its
        /// breakdown entries, or is null when nothing was chosen or on failure.
        /// </summary>
        public class LibraryElementSelectResponse
        {
            public IList<LibraryElementDto>? Parameters { get; set; }
            public string Command { get; set; }
            public string Error { get; set; }
        }

        public class RefreshTokenParameters
        {
            public string CurrentToken { get; set; }
            public string OnCompletion { get; set; }
            public string OnFailure { get; set; }
        }

        /// <summary>
        /// Reply to refreshToken; on success Parameters carries the new token, on failure it is
        /// null.
        /// </summary>
        public class ColibriCrossConcernRefreshTokenResponse
        {
            public CrossConcernRefreshTokenCommandParameters? Parameters { get; set; }
            public string Command { get; set; }
            public string Error { get; set; }
        }

        public class CrossConcernRefreshTokenCommandParameters
        {
            public string NewToken { get; set; }
        }

        /// <summary>
        /// Module selects the toast model whose type enum is passed to ShowMessage together with
        /// Type.
        /// </summary>
        public class ShowToastMessageParameters
        {
            public ColibriModule.ColibriModuleEnum Module { get; set; }
            public ToastModel.ToastrMessageTypeEnum Type { get; set; }
            public string Title { get; set; }
            public string Message { get; set; }
        }

        /// <summary>
        /// ItemOid must be a non-empty Guid; TypeEnum is mapped to an entity type by
        /// GetElementType.
        /// </summary>
        public class ColibriCrossConcernOpenCommandParameters
        {
            public ColibriCrossConcernOpenCommandEnum TypeEnum { get; set; }
            public Guid ItemOid { get; set; }
            public string OnCompletion { get; set; }
            public string OnFailure { get; set; }
        }

        /// <summary>
        /// The numeric values are what a caller sends; GetElementType maps each one to a type, and
        /// ColorQualityJob and ColorQualityTemplate both map to ColorQuality.
        /// </summary>
        public enum ColibriCrossConcernOpenCommandEnum
        {
            Standard = 1,
            Substrate = 2,
            Recipe = 3,
            ColorQualityJob = 4,
            ColorQualityTemplate = 5,
            Brand = 6,
            ProductTemplate = 7,
            Can = 8,
            ReportSettings = 9,
            ColorQualityReportTemplate = 10
        }

        /// <summary>
        /// Has no payload; only Command and Error tell the caller the outcome.
        /// </summary>
        public class ColibriCrossConcernOpenCommandResponse
        {
            public string Command { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// Same shape as the open parameters, but used to show a modal preview instead of
        /// navigating.
        /// </summary>
        public class ColibriCrossConcernShowInLibraryCommandParameters
        {
            public ColibriCrossConcernOpenCommandEnum TypeEnum { get; set; }
            public Guid ItemOid { get; set; }
            public string OnCompletion { get; set; }
            public string OnFailure { get; set; }
        }

        public class ColibriCrossConcernShowInLibraryCommandResponse
        {
            public string Command { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// Carries no data; the triggerMeasurement command only needs to be invoked.
        /// </summary>
        public class TriggerMeasurementCommandParameters
        {
        }

        /// <summary>
        /// All values arrive as strings; EditRecipeCommand parses the two type strings into enums
        /// and rejects values it cannot parse.
        /// </summary>
        public class EditRecipeCommandParameters
        {
            public string BatchId { get; set; }
            public string SampleId { get; set; }
            public string TargetId { get; set; }
            public string AssessmentContainerType { get; set; }
            public string AssessmentType { get; set; }
        }

        /// <summary>
        /// A null overBlackAndOverWhite is treated as false, while null minAverage and maxAverage
        /// are passed on unchanged to the averaging view model.
        /// </summary>
        public class OpenAveragingDialogParameters
        {
            public int? minAverage { get; set; }
            public int? maxAverage { get; set; }
            public bool? overBlackAndOverWhite { get; set; }
            public string OnCompletion { get; set; }
            public string OnCancel { get; set; }
            public string OnFailure { get; set; }
        }

        /// <summary>
        /// AverageMeasurement is set only when the dialog is confirmed with a valid average.
        /// </summary>
        public class OpenAveragingDialogResponse
        {
            public AveragedMeasurementDTO? AverageMeasurement { get; set; }
            public string Command { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// Measurement is converted to an AbstractSample by RetrieveSingleMeasurement; the same
        /// type is wrapped in SingleMeasurementRequest when sending outward.
        /// </summary>
        public class SingleMeasurementParameters
        {
            public SingleMeasurementDTO? Measurement { get; set; }
            public string OnFailure { get; set; }
        }

        public class SingleMeasurementResponse
        {
            public SingleMeasurementDTO? Measurement { get; set; }
            public string Command { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// Outgoing message shape; Command is always the SingleMeasurementReceived name when built
        /// by SendSingleMeasurementCommand.
        /// </summary>
        public class SingleMeasurementRequest
        {
            public string Command { get; set; }
            public SingleMeasurementParameters Parameters { get; set; }
        }

        /// <summary>
        /// Command name the concern receives for a measurement pushed by
        /// SendSingleMeasurementCommand.
        /// </summary>
        public const string SingleMeasurementReceived = "singleMeasurementReceived";

        private readonly ILibraryUiService libraryUiService;
        private readonly IColibriLogger log;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly IColibriHttpClient colibriHttpClient;
        private readonly IOpeningService openingService;
        private readonly IObjectFactory objectFactory;
        private readonly IMeasurementApiV1 measurementApi;
        private readonly IEditRecipeService editRecipeService;
        private readonly IColibriStatusPoco colibriStatusPoco;
        private readonly IAbstractSampleConverter abstractSampleConverter;

        /// <summary>
        /// Only stores the injected services; every use of them happens later inside the commands.
        /// </summary>
        public MainConcernCommands(ILibraryUiService libraryUiService,
            IColibriLogger log,
            IDataBrowserBizService dataBrowserBizService,
            IColibriHttpClient colibriHttpClient,
            IOpeningService openingService,
            IObjectFactory objectFactory,
            IMeasurementApiV1 measurementApi,
            IEditRecipeService editRecipeService,
            IColibriStatusPoco colibriStatusPoco,
            IAbstractSampleConverter abstractSampleConverter)
        {
            this.libraryUiService = libraryUiService;
            this.log = log;
            this.dataBrowserBizService = dataBrowserBizService;
            this.colibriHttpClient = colibriHttpClient;
            this.openingService = openingService;
            this.objectFactory = objectFactory;
            this.measurementApi = measurementApi;
            this.editRecipeService = editRecipeService;
            this.colibriStatusPoco = colibriStatusPoco;
            this.abstractSampleConverter = abstractSampleConverter;
        }
        /// <summary>
        /// Opens a modal library picker for folders; the outcome is sent from the selection or
        /// cancel callback, not from this method. Choosing a folder replies with OnCompletion and a
        /// LibraryFolderDto, closing without a folder replies with OnCancel and null Parameters,
        /// and any exception replies with OnFailure and its message. Always returns true, so the
        /// bool does not tell the outcome.
        /// </summary>
        [CrossConcernCommand("libraryFolderSelect")]
        public async Task<bool> LibraryFolderSelect(IModalStackProviderAndMainViewModel mainViewModel, int commandId, LibraryItemSelectParameters parameters, CancellationToken cts)
        {
            try
            {
                // Converts each DTO folder type to the library's own folder type; a null
                // FolderTypes array throws here and ends in the failure reply.
                var folderTypes = parameters.FolderTypes
                    .Select(FolderTypeDtoMap.Get)
                    .ToArray();

                await libraryUiService.SelectFolderFromModalLibraryAsync(
                        mainViewModel.CurrentViewModel,
                        (_, elementSelectedEventArgsGeneric) =>
                        {
                            // A selection event without a folder is answered the same way as a
                            // cancel.
                            var folder = elementSelectedEventArgsGeneric.Folder;
                            if (folder != null)
                            {
                                // FolderTypeDtoMap.Reverse maps the folder type back to the DTO
                                // enum so the reply uses the caller's values.
                                var response = new LibraryFolderSelectResponse()
                                {
                                    Parameters = new LibraryFolderDto(folder.Oid, folder.Name, FolderTypeDtoMap.Reverse(folder.FolderType)),
                                    Command = parameters.OnCompletion,
                                    Error = ""
                                };
                                mainViewModel.RespondToPostMessageCommand(commandId, response);
                            }
                            else
                            {
                                log.Debug("No folder go selected");

                                var response = new LibraryFolderSelectResponse()
                                {
                                    Parameters = null,
                                    Command = parameters.OnCancel,
                                    Error = ""
                                };
                                mainViewModel.RespondToPostMessageCommand(commandId, response);
                            }

                            // The callback has nothing to await, so it returns an already
                            // completed task.
                            return Task.CompletedTask;
                        },
                        folderTypes,
                        () =>
                        {
                            // Runs when the picker is dismissed and sends the same reply as an
                            // empty selection.
                            var response = new LibraryFolderSelectResponse()
                            {
                                Parameters = null,
                                Command = parameters.OnCancel,
                                Error = ""
                            };
                            mainViewModel.RespondToPostMessageCommand(commandId, response);
                        },
                        cts)
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // The failure reply carries the exception message in Error, unlike the empty Error
                // used for completion and cancel.
                log.Error("Exception while executing command LibraryFolderSelect", e);

                var response = new LibraryFolderSelectResponse()
                {
                    Parameters = null,
                    Command = parameters.OnFailure,
                    Error = e.Message
                };
                mainViewModel.RespondToPostMessageCommand(commandId, response);
            }

            return true;
        }

        /// <summary>
        /// Multi-select entry point; delegates to the shared helper with multiSelectAllowed set to
        /// true.
        /// </summary>
        [CrossConcernCommand("libraryElementSelect")]public async Task<bool> LibraryElementSelect(IModalStackProviderAndMainViewModel mainViewModel, int commandId, LibraryItemSelectParameters parameters, CancellationToken cts)
        {
            return await LibraryElementSelect(mainViewModel, commandId, parameters, cts, true);
        }

        /// <summary>
        /// Single-select entry point; same flow with multiSelectAllowed set to false.
        /// </summary>
        [CrossConcernCommand("librarySingleElementSelect")] public async Task<bool> LibrarySingleElementSelect(IModalStackProviderAndMainViewModel mainViewModel, int commandId, LibraryItemSelectParameters parameters, CancellationToken cts)
        {
            return await LibraryElementSelect(mainViewModel, commandId, parameters, cts, false);
        }

        /// <summary>
        /// Shared body of both element commands: the flag only chooses which library picker opens,
        /// and both pickers use the same result and cancel helpers, so both commands produce
        /// identical reply shapes. Exceptions thrown while opening the picker reply with OnFailure;
        /// the method always returns true.
        /// </summary>
        private async Task<bool> LibraryElementSelect(IMainViewModel mainViewModel, int commandId, LibraryItemSelectParameters parameters,
            CancellationToken cts, bool multiSelectAllowed)
        {
            try
            {
                var folderTypes = parameters.FolderTypes
                    .Select(FolderTypeDtoMap.Get)
                    .ToArray();
                if (multiSelectAllowed)
                {
                    // The selection callback is async and awaits the result handler, which may
                    // load elements from the data browser before it replies.
                    await libraryUiService.SelectFolderFromModalLibraryWithElementAsync(
                            mainViewModel.CurrentViewModel,
                            async (_, elementSelectedEventArgsGeneric) => { await LibraryElementSelectResultEventHandler(mainViewModel, commandId, parameters, cts, elementSelectedEventArgsGeneric); },
                            folderTypes,
                            () => { LibraryElementSelectCancelAction(mainViewModel, commandId, parameters); },
                            cts)
                        .ConfigureAwait(false);
                }
                else
                {
                    await libraryUiService.SelectFolderFromModalLibraryWithSingleElementAsync(
                            mainViewModel.CurrentViewModel,
                            async (_, elementSelectedEventArgsGeneric) => { await LibraryElementSelectResultEventHandler(mainViewModel, commandId, parameters, cts, elementSelectedEventArgsGeneric); },
                            folderTypes,
                            () => { LibraryElementSelectCancelAction(mainViewModel, commandId, parameters); },
                            cts)
                        .ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                log.Error("Exception while executing command LibraryElementSelect", e);

                var response = new LibraryElementSelectResponse()
                {
                    Parameters = null,
                    Command = parameters.OnFailure,
                    Error = e.Message
                };
                mainViewModel.RespondToPostMessageCommand(commandId, response);
            }

            return true;
        }

        /// <summary>
        /// Cancel reply with OnCancel and null Parameters, the same shape the result handler uses
        /// for an empty selection.
        /// </summary>
        private static void LibraryElementSelectCancelAction(IMainViewModel mainViewModel, int commandId, LibraryItemSelectParameters parameters)
        {
            var response = new LibraryElementSelectResponse()
            {
                Parameters = null,
                Command = parameters.OnCancel,
                Error = ""
            };
            mainViewModel.RespondToPostMessageCommand(commandId, response);
        }

        /// <summary>
        /// Builds the reply for a confirmed selection. Library elements are used as they are, while
        /// search results are first loaded into library elements and appended after them. One DTO
        /// is added per element, and for an element with breakdowns the full element is loaded and
        /// one DTO per breakdown follows it. Example: library elements A with breakdowns A1 and A2,
        /// and B without, yield A, A1, A2, B in that order.
        /// </summary>
        private async Task LibraryElementSelectResultEventHandler(IMainViewModel mainViewModel, int commandId, LibraryItemSelectParameters parameters, 
            CancellationToken cts, ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric)
        {
            var selectedElements = elementSelectedEventArgsGeneric.Elements;
            // An empty selection is answered as a cancel, not as a completion with an empty list.
            if (selectedElements.Count > 0)
            {
                // Fixed to true, so breakdowns are always resolved when an element has them.
                const bool resolveSampleBreakdowns = true;

                var libraryPreviewLibraryElements = selectedElements.OfType<IPreviewLibraryElement>().ToList();

                // Search results are loaded in one batch call; anything loaded that is not a
                // library element is dropped by OfType.
                var searchResults = selectedElements.OfType<IPreviewSearchResult>().ToList();
                if (searchResults.Count > 0)
                {
                    var loadedElements = (
                            await dataBrowserBizService.LoadSearchedPreviewElementsAsync(searchResults, cts)
                                .ConfigureAwait(false))
                        .OfType<IPreviewLibraryElement>()
                        .ToArray();
                    libraryPreviewLibraryElements.AddRange(loadedElements);
                }

                var result = new List<LibraryElementDto>();
                // The type is taken from the first element only and given to every top-level DTO,
                // so a mixed selection reports all entries with that first type; with no library
                // elements it is Undefined.
                var libraryElementType = libraryPreviewLibraryElements.IsNullOrEmpty<IPreviewLibraryElement>()
                    ? LibraryElementTypeEnum.Undefined
                    : dataBrowserBizService.GetLibraryElementType(libraryPreviewLibraryElements.First(), null);
                foreach (var libraryPreviewLibraryElement in libraryPreviewLibraryElements)
                {
                    result.Add(new LibraryElementDto(libraryPreviewLibraryElement.Oid, libraryPreviewLibraryElement.Name, libraryPreviewLibraryElement.GetColorPreview(), libraryElementType));

                    // The IHasBreakdown check on the preview runs first, so the full load happens
                    // only for elements that can have breakdowns, and the loaded element must also
                    // be IHasBreakdown to be used.
                    if (resolveSampleBreakdowns && libraryPreviewLibraryElement is IHasBreakdown && (await dataBrowserBizService.LoadElementAsync(libraryPreviewLibraryElement, cts)) is IHasBreakdown loadedElement)
                    {
                        // Breakdown DTOs get the loaded parent's type, computed once per parent
                        // element.
                        var breakDownLibraryElementType = dataBrowserBizService.GetLibraryElementType(loadedElement, null);

                        foreach (var breakdown in loadedElement.GetBreakdowns())
                        {
                            result.Add(new LibraryElementDto(breakdown.Oid, breakdown.Name, breakdown.ColorPreview, breakDownLibraryElementType));
                        }
                    }
                }

                // Sent only after every element and breakdown has been added, so the caller
                // receives the whole list in one reply.
                var response = new LibraryElementSelectResponse()
                {
                    Parameters = result,
                    Command = parameters.OnCompletion,
                    Error = ""
                };
                mainViewModel.RespondToPostMessageCommand(commandId, response);
            }
            else
            {
                log.Debug("No elements were selected");

                var response = new LibraryElementSelectResponse()
                {
                    Parameters = null,
                    Command = parameters.OnCancel,
                    Error = ""
                };
                mainViewModel.RespondToPostMessageCommand(commandId, response);
            }
        }

        /// <summary>
        /// Refreshes the HTTP client's token, lets the current view reload injected settings, then
        /// reads the token from a newly created IUserState and sends it with OnCompletion. On
        /// success Error is "-" rather than empty. Returns true on success, and false after sending
        /// the OnFailure reply.
        /// </summary>
        [CrossConcernCommand("refreshToken")]
        public async Task<bool> RefreshTokenAsync(IModalStackProviderAndMainViewModel mainViewModel, int commandId, RefreshTokenParameters parameters, CancellationToken ct)
        {
            try
            {
                // Runs first; the token sent back is read from the user state only after this call
                // completes.
                await colibriHttpClient.TryRefreshTokenAsync(ct)
                    .ConfigureAwait(false);

                // Only views that accept injected settings are told to reload them; other views
                // are left untouched.
                if (mainViewModel.CurrentViewModel is IExternalSettingsInjectionProvider contextProvider)
                {
                    contextProvider.TriggerSettingsChange();
                }

                // Created through the object factory instead of injected; ConcernJwt is read from
                // it at reply time.
                var userState = objectFactory.Create<IUserState>();
                var response = new ColibriCrossConcernRefreshTokenResponse()
                {
                    Parameters = new CrossConcernRefreshTokenCommandParameters()
                    {
                        NewToken = userState.ConcernJwt
                    },
                    Command = parameters.OnCompletion,
                    Error = "-"
                };
                mainViewModel.RespondToPostMessageCommand(commandId, response);

                return true;
            }
            catch (Exception e)
            {
                log.Error("Could not refresh the token.", e);

                var response = new ColibriCrossConcernRefreshTokenResponse()
                {
                    Parameters = null,
                    Command = parameters.OnFailure,
                    Error = e.Message
                };
                mainViewModel.RespondToPostMessageCommand(commandId, response);

                return false;
            }
        }

        /// <summary>
        /// Sends no reply; the bool result alone tells whether the toast was shown, and failures
        /// are only logged.
        /// </summary>
        [CrossConcernCommand("showToastMessage")]
        public Task<bool> ShowToastMessageAsync(IModalStackProviderAndMainViewModel mainViewModel, int commandId, ShowToastMessageParameters parameters, CancellationToken ct)
        {
            try
            {
                var module = ColibriModule.FromEnumOrDefault(parameters.Module);
                var toastModel = ToastModel.FromColibriModule(module);
                // The toast model's type enum and the caller's Type are both passed to
                // ShowMessage; the last argument is null.
                mainViewModel.ShowMessage(parameters.Message, parameters.Title, toastModel.TypeEnum, parameters.Type, null);

                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                log.Error("Could not show toast message.", e);

                return Task.FromResult(false);
            }
        }
        
        /// <summary>
        /// Navigates to a stored element: checks the id, maps TypeEnum to an entity type, loads the
        /// element for navigation and hands it to the opening service. Unknown types, an empty id
        /// and load errors all end in the OnFailure reply and a false result. This overload shares
        /// its name with the show-in-library command and differs only in its parameter type.
        /// </summary>
        [CrossConcernCommand("openCommand")]
        public async Task<bool> ShowInLibraryAsync(IModalStackProviderAndMainViewModel mainViewModel, int commandId, ColibriCrossConcernOpenCommandParameters parameters, CancellationToken ct)
        {
            try
            {
                // Rejects a missing parameter object and an empty Guid before any loading starts.
                Check.ArgumentNullCheck(parameters, nameof(parameters), nameof(ShowInLibraryAsync));

                var oid = parameters.ItemOid;
                Check.ArgumentIsNotEmpty(oid, "itemOid", nameof(ShowInLibraryAsync));

                // Throws ArgumentOutOfRangeException for a value outside the enum, which becomes a
                // failure reply.
                var elementToOpenType = GetElementType(parameters.TypeEnum);

                var element = await dataBrowserBizService.LoadElementForNavigationAsync(elementToOpenType, oid, ct)
                    .ConfigureAwait(false);

                // The loaded element is cast with as, so a result that is not an IPreviewElement
                // is passed on as null.
                await openingService.OpenElementAsync(mainViewModel, element as IPreviewElement, null, ct).ConfigureAwait(false);

                var response = new ColibriCrossConcernOpenCommandResponse()
                {
                    Command = parameters.OnCompletion,
                    Error = "-"
                };
                // As with refreshToken, success uses "-" in Error.
                mainViewModel.RespondToPostMessageCommand(commandId, response);

                return true;
            }
            catch (Exception e)
            {
                log.Error("Could not execute the opening command.", e);

                var response = new ColibriCrossConcernOpenCommandResponse()
                {
                    Command = parameters.OnFailure,
                    Error = e.Message
                };

                mainViewModel.RespondToPostMessageCommand(commandId, response);

                return false;
            }
        }

        /// <summary>
        /// Maps the enum received from the caller to the entity type the data browser loads.
        /// Example: Can (8) gives CanData and Brand (6) gives BrandUiModel; any other number
        /// throws.
        /// </summary>
        private static Type GetElementType(ColibriCrossConcernOpenCommandEnum typeEnum)
        {
            return typeEnum switch
            {
                ColibriCrossConcernOpenCommandEnum.Standard => typeof(AbstractSample),
                ColibriCrossConcernOpenCommandEnum.Substrate => typeof(Substrate),
                ColibriCrossConcernOpenCommandEnum.Recipe => typeof(Recipe),
                ColibriCrossConcernOpenCommandEnum.ColorQualityJob => typeof(ColorQuality),
                ColibriCrossConcernOpenCommandEnum.ColorQualityTemplate => typeof(ColorQuality),
                ColibriCrossConcernOpenCommandEnum.Brand => typeof(BrandUiModel),
                ColibriCrossConcernOpenCommandEnum.ProductTemplate => typeof(ProductTemplate),
                ColibriCrossConcernOpenCommandEnum.Can => typeof(CanData),
                ColibriCrossConcernOpenCommandEnum.ReportSettings => typeof(ReportSettings),
                ColibriCrossConcernOpenCommandEnum.ColorQualityReportTemplate => typeof(ColorQualityReportTemplate),
                _ => throw new ArgumentOutOfRangeException(nameof(typeEnum), typeEnum, "Unknown type")
            };
        }

        /// <summary>
        /// Loads the element with the plain loader rather than the navigation loader and shows it
        /// in a modal library preview instead of opening it. Replies and return values match the
        /// open command.
        /// </summary>
        [CrossConcernCommand("showInLibraryCommand")]
        public async Task<bool> ShowInLibraryAsync(IModalStackProviderAndMainViewModel mainViewModel, int commandId, ColibriCrossConcernShowInLibraryCommandParameters parameters, CancellationToken ct)
        {
            try
            {
                Check.ArgumentNullCheck(parameters, nameof(parameters), nameof(ShowInLibraryAsync));

                var oid = parameters.ItemOid;
                Check.ArgumentIsNotEmpty(oid, "itemOid", nameof(ShowInLibraryAsync));
                
                var elementToOpenType = GetElementType(parameters.TypeEnum);

                var element = (await dataBrowserBizService.LoadElementAsync(elementToOpenType, oid, ct)
                    .ConfigureAwait(false)) as IPreviewElement;

                // The main view model is cast with as to the concrete view model type that the
                // preview service takes.
                await libraryUiService.ShowModalPreviewAsync(mainViewModel as RamphastosViewModel, element, ct)
                        .ConfigureAwait(false);

                var response = new ColibriCrossConcernShowInLibraryCommandResponse()
                {
                    Command = parameters.OnCompletion,
                    Error = "-"
                };
                mainViewModel.RespondToPostMessageCommand(commandId, response);

                return true;
            }
            catch (Exception e)
            {
                log.Error("Could not execute the opening command.", e);

                var response = new ColibriCrossConcernShowInLibraryCommandResponse()
                {
                    Command = parameters.OnFailure,
                    Error = e.Message
                };

                mainViewModel.RespondToPostMessageCommand(commandId, response);

                return false;
            }
        }

        /// <summary>
        /// Asks the measurement API to trigger a measurement and sends no reply; a reported failure
        /// is logged with its reason and returns false, as does an exception.
        /// </summary>
        [CrossConcernCommand("triggerMeasurement")]
        public async Task<bool> TriggerMeasurementCommand(IModalStackProviderAndMainViewModel mainViewModel, int commandId,
            TriggerMeasurementCommandParameters parameters, CancellationToken ct)
        {
            try
            {
                // The API reports failure through the status flag and message instead of throwing.
                var (triggerStatus, triggerMessage) = await measurementApi.TriggerMeasurementAsync(ct).ConfigureAwait(false);
                if (!triggerStatus)
                {
                    log.ErrorFormat("Could not trigger measurement. Reason: '{0}'", triggerMessage);
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                log.Error("Could not trigger measurement.", e);

                return false;
            }
        }

        /// <summary>
        /// Parses the two type names and opens the recipe editor for the assessment built from the
        /// batch, target and sample ids. Enum.TryParse is case-sensitive here and also accepts
        /// numeric strings; a value it cannot parse throws, is logged and returns false. No reply
        /// is sent in any case.
        /// </summary>
        [CrossConcernCommand("editRecipe")]
        public async Task<bool> EditRecipeCommand(IModalStackProviderAndMainViewModel mainViewModel, int commandId,
            EditRecipeCommandParameters parameters, CancellationToken ct)
        {
            try
            {
                if (!Enum.TryParse<AssessmentTypeEnum>(parameters.AssessmentType, out AssessmentTypeEnum assessmentType))
                {
                    throw new InvalidCastException($"The AssessmentType parameter could not be parsed to an enum. Received value " + parameters.AssessmentType);
                }
                if (!Enum.TryParse<AssessmentContainerTypeEnum>(parameters.AssessmentContainerType, out AssessmentContainerTypeEnum assessmentContainerType))
                {
                    throw new InvalidCastException($"The AssessmentContainerType parameter could not be parsed to an enum. Received value " + parameters.AssessmentContainerType);
                }
                // TargetId is passed both inside the identifier and as a separate argument, and
                // the current view model is used as the editor's parent.
                await editRecipeService.Edit(
                    new AssessmentIdentifier(parameters.BatchId, parameters.TargetId, parameters.SampleId, assessmentType, assessmentContainerType),
                    parameters.TargetId, mainViewModel.CurrentViewModel, ct);

                return true;
            }
            catch (Exception e)
            {
                log.Error("Could not open recipe.", e);

                return false;
            }
        }

        /// <summary>
        /// Prepares the averaging view model on the current view and opens the averaging dialog,
        /// then returns at once; the reply comes later from the OK or cancel handler. If the
        /// current view is missing or cannot host averaging, an OnFailure reply is sent
        /// immediately. Every path returns true, so the bool does not tell the outcome.
        /// </summary>
        [CrossConcernCommand("openAveragingDialog")]
        public Task<bool> OpenAveragingDialog(IModalStackProviderAndMainViewModel mainViewModel, int commandId, OpenAveragingDialogParameters parameters, CancellationToken cts)
        {
            try
            {
                log.Debug("CrossConcern: openAveragingDialog");

                if (mainViewModel.CurrentViewModel == null)
                {
                    log.Warn("CurrentViewModel is null.");
                    RespondWithError(mainViewModel, commandId, parameters, "Could not initialize averaging measurement dialog");
                    return Task.FromResult(true);
                }

                // The current view must provide averaging support; any other view gets the failure
                // reply without a dialog.
                if (mainViewModel.CurrentViewModel is not IHasTargetOrSubstrateAveragingViewModel targetOrSubstrateAveragingViewModel)
                {
                    log.WarnFormat("Could not initialize averaging measurement dialog, current view-model of type '{0}' does not inherit from '{1}'", mainViewModel.CurrentViewModel);
                    RespondWithError(mainViewModel, commandId, parameters, "Could not initialize averaging measurement dialog");
                    return Task.FromResult(true);
                }

                // Runs before the TargetOrSubstrateAveragingViewModel property is read below,
                // passing false when overBlackAndOverWhite is null and the limits as given.
                targetOrSubstrateAveragingViewModel.CreateAndInitializeTargetOrSubstrateAveragingViewModel(
                    parameters.overBlackAndOverWhite ?? false,
                    parameters.minAverage,
                    parameters.maxAverage);

                // The OK handler captures the averaging view model present at this point, while
                // the cancel handler only needs the callback names.
                libraryUiService.OpenAveragingDialog(
                    mainViewModel.CurrentViewModel,
                    targetOrSubstrateAveragingViewModel.TargetOrSubstrateAveragingViewModel,
                    () => OpenAveragingDialogOkEventHandler(mainViewModel, commandId, parameters,
                        targetOrSubstrateAveragingViewModel.TargetOrSubstrateAveragingViewModel, cts),
                    () => OpenAveragingDialogCancelEventHandler(mainViewModel, commandId, parameters));

                log.Debug("Averaging dialog opened.");
                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                // Exceptions while preparing or opening the dialog reply with OnFailure and the
                // exception message.
                log.Error("Exception while executing command OpenAveragingDialog", e);

                var response = new OpenAveragingDialogResponse()
                {
                    AverageMeasurement = null,
                    Command = parameters.OnFailure,
                    Error = e.Message
                };
                mainViewModel.RespondToPostMessageCommand(commandId, response);

                return Task.FromResult(true);
            }
        }

        /// <summary>
        /// Sends the averaging command's OnFailure reply with a fixed message instead of exception
        /// text.
        /// </summary>
        private static void RespondWithError(IModalStackProviderAndMainViewModel mainViewModel, int commandId, OpenAveragingDialogParameters parameters, string message)
        {
            var response = new OpenAveragingDialogResponse()
            {
                AverageMeasurement = null,
                Command = parameters.OnFailure,
                Error = message
            };
            mainViewModel.RespondToPostMessageCommand(commandId, response);
        }

        /// <summary>
        /// Runs when the user confirms the averaging dialog. An invalid average returns false
        /// without sending a reply; a valid one is converted and sent with OnCompletion, or with
        /// OnFailure when conversion reports an error. Exceptions, including a cancelled token,
        /// reply with OnFailure and return false.
        /// </summary>
        private Task<bool> OpenAveragingDialogOkEventHandler(ICrossConcernCommandHandler mainViewModel, int commandId, OpenAveragingDialogParameters parameters,
            TargetOrSubstrateAveragingViewModel? targetOrSubstrateAveragingViewModel, CancellationToken ct)
        {
            try
            {
                log.Debug("Averaging OK handler.");
                // Stops before any conversion work if the command's token was cancelled; the catch
                // below then sends the failure reply.
                ct.ThrowIfCancellationRequested();

                var enough = false;

                // A null view model gives null on the left, which does not equal false, so it
                // passes this check; SetAveragedMeasurement then throws on it and the catch below
                // sends a failure reply.
                if (targetOrSubstrateAveragingViewModel?.IsAveragedMeasurementValid() == enough)
                {
                    log.Debug("Averaged measurement is not valid.");
                    return Task.FromResult(false);
                }

                var (averagedMeasurementDTO, error) = SetAveragedMeasurement(targetOrSubstrateAveragingViewModel);

                // Success is decided by the error string being empty or whitespace, not by the DTO
                // being non-null.
                var hasSucceeded = string.IsNullOrWhiteSpace(error);

                var response = new OpenAveragingDialogResponse()
                {
                    AverageMeasurement = averagedMeasurementDTO,
                    Command = hasSucceeded ? parameters.OnCompletion : parameters.OnFailure,
                    Error = error
                };
                mainViewModel.RespondToPostMessageCommand(commandId, response);

                return Task.FromResult(hasSucceeded);
            }
            catch (Exception e)
            {
                var response = new OpenAveragingDialogResponse()
                {
                    AverageMeasurement = null,
                    Command = parameters.OnFailure,
                    Error = e.Message
                };
                mainViewModel.RespondToPostMessageCommand(commandId, response);

                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// Runs when the dialog is cancelled; replies with OnCancel and no measurement and always
        /// reports true.
        /// </summary>
        private Task<bool> OpenAveragingDialogCancelEventHandler(ICrossConcernCommandHandler mainViewModel, int commandId, OpenAveragingDialogParameters parameters)
        {
            log.Debug("Cancelled averaging.");

            var response = new OpenAveragingDialogResponse()
            {
                AverageMeasurement = null,
                Command = parameters.OnCancel,
                Error = ""
            };
            mainViewModel.RespondToPostMessageCommand(commandId, response);

            return Task.FromResult(true);
        }

        /// <summary>
        /// Returns the DTO with an empty error, or null with the localized not-enough-measurements
        /// text when no averaged measurement exists. The over-white and over-black model supplies
        /// spectra, conditions and gloss, while the Lab and LCh values come from the separate
        /// measurements averaging view model. Exceptions are logged and rethrown to the OK handler.
        /// </summary>
        private (AveragedMeasurementDTO?, string) SetAveragedMeasurement(TargetOrSubstrateAveragingViewModel? targetOrSubstrateAveragingViewModel)
        {
            try
            {
                if (targetOrSubstrateAveragingViewModel!.AveragedMeasurement == null)
                {
                    return (null, LiteralsResx.NotEnoughMeasurements);
                }

                var averagedMeasurementOverWhiteAndBlack = targetOrSubstrateAveragingViewModel.AveragedMeasurement;
                // Only the first item of the returned tuple, the averaged measurement model, is
                // used.
                var averagedMeasurement = targetOrSubstrateAveragingViewModel.MeasurementsAveragingViewModel
                    .GetAveragedMeasurementModelAndColorCoordLabCh().Item1;

                var measurementModelDTO = SetMeasurementModel(averagedMeasurementOverWhiteAndBlack, averagedMeasurement);

                return (measurementModelDTO, "");
            }
            catch (Exception e)
            {
                log.Error("Error in SetAveragedMeasurement", e);
                throw;
            }
        }

        /// <summary>
        /// Builds the transfer DTO from the averaged models. The over-white facts condition is
        /// required and its absence throws; missing geometry or filter types become Wildcard.
        /// Colour coordinates are copied from the averaged model and labelled with the default
        /// illuminant and observer from the status object. Over-black spectra are null when there
        /// is no over-black model.
        /// </summary>
        private AveragedMeasurementDTO SetMeasurementModel(IOverWhiteAndBlackModel averagedMeasurementOverWhiteAndBlack, AveragedMeasurementModel averagedMeasurement)
        {
            ArgumentNullException.ThrowIfNull(averagedMeasurementOverWhiteAndBlack);
            var factsCondition = averagedMeasurementOverWhiteAndBlack.OverWhiteModel?.FactsCondition;
            if (factsCondition == null)
            {
                throw new Exception("No facts condition on averaged measurement.");
            }
            var geometryType = factsCondition.GetSpecularGeometryType()
                               ?? SpecularGeometryType.Wildcard;
            var filterType = factsCondition.FilterType()
                             ?? ColorQualityFilterType.Wildcard;

            // The filter type is first turned into its combined form before DTO conversion, and
            // the bandpass state is converted to the spectrometer type and then to its DTO.
            var factConditionsTransferDto = new FactsConditionDTO(
                geometryType.ToGeometryTypeDtoEnum(),
                filterType.ToFilterTypeCombined().ToFilterTypeDtoEnum(),
                factsCondition.Aperture,
                factsCondition.InstrumentTypeId,
                factsCondition.InstrumentSerialNumber,
                ((BandpassCorrectedState?)factsCondition.BandpassCorrectedState.ConvertToSpectrometer()).ConvertToDto());

            // The label comes from the application's default illuminant and observer settings, not
            // from the measurement's facts condition.
            var stdIlluminantObserver = StdIlluminantObserver.TryFromIllAndObs(colibriStatusPoco.DefaultStdIlluminant, colibriStatusPoco.DefaultStdObserver);

            // Property names follow the case used by the DTO: upper-case L and C, lower-case a, b
            // and h.
            var colorCoordLabChTransferDto = new ColorCoordLabChDTO
            {
                L = averagedMeasurement.L,
                a = averagedMeasurement.A,
                b = averagedMeasurement.B,
                C = averagedMeasurement.C,
                h = averagedMeasurement.H,
                IlluminantObserverDisplayName = stdIlluminantObserver.DisplayName
            };

            var averagedMeasurementModelDTO = new AveragedMeasurementDTO(
                averagedMeasurementOverWhiteAndBlack.OverWhiteModel?.GetAllSpectra(),
                averagedMeasurementOverWhiteAndBlack.OverBlackModel?.GetAllSpectra(),
                factConditionsTransferDto,
                averagedMeasurementOverWhiteAndBlack.OverWhiteModel?.Gloss,
                colorCoordLabChTransferDto);

            return averagedMeasurementModelDTO;
        }
        
        /// <summary>
        /// Feeds a measurement sent by the concern into the averaging view model of the current
        /// view, with the source marked unspecified. Unlike the other commands it replies only on
        /// failure (missing view, view without averaging, missing averaging view model or handler,
        /// unhandled measurement or exception); success is only logged. Every path returns true.
        /// </summary>
        [CrossConcernCommand("passSingleMeasurement")]
        public Task<bool> RetrieveSingleMeasurement(IModalStackProviderAndMainViewModel mainViewModel, int commandId, SingleMeasurementParameters parameters, CancellationToken cts)
        {
            try
            {
                log.Debug("CrossConcern: passSingleMeasurement");

                if (mainViewModel.CurrentViewModel == null)
                {
                    log.Warn("CurrentViewModel is null.");
                    ResponseWithError(mainViewModel, commandId, parameters, "Could not initialize single measurement process");
                    return Task.FromResult(true);
                }
                if (mainViewModel.CurrentViewModel is not IHasTargetOrSubstrateAveragingViewModel targetOrSubstrateAveragingViewModel)
                {
                    log.WarnFormat("Could not initialize single measurement process, current view-model of type '{0}' does not inherit from '{1}'", mainViewModel.CurrentViewModel);
                    ResponseWithError(mainViewModel, commandId, parameters, "Could not initialize single measurement process (Target or Substrate model issue)");
                    return Task.FromResult(true);
                }
                // This command does not create the averaging view model; it needs one to exist
                // already and fails here when none does.
                if(targetOrSubstrateAveragingViewModel.TargetOrSubstrateAveragingViewModel == null)
                {
                    log.Warn("TargetOrSubstrateAveragingViewModel is null.");
                    ResponseWithError(mainViewModel, commandId, parameters, "Could not initialize single measurement process (Target or Substrate is null)");
                    return Task.FromResult(true);
                }

                // The single measurement is wrapped in a one-item collection because
                // MeasurementReceived takes a collection of samples.
                var receivedAbstractSamples = new ImprovedObservableCollection<AbstractSample>();
                receivedAbstractSamples.Add(abstractSampleConverter.ConvertToAbstractSample(parameters.Measurement));

                MeasurementReceivedHandler? measurementReceivedHandler = targetOrSubstrateAveragingViewModel.TargetOrSubstrateAveragingViewModel?.MeasurementReceived(receivedAbstractSamples, SpectroPipelineSourceEnum.Unspecified);
                if (measurementReceivedHandler == null)
                {
                    log.Warn("Measurement received handler is null.");
                    ResponseWithError(mainViewModel, commandId, parameters, "Could not initialize single measurement process (Measurement handler is null)");
                    return Task.FromResult(true);
                }
                // The handler's own message becomes the error text so the caller sees why the
                // measurement was not accepted.
                if (!measurementReceivedHandler.MeasurementWasHandled)
                {
                    log.Warn("Measurement was not handled.");
                    ResponseWithError(mainViewModel, commandId, parameters, measurementReceivedHandler.Message);
                    return Task.FromResult(true);
                }

                log.Debug("passSingleMeasurement operation completed");
                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                // The error reply below uses a fixed message; the exception itself only goes to
                // the log.
                log.ErrorFormat("Exception while executing command {0}, error {1}", nameof(RetrieveSingleMeasurement), e);

                ResponseWithError(mainViewModel, commandId, parameters, "Could not initialize single measurement process");
                return Task.FromResult(true);
            }
        }

        /// <summary>
        /// Failure reply for passSingleMeasurement; Measurement is always null here.
        /// </summary>
        void ResponseWithError(IModalStackProviderAndMainViewModel mainViewModel, int commandId, SingleMeasurementParameters parameters, string message)
        {
            var response = new SingleMeasurementResponse()
            {
                Measurement = null,
                Command = parameters.OnFailure,
                Error = message
            };
            mainViewModel.RespondToPostMessageCommand(commandId, response);
        }

        /// <summary>
        /// Pushes a measurement to the concern as a new message rather than a reply, so it carries
        /// no command id; Command is the fixed SingleMeasurementReceived name. Returns false only
        /// if sending throws.
        /// </summary>
        public bool SendSingleMeasurementCommand(IModalStackProviderAndMainViewModel mainViewModel, SingleMeasurementParameters parameters)
        {
            try
            {
                var sendCommand = new SingleMeasurementRequest()
                {
                    Command = SingleMeasurementReceived,
                    Parameters = parameters
                };
                mainViewModel.SendPostMessageCommand(sendCommand);

                return true;
            }
            catch (Exception e)
            {
                log.Error("Could not send single measurement.", e);

                return false;
            }
        }

        /// <summary>
        /// Serializes with camel-case property names and no indentation. Example: a reply with
        /// Command "done" and Error "" becomes {"command":"done","error":""}.
        /// </summary>
        public static string SerializeForUi(object responseObject)
        {
            var resolver = new Newtonsoft.Json.Serialization.DefaultContractResolver()
            {
                NamingStrategy = new Newtonsoft.Json.Serialization.CamelCaseNamingStrategy()
            };
            var serializerSettings = new JsonSerializerSettings()
            {
                ContractResolver = resolver,
                Formatting = Formatting.None
            };
            return JsonConvert.SerializeObject(responseObject, serializerSettings);
        }
    }
}
