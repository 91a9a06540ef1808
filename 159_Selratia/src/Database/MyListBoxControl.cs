/*
 * Subclasses the DevExpress list box so that each binding-manager update deselects the current
 * index.
 */
using DevExpress.XtraEditors;

 namespace Selratia.Database 
{
	public class MyListBoxControl : ListBoxControl
	{
		protected override void UpdateBindingManager()
		{
			base.UpdateBindingManager ();
			base.SetSelected(base.SelectedIndex, false);
		}
	}
}
