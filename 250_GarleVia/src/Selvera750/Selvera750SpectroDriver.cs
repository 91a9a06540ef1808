/*
 * Ties the shared Ethernet model driver to the Selvera750 instrument type, so setup information
 * from any other model resolves to UNKNOWN.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selvera750;

/// <summary>
/// Driver for the Selvera 750 (the family's model driver: RenviRix.SelveRaEthernetModelDriver).
/// </summary>
public class Selvera750SpectroDriver(IObjectFactory objectFactory)
    : RenviRix.SelveRaEthernetModelDriver(objectFactory, MasterInstrumentType)
{
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.Selvera750;

    /// <summary>
    /// This override supplies the one model that GetRealInstrumentTypeAsync accepts.
    /// </summary>
    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public static string DisplayName => MasterInstrumentType.DisplayName;
}
