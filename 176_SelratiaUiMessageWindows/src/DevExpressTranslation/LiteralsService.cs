using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Selratia.Ui.Message.DevExpressTranslation
{
	/// <summary>
	/// Keeps translation away from what a form's resources hold for the program rather than for the
	/// reader. Used by the dispenser, the colorant set administration and the classic client.
	/// </summary>
	public static class LiteralsService
	{
		/// <summary>
		/// A look-up edit's columns name the data fields they show; a translated resource set must not
		/// rename them. Each column of the given look-up edits gets back the field name the owner's
		/// neutral resources give it (the designer writes nine resource entries per column, the field
		/// name first); the captions stay translated. Called after InitializeComponent.
		/// </summary>
		public static void UntranslateLookUpEdits(Control owner, params LookUpEdit[] lookUpEdits)
		{
			var resources = new ComponentResourceManager(owner.GetType());
			foreach (var lookUpEdit in lookUpEdits)
			{
				var columns = lookUpEdit.Properties.Columns;
				for (int i = 0; i < columns.Count; i++)
				{
					var key = lookUpEdit.Name + ".Properties.Columns" + (i == 0 ? "" : (i * 9).ToString(CultureInfo.InvariantCulture));
					string fieldName;
					try
					{
						fieldName = resources.GetObject(key, CultureInfo.InvariantCulture) as string;
					}
					catch (System.Resources.MissingManifestResourceException)
					{
						// The owner has no resources of its own: nothing was translated.
						return;
					}
					if (!string.IsNullOrEmpty(fieldName))
					{
						columns[i].FieldName = fieldName;
					}
				}
			}
		}
	}
}
