/*
 * Ties the shared Ethernet model driver to the Selvera1050 instrument type, so setup information
 * from any other model resolves to UNKNOWN.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selvera1050;

/// <summary>
/// Driver for the Selvera 1050 (the family's model driver: RenviRix.SelveRaEthernetModelDriver).
/// </summary>
public class Selvera1050SpectroDriver(IObjectFactory objectFactory)
    : RenviRix.SelveRaEthernetModelDriver(objectFactory, MasterInstrumentType)
{
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.Selvera1050;

    /// <summary>
    /// This override supplies the one model that GetRealInstrumentTypeAsync accepts.
    /// </summary>
    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public static string DisplayName => MasterInstrumentType.DisplayName;
}
