/*
 * Finds, creates and drives BarDockKeeper rows, one per bar dock, form and user. Save and Restore
 * both build the key from the dock's form, the dock's parent and the current user's id, then hand
 * the work to the matching keeper. Docks tagged "NoStateRestauration" are ignored by both. Saving
 * can be switched off through SaveBarDockSettings, which Restore does not consult.
 */
using System.Text;

using DevExpress.XtraBars;

using Selratia.Biz.Datasets;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.BusinessObject
{
	/// <summary>
	/// Represents a set of BarDockKeeper business objects.
	/// <para></para>Note that all methods that need to parse the DataTable field collumns
	/// en to convert them in a strongly typed object with its properties are considered obsolete
	/// because of poor performance.
	/// <para></para>This is especifically true for methods which return an IList or a BarDockKeeperSet.
	/// </summary>
	public class BarDockKeeperSet : BaseSet<UIFormsDS, UIFormsDS.BarDockKeeperDataTable, UIFormsDS.BarDockKeeperRow, BarDockKeeperSet, BarDockKeeper>
	{
		/// <summary>
		/// Set to true in the constructor; when false, Save skips every dock.
		/// </summary>
		private bool saveBarDockSettings;

		internal BarDockKeeperSet(UIFormsDS.BarDockKeeperDataTable barDockKeeperDataTable, UIFormsBO parentBo)
			: base(barDockKeeperDataTable, parentBo)
		{
			this.saveBarDockSettings = true;
		}

		public bool SaveBarDockSettings
		{
			get
			{
				return saveBarDockSettings;
			}
			set
			{
				saveBarDockSettings = value;
			}
		}

		/// <summary>
		/// The key joins three parts with underscores: the form name (or its text when the name is
		/// empty), the parent name (or its text) and the user id, e.g. "MainForm_topPanel_u7".
		/// Returns null when there is no user state, when the user id is empty, or when no form is
		/// found for the dock.
		/// </summary>
		protected static string GetPkFromBarDock(BarDockControl barDockControl)
		{
			var userState = ServiceLocator.ObjectFactory?.Create<IUserState>();
			if (userState is null || string.IsNullOrEmpty(userState.GetUserId()))
			{
				return null;
			}

			StringBuilder pkStr = new StringBuilder(100);

			var form = barDockControl?.Manager?.Form?.FindForm();

			if (form is null) return null;

			pkStr.Append(form.Name.Length > 0 ? form.Name : form.Text);
			pkStr.Append("_");
			pkStr.Append(barDockControl.Parent.Name.Length > 0 ? barDockControl.Parent.Name : barDockControl.Parent.Text);
			pkStr.Append("_");
			pkStr.Append(userState.GetUserId());

			string pk = pkStr.ToString();
			return pk;
		}

		public BarDockKeeper GetOrAdd(BarDockControl barDockControl)
		{
			// A null key means there is no user or no form, so nothing is returned or stored.
			string pk = GetPkFromBarDock(barDockControl);
			if (!string.IsNullOrEmpty(pk))
			{
				BarDockKeeper barDockKeeper = Instance(pk);
				if (barDockKeeper == null)
				{
					barDockKeeper = new BarDockKeeper(this);
					// The key is written both to the fullNameBar column and to PrimaryKey.
					barDockKeeper.DataRow.fullNameBar = pk;
					barDockKeeper.PrimaryKey = pk;
				}
				return barDockKeeper;
			}
			return null;
		}

		public void Save(BarDockControl barDockControl)
		{
			if ((barDockControl.Tag is string && (string)barDockControl.Tag == "NoStateRestauration"))
			{
				return;
			}

			if (saveBarDockSettings)
			{
				BarDockKeeper barDockKeeper = GetOrAdd(barDockControl);

				if (barDockKeeper != null)
				{
					barDockKeeper.Save(barDockControl);
				}
			}
		}

		public void Restore(BarDockControl barDockControl, RESTORE_PHASE restorePhase)
		{
			if ((barDockControl.Tag is string && (string)barDockControl.Tag == "NoStateRestauration"))
			{
				return;
			}

			// Only an existing row is used, so a dock that was never saved has no keeper and keeps
			// its designed layout.
			string pk = GetPkFromBarDock(barDockControl);
			if (!string.IsNullOrEmpty(pk))
			{
				BarDockKeeper barDockKeeper = Instance(pk);
				barDockKeeper?.Restore(barDockControl, restorePhase);
			}
		}
	}
}
