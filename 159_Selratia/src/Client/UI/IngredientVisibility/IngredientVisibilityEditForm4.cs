/*
 * Shows a grid of ingredient visibility rows for a chosen colorant set and user group, and writes
 * each change back at once. The constructor configures the controls that depend on permissions and
 * caches the name lists for colorant sets and groups. The Load event, and any later change to a
 * lookup or a select-all checkbox, calls UpdateEverything, which rebuilds the grid's data source
 * from IngredientVisibilityDo.Load. Editing a Visibility cell, or using Check all or Uncheck all
 * in the column menu, goes through ValueChanging to IngredientVisibilityDo.Save; the menu items
 * then reload the grid. A static field shares the last chosen colorant set across instances of the
 * form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C5.Windows.Utils;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Constants;
using Selratia.DataLayer.IngredientVisibility;
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Images;
using Selratia.Domain.Tuples.IngredientVisibility;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using Selratia.Localization.Abstractions;

namespace Selratia.Client.UI.IngredientVisibility
{
	public partial class IngredientVisibilityEditForm4 : RootForm2
	{
		/// <summary>
		/// Static, so every instance of the form sees the last colorant set chosen in any instance;
		/// the constructor and UpdateEverything both use it to preselect the lookup.
		/// </summary>
		private static Guid lastUsedColorantSetOid;
		/// <summary>
		/// Filled once in the constructor and never refreshed; the select-all branches of
		/// UpdateEverything loop over its keys, and a lookup by an unknown oid yields a null name.
		/// </summary>
		private readonly Dictionary<Guid, string> colorantSetOidAndName;
		private readonly Dictionary<Guid, string> userGroupOidAndName;
		/// <summary>
		/// True only while the constructor runs, so UpdateEverything does nothing if a lookup event
		/// fires before the name dictionaries below are assigned.
		/// </summary>
		private readonly bool inInit;

		public IngredientVisibilityEditForm4()
		{
			inInit = true;
			InitializeComponent();

			// This event fires while the cell is being edited, before the row object holds the new
			// value, so the handler saves from e.Value.
			gridView.CellValueChanging += GridViewOnCellValueChanging;


			Icon = ImageLoader.Instance.GetAdministrationIcon();

			// When there is no object factory or no permission, the show-all-groups option is
			// unchecked and hidden.
			if (ServiceLocator.ObjectFactory != null
				&& ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ShowAllGroupsAllowed))
			{
				checkEditShowAllGroups.Visible = true;
				checkEditShowAllGroups.Enabled = true;
			}
			else
			{
				checkEditShowAllGroups.Checked = false;
				checkEditShowAllGroups.Visible = false;
				checkEditShowAllGroups.Enabled = false;
			}

			//
			// Default visibility lookup
			//
			if (ServiceLocator.ObjectFactory != null
				&& ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.AdminDbAllowed))
			{
				labelControlDefaultVisibility.Visible = true;

				lookUpEditDefaultVisibility.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("TypeEnum", "DisplayName"));

				var visibilities = IngredientUserGroupVisibility.GetAll();
				lookUpEditDefaultVisibility.Properties.DataSource = new List<IngredientUserGroupVisibility>(visibilities);

				lookUpEditDefaultVisibility.Visible = true;
				lookUpEditDefaultVisibility.Enabled = true;

				// The EditValueChanged handler writes the lookup value back to this same status
				// property, so loading the current value here leaves it unchanged.
				lookUpEditDefaultVisibility.EditValue = ServiceLocator.ObjectFactory.Create<IColibriStatusPoco>().DefaultIngredientUserGroupVisibility;
			}
			else
			{
				labelControlDefaultVisibility.Visible = false;
				lookUpEditDefaultVisibility.Visible = false;
				lookUpEditDefaultVisibility.Enabled = false;
			}

			// Preselects the colorant set from an earlier instance of the form.
			colorantSetLookup.AutoColorantsetId = lastUsedColorantSetOid;

			colorantSetOidAndName = IngredientVisibilityDo.GetColorantSetsWithOidAndName();

			userGroupOidAndName = IngredientVisibilityDo.GetGroupsWithOidAndName();

			inInit = false;
		}

		private void GridViewOnCellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			if (e.Column != gridColumnVisibility)
				return;

			var model = gridView.GetRow(e.RowHandle) as IngredientVisibilityUiModel;
			// A value that is not a bool, or a null value, counts as unchecked.
			var newVisibility = (e.Value as bool?) ?? false;

			ValueChanging(newVisibility, model);
		}

		private void ValueChanging(bool newVisibility, IngredientVisibilityUiModel model)
		{
			// Wraps the single row in a list, so cell edits and the check-all menu items share one
			// save path.
			ValueChanging(newVisibility, new List<IngredientVisibilityUiModel>{model});
		}

		private void ValueChanging(bool newVisibility, List<IngredientVisibilityUiModel> models)
		{
			if (models == null)
				return;

			try
			{
				// The finally block restores the cursor even if Save throws; the exception itself
				// is not caught here.
				Cursor = Cursors.WaitCursor;

				var saveModels = new List<IngredientVisibilitySaveModel>();
				foreach (var model in models)
				{
					// Builds one save record per row from its group, ingredient and colorant set
					// oids, each with the same new visibility.
					var saveModel =  new IngredientVisibilitySaveModel(
						model.UserGroupOid
						, model.IngredientOid
						, model.ColorantSetOid
						, newVisibility
					);
					saveModels.Add(saveModel);
				}

				IngredientVisibilityDo.Save(saveModels);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
			
		}

		private void UpdateEverything()
		{
			if (inInit)
				return;
			try
			{
				Name = Text;

				// Replace columns in lookups with NAME/MEMO.
				userGroupLookup.Properties.Columns[0].Caption = LiteralsResx.NAME;
				colorantSetLookup.Properties.Columns[0].Caption = LiteralsResx.NAME;
				colorantSetLookup.Properties.Columns[1].Caption = LiteralsResx.MEMO;

				if (lastUsedColorantSetOid != Guid.Empty)
					colorantSetLookup.EditValue = lastUsedColorantSetOid;

				// A cleared lookup becomes Guid.Empty, and the name lookups below then yield null.
				var colorantSetId = (Guid?)colorantSetLookup.EditValue ?? Guid.Empty;
				var userGroupOid = (Guid?)userGroupLookup.EditValue ?? Guid.Empty;

				var modelList = new List<IngredientVisibilityUiModel>();
				// Chooses the load scope from the two select-all checkboxes. With neither checked
				// there is one Load call. With all colorant sets and group G, there is one call
				// per cached colorant set; three sets give three calls whose rows are
				// concatenated. With all groups, there is one call per group. With both checked,
				// there is a single Load(null).
				if (!SelectAllColorantSets && !SelectAllUserGroups)
				{
					colorantSetOidAndName.TryGetValue(colorantSetId, out var colorantSetName);
					userGroupOidAndName.TryGetValue(userGroupOid, out var userGroupName);

					var list = IngredientVisibilityDo.Load(
						colorantSetId
						, colorantSetName
						, userGroupOid
						, userGroupName
						, userGroupOid);
					modelList.AddRange(list.Select(IngredientVisibilityEditorService.CreateIngredientVisibilityUiModel));
				}
				else if (SelectAllColorantSets && !SelectAllUserGroups)
				{
					userGroupOidAndName.TryGetValue(userGroupOid, out var userGroupName);

					foreach (var colorantsetOid in colorantSetOidAndName.Keys)
					{
						colorantSetOidAndName.TryGetValue(colorantsetOid, out var colorantsetName);

						var list = IngredientVisibilityDo.Load(
							colorantsetOid
							, colorantsetName
							, userGroupOid
							, userGroupName
							, userGroupOid);

						modelList.AddRange(list.Select(IngredientVisibilityEditorService.CreateIngredientVisibilityUiModel));
					}
				}
				else if (!SelectAllColorantSets && SelectAllUserGroups)
				{
					colorantSetOidAndName.TryGetValue(colorantSetId, out var colorantSetName);

					foreach (var userGroup in userGroupOidAndName.Keys)
					{
						userGroupOidAndName.TryGetValue(userGroup, out var userGroupName);

						var list = IngredientVisibilityDo.Load(
							colorantSetId
							, colorantSetName
							, userGroup
							, userGroupName
							, userGroup);

						modelList.AddRange(list.Select(IngredientVisibilityEditorService.CreateIngredientVisibilityUiModel));
					}
				}
				else
				{
					try
					{
						// Only this branch, which loads every row, shows the wait cursor.
						Cursor = Cursors.WaitCursor;
						var list = IngredientVisibilityDo.Load(null);
						modelList.AddRange(list.Select(IngredientVisibilityEditorService.CreateIngredientVisibilityUiModel));
					}
					finally
					{
						Cursor = Cursors.Default;
					}
				}

				// Assigned last, so a failed load leaves the previous rows in place;
				// UpdateGridElements depends on this being a List of IngredientVisibilityUiModel.
				gridControl.DataSource = modelList;
			}
			catch (Exception e)
			{
				// Load errors are logged and shown to the user rather than rethrown.
				ServiceLocator.ObjectFactory.Create<IColibriLogger>().Error("Loading failed in ingredient visibility edit form.", e);
				MessageBoxHelper.Instance.Error(e.Message);
			}

		}

		private void colorantSetLookup_EditValueChanged(object sender, EventArgs e)
		{
			// A cleared lookup (null EditValue) is stored as Guid.Empty.
			lastUsedColorantSetOid = (Guid?)colorantSetLookup.EditValue ?? Guid.Empty;
			UpdateEverything();
		}

		private void userGroupLookup_EditValueChanged(object sender, EventArgs e)
		{
			UpdateEverything();
		}

		private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			if (e.Column == gridColumnColorPreview)
			{
				DevExpressHelperWin.DrawColorPreview(e);
			}
		}

		private void checkEditAllGroups_CheckedChanged(object sender, EventArgs e)
		{
			// Only passes the flag to the lookup; the grid is not reloaded here.
			userGroupLookup.ShowAllGroups = checkEditShowAllGroups.Checked;
		}

		private void IngredientVisibilityEditForm4_Load(object sender, EventArgs e)
		{
			// Keeps the designer from running data loads.
			if (!DesignMode)
			{
				UpdateEverything();
			}
		}

		private void gridView_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
		{
		}

		private void lookUpEditDefaultVisibility_EditValueChanged(object sender, EventArgs e)
		{
			// The lookup is disabled without the admin permission, and a null or other value is
			// ignored, so only a real visibility choice reaches the status object.
			if (!lookUpEditDefaultVisibility.Enabled)
				return;

			if(lookUpEditDefaultVisibility.EditValue is not IngredientUserGroupVisibility value)
				return;
			
			ServiceLocator.ObjectFactory.Create<IColibriStatusPoco>().DefaultIngredientUserGroupVisibility = value;

		}

		private void checkEditSelectAllGroups_CheckedChanged(object sender, EventArgs e)
		{
			// Toggles instead of copying Checked, so the lookup stays the opposite of the checkbox
			// only while both start in step and nothing else changes Enabled.
			userGroupLookup.Enabled = !userGroupLookup.Enabled;
			UpdateEverything();
		}

		private void checkEditSelectAllColorantSets_CheckedChanged(object sender, EventArgs e)
		{
			colorantSetLookup.Enabled = !colorantSetLookup.Enabled;
			UpdateEverything();
		}

		private bool SelectAllColorantSets => checkEditSelectAllColorantSets.Checked;

		private bool SelectAllUserGroups => checkEditSelectAllGroups.Checked;

		/// <summary>
		/// Adds Check all and Uncheck all only to the header menu of the column bound to the
		/// Visibility field.
		/// </summary>
		private void gridView_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
		{
			//Popup menu was not for a column, return early.
			if (e.MenuType != DevExpress.XtraGrid.Views.Grid.GridMenuType.Column)
				return;

			//If there is no column we do nothing.
			if (e.Menu is not DevExpress.XtraGrid.Menu.GridViewColumnMenu item || item.Column == null)
				return;

			//Visibility
			if (item.Column.FieldName != "Visibility")
				return;

			item.Items.Add(CreateCheckAllItem(LiteralsResx.CHECK_ALL, item.Column));
			item.Items.Add(CreateUnCheckAllItem(LiteralsResx.UNCHECK_ALL, item.Column));
		}

		private DevExpress.Utils.Menu.DXMenuItem CreateCheckAllItem(string caption, DevExpress.XtraGrid.Columns.GridColumn column)
		{
			// The click handler acts on every row of the grid's data source, including rows hidden
			// by a filter, not only on the tagged column.
			return new DevExpress.Utils.Menu.DXMenuItem(caption, OnCheckAllItemClick) { Tag = column.Name };
		}

		private void OnCheckAllItemClick(object sender, EventArgs e)
		{
			UpdateGridElements(true);
		}

		private DevExpress.Utils.Menu.DXMenuItem CreateUnCheckAllItem(string caption, DevExpress.XtraGrid.Columns.GridColumn column)
		{
			return new DevExpress.Utils.Menu.DXMenuItem(caption, OnUnCheckAllItemClick) { Tag = column.Name };
		}

		private void OnUnCheckAllItemClick(object sender, EventArgs e)
		{
			UpdateGridElements(false);
		}

		private void UpdateGridElements(bool newVisibility)
		{
			// Before the first load, or if the data source is some other type, nothing happens.
			if (gridControl.DataSource is not List<IngredientVisibilityUiModel> models)
				return;

			ValueChanging(newVisibility, models);

			// Reloads from the store so the grid shows the saved values.
			UpdateEverything();
		}
	}
}
