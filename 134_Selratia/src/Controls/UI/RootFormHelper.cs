/*
 * Adds a detach item and a separator to the system menu of MDI child forms through user32. On the
 * detach command it turns the child into a top-level window with a taskbar button. Also offers a
 * recursive radio-group background patch, a depth-first search for the focused control, and a
 * cached reflective call to the main form's static SetFocus.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors;

namespace Selratia.Controls.UI
{
	public static class RootFormHelper
	{
		private const int WM_SYSCOMMAND = 0x112;
		private const int MF_SEPARATOR = 0x800;
		private const int MF_BYPOSITION = 0x400;
		private const int MF_BYCOMMAND = 0x000;

		private const int IDM_DETACH = 0x7302;
		/// <summary>
		/// Cached after the first successful lookup. While the type cannot be found, every call
		/// repeats the lookup.
		/// </summary>
		private static MethodInfo? setFocusMethod;

		[DllImport("user32.dll")]
		private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

		[DllImport("user32.dll")]
		private static extern bool InsertMenu(IntPtr hMenu, int wPosition, int wFlags, int wIdNewItem, string? lpNewItem);

		[DllImport("user32.dll")]
		private static extern bool RemoveMenu(IntPtr hMenu, int nPosition, int nFlags);


		public static void PatchRadioGroups(Control control)
		{
			if (control is RadioGroup radio && radio.BackColor != Color.Transparent)
			{
				radio.BackColor = Color.Transparent;
			}

			foreach (Control child in control.Controls)
			{
				PatchRadioGroups(child);
			}
		}

		public static void AddToSystemMenu(Form form)
		{
			// Only MDI children get the items. Position 0 puts the localized detach entry first
			// and the separator directly below it.
			if (form.MdiParent != null)
			{
				IntPtr hMenu = GetSystemMenu(form.Handle, false);
				InsertMenu(hMenu, 0, MF_BYPOSITION, IDM_DETACH, Literals.Instance["DETACH"]);
				InsertMenu(hMenu, 1, MF_BYPOSITION | MF_SEPARATOR, 0x7303, string.Empty);
			}
		}

		private static void RemoveFromSystemMenu(IWin32Window form)
		{
			IntPtr hMenu = GetSystemMenu(form.Handle, false);
			RemoveMenu(hMenu, IDM_DETACH, MF_BYCOMMAND);
			RemoveMenu(hMenu, 0x7303, MF_BYCOMMAND);
		}

		public static bool ProcessSystemMenuCommand(Form form, Message msg)
		{
			if (msg.Msg == WM_SYSCOMMAND)
			{
				int wParam = msg.WParam.ToInt32();
				if (wParam == IDM_DETACH)
				{
					RemoveFromSystemMenu(form);
					DetachForm(form);
					return true;
				}
				// For this command the items are removed and re-added, and false is returned so
				// the window still processes the message normally.
				if (wParam == 0xF093)
				{
					RemoveFromSystemMenu(form);
					AddToSystemMenu(form);
				}
			}
			return false;
		}

		private static void DetachForm(Form form)
		{
			// Clearing MdiParent makes the form a top-level window again.
			form.MdiParent = null;
			form.ShowInTaskbar = true;
			form.TransparencyKey = Color.Empty;
		}

		public static void CallSelratiaMainFormSetFocus()
		{
			if (setFocusMethod == null)
			{
				var dialogType = Type.GetType("Selratia.Client.ColibriMainForm,C1");
				if (dialogType != null)
				{
					setFocusMethod = dialogType.GetMethod("SetFocus");
				}
			}

			if (setFocusMethod != null)
			{
				setFocusMethod.Invoke(null, null);
			}
		}

		public static Control? FindFocus(Control.ControlCollection controls)
		{
			Control? result = null;

			// Search is depth-first: a container's children are searched before the container
			// itself, and the loop stops at the first hit. It returns null when nothing has focus.
			for (int i = 0; result == null && i < controls.Count; i++)
			{
				var ctrl = controls[i];
				if (ctrl.Controls.Count > 0)
				{
					result = FindFocus(ctrl.Controls);
				}

				if (result == null
					&& ctrl.CanFocus == true
					&& ctrl.Focused == true)
				{
					result = ctrl;
				}
			}

			return result;
		}
	}
}
