/*
 * Shows one ColorQuality record in a preview and lets the user download it as a CxF file.
 * Initialize rejects null, stores the record and turns its domain custom properties into
 * SearchCustomProperty items for the injected CustomPropertiesViewModel. That view model is set to
 * form style with checkboxes, the show-all filter and right alignment turned off. OnCxFDownload
 * runs the export command into a memory stream and returns it under a file name built from the
 * record's name. On failure it shows an error toast and returns FileLoadResult.None instead.
 * HasOverBlackMeasurement and OnCxFDownload assume Initialize has already run.
 */
using System.Collections.Generic;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Search;
using Selratia.Domain.Tracking;
using Selratia.Framework.Architecture;
using Selratia.Ui.CustomProperties.ViewModels;
using Selratia.Ui.Commands;
using ObriLin.Core;
using ObriLin.Core.Files;
using ObriLin.Core.Notification;
using ObriLin.Core.Serialization;
using System;
using System.IO;
using System.Linq;
using Selratia.Localization.Abstractions;
using Selratia.Framework.Interfaces;

namespace Selratia.Ui.Library.ViewModels.Previews;

public class ColorQualityPreviewViewModel : ColibriViewModel
{
	private readonly ColorQualityCxF3ExportStreamCommand colorQualityCxF3ExportStreamCommand;

	private readonly IColibriLoggerSingleton logger;

	private ColorQuality? selectedColorQuality;

	private CustomPropertiesViewModel customPropertiesViewModel;

	[SyncOnly("ColorPreview", "ModificationDate", "CreationDate", "Name", "BusinessId", "Score", "Status", "Memo", "PassedIndex", "PassedColor", "DomainCustomProperties")]
	public ColorQuality? SelectedColorQuality
	{
		get
		{
			return selectedColorQuality;
		}
		private set
		{
			SetValue(ref selectedColorQuality, value, "SelectedColorQuality");
		}
	}

	/// <summary>
	/// Uses the null-forgiving operator, so reading this before Initialize throws a
	/// NullReferenceException.
	/// </summary>
	public bool HasOverBlackMeasurement => SelectedColorQuality!.HasOverBlackMeasurement;

	/// <summary>
	/// Read from the command on every get, so the download option follows the command's current
	/// IsEnabled.
	/// </summary>
	public bool ShowCxf3Download => colorQualityCxF3ExportStreamCommand.IsEnabled;

	public string? JobType => SelectedColorQuality?.JobType.DisplayName;

	public CustomPropertiesViewModel CustomPropertiesViewModel
	{
		get
		{
			return customPropertiesViewModel;
		}
		private set
		{
			SetValue(ref customPropertiesViewModel, value, "CustomPropertiesViewModel");
		}
	}

	public ColorQualityPreviewViewModel(IColibriLoggerSingleton logger, ColorQualityCxF3ExportStreamCommand colorQualityCxF3ExportStreamCommand, CustomPropertiesViewModel theCustomPropertiesViewModel)
	{
		this.logger = logger;
		this.colorQualityCxF3ExportStreamCommand = colorQualityCxF3ExportStreamCommand;
		CustomPropertiesViewModel = theCustomPropertiesViewModel;
		WatchPropertyChanges = false;
	}

	public void Initialize(ColorQuality cq)
	{
		Check.ArgumentNullCheck(cq, "cq", "Initialize");
		SelectedColorQuality = cq;
		TrySetCustomProperties(cq.DomainCustomProperties);
	}

	private void TrySetCustomProperties(IList<ColorQualityDomainCustomProperty>? customProperties)
	{
		// A null list is logged, and any container left from an earlier record is emptied so its
		// values do not remain; if the container or its list is null, nothing is cleared.
		if (customProperties == null)
		{
			logger.Error("No CustomProperties!");
			CustomPropertiesViewModel.CustomPropertiesContainer?.Properties?.Clear();
			return;
		}
		// Items keep the list's order, each converted by an explicit cast.
		CustomPropertiesContainer container = new CustomPropertiesContainer
		{
			Properties = (from i in customProperties
				select (SearchCustomProperty)i).ToList()
		};
		CustomPropertiesViewModel.CustomPropertiesContainer = container;
		CustomPropertiesViewModel.RenderStyle = RenderStyle.FormStyle;
		CustomPropertiesViewModel.DisplayedWithRows = false;
		CustomPropertiesViewModel.ShowCheckboxes = false;
		CustomPropertiesViewModel.ShowAllFilter = false;
		CustomPropertiesViewModel.RightAligned = false;
	}

	public virtual FileLoadResult OnCxFDownload()
	{
		try
		{
			// The file name is the record's Name plus ".cxf", e.g. "Batch7" becomes "Batch7.cxf".
			var fileName = SelectedColorQuality!.Name + ".cxf";
			// The command writes into this stream; on success it is passed into the
			// FileLoadResult.
			Stream outputStream = new MemoryStream();
			var result = colorQualityCxF3ExportStreamCommand.Execute(new ColorQualityCxF3ExportStreamCommand.ColorQualityCxf3ExportParameters(selectedColorQuality!, outputStream));
			if (result.Success)
			{
				return new FileLoadResult(fileName, outputStream);
			}

			// A failed command result is not thrown: it shows the command's message in an error
			// toast with a fresh ExceptionWithStacktrace and returns None.
			CreateToastr(result.Message, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Error, ToastModel.ToastrMessageTypeEnum.Exception, new ExceptionWithStacktrace());
			return FileLoadResult.None;
		}
		catch (Exception e)
		{
			// Unexpected exceptions get a generic error toast and a log entry, then are rethrown
			// so the caller still sees them.
			CreateToastr(LiteralsResx.ERROR, ColibriModule.ColorTools.DisplayName, ToastModel.ToastrTypeEnum.Error, ToastModel.ToastrMessageTypeEnum.Exception, e);
			logger.Error("Error in OnCxF3Download", e);
			throw;
		}
	}
}
