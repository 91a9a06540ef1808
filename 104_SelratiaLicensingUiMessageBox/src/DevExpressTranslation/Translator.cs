using DevExpress.XtraEditors.Controls;
using Selratia.Licensing.Localization;

namespace Selratia.Licensing.Ui.MessageBox.DevExpressTranslation
{
    /// <summary>
    /// DevExpress localizer that takes the editors' own texts from the licensing literals, looked
    /// up by the id's name; an id with no literal keeps DevExpress's text.
    /// </summary>
    public class Translator : Localizer
    {
        public override string GetLocalizedString(StringId id)
        {
            return Literals.ResourceManager.GetString(id.ToString(), Literals.Culture) ?? base.GetLocalizedString(id);
        }
    }
}
