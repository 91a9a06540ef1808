/*
 * Gives subclasses a helper that reads numbers from the clipboard as a spectrum and converts them
 * to LabCh colour coordinates, using the default illuminant and observer from the status object. A
 * separate settings class carries the modal stack provider, the main view model and a percentage
 * flag.
 */
namespace Selratia.Ui.ApplicationUtils;

using System.Linq;
using Domain.Interfaces.Biz;
using Domain.Interfaces.Computation;
using Domain.Interfaces.Services;
using global::Selratia.Spectrometer.Abstractions.Constants;
using global::Selratia.Ui.Interfaces;
using Modal;

public abstract class ColorClipboard
{
	private readonly IClipboardHelper clipboardHelper;
	private readonly IColorCoordinateCalculator colorCoordinateCalculator;
	private readonly IColibriStatusPoco colibriStatusPoco;
	private readonly IColibriLoggerSingleton log;
	
	public ColorClipboard(IClipboardHelper clipboardHelper, IColorCoordinateCalculator colorCoordinateCalculator, IColibriStatusPoco colibriStatusPoco, IColibriLoggerSingleton log)
	{
		this.clipboardHelper = clipboardHelper;
		this.colorCoordinateCalculator = colorCoordinateCalculator;
		this.colibriStatusPoco = colibriStatusPoco;
		this.log = log;
	}

	/// <summary>
	/// Returns null when the clipboard holds no list of numbers. With isPercentage set, each value
	/// is divided by 100, so 45.2 becomes 0.452. The spectrum is converted to XYZ and then to
	/// LabCh, both with the same illuminant, observer and corrected bandpass state.
	/// </summary>
	protected IColorCoordLabCh? ConvertClipboardDataTextToLabCh(bool isPercentage)
	{
		var spectrum = this.clipboardHelper.GetDoublesFromClipboard();
		if (spectrum is null)
		{
			this.log.Debug("Could not get a spectrum from the clipboard.");
			return null;
		}

		if (isPercentage)
		{
			spectrum = spectrum.Select(x => x / 100).ToArray();
		}
			
		var xyz = this.colorCoordinateCalculator.XYZxyFromSpectrum(spectrum, this.colibriStatusPoco.DefaultStdIlluminant, this.colibriStatusPoco.DefaultStdObserver, BandpassCorrectedState.Corrected);
		return this.colorCoordinateCalculator.LabChFromXYZxy(xyz, this.colibriStatusPoco.DefaultStdIlluminant, this.colibriStatusPoco.DefaultStdObserver, BandpassCorrectedState.Corrected);
	}
}

public sealed class ColorClipboardSettings
{
	public IModalStackProvider ModalStackProvider { get; set; } = default!;
	public IMainViewModel MainViewModel { get; set; } = default!;
	public bool IsPercentage { get; set; }
}
