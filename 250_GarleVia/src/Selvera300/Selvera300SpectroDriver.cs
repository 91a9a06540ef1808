using Selratia.Framework.DependencyInjection;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selvera300;

/// <summary>
/// Driver for the Selvera Spectro 300 (the family's model driver: RenviRix.SelveRaEthernetModelDriver).
/// </summary>
public class Selvera300SpectroDriver(IObjectFactory objectFactory)
    : RenviRix.SelveRaEthernetModelDriver(objectFactory, MasterInstrumentType)
{
    public static readonly InstrumentType MasterInstrumentType = InstrumentType.Selvera300;

    protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

    public static string DisplayName => MasterInstrumentType.DisplayName;
}
