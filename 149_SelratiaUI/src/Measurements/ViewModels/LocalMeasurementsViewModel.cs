/*
 * View model for measurements on a locally attached spectrometer, built on the shared
 * MeasurementsViewModel. It keeps a display string for the active spectrometer: the string is set
 * from the base identifier at init, replaced on selection changes, and re-read from the
 * measurement API after configuration. Configure runs the spectrometer configuration command and,
 * only if that succeeds, tells the API that settings changed before the string and measurement
 * metadata are refreshed. ShowLiveViewWindow runs the live view command and shows its message on
 * failure. Both commands report exceptions through the shared error helper.
 */
using System;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.DataContext.DataSource;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.SpectroAbstraction.Interfaces;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Commands;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.SpectrumChart.ViewModels;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Measurements.ViewModels
{
    public class LocalMeasurementsViewModel : MeasurementsViewModel
    {
        private readonly OpenSpectroConfigCommand openSpectroConfigCommand;
        private readonly IOpenLiveViewWindowCommand openLiveViewWindowCommand;
        /// <summary>
        /// Backing field for ActiveSpectrometerString.
        /// </summary>
        private string activeSpectrometerString;

        public LocalMeasurementsViewModel(OpenSpectroConfigCommand openSpectroConfigCommand,
            IMeasurementApiV1 measurementApiV1,
            SpectrumFromAbstractSamplesSource spChartDataSource,
            SpectrumChartViewModel spectrumChart,
            IColibriLogger logger,
            ILibraryUiService libraryUiService,
            OpenLibraryCommand openLibraryCommand,
            IDataBrowserBizService dataBrowserBizService,
            MeasurementContextMenuUiService measurementContextMenuUiService,
            IColorCoordinateCalculator colorCoordinateCalculator,
            ISpectrumConditionFactory spectrumConditionFactory,
            IOpenLiveViewWindowCommand openLiveViewWindowCommand,
            IObjectFactory objectFactory,
            MeasurementHistoryModelGridOptionsProvider measurementHistoryModelGridOptionsProvider) :
            base(measurementApiV1, spChartDataSource, spectrumChart, libraryUiService, logger, openLibraryCommand, dataBrowserBizService, measurementContextMenuUiService, colorCoordinateCalculator, spectrumConditionFactory,
                objectFactory, measurementHistoryModelGridOptionsProvider)
        {
            this.openSpectroConfigCommand = openSpectroConfigCommand;
            this.openLiveViewWindowCommand = openLiveViewWindowCommand;
        }

        public override string SpectrometerTemplate => "ramphastos/File/Colibri.Ui/Colibri.Ui/Measurements/template/selectedSpectrometersLocal.html";

        public override async Task InitAsync()
        {
            // The display string is filled before the base initialization runs and is awaited.
            ActiveSpectrometerString = GetActiveSpectroIdentifier();
            await base.InitAsync();
        }

        /// <summary>
        /// Returns an already completed task, so nothing is restored as the last active
        /// spectrometer here.
        /// </summary>
        public override Task SetLastActiveSpectroAsync()
        {
            return Task.CompletedTask;
        }

        public string ActiveSpectrometerString
        {
            get => activeSpectrometerString;
            // Only this class writes the value, always through the base SetValue helper.
            private set => SetValue(ref activeSpectrometerString, value);
        }

        public override void SelectedSpectrometerChanged(Domain.SpectroAbstraction.Dto.WebSpectroDevice spectrometer)
        {
            // A null selection keeps the previous string, but the capability notification below
            // still fires.
            if (spectrometer != null)
            {
                ActiveSpectrometerString = spectrometer.ToString();
            }

            // IsSpectroLiveViewCapable is computed on each read, so bindings are told to read it
            // again whenever the selection changes.
            OnPropertyChanged(nameof(IsSpectroLiveViewCapable));
        }

        [RamphastosCommand]
        public async Task Configure()
        {
            // With no API, the method logs a warning and returns before the configuration command
            // is run.
            if (MeasurementApi == null)
            {
                Logger.Warn("No measurement API!");
                return;
            }

            try
            {
                // On failure the command's message is shown with an empty title, and no settings
                // reset or refresh happens.
                var re = openSpectroConfigCommand.Execute();
                if (!re.Success)
                {
                    RamphastosMessageBox.Show(re.Message, "");
                    return;
                }
                
                //Reset VM after Config
                await MeasurementApi.SettingChangedAsync().ConfigureAwait(false);

                // A null identifier becomes an empty string, so the bound text is never null.
                ActiveSpectrometerString = MeasurementApi.GetActiveSpectroIdentifier()?.ToString() ?? "";
                MeasurementMetaData = await GetMeasurementMetaDataAsync();
            }
            catch (Exception e)
            {
                // Any exception from the configuration, the reset or the metadata load is shown
                // and logged under the measure module instead of leaving the command.
                ShowErrorAndLogDetails(Logger, e, ColibriModuleEnum.MeasureModule, nameof(Configure));
            }
        }

        [RamphastosCommand]
        public async Task ShowLiveViewWindow()
        {
            try
            {
                // The view model's CancellationToken is passed through. A successful result
                // returns silently, and only a failed one shows its message.
                var result = await openLiveViewWindowCommand.ExecuteAsync(CancellationToken).ConfigureAwait(false);
                if (result.Success)
                {
                    return;
                }
                this.RamphastosMessageBox.Show(result.Message, "");
            }
            catch (Exception e)
            {
                ShowErrorAndLogDetails(Logger, e, ColibriModuleEnum.MeasureModule, nameof(ShowLiveViewWindow));
            }
        }

        /// <summary>
        /// The API is asked on every read, and the result is not cached.
        /// </summary>
        public bool IsSpectroLiveViewCapable => MeasurementApi.IsSpectroLiveViewCapable();
    }
}
