using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;
using RenviRix;
using Constants = Selratia.Spectrometer.Abstractions.Constants;
using Drawing = System.Drawing;


namespace Selvera850;

/// <summary>
/// Driver for the Selvera 850 family, which hands MasterInstrumentType to the base driver so it and
/// DriverMasterInstrumentType report the same value.
/// </summary>
public class Selvera850SpectroDriver : SelveRaEthernetDriverBase
{
    public static readonly Constants.InstrumentType MasterInstrumentType = Constants.InstrumentType.Selvera850;

    public Selvera850SpectroDriver([NotNull] Selratia.Framework.DependencyInjection.IObjectFactory objectFactory)
        : base(objectFactory, MasterInstrumentType)
    {
    }

    protected override Constants.InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public Drawing.Image InstrumentImage
    {
        get
        {
            // Loads the picture embedded in this assembly; if the named resource is missing, the
            // stream is null and the getter returns null instead of throwing.
            Assembly a = Assembly.GetExecutingAssembly();
            using Stream? s = a.GetManifestResourceStream("Selvera850.dc850.jpg");

            // The stream is disposed when the getter returns, so the image is copied into a
            // Bitmap that does not need it.
            return s is not null ? new Drawing.Bitmap(Drawing.Image.FromStream(s)) : null;
        }
    }


    public override string DriverDisplayName => DisplayName;
    /// <summary>
    /// Static so the name can be read without building a driver; DriverDisplayName forwards to it.
    /// </summary>
    public static string DisplayName => "Selvera 850 / 800 / 550 / 500 / 500UV";


    /// <summary>
    /// Identifies the connected model by reading its setup string, rejecting an invalid string, and
    /// then keeping the mapped type only if it belongs to this driver's family.
    /// </summary>
    protected override async Task<Constants.InstrumentType> GetRealInstrumentTypeAsync(char modelType, bool hasTransmission, CancellationToken ct = default)
    {
        // The setup query needs an open port, so one is opened first unless it already is.
        if (!IsSerialPortOpen())
        {
            await OpenSerialPortAsync(ct).ConfigureAwait(false);
        }

        string setupResult = await base.GetSetupInformationAsync(ct).ConfigureAwait(false);

        // An unusable setup string yields UNKNOWN before any mapping is tried.
        if (GarleVia.StringInterpreter.SetupInformationInterpreter.IsInvalid(setupResult))
        {
            return Constants.InstrumentType.UNKNOWN;
        }


        Constants.InstrumentType myType = base.GetInstrumentTypeFromSetupInformation(setupResult);

        // Selvera750 is accepted here even though DisplayName does not list it; any other type
        // the setup maps to is reported as UNKNOWN.
        if (myType == Constants.InstrumentType.Selvera500
            || myType == Constants.InstrumentType.Selvera500UV
            || myType == Constants.InstrumentType.Selvera550
            || myType == Constants.InstrumentType.Selvera750
            || myType == Constants.InstrumentType.Selvera800
            || myType == Constants.InstrumentType.Selvera850)
        {
            return myType;
        }
        return Constants.InstrumentType.UNKNOWN;
    }

    /// <summary>
    /// Fixed answer: this family is reported as lacking the installed factory white tile data
    /// command.
    /// </summary>
    protected override bool SupportGetInstalledFactoryReferenceWhiteTileDataCommand()
    {
        return false;
    }

    /// <summary>
    /// Fixed answer: temperature measurement is reported as unsupported.
    /// </summary>
    protected override bool SupportsTemperatureMeasurement()
    {
        return false;
    }

    /// <summary>
    /// Fixed answer: the aperture is reported as settable by command.
    /// </summary>
    public override bool ApertureCanBeSetRemotely()
    {
        return true;
    }

}
