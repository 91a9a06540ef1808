/*
 * Over-black variant of a spectrum, adding nothing to the shared base fields.
 */
namespace Selratia.Produce.Cq.Entities.Spectrum;

public class CQOverblackSpectrum : CQSpectrum
{

}
