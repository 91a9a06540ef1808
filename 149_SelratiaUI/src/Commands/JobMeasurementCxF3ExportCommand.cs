/*
 * Context-menu command that exports the selected job measurements as CxF3 and offers the result in
 * a download dialog. Each measurement becomes an ExportSample using the default condition of its
 * job sequence's color quality. The exporter combines these samples with the CxF3 settings from
 * the status object. The resulting cxf goes to a CxFDownloadViewModel shown as a small modal on
 * the current view model. Any failure shows an error toast, is logged and is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.ImportExport.Dispensing;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.DependencyInjection;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.Models;

// ReSharper disable once CheckNamespace
namespace Selratia.Ui.Commands
{
	public class JobMeasurementCxF3ExportCommand : BaseCommandAsyncWithBaseResult<JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters>, IContextMenuCommand<JobMeasurementCxF3ExportCommand.JobMeasurementCxf3ExportParameters>
	{
		private readonly ICxF3Exporter cxF3Exporter;
		private readonly IColibriStatusPoco colibriStatusPoco;
		private readonly IObjectFactory objectFactory;

		public JobMeasurementCxF3ExportCommand(IColibriLoggerSingleton logger, ICxF3Exporter cxF3Exporter, IColibriStatusPoco colibriStatusPoco, IObjectFactory objectFactory) : base(logger, objectFactory)
		{
			this.cxF3Exporter = cxF3Exporter;
			this.colibriStatusPoco = colibriStatusPoco;
			this.objectFactory = objectFactory;
		}

		public override ColibriCommandType ColibriCommandType => ColibriCommandType.JobMeasurementsCxF3ExportColibriCommand;

		protected override async Task<ICommandResultBase> OnExecuteAsync(JobMeasurementCxf3ExportParameters parameters, CancellationToken cancellationToken)
		{
			try
			{
				// A zero delay completes at once but still throws if the token is already
				// cancelled, so a cancelled run ends before any export work and passes through the
				// catch.
				await Task.Delay(TimeSpan.Zero, cancellationToken);
				// Each measurement needs JobSequence and ColorQuality set; a null in that chain
				// throws here and ends up in the catch below.
				var cxf = this.cxF3Exporter.Samples(this.colibriStatusPoco.CxF3ExportSettings, parameters.JobMeasurements
					.Select(i => new ExportSample(i, null, i.JobSequence.ColorQuality.DefaultCondition, null))
					.ToArray(), null, null, null);
				var viewModel = this.objectFactory.Create<CxFDownloadViewModel>();
				var modalDialog = parameters.MainViewModel.CurrentViewModel.PushModalDialog(LiteralsResx.Cxf, viewModel,
					LiteralsResx.CANCEL, CancelAction, ModalDialogSize.Small);
				// The close action pops this same modal, so the download view model can dismiss
				// its own dialog; CancelAction simply returns true.
				viewModel.Initialize(cxf, () => parameters.MainViewModel.CurrentViewModel.PopModalDialog(modalDialog));
				return CommandResult.CreateSuccessCommandResult();
			}
			catch (Exception e)
			{
				parameters.MainViewModel.CurrentViewModel.CreateToastr(LiteralsResx.ERROR,
					ColibriModule.ColorQuality.DisplayName, ToastModel.ToastrTypeEnum.Error, ToastModel.ToastrMessageTypeEnum.ToastError, e);
				Logger.Error("Error in OnExecuteAsync", e);
				// After the toast and log, rethrowing lets the base command see the failure too.
				throw;
			}
		}

		private static bool CancelAction()
		{
			return true;
		}

		/// <summary>
		/// Requires a main view model and at least one measurement, so an empty list disables the
		/// menu entry. JobMeasurements cannot be null here because the parameters constructor
		/// rejects null.
		/// </summary>
		public bool CanExecute(JobMeasurementCxf3ExportParameters contextMenuParameters)
		{
			if (contextMenuParameters.MainViewModel == null)
			{
				Logger.Debug("No MainViewModel available.");
				return false;
			}

			return contextMenuParameters.JobMeasurements.Count > 0;
		}

		public class JobMeasurementCxf3ExportParameters : ContextMenuParameters
		{
			internal IList<JobMeasurement> JobMeasurements { get; }
			public IMainViewModel MainViewModel { get; }

			public JobMeasurementCxf3ExportParameters(IMainViewModel mainViewModel, IList<JobMeasurement> jobMeasurements)
			{
				MainViewModel = mainViewModel;
				JobMeasurements = jobMeasurements ?? throw new ArgumentNullException(nameof(jobMeasurements));
			}
		}
	}
}
