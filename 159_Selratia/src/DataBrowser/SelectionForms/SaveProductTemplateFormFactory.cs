using Selratia.Biz.Interfaces;

namespace Selratia.DataBrowser.SelectionForms
{
	/// <summary>
	/// Process-wide factory registered by C1WindowsBindings, created once like the selection form
	/// factories beside it.
	/// </summary>
	public class SaveProductTemplateFormFactory : ISaveProductTemplateFormFactory
	{
		public static SaveProductTemplateFormFactory Instance { get; } = new SaveProductTemplateFormFactory();
	}
}
