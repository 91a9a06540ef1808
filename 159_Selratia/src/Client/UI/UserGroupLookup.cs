/*
 * Provides a drop-down editor that lists user groups by name and whose value is the group's OID.
 * Outside the designer, loading calls UpdateItems. UpdateItems sets up the Name column once,
 * refills the dataset through UserGroupDO and binds the name-sorted view. ApplyRowFilter then
 * narrows the view to the current user's groups unless ShowAllGroups is set. If the selection is
 * empty or filtered out, it picks the folder-access default group, or else the first visible group
 * with a message.
 */
using System;
using System.ComponentModel;
using System.Data;
using DevExpress.XtraEditors.Controls;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Extensions;
using Selratia.Localization.Abstractions;

using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.UI
{
	public class UserGroupLookup : DevExpress.XtraEditors.LookUpEdit
	{
		/// <summary>
		/// Created lazily by the first UpdateItems call and reused for every later refresh.
		/// </summary>
		protected Selratia.DataLayer.UserGroupDO userGroupDO;

		protected readonly Selratia.Biz.Datasets.UserGroupDS UserGroupDS;
		protected readonly DataView UserGroupDv;

		protected bool showAllGroups;

		public UserGroupLookup()
		{
			UserGroupDS = new Selratia.Biz.Datasets.UserGroupDS();
			// Sorting by name makes row 0, the fallback selection in ApplyRowFilter, the
			// alphabetically first visible group.
			UserGroupDv = new DataView(UserGroupDS.ColibriUserGroup);
			UserGroupDv.Sort = "Name Asc";
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();
			if (DesignMode)
			{
				return;
			}
			UpdateItems();
		}

		[DefaultValue(false)]
		public bool ShowAllGroups
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return showAllGroups;
			}
			set
			{
				// Assigning the current value returns early, so filtering and default selection
				// only rerun on a real change.
				if (showAllGroups == value)
				{
					return;
				}
				showAllGroups = value;
				ApplyRowFilter();
			}
		}

		private void ApplyRowFilter()
		{
			// With no filter, every loaded group is shown and the current selection is left as it
			// is.
			if (showAllGroups)
			{
				UserGroupDv.RowFilter = null;
				return;
			}

			object currentSelection = EditValue;
			var builder = new System.Text.StringBuilder();
			// Without an object factory the previous filter stays in place and no default
			// selection is made.
			if (ServiceLocator.ObjectFactory != null)
			{
				var userGroupOids = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserGroups();
				int count = 0;
				if (userGroupOids != null)
				{
					// Each OID becomes one equality clause joined by OR; for groups A and B the
					// filter reads ColibriUserGroup_OID = 'A' OR ColibriUserGroup_OID = 'B'.
					foreach (Guid guid in userGroupOids)
					{
						if (count > 0)
						{
							builder.Append(" OR ");
						}
						builder.Append("ColibriUserGroup_OID = '");
						builder.Append(guid.ToString());
						builder.Append("'");
						count++;
					}
				}
				if (builder.Length > 0)
				{
					UserGroupDv.RowFilter = builder.ToString();
				}
				else
				{
					// A condition that is never true hides every row when the user has no groups,
					// instead of leaving the view unfiltered.
					UserGroupDv.RowFilter = "1 = 2";
				}
				// The selection captured before the filter changed is checked against the new
				// view, and an empty or hidden selection is replaced.
				if (currentSelection == null || !IsGroupAvailable(currentSelection))
				{
					var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
					Guid folderAccessGroupOid = userState.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());

					//find the Default group first
					if (IsGroupAvailable(folderAccessGroupOid))
					{
						EditValue = folderAccessGroupOid;
					}
					else if (UserGroupDv.Count > 0)
					{
						// Only this fallback informs the user; picking the folder-access default
						// group above happens silently.
						EditValue = UserGroupDv[0]["ColibriUserGroup_OID"];
						MessageBoxHelper.Instance.Information(string.Format(Literals.Instance.GetLiteral("DefaultUserGroupSelected"), UserGroupDv[0]["Name"]));
					}
				}
			}
		}

		/// <summary>
		/// Linear scan of the filtered view; groupId is cast to Guid, so it must hold a Guid.
		/// </summary>
		private bool IsGroupAvailable(object groupId)
		{
			var isGroupAvailable = false;
			foreach (DataRowView row in UserGroupDv)
			{
				if ((System.Guid)row["ColibriUserGroup_OID"] == (System.Guid)groupId)
				{
					isGroupAvailable = true;
					break;
				}
			}

			return isGroupAvailable;
		}

		protected void UpdateItems()
		{
			if (Enabled)
			{
				SuspendLayout();
				// Columns and member bindings are added only on the first call, so repeated
				// refreshes do not stack duplicate Name columns.
				if (Properties.Columns.Count == 0)
				{
					Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] 
					{
						new LookUpColumnInfo("Name","Name", 200, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending)
					}
						);
					this.Properties.DisplayMember = "Name";
					this.Properties.ValueMember = "ColibriUserGroup_OID";
				}
				if (userGroupDO == null)
				{
					userGroupDO = new Selratia.DataLayer.UserGroupDO();
				}
				// The dataset is emptied before refilling, so rows from an earlier load do not
				// remain.
				UserGroupDS.Clear();
				userGroupDO.GetUserGroups(UserGroupDS);
				this.Properties.DataSource = UserGroupDv;
				// Filtering runs after binding, so default selection works on the freshly loaded
				// rows.
				ApplyRowFilter();
				ResumeLayout();
			}
			else
			{
				// A disabled editor is unbound and offers no list.
				this.Properties.DataSource = null;
			}
		}

		public string SelectedGroupName
		{
			get
			{
				// EditValue must hold a Guid when this is read; an OID missing from the dataset
				// yields an empty string.
				Guid selectedGroupOid = (Guid)EditValue;
				Selratia.Biz.Datasets.UserGroupDS.ColibriUserGroupRow selectedGroupRow = this.UserGroupDS.ColibriUserGroup.FindByColibriUserGroup_OID(selectedGroupOid);
				if (selectedGroupRow != null)
				{
					return selectedGroupRow.Name;
				}
				else
				{
					return "";
				}
			}
		}
	}
}
