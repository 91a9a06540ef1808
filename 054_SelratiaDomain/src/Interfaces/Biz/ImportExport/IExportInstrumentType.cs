/*
 * Gives the instrument type through a method that returns the Spectrometer abstractions enum.
 */
namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportInstrumentType
{
    Selratia.Spectrometer.Abstractions.Constants.InstrumentType GetInstrumentType();
}
