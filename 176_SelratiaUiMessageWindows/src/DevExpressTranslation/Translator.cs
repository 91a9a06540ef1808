using DevExpress.XtraEditors.Controls;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Message.DevExpressTranslation
{
	/// <summary>
	/// DevExpress localizer that takes the editors' own texts from the program's literals, looked up
	/// by the id's name; an id with no literal keeps DevExpress's text.
	/// </summary>
	public class Translator : Localizer
	{
		public override string GetLocalizedString(StringId id)
		{
			var name = id.ToString();
			var literal = Literals.Instance.GetLiteral(name);
			// GetLiteral hands the key back when it has no entry for it.
			return literal == name ? base.GetLocalizedString(id) : literal;
		}
	}
}
