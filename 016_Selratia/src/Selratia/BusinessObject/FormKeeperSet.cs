/*
 * Persists and restores a whole form. The form's own bounds and state go through a FormKeeper row
 * keyed by the form's name, and the splitters, grids and bar docks inside it go through the
 * sibling keeper sets of the parent UIFormsBO. Save walks the control tree first, then updates the
 * form row, then writes everything to the default file. Restore applies the form row, then walks
 * the control tree, then shifts the form by a screen offset when it had no saved row.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

using Selratia.Biz.Datasets;
using Selratia.Framework;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// Represents a set of FormKeeper business objects.
	/// </summary>
	public class FormKeeperSet : BaseSet<UIFormsDS, UIFormsDS.FormKeeperDataTable, UIFormsDS.FormKeeperRow, FormKeeperSet, FormKeeper>
	{
		internal FormKeeperSet(UIFormsDS.FormKeeperDataTable formKeeperDataTable, BaseBO<UIFormsDS> parentBo)
			: base(formKeeperDataTable, parentBo)
		{
		}

		protected static string GetPkFromForm(Form form)
		{
			// The name is preferred; the text is used only when the name is empty.
			return form.Name.Length > 0 ? form.Name : form.Text;
		}

		public FormKeeper GetOrAdd(Form form)
		{
			string pk = GetPkFromForm(form);
			FormKeeper formKeeper = Instance(pk);
			if (formKeeper == null)
			{
				formKeeper = new FormKeeper(this);
				formKeeper.DataRow.formName = pk;
				formKeeper.PrimaryKey = pk;
			}
			return formKeeper;
		}

		public void Save(Form form)
		{
			SaveControlContents(form);
			GetOrAdd(form).Save(form);
			((UIFormsBO)parentBO).SaveToDefaultFile();
		}

		protected void SaveControlContents(Control baseControl)
		{
			// A hidden or disabled control is skipped together with its whole subtree.
			if (baseControl.Visible && baseControl.Enabled)
			{
				foreach (Control innerControl in baseControl.Controls)
				{
					SaveControlContents(innerControl);
				}
				// The children are already saved above, so this tag excludes only this control
				// itself, not its children.
				if (!(baseControl.Tag is string && (string)baseControl.Tag == "NoStateRestauration"))
				{
					if (baseControl is SplitContainerControl)
					{
						((UIFormsBO)parentBO).SplitterKeeperSet.Save((SplitContainerControl)baseControl);
					}
					else if (baseControl is SplitContainer)
					{
						((UIFormsBO)parentBO).SplitterKeeperSet.Save((SplitContainer)baseControl);
					}
					else if (baseControl is SplitterControl)
					{
						((UIFormsBO)parentBO).SplitterKeeperSet.Save((SplitterControl)baseControl);
					}
					else if (baseControl is GridControl)
					{
						((UIFormsBO)parentBO).GridKeeperSet.Save((GridControl)baseControl);
					}
					else if (baseControl is BarDockControl)
					{
						((UIFormsBO)parentBO).BarDockKeeperSet.Save((BarDockControl)baseControl);
					}
				}
			}
		}

		protected void RestoreControlContents(Control baseControl, RESTORE_PHASE restorePhase)
		{
			// Unlike saving, this tag excludes the whole subtree, and visibility is not checked.
			if (!(baseControl.Tag is string && (string)baseControl.Tag == "NoStateRestauration"))
			{
				foreach (Control innerControl in baseControl.Controls)
				{
					RestoreControlContents(innerControl, restorePhase);
				}
				if (baseControl is SplitContainerControl)
				{
					((UIFormsBO)parentBO).SplitterKeeperSet.Restore((SplitContainerControl)baseControl, restorePhase);
				}
				else if (baseControl is SplitContainer)
				{
					((UIFormsBO)parentBO).SplitterKeeperSet.Restore((SplitContainer)baseControl, restorePhase);
				}
				else if (baseControl is SplitterControl)
				{
					((UIFormsBO)parentBO).SplitterKeeperSet.Restore((SplitterControl)baseControl, restorePhase);
				}
				else if (baseControl is GridControl)
				{
					((UIFormsBO)parentBO).GridKeeperSet.Restore((GridControl)baseControl, restorePhase);
				}
				else if (baseControl is BarDockControl)
				{
					((UIFormsBO)parentBO).BarDockKeeperSet.Restore((BarDockControl)baseControl, restorePhase);
				}
			}
		}
		
		public void Restore(Form form, RESTORE_PHASE restorePhase)
		{
			Point origin = new Point(0, 0);
			FormKeeper formKeeper = Instance(GetPkFromForm(form));
			if (formKeeper != null)
			{
				formKeeper.Restore(form, restorePhase);
			}
			else if(restorePhase == RESTORE_PHASE.LOAD)
			{
				#region displacement-to-current-screen solution
				// With no saved row, a form opened in the LOAD phase is moved onto the embedded
				// browser's screen. For example, a browser screen at (1920,0) and a form at
				// (100,100) on the primary screen give (2020,100). A form already on that screen
				// is not moved.
				origin = FormKeeper.GetColibriScreenOrigin();
				if(Screen.FromPoint(form.Location).Bounds.Location == origin)
				{
					//The target origin is the point closer to the new origin
					//This is the final touch of the workaround to move every window inside
					//the screen the embedded browser belongs to.
					origin.X = 0;
					origin.Y = 0;
				}
				#endregion
			}
			
			#region displacement-to-current-screen solution
			RestoreControlContents(form, restorePhase);
			// With a saved row the offset stays at (0,0), since FormKeeper.Restore already adds
			// the browser screen origin.
			form.Left += origin.X;
			form.Top += origin.Y;
			#endregion
		}
	}
}
