/*
 * Ties the shared Ethernet model driver to the Selvera1000 instrument type, so setup information
 * naming any other model resolves to UNKNOWN.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selvera1000;

/// <summary>
/// Driver for the Selvera 1000 (the family's model driver: RenviRix.SelveRaEthernetModelDriver).
/// </summary>
public class Selvera1000SpectroDriver(IObjectFactory objectFactory)
    : RenviRix.SelveRaEthernetModelDriver(objectFactory, MasterInstrumentType)
{
    /// <summary>
    /// Static, so it is set before any instance exists and can be passed to the base constructor.
    /// </summary>
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.Selvera1000;

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public static string DisplayName => MasterInstrumentType.DisplayName;
}
