/*
 * Builds a downloadable recipe file in the format the user picked and returns it as a
 * FileLoadResult. Initialize must run first: it stores the delegates that supply the export
 * recipe, the CxF file and the report file, stores the correction flag, and loads per-user file
 * name overrides. FileDownloadProvider resolves the selected format id, kept in the user's UI
 * settings, against the formats enabled for the current claims principal, then dispatches to one
 * handler per format. Most handlers write the recipe into a new MemoryStream with an exporter and
 * push an analytics event. They return the stream with a name taken from the user's override or
 * from the recipe's last sequence name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Selratia.Domain.AnalyticEvents;

using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Tracking;
using Selratia.Ui.Library.Models;
using ObriLin.Core;
using ObriLin.Core.Files;
using ObriLin.Core.Serialization;
using System.IO;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Task = System.Threading.Tasks.Task;

namespace Selratia.Ui.Library.ViewModels.Previews
{
    public class RecipeDownloadViewModel : ColibriViewModel
    {
        private readonly IInkMakerExporter inkMakerExporter;
        private readonly IUniversalBatchingSystemExporter universalBatchingSystemExporter;
        private readonly IFluidDosingSystemExporter fluidDosingSystemExporter;
        private readonly IEventPushService eventPushService;
        protected readonly IColibriLoggerSingleton Logger;
        private readonly IUserState userState;
        protected readonly IColibriClaimsPrincipalProvider ColibriClaimsPrincipalProvider;
        /// <summary>
        /// Invoked afresh on each use. A download without a file name override calls it twice: once
        /// for the fallback name and once for the export.
        /// </summary>
        protected Func<IExportRecipe> ExportRecipeDelegate;
        protected Func<FileLoadResult> CxfFileDelegate;
        protected IColorantSetPreview ColorantSetPreview;
        protected Dictionary<string, DomainCustomProperty> CustomProperties;
        protected Func<FileLoadResult> DigiswatchDelegate;
        protected Func<FileLoadResult> ReportFileDelegate;
        private bool forCorrection;
        /// <summary>
        /// Each override name is null or empty when the user has none; in that case the matching
        /// getter falls back to a derived name.
        /// </summary>
        private string pdfFileName;
        private string cxfFileName;
        private string gseFileName;
        private string inkMakerFileName;
        private string inovexFileName;
        private string valetechRexsonFileName;
        private string drGraphicsFileName;
        private string fluidFileName;

        public RecipeDownloadViewModel(IInkMakerExporter inkMakerExporter, IUniversalBatchingSystemExporter universalBatchingSystemExporter, IFluidDosingSystemExporter fluidDosingSystemExporter, IEventPushService eventPushService, IColibriLoggerSingleton logger, IUserState userState, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
        {
            this.inkMakerExporter = inkMakerExporter;
            this.universalBatchingSystemExporter = universalBatchingSystemExporter;
            this.fluidDosingSystemExporter = fluidDosingSystemExporter;
            this.eventPushService = eventPushService;
            Logger = logger;
            this.userState = userState;
            ColibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        }
        /// <summary>
        /// Stores every argument, then reads the user's import/export settings on a pool thread and
        /// blocks with Wait until the read finishes. The override names are therefore in place when
        /// Initialize returns. If the settings object is null, every override is set to null. An
        /// exception during the read surfaces from Wait as an AggregateException.
        /// </summary>
        public void Initialize(Func<IExportRecipe> newExportRecipeDelegate, bool newForCorrection, Func<FileLoadResult> newCxfFileDelegate, IColorantSetPreview newColorantSetPreview, Dictionary<string, DomainCustomProperty> newCustomProperties, Func<FileLoadResult> newDigiswatchDelegate, Func<FileLoadResult> newReportFileDelegate)
        {
            ExportRecipeDelegate = newExportRecipeDelegate;
            CxfFileDelegate = newCxfFileDelegate;
            ColorantSetPreview = newColorantSetPreview;
            CustomProperties = newCustomProperties;
            DigiswatchDelegate = newDigiswatchDelegate;
            ReportFileDelegate = newReportFileDelegate;
            forCorrection = newForCorrection;
            Task.Run(delegate
            {
                var uiSettings = userState.UserImportExportSettings;
                pdfFileName = uiSettings?.PdfFileName;
                cxfFileName = uiSettings?.CxfFileName;
                gseFileName = uiSettings?.GseFileName;
                inkMakerFileName = uiSettings?.InkMakerFileName;
                inovexFileName = uiSettings?.InovexFileName;
                valetechRexsonFileName = uiSettings?.ValetechRexsonFileName;
                drGraphicsFileName = uiSettings?.DrGraphicsFileName;
                fluidFileName = uiSettings?.FluidFileName;
            }).Wait();
        }
         
        #region Input Properties

        [RamphastosWatchOnClient]
        public int? SelectedRecipeDownloadFormat
        {
            // Returns null when UiSettings is null; the setter has no such check and needs
            // UiSettings to be present.
            get => userState.UiSettings?.RecipeDownloadFormatId;
            set
            {
                userState.UiSettings.RecipeDownloadFormatId = value;
                // Raised by hand because the value lives in the user's settings object, not in a
                // field passed to SetValue.
                OnPropertyChanged(nameof(SelectedRecipeDownloadFormat));
            }
        }

        /// <summary>
        /// Matches the stored id against the enabled formats only. A null id, an unknown id or a
        /// format not enabled for the current principal all give null. SingleOrDefault throws if
        /// two enabled formats share the id. Setting a format stores its id, and setting null
        /// clears the selection.
        /// </summary>
        protected internal IRecipeDownloadFormatType RecipeDownloadFormat
        {
            get => AllDownloadFormats?.SingleOrDefault(f => f.Id == SelectedRecipeDownloadFormat);
            set => SelectedRecipeDownloadFormat = value?.Id;
        }

        /// <summary>
        /// Public access to the resolved format, which is itself protected internal.
        /// </summary>
        public IRecipeDownloadFormatType GetRecipeDownloadFormat()
        {
            return RecipeDownloadFormat;
        }

        /// <summary>
        /// List of all enabled download formats, available for selection.
        /// </summary>
        public virtual IReadOnlyCollection<IRecipeDownloadFormatType> AllDownloadFormats => RecipeDownloadFormatType.GetAll()
            .Where(t => t.IsEnabled(ColibriClaimsPrincipalProvider.ClaimsPrincipal)).ToArray();

        #endregion Input Properties


        #region Downloads

        /// <summary>
        /// Resolves the selected format once and hands it to the matching handler. The result is
        /// the handler's file, or FileLoadResult.None when no allowed format is selected or an
        /// exporter handler failed; a format without a handler ends in an exception.
        /// </summary>
        public FileLoadResult FileDownloadProvider()
        {
            var recipeDownloadFormat = RecipeDownloadFormat;
            // Null covers both no selection and a selection not in the enabled list. The request
            // is logged as a warning and yields an empty result instead of an exception.
            if (recipeDownloadFormat == null || !recipeDownloadFormat.IsEnabled(ColibriClaimsPrincipalProvider.ClaimsPrincipal))
            {
                Logger.WarnFormat("'{0}' download requested, even though it is not allowed.", new object[]
                {
                    recipeDownloadFormat?.DisplayName ?? "<?>"
                });
                return FileLoadResult.None;
            }
            // Formats are compared with == on the interface type, which is reference equality, so
            // the selection must be the very instance exposed by RecipeDownloadFormatType.
            if (recipeDownloadFormat == RecipeDownloadFormatType.Pdf)
            {
                return ReportFileDownloadProvider();
            }
            if (recipeDownloadFormat == RecipeDownloadFormatType.Cxf)
            {
                return OnCxF3RecipeDownload();
            }
            if (recipeDownloadFormat == RecipeDownloadFormatType.Gse)
            {
                return OnGseRecipeDownload();
            }
            if (recipeDownloadFormat == RecipeDownloadFormatType.InkMaker)
            {
                return OnInkMakerRecipeDownload();
            }
            if (recipeDownloadFormat == RecipeDownloadFormatType.ValeTechRexson)
            {
                return OnValetechRecipeDownload();
            }
            if (recipeDownloadFormat == RecipeDownloadFormatType.Inovex)
            {
                return OnInovexRecipeDownload();
            }
            if (recipeDownloadFormat == RecipeDownloadFormatType.DrGraphics)
            {
                return OnDrGraphicsRecipeDownload();
            }
            if (recipeDownloadFormat == RecipeDownloadFormatType.Fluid)
            {
                return OnFluidRecipeDownload();
            }
            // Reached for an enabled format with no branch above: the error is logged, a message
            // box is shown and an exception is thrown, so the caller gets no file.
            Logger.ErrorFormat("Unsupported download format", new object[] { recipeDownloadFormat.Id });
            RamphastosMessageBox.Show(LiteralsResx.ERROR);
            throw new Exception("Unsupported download format: " + (recipeDownloadFormat.DisplayName ?? "<?>"));
        }

        /// <summary>
        /// Delegates to the report function supplied to Initialize; calling it before Initialize
        /// throws NullReferenceException.
        /// </summary>
        protected FileLoadResult ReportFileDownloadProvider()
        {
            return ReportFileDelegate.Invoke();
        }

        /// <summary>
        /// Starts pushing an event named after the download type without awaiting it and without
        /// cancellation. The download does not wait for the push, and a failed push is not seen
        /// here.
        /// </summary>
        public virtual void PushSelectedResultDownloadEvent(DownloadType downloadType)
        {
            var noCancellationToken = CancellationToken.None;
            eventPushService.PushEventAsync(downloadType.DisplayName, noCancellationToken);
        }

        /// <summary>
        /// Returns the CxF delegate's result as it is. Unlike the exporter-based handlers it has no
        /// try/catch, so its exceptions reach the caller.
        /// </summary>
        protected virtual FileLoadResult OnCxF3RecipeDownload()
        {
            return CxfFileDelegate();
        }
        #endregion Downloads

        /// <summary>
        /// The caller's default is used only when no override is set; for example, an empty
        /// pdfFileName with the default report.pdf gives report.pdf.
        /// </summary>
        public virtual string GetPdfFileName(string defaultName)
        {
            return string.IsNullOrEmpty(pdfFileName) ? defaultName : pdfFileName;
        }

        public virtual string GetCxfFileName(string defaultName)
        {
            return string.IsNullOrEmpty(cxfFileName) ? defaultName : cxfFileName;
        }      

        #region Partials for Downloads
        #region GSE
        /// <summary>
        /// Example: with no override and a last sequence named Blue, the name is Blue.rez. Last
        /// throws when the recipe has no sequences; inside the download handler that exception is
        /// caught.
        /// </summary>
        protected virtual string GetGseFileName()
        {
            return !string.IsNullOrEmpty(gseFileName) ? gseFileName : ExportRecipeDelegate.Invoke().Sequences.Last().Name + ".rez";
        }
        private FileLoadResult OnGseRecipeDownload()
        {
            try
            {
                var fileName = GetGseFileName();
                // The stream is not disposed here; it is handed to the caller inside the result.
                Stream outputStream = new MemoryStream();
                // Task.Run plus Wait blocks this thread until the asynchronous export finishes; a
                // failure arrives wrapped in an AggregateException and is handled by the catch
                // below.
                Task.Run(() => universalBatchingSystemExporter.WriteToStreamAsync(outputStream, forCorrection, ExportRecipeDelegate.Invoke(), null, RamphastosCancellationToken)).Wait();
                // Pushed only after the write has finished without an exception.
                PushSelectedResultDownloadEvent(DownloadType.Gse);
                return new FileLoadResult(fileName, outputStream);
            }
            catch (Exception e)
            {
                // A failure in naming or export is shown as a warning toast and logged, and the
                // caller receives FileLoadResult.None instead of an exception.
                CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Client, e);
                Logger.Error("Error in OnGseRecipeDownload", e);
                return FileLoadResult.None;
            }
        }
        #endregion GSE

        #region InkMaker
        /// <summary>
        /// Same fallback rule as GSE, but with the .dat extension.
        /// </summary>
        protected virtual string GetInkMakerFileName()
        {
            return !string.IsNullOrEmpty(inkMakerFileName) ? inkMakerFileName 
                : ExportRecipeDelegate.Invoke().Sequences.Last().Name + ".dat";
        }
        private FileLoadResult OnInkMakerRecipeDownload()
        {
            try
            {
                var fileName = GetInkMakerFileName();
                Stream outputStream = new MemoryStream();
                // Unlike the other exporters this one writes synchronously, so no Task.Run is
                // needed.
                inkMakerExporter.WriteToStream(outputStream, forCorrection, ExportRecipeDelegate.Invoke());
                PushSelectedResultDownloadEvent(DownloadType.InkMaker);
                return new FileLoadResult(fileName, outputStream);
            }
            catch (Exception e)
            {
                CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Client, e);
                Logger.Error("Error in OnInkMakerRecipeDownload", e);
                return FileLoadResult.None;
            }
        }
        #endregion InkMaker

        #region Valetech
        protected virtual string GetValetechFileName()
        {
            return !string.IsNullOrEmpty(valetechRexsonFileName) ? valetechRexsonFileName : ExportRecipeDelegate.Invoke().Sequences.Last().Name + ".rez";
        }
        /// <summary>
        /// Same exporter and flow as the GSE handler; only the file name and the event type differ.
        /// </summary>
        private FileLoadResult OnValetechRecipeDownload()
        {
            try
            {
                var fileName = GetValetechFileName();
                Stream outputStream = new MemoryStream();
                Task.Run(() => universalBatchingSystemExporter.WriteToStreamAsync(outputStream, forCorrection, ExportRecipeDelegate.Invoke(), null, RamphastosCancellationToken)).Wait();
                PushSelectedResultDownloadEvent(DownloadType.Valetech);
                return new FileLoadResult(fileName, outputStream);
            }
            catch (Exception e)
            {
                CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Client, e);
                Logger.Error("Error in OnValetechRecipeDownload", e);
                return FileLoadResult.None;
            }
        }
        #endregion Valetech

        #region Inovex
        protected virtual string GetInovexFileName()
        {
            return !string.IsNullOrEmpty(inovexFileName) ? inovexFileName : ExportRecipeDelegate.Invoke().Sequences.Last().Name + ".rez";
        }
        /// <summary>
        /// Same as the GSE handler apart from the file name and the Inovex event type.
        /// </summary>
        private FileLoadResult OnInovexRecipeDownload()
        {
            try
            {
                var fileName = GetInovexFileName();
                Stream outputStream = new MemoryStream();
                Task.Run(() => universalBatchingSystemExporter.WriteToStreamAsync(outputStream, forCorrection, ExportRecipeDelegate.Invoke(), null, RamphastosCancellationToken)).Wait();
                PushSelectedResultDownloadEvent(DownloadType.Inovex);
                return new FileLoadResult(fileName, outputStream);
            }
            catch (Exception e)
            {
                CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Client, e);
                Logger.Error("Error in OnInovexRecipeDownload", e);
                return FileLoadResult.None;
            }
        }
        #endregion Inovex

        #region DrGraphics
        /// <summary>
        /// Not virtual, unlike most of the name getters, so subclasses cannot change it.
        /// </summary>
        protected string GetDrGraphicsFileName()
        {
            return !string.IsNullOrEmpty(drGraphicsFileName) ? drGraphicsFileName : ExportRecipeDelegate.Invoke().Sequences.Last().Name + ".rez";
        }
        /// <summary>
        /// Uses the universal batching exporter like GSE, with its own name and event type.
        /// </summary>
        private FileLoadResult OnDrGraphicsRecipeDownload()
        {
            try
            {
                var fileName = GetDrGraphicsFileName();
                Stream outputStream = new MemoryStream();
                Task.Run(() => universalBatchingSystemExporter.WriteToStreamAsync(outputStream, forCorrection, ExportRecipeDelegate.Invoke(), null, RamphastosCancellationToken)).Wait();
                PushSelectedResultDownloadEvent(DownloadType.DrGraphics);
                return new FileLoadResult(fileName, outputStream);
            }
            catch (Exception e)
            {
                CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Client, e);
                Logger.Error("Error in OnDrGraphicsRecipeDownload", e);
                return FileLoadResult.None;
            }
        }
        #endregion DrGraphics

        #region Fluid
        /// <summary>
        /// Also not virtual; without an override it falls back to the last sequence name with .rez.
        /// </summary>
        protected string GetFluidFileName()
        {
            return !string.IsNullOrEmpty(fluidFileName) ? fluidFileName : ExportRecipeDelegate.Invoke().Sequences.Last().Name + ".rez";
        }
        private FileLoadResult OnFluidRecipeDownload()
        {
            try
            {
                var fileName = GetFluidFileName();
                Stream outputStream = new MemoryStream();
                // The only handler that writes through the fluid dosing exporter; otherwise the
                // call pattern is the same as for GSE.
                Task.Run(() => fluidDosingSystemExporter.WriteToStreamAsync(outputStream, forCorrection, ExportRecipeDelegate.Invoke(), null, RamphastosCancellationToken)).Wait();
                PushSelectedResultDownloadEvent(DownloadType.Fluid);
                return new FileLoadResult(fileName, outputStream);
            }
            catch (Exception e)
            {
                CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Client, e);
                Logger.Error("Error in OnFluidRecipeDownload", e);
                return FileLoadResult.None;
            }
        }
        #endregion Fluid
        #endregion Partials for Downloads
    }
}
