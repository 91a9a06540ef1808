using System.Data;
using System.Resources;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;

namespace Selratia.Spectrometer.Legacy.Abstractions;

/// <summary>
/// Common ground of the legacy drivers: the instrument identity taken from the driver's master
/// instrument type, the spectrum the driver fills, the spectrum conditions it builds from its
/// configuration, the measure status event and the saving of the configuration file. A driver
/// implements <see cref="ISpectroDriver"/> itself and hands these members on.
/// </summary>
public abstract class DriverBase
{
    /// <summary>
    /// Shared default retry count for device communication, used by upload and download defaults.
    /// </summary>
    public const int NumberOfCommunicationTries = 5;

    private SpectrumBO spectrumBo;

    /// <summary>
    /// The driver type is created by the driver loader with the desktop's object factory.
    /// </summary>
    protected DriverBase(IObjectFactory objectFactory)
    {
        SpectrometerPathService = objectFactory.Create<ISpectrometerPathService>();
    }

    /// <summary>
    /// The instrument type the driver stands for; its id names the configuration file and goes
    /// into the spectrum conditions.
    /// </summary>
    protected abstract InstrumentType DriverMasterInstrumentType { get; }

    public abstract string DriverDisplayName { get; }

    public string InstrumentDriverId => DriverMasterInstrumentType.InstrumentId;

    public string SupplierName => DriverMasterInstrumentType.InstrumentSupplier;

    /// <summary>
    /// The serial number the conditions carry; drivers that ask the device override it.
    /// </summary>
    public virtual string SerialNumber
    {
        get
        {
            var conditions = SpectrumConditionsBo.SpectrumConditions;
            return conditions.Count > 0 && !conditions[0].IsInstrumentSerialNumberNull()
                ? conditions[0].InstrumentSerialNumber
                : string.Empty;
        }
    }

    /// <summary>
    /// Where the configuration files of the drivers are kept.
    /// </summary>
    protected ISpectrometerPathService SpectrometerPathService { get; }

    /// <summary>
    /// The driver's own texts, looked up by <see cref="GetLiteral"/>.
    /// </summary>
    protected ResourceManager ResManager { get; set; }

    /// <summary>
    /// True once the driver has opened and set up its instrument.
    /// </summary>
    protected bool IsInitialized { get; set; }

    /// <summary>
    /// The spectrum the driver fills when measuring. The owner hands it over after creating or
    /// reconfiguring the driver; it takes the driver's current spectrum conditions on, so the
    /// spectra added next are described by them.
    /// </summary>
    public SpectrumBO Spectrum
    {
        get => spectrumBo;
        set
        {
            spectrumBo = value;
            if (value != null)
            {
                CopySpectrumConditionsToSpectrum(value);
            }
        }
    }

    /// <summary>
    /// The same spectrum as <see cref="Spectrum"/>, under the name the drivers use.
    /// </summary>
    protected SpectrumBO SpectrumBo => spectrumBo;

    /// <summary>
    /// The conditions the driver builds from its configuration (aperture, geometry, format,
    /// instrument identity).
    /// </summary>
    protected SpectrumConditionsBO SpectrumConditionsBo { get; } = new SpectrumConditionsBO();

    public SpectrumConditionsDS SpectrumConditions => SpectrumConditionsBo;

    public event MeasureStatusEventHandler MeasureStatus;

    protected void FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus status)
    {
        MeasureStatus?.Invoke(this, new MeasureStatusEventArgs(status));
    }

    /// <summary>
    /// Puts the driver's spectrum conditions into the given spectrum: a row already there (same
    /// OID) takes the current values, any other is added. Rows of earlier conditions stay, since
    /// spectra measured under them refer to them; a spectrum added afterwards is described by
    /// the last conditions row.
    /// </summary>
    protected void CopySpectrumConditionsToSpectrum(SpectrumDS spectrum)
    {
        foreach (var source in SpectrumConditionsBo.SpectrumConditions)
        {
            var target = spectrum.SpectrumConditions.FindBySpectrumConditions_OID(source.SpectrumConditions_OID);
            var isNew = target == null;
            if (isNew)
            {
                target = spectrum.SpectrumConditions.NewSpectrumConditionsRow();
            }

            foreach (DataColumn column in spectrum.SpectrumConditions.Columns)
            {
                if (source.Table.Columns.Contains(column.ColumnName))
                {
                    target[column] = source[column.ColumnName];
                }
            }

            if (isNew)
            {
                spectrum.SpectrumConditions.AddSpectrumConditionsRow(target);
            }
        }
    }

    /// <summary>
    /// Writes the driver's configuration to its file, named after the instrument id.
    /// </summary>
    public void SaveConfiguration()
    {
        var configuration = (this as ISpectroDriver)?.ConfigurationDS;
        configuration?.WriteXml(SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId));
    }

    /// <summary>
    /// A driver without a local trigger has nothing to stop.
    /// </summary>
    public virtual void StopLocalTrigger()
    {
    }

    /// <summary>
    /// The text of a literal of the driver's resources; the literal itself when it has none.
    /// </summary>
    protected string GetLiteral(string literal)
    {
        return ResManager.GetString(literal) ?? literal;
    }
}
