/*
 * Applies an enabled, disabled or hidden state to WinForms controls, with an override that forces
 * every control to enabled while Alt is held by a user who has the admin template permission.
 */
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.DbEntities;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Permissions;
using DevExpress.XtraTab;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Recipe
{
	public static class Visibility
	{
		#region public Methods

		public static bool IsCheatVisibility()
		{			
			// Reads the keyboard at call time, so the override lasts only for calls made while Alt
			// is down.
			return ((Control.ModifierKeys & Keys.Alt) == Keys.Alt) 
				&& ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminCmTemplateAllowed);
		}

		public static GUI_ELEMENT_STATE CheatVisibility(GUI_ELEMENT_STATE visibility)
		{
			if (IsCheatVisibility())
			{
				visibility = GUI_ELEMENT_STATE.ENABLED;
			}
			return visibility;
		}

        public static void SetVisibility(Control control, GUI_ELEMENT_STATE visibility)
		{
			if (control == null)
			{
				return;
			}
			visibility = CheatVisibility(visibility);
			// DevExpress tab pages are shown or hidden through PageVisible rather than Visible, so
			// they get their own branch.
			if(control is XtraTabPage xctl)
			{
				switch (visibility)
				{
					case GUI_ELEMENT_STATE.ENABLED: 
						xctl.PageVisible = true;
						control.Enabled = true;
						break;
					case GUI_ELEMENT_STATE.DISABLED:
						xctl.PageVisible = true;
						control.Enabled = false;
						break;
					case GUI_ELEMENT_STATE.HIDDEN: 
						xctl.PageVisible = false;
						control.Enabled = false;
						break;
				}
			}
			else
			{
				// A state outside the three cases leaves the control unchanged.
				switch (visibility)
				{
					case GUI_ELEMENT_STATE.ENABLED:
						control.Visible = true;
						control.Enabled = true;
						break;
					case GUI_ELEMENT_STATE.DISABLED:
						control.Visible = true;
						control.Enabled = false;
						break;
					case GUI_ELEMENT_STATE.HIDDEN:
						control.Visible = false;
						control.Enabled = false;
						break;
				}
			}
		}
		#endregion
	}
}
