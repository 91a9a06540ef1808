/*
 * Hook that gets the current driver just before the helper disposes it.
 */
namespace Selratia.Spectrometer.Legacy.Abstractions;

public interface ISpectroDriverHelperClassAdditionalActionOnDriverClose
{
    void Invoke(ISpectroDriver driver);
}
