/*
 * Sets a device's standards from any source that exposes standard spectra.
 */
namespace Selratia.Domain.Interfaces.Services.Spectro;

public interface ICanSetStandardsOnSpectroDevice
{
  void SetStandards(IHasStandardSpectra hasStandardSpectra);
}
