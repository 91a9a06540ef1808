namespace Selratia.Admin
{
    /// <summary>
    /// Base form for the dialogs the colorant set administration opens over its editor
    /// (ingredients, calibration samples, expert system, viscosity); they set their own
    /// border style and buttons.
    /// </summary>
    public class PopupForm : BaseForm
    {
    }
}
