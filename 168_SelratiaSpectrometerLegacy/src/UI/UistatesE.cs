using static Selratia.Spectrometer.Legacy.Biz.SpectroStatePersistenceConstants;

namespace Selratia.Spectrometer.Legacy.UI
{
  /// <summary>
  /// The spectrometer states as the screens compare them with <see cref="Biz.SpectroController.SpectroState"/>,
  /// which hands the stored <see cref="SpectroState"/> out as its number.
  /// </summary>
  public static class UistatesE
  {
    /// <summary>
    /// An instrument was chosen and its driver loaded.
    /// </summary>
    public const int configured = (int)SpectroState.Configured;
  }
}
