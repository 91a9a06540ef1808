using System;
using System.Drawing;
using System.Windows.Forms;

using Selratia.Biz.Datasets;
using Selratia.Framework;
using ObriLin.CefGlue.WinForms.EmbeddedBrowser;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// Represents a row of FormKeeper table. This table stores
	/// information to restore the position, size and state of forms.
	/// Identification for a FormKeeper row belongs to
	/// the formName field value.
	/// </summary>
	public class FormKeeper : Base<UIFormsDS, UIFormsDS.FormKeeperDataTable, UIFormsDS.FormKeeperRow, FormKeeperSet, FormKeeper>
	{
		private FormKeeper()
		{
		}

		public FormKeeper(FormKeeperSet parentSet)
			: base(parentSet.DataTable.NewFormKeeperRow(), parentSet)
		{
		}

		public FormKeeper(UIFormsDS.FormKeeperRow FormKeeperRow, FormKeeperSet parentSet)
			: base(FormKeeperRow, parentSet)
		{
		}

		/// <summary>
		/// Values are stored as short, so coordinates and sizes outside the short range wrap.
		/// </summary>
		public void Save(Form form)
		{
			dataRow.windowState = (short)form.WindowState;
			if (form.WindowState != FormWindowState.Normal)
			{
				//en caso que el formulario se encuentre maximizado, se persisten los datos
				//del ultimo estado guardado
				Rectangle restoreBounds = form.RestoreBounds;
				dataRow.locationX = (short)restoreBounds.X;
				dataRow.locationY = (short)restoreBounds.Y;
				dataRow.sizeWidth = (short)restoreBounds.Width;
				dataRow.sizeHeight = (short)restoreBounds.Height;
				if (form.WindowState == FormWindowState.Minimized)
				{
					//si el formulario se encuentra minimizado se restablece por defecto como estado normal
					dataRow.windowState = (short)FormWindowState.Normal;
				}
			}
			else
			{
				//la posicion se guarda relativa al origen de la pantalla donde se encuentra el formulario
				Point origin = GetFormScreenOrigin(form);
				dataRow.locationX = (short)(form.Left - origin.X);
				dataRow.locationY = (short)(form.Top - origin.Y);
				dataRow.sizeWidth = (short)form.Width;
				dataRow.sizeHeight = (short)form.Height;
			}
		}

		public void Restore(Form form, RESTORE_PHASE restorePhase)
		{
			if (restorePhase == RESTORE_PHASE.LOAD)
			{
				Rectangle workingRectangle = Rectangle.Empty;
				// Top-level forms are fitted to the whole virtual screen; MDI children are fitted
				// to the MdiClient area, with its position taken as 0,0.
				if (form.MdiParent is null)
				{
					workingRectangle = SystemInformation.VirtualScreen;
				}
				else
				{
					for (int i = 0; i < form.MdiParent.Controls.Count && workingRectangle == Rectangle.Empty; i++)
					{
						if (form.MdiParent.Controls[i] is MdiClient)
						{
							workingRectangle = new Rectangle(form.MdiParent.Controls[i].Location, form.MdiParent.Controls[i].Size);
							workingRectangle.X = 0;
							workingRectangle.Y = 0;
						}
					}
					// when the MdiClient is not displayed, it is not found in the Controls collection
					if (workingRectangle == Rectangle.Empty)
					{
						// Fallback size estimate: the parent's client size with a fixed 6 by 65
						// pixel margin taken off.
						workingRectangle = new Rectangle(form.MdiParent.Location, form.MdiParent.ClientSize);
						workingRectangle.Width -= 6;
						workingRectangle.Height -= 65;
					}
				}

				#region displacement-to-current-screen solution
				// The saved relative position is moved onto the screen of the embedded browser,
				// e.g. saved 180 on a browser screen starting at 1920 becomes 2100.
				Point origin = GetColibriScreenOrigin();
				dataRow.locationX += (short)origin.X;
				dataRow.locationY += (short)origin.Y;
				#endregion
				//ajuste de posición y dimensiones para evitar coincidencia con barras de tareas y menus del sistema operativo
				dataRow.sizeWidth = (short)Math.Min(dataRow.sizeWidth, workingRectangle.Width);
				dataRow.sizeHeight = (short)Math.Min(dataRow.sizeHeight, workingRectangle.Height);

				dataRow.locationX = (short)Math.Min(dataRow.locationX, workingRectangle.Width - dataRow.sizeWidth + workingRectangle.X);
				dataRow.locationX = Math.Max(dataRow.locationX, (short)workingRectangle.X);

				dataRow.locationY = (short)Math.Min(dataRow.locationY, workingRectangle.Height - dataRow.sizeHeight + workingRectangle.Y);
				dataRow.locationY = Math.Max(dataRow.locationY, (short)workingRectangle.Y);
				
				form.Location = new Point(dataRow.locationX, dataRow.locationY);
				// Only sizable forms get their stored size back; fixed borders keep their designed
				// size.
				if (form.FormBorderStyle == FormBorderStyle.Sizable || form.FormBorderStyle == FormBorderStyle.SizableToolWindow)
				{
					form.Size = new Size(dataRow.sizeWidth, dataRow.sizeHeight);
				}
			}
			else if (restorePhase == RESTORE_PHASE.SHOWN)
			{
				// The window state is applied after showing, so the bounds set before showing
				// become its restore bounds.
				form.WindowState = (FormWindowState)Enum.ToObject(typeof(FormWindowState), dataRow.windowState);
			}
		}

		/// <summary>
		/// When embedding the Cef browser in Colibri, the Cef window becomes the origin point
		/// for any screen positioning of any embedded window, with its own form (embedded browser)
		/// being the full screen and occupying the upper left corner of the screen.
		/// Hence, when calculating the form position we need to displace the position to the new screen origin.
		/// </summary>
		public static Point GetColibriScreenOrigin()
		{
			foreach (var form in Application.OpenForms)
			{
				if (form is RamphastosCefForm)
				{
					return Screen.FromControl(form as RamphastosCefForm).Bounds.Location;
				}
			}

			return new Point(0, 0);
		}

		private static Point GetFormScreenOrigin(Form form)
		{
			return Screen.FromPoint(form.Location).Bounds.Location;
		}
	}
}
