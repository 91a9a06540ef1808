/*
 * Edits the per-ingredient prices and tint strengths of one colorant set for one user group in a
 * grid, and can copy, export or import them. Setting ShowCosts or ShowTintStrengths, loading the
 * form, changing a lookup, or importing all call UpdateEverything. It loads the set into
 * colorantSetBo, fills missing values, shows factors as percent and prices in the chosen cost
 * unit. SaveEverything reverses those display conversions before saving, so every save must run
 * before the next reload. The inInit flag, the static last-used colorant set id and the cost unit
 * in UserSettings are shared across these steps.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using C5.Windows.Utils;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.Datasets;
using Selratia.Biz.LocalSettings.Windows;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataImport.ImportExport;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Ui.Message.DevExpressTranslation;
using Selratia.Ui.Message.Windows;

namespace Selratia.Client.UI
{
	public class PriceListEditForm : RootForm2
	{
		/// <summary>
		/// Both flags stay null until their property is set, and UpdateEverything does nothing
		/// while both are null. Nullable .Value throws on null, so reading ShowCosts or
		/// ShowTintStrengths before setting them throws.
		/// </summary>
		private bool? showCosts;
		private bool? showTintStrengths;
		private ColorantSetBO colorantSetBo;
		/// <summary>
		/// True while UpdateEverything rebuilds the grid, so setting the radio group's value there
		/// does not trigger a second price conversion in
		/// radioGroupWeightVolume_SelectedIndexChanged.
		/// </summary>
		private bool inInit;

		// Der letzte vom User aktivierte Colorantset wird in dieser Variablen gehalten,
		// damit er beim Anzeigen der Form wieder aktiviert wird
		private static Guid lastUsedColorantsetOid;

		private System.ComponentModel.IContainer components;
		private ColorantSetLookup colorantSetLookup;
		private DevExpress.XtraEditors.SimpleButton buttonOK;
		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private DevExpress.XtraGrid.GridControl gridControl;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorPreview;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnIngredientName;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnLocalPrice;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnDefaultPrice;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnUseDefault;
		private UserGroupLookup userGroupLookup;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnTintStrength;
		private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEditTintStrength;
		private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEditLocalPrice;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEditUseDefault;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnIngredientType;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnColorGroup;
		private DevExpress.XtraEditors.CheckEdit checkEditAllGroups;
		private DevExpress.XtraEditors.SimpleButton buttonCopyToClipboard;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnItemNumber;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnProductCode;
		private DevExpress.XtraEditors.RadioGroup radioGroupWeightVolume;
		private DevExpress.XtraEditors.LabelControl labelCostUnit;
		private DevExpress.XtraEditors.SimpleButton buttonExportXML;
		private DevExpress.XtraEditors.SimpleButton buttonImportXML;
		private DevExpress.XtraEditors.CheckEdit checkEditApplyToAllColorantSets;

		public PriceListEditForm()
		{
			// Assigned before InitializeComponent because nothing in the form may call GetLiteral
			// before lit is set.
			lit = Literals.Instance;

			InitializeComponent();

			LiteralsService.UntranslateLookUpEdits(this, colorantSetLookup);
			LiteralsService.UntranslateLookUpEdits(this, userGroupLookup);

			gridColumnIngredientType.DisplayFormat.FormatType = DevExpress.Utils.FormatType.None;
			gridColumnIngredientType.DisplayFormat.Format = new IngredientTypeFormatter();

			gridColumnColorGroup.DisplayFormat.FormatType = DevExpress.Utils.FormatType.None;
			gridColumnColorGroup.DisplayFormat.Format = new ColorGroupFormatter();

			//Looks
			Icon = ImageLoader.Instance.GetAdministrationIcon();
			// The all-groups checkbox is unchecked and hidden when no object factory exists or the
			// current principal lacks ShowAllGroupsAllowed.
			if (ServiceLocator.ObjectFactory == null || !ClaimsPrincipalExtensions.HasColibriPermission(ServiceLocator.ObjectFactory.Create<IUserState>().Principal, Permission.ShowAllGroupsAllowed))
			{
				checkEditAllGroups.Checked = false;
				checkEditAllGroups.Visible = false;
				checkEditAllGroups.Enabled = false;
			}

			// Falls beim letzten Aufruf ein ColorantSet ausgewählt wurde,
			// dann soll dieser beim nächsten Start vorausgewählt sein.
			colorantSetLookup.AutoColorantsetId = lastUsedColorantsetOid;
		}

		private readonly Literals lit;

		/// <summary>
		/// Reloads colorantSetBo from the database for the selected colorant set and user group,
		/// and converts it for display. Any unsaved edits in colorantSetBo are discarded here.
		/// </summary>
		private void UpdateEverything()
		{
			// A null flag is never equal to false, so a still-unset flag leaves its columns
			// visible. When costs are shown, the costs title set below overwrites the tint
			// strength title.
			if (showCosts.HasValue || showTintStrengths.HasValue)
			{
				inInit = true;

				if (showTintStrengths == false)
				{
					// "AlwaysVisible" kann man nicht programmatisch ändern
					gridColumnTintStrength.Visible = false;
					gridColumnTintStrength.OptionsColumn.ShowInCustomizationForm = false;
				}
				else
				{
					Text = lit.GetLiteral("TINT_STRENGTHS_EDITOR");
				}
				if (showCosts == false)
				{
					gridColumnLocalPrice.Visible = false;
					gridColumnLocalPrice.OptionsColumn.ShowInCustomizationForm = false;

					gridColumnDefaultPrice.Visible = false;
					gridColumnDefaultPrice.OptionsColumn.ShowInCustomizationForm = false;

					gridColumnUseDefault.Visible = false;
					gridColumnUseDefault.OptionsColumn.ShowInCustomizationForm = false;

					gridColumnItemNumber.Visible = false;
					gridColumnItemNumber.OptionsColumn.ShowInCustomizationForm = false;

					gridColumnProductCode.Visible = false;
					gridColumnProductCode.OptionsColumn.ShowInCustomizationForm = false;

					radioGroupWeightVolume.Visible = false;
					labelCostUnit.Visible = false;
					buttonExportXML.Visible = false;
					buttonImportXML.Visible = false;
				}
				else
				{
					Text = lit.GetLiteral("COSTS_EDITOR");
				}

				Name = Text;

				userGroupLookup.Properties.Columns[0].Caption = lit.GetLiteral("NAME");

				colorantSetLookup.Properties.Columns[0].Caption = lit.GetLiteral("NAME");
				colorantSetLookup.Properties.Columns[1].Caption = lit.GetLiteral("MEMO");

				// Reapplies the colorant set chosen last in any instance of this form.
				if (lastUsedColorantsetOid != Guid.Empty)
				{
					colorantSetLookup.EditValue = lastUsedColorantsetOid;
				}

				if (colorantSetBo == null)
				{
					colorantSetBo = new ColorantSetBO();
				}
				// Cleared even when no lookup value is set, so the grid then shows an empty
				// ingredient table.
				colorantSetBo.Clear();

				if (colorantSetLookup.EditValue != null && userGroupLookup.EditValue != null)
				{
					using (ColorantSetDO colorantSetDO = new ColorantSetDO())
					{
						// The user group id is passed for both group arguments.
						colorantSetDO.GetColorantSet(colorantSetBo, (Guid)colorantSetLookup.EditValue, (Guid)userGroupLookup.EditValue, (Guid)userGroupLookup.EditValue);
					}
					colorantSetBo.CalculateColorPreview();
				}

				// Fills gaps so the display and the conversions below never meet nulls. A row with
				// no local price shows its global price.
				foreach (ColorantSetDS.IngredientRow ingredientRow in colorantSetBo.Ingredient)
				{
					if (ingredientRow.IsGlobalPriceNull())
					{
						ingredientRow.GlobalPrice = 0;
					}
					if (ingredientRow.IsConcentrationFactorNull())
					{
						ingredientRow.ConcentrationFactor = 1;
					}
					if (ingredientRow.IsPriceNull())
					{
						ingredientRow.Price = ingredientRow.GlobalPrice;
					}
					// Umrechnung Tint Strength
					if (ingredientRow.ConcentrationFactor < 10)
					{
						// A factor below 10 is taken as a raw factor and shown as percent: 1
						// becomes 100, 1.05 becomes 105. Values of 10 or more are assumed to be
						// percent already and are left as they are.
						ingredientRow.ConcentrationFactor *= 100;
					}
				}

				// Umrechnung Gewicht/Volumen für die Anzeige
				int unit = (int)UserSettings.Instance.CostUnit;
				// Set while inInit is true, so the SelectedIndexChanged handler returns without
				// converting.
				radioGroupWeightVolume.EditValue = unit;
				// Prices are loaded per kilogram. Multiplying by density gives per litre, for
				// example 10 per kg at density 1.2 becomes 12 per litre.
				if (unit == (int)COST_UNIT.PER_LITRE)
				{
					ConvertKilogramToLitre();
				}

				gridControl.DataSource = colorantSetBo;
				gridControl.DataMember = "Ingredient";

				inInit = false;
			}
		}

		/// <summary>
		/// The default true saves without asking, as OK does; false asks first. Afterwards the rows
		/// hold storage values rather than display values, so callers reload or close.
		/// </summary>
		private void SaveEverything(bool doSilentSave = true)
		{
			// Wurde noch ein Editor aktiv bearbeitet, den Wert noch in die Datentabelle stellen
			FinishPendingEditor();

			if (colorantSetBo != null)
			{
				// Umrechnung Gewicht/Volumen, falls in Litern editiert wurde
				if (UserSettings.Instance.CostUnit == COST_UNIT.PER_LITRE)
				{
					// Undoes the display conversion: 12 per litre at density 1.2 becomes 10 per kg
					// again.
					ConvertLitreToKilogram();
				}

				// extra Felder für speicherung wieder zurücksetzen
				foreach (ColorantSetDS.IngredientRow ingredientRow in colorantSetBo.Ingredient)
				{
					// Umrechnung Tint Strength
					if (!ingredientRow.IsConcentrationFactorNull())
					{
						if (ingredientRow.ConcentrationFactor >= 10)
						{
							// Turns the percent back into a factor: 105 becomes 1.05. Values below
							// 10 are kept as entered.
							ingredientRow.ConcentrationFactor /= 100;
						}
						// wenn ksP1 auf '1' gesetzt ist, dann wird der Wert hier auf Null gesetzt,
						// damit in der DB die Standardwerte verwendet werden
						if (ingredientRow.ConcentrationFactor.Equals(1.0))
						{
							// A factor of exactly 1.0, that is 100 percent, is stored as null so
							// the database default applies.
							ingredientRow.SetConcentrationFactorNull();
						}
					}

					// Wurden beide Werte gleich gewählt, dann wird der Wert hier auf Null gesetzt,
					// damit in der DB die Standardwerte verwendet werden
					if (!ingredientRow.IsPriceNull() && ingredientRow.Price == ingredientRow.GlobalPrice)
					{
						// A local price equal to the global price is stored as null, so no
						// override is saved; this is what the use-default button relies on.
						ingredientRow.SetPriceNull();
					}

					// setze 0-länge items= dbnull
					if (!ingredientRow.IsItemNumberNull() && ingredientRow.ItemNumber.Length == 0)
						ingredientRow.SetItemNumberNull();

					// setze 0-länge itmes = dbnull
					if (!ingredientRow.IsProductCodeNull() && ingredientRow.ProductCode.Length == 0)
						ingredientRow.SetProductCodeNull();
				}

				UpdatePreparation.UnchangeChanges(colorantSetBo);
				// Nothing is asked or saved when no row changed.
				if (colorantSetBo.HasChanges())
				{
					if (!doSilentSave)
					{
						string question = lit.GetLiteral("SAVE_DATA");
						if (MessageBoxHelper.Instance.YesNoQuestion(question) != DialogResult.Yes)
						{
							// Declining skips the save. The lookup and import handlers then call
							// UpdateEverything, which discards the edits.
							return;
						}
					}

					using (ColorantSetDO colorantSetDO = new ColorantSetDO())
					{
						colorantSetDO.SaveColorantSet(colorantSetBo);
					}
				}
			}
		}

		private void FinishPendingEditor()
		{
			if (gridControl.FocusedView != null)
			{
				gridControl.FocusedView.CloseEditor();
				gridControl.FocusedView.UpdateCurrentRow();
			}
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowCosts
		{
			// Throws if the property was never set.
			get { return showCosts.Value; }
			set
			{
				// Only a real change reloads the grid, so assigning the same value twice does not
				// reload.
				if (showCosts != value)
				{
					showCosts = value;
					UpdateEverything();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowTintStrengths
		{
			get { return showTintStrengths.Value; }
			set
			{
				if (showTintStrengths != value)
				{
					showTintStrengths = value;
					UpdateEverything();
				}
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// Tint strengths are checked only in tint strength mode. A failing check keeps the
			// form open with the bad row focused.
			if (ShowTintStrengths && !CheckTintStrength())
			{
				return;
			}
			SaveEverything();
			Close();
		}

		private void colorantSetLookup_EditValueChanged(object sender, EventArgs e)
		{
			// Kept in a static field so the next instance of this form preselects this set. A
			// non-Guid or null value stores Guid.Empty.
			lastUsedColorantsetOid = colorantSetLookup.EditValue as Guid? ?? Guid.Empty;
			// At this point colorantSetBo still holds the previous selection's rows, so those are
			// saved, after asking, before the new set is loaded.
			SaveEverything(false);
			UpdateEverything();
		}

		private void userGroupLookup_EditValueChanged(object sender, EventArgs e)
		{
			SaveEverything(false);
			UpdateEverything();
		}

		private void gridView_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			if (e.Column == gridColumnColorPreview)
			{
				DevExpressHelperWin.DrawColorPreview(e);
			}
		}

		private void repositoryItemButtonEditUseDefault_ButtonClick(object sender,
		                                                            DevExpress.XtraEditors.Controls.ButtonPressedEventArgs
		                                                            	buttonPressedEventArgs)
		{
			// Works on the focused row, which is the row whose button was clicked.
			var row = gridView.GetDataRow(gridView.FocusedRowHandle) as ColorantSetDS.IngredientRow;
			if (row != null)
			{
				// Copies the global price into the local one, and SaveEverything later stores it
				// as null.
				row.Price = row.GlobalPrice;
			}
		}

		private void checkEditAllGroups_CheckedChanged(object sender, EventArgs e)
		{
			userGroupLookup.ShowAllGroups = checkEditAllGroups.Checked;
		}

		private void buttonCopyToClipboard_Click(object sender, EventArgs e)
		{
			// The cursor is reset after the catch, so it also returns to default when copying
			// fails.
			Cursor = Cursors.WaitCursor;
			try
			{
				// Wurde noch ein Editor aktiv bearbeitet, den Wert noch in die Datentabelle stellen
				FinishPendingEditor();

				Clipboard.SetDataObject(GetClipboardData(), true);
				Thread.Sleep(200);
			}
			catch (Exception ex)
			{
				MessageBoxHelper.Instance.FatalError(ex);
			}
			Cursor = Cursors.Default;
		}

		/// <summary>
		/// Builds tab-separated text: user group and colorant set lines, a blank line, a header,
		/// and one line per grid row in the grid's current order. The price and tint strength
		/// columns appear only in their modes. A tab goes between the two only when both are shown,
		/// so lines end without a trailing tab. Prices are in the displayed cost unit, and tint
		/// strength is the displayed percent, or 1.0 for null.
		/// </summary>
		private string GetClipboardData()
		{
			//build the tab separated table
			StringBuilder xml = new StringBuilder();
			xml.Append(lit.GetLiteral("USER_GROUP"));
			xml.Append("\t");
			xml.Append(userGroupLookup.SelectedGroupName);
			xml.AppendLine();

			xml.Append(lit.GetLiteral("COLORANTSET"));
			xml.Append("\t");
			// Reads the first colorant set row, so a loaded set is expected here.
			xml.Append(colorantSetBo.ColorantSet[0].Name);
			xml.AppendLine();
			xml.AppendLine();

			//table header
			xml.Append(lit.GetLiteral("INGREDIENT_TYPE"));
			xml.Append("\t");
			xml.Append(lit.GetLiteral("COLOR_GROUP"));
			xml.Append("\t");
			xml.Append(lit.GetLiteral("INGREDIENT_NAME"));
			xml.Append("\t");

			if (showCosts == true)
			{
				xml.Append(lit.GetLiteral("INGREDIENT_ID"));
				xml.Append("\t");
				xml.Append(lit.GetLiteral("ITEM_NAME"));
				xml.Append("\t");
				xml.Append(lit.GetLiteral("PRICE"));

				if (showTintStrengths == true)
				{
					xml.Append("\t");
				}
			}
			if (showTintStrengths == true)
			{
				xml.Append(lit.GetLiteral("TINT_STRENGTH"));
			}
			xml.AppendLine();

			// table rows
			for (int i = 0; i < gridView.RowCount; i++)
			{
				DataRowView rowView = (DataRowView)gridView.GetRow(i);
				ColorantSetDS.IngredientRow ingredientRow = (ColorantSetDS.IngredientRow)rowView.Row;

				xml.Append((ingredientRow.IsIngredientTypeNull()) ? "" : IngredientTypeFormatter.Format(ingredientRow.IngredientType));
				xml.Append("\t");
				xml.Append((ingredientRow.IsColorGroupNull()) ? "" : ColorGroupFormatter.Format(ingredientRow.ColorGroup));
				xml.Append("\t");
				xml.Append((ingredientRow.IsNameNull()) ? "" : ingredientRow.Name);
				xml.Append("\t");

				if (showCosts == true)
				{
					xml.Append((ingredientRow.IsProductCodeNull()) ? "" : ingredientRow.ProductCode);
					xml.Append("\t");
					xml.Append((ingredientRow.IsItemNumberNull()) ? "" : ingredientRow.ItemNumber);
					xml.Append("\t");
					xml.Append(ingredientRow.Price.ToString("n2"));

					if (showTintStrengths == true)
					{
						xml.Append("\t");
					}
				}
				if (showTintStrengths == true)
				{
					xml.Append(ingredientRow.IsConcentrationFactorNull() ? 1.0 : ingredientRow.ConcentrationFactor);
				}
				xml.AppendLine();
			}
			return xml.ToString();
		}

		/// <summary>
		/// Accepts tint strengths from 50 to 200 percent inclusive: 45 is too low, 205 too high, 50
		/// and 200 pass. The loop walks the data table, and GetRowHandle maps each table index to
		/// its grid row. Each bad row is focused and marked in turn, so the last one found stays
		/// focused. It returns false when any row fails.
		/// </summary>
		private bool CheckTintStrength()
		{
			bool ok = true;
			for (int i = 0; i < colorantSetBo.Ingredient.Count; i++)
			{
				double tintStrength = colorantSetBo.Ingredient[i].ConcentrationFactor;
				string errorText = null;
				if (tintStrength < 50)
				{
					errorText = Literals.Instance.GetLiteral("VALUE_TOO_LOW");
					ok = false;
				}
				else if (tintStrength > 200)
				{
					errorText = Literals.Instance.GetLiteral("VALUE_TOO_HIGH");
					ok = false;
				}
				if (errorText != null)
				{
					// Zur Fehlerhaften Zeile springen
					int rowHandle = gridView.GetRowHandle(i);
					gridView.FocusedRowHandle = rowHandle;
					gridView.SetColumnError(gridColumnTintStrength, errorText);
				}
			}
			return ok;
		}

		private void radioGroupWeightVolume_SelectedIndexChanged(object sender, EventArgs eventArgs)
		{
			// Skipped while UpdateEverything sets the radio value, because it already converts the
			// prices itself.
			if (inInit)
			{
				return;
			}
			int unit = (int)radioGroupWeightVolume.EditValue;
			if (unit == (int)COST_UNIT.PER_KILOGRAM)
			{
				ConvertLitreToKilogram();
				// The setting is stored together with the conversion, so SaveEverything knows
				// whether to convert back from litres.
				UserSettings.Instance.CostUnit = COST_UNIT.PER_KILOGRAM;
			}
			else
			{
				ConvertKilogramToLitre();
				UserSettings.Instance.CostUnit = COST_UNIT.PER_LITRE;
			}
		}

		/// <summary>
		/// No null checks are made here because UpdateEverything has already filled GlobalPrice and
		/// Price on every row.
		/// </summary>
		private void ConvertKilogramToLitre()
		{
			foreach (ColorantSetDS.IngredientRow ingredientRow in colorantSetBo.Ingredient)
			{
				decimal density = (decimal)ingredientRow.Density;
				ingredientRow.GlobalPrice *= density;
				ingredientRow.Price *= density;
			}
		}

		/// <summary>
		/// Null prices are left null, since SaveEverything may already have set Price to null
		/// before this runs.
		/// </summary>
		private void ConvertLitreToKilogram()
		{
			foreach (ColorantSetDS.IngredientRow ingredientRow in colorantSetBo.Ingredient)
			{
				decimal density = (decimal)ingredientRow.Density;
				if (!ingredientRow.IsGlobalPriceNull())
				{
					ingredientRow.GlobalPrice /= density;
				}
				if (!ingredientRow.IsPriceNull())
				{
					ingredientRow.Price /= density;
				}
			}
		}

		private void PriceListEditForm_Load(object sender, EventArgs e)
		{
			// Skipped in the designer, where there is no data to load.
			if (!DesignMode)
			{
				radioGroupWeightVolume.Properties.Items.Clear();
				// Items are rebuilt with localized captions and the COST_UNIT values, which
				// UpdateEverything and the change handler cast to int.
				radioGroupWeightVolume.Properties.Items.AddRange(new[]
				{
					new DevExpress.XtraEditors.Controls.RadioGroupItem((int)COST_UNIT.PER_KILOGRAM, lit.GetLiteral("COST_PER_KILOGRAM")),
					new DevExpress.XtraEditors.Controls.RadioGroupItem((int)COST_UNIT.PER_LITRE, lit.GetLiteral("COST_PER_LITRE"))
				});
				repositoryItemButtonEditUseDefault.Buttons[0].Caption = lit.GetLiteral("USE_DEFAULT");

				UpdateEverything();
				// Restoring the option also sets whether clipboard copy is enabled.
				ApplyToAllColorantSets = UserSettings.Instance.ApplyToAllColorantSets;
			}
		}

		/// <summary>
		/// Exports either every colorant set for the selected user group or only colorantSetBo, as
		/// it is currently held.
		/// </summary>
		private void buttonExportXML_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.InitialDirectory = "";
			saveFileDialog.ValidateNames = true;
			saveFileDialog.Title = lit.GetLiteral("EXPORT_FILE_NAME");
			saveFileDialog.Filter = lit.GetLiteral("EXPORT_FILEMASK");
			// Selects the second entry of the localized filter list.
			saveFileDialog.FilterIndex = 2;
			saveFileDialog.DefaultExt = "*.xml";
			saveFileDialog.AddExtension = true;
			saveFileDialog.CheckPathExists = true;

			if (DialogResult.OK == saveFileDialog.ShowDialog(this))
			{
				try
				{
					Cursor = Cursors.WaitCursor;

					FinishPendingEditor();

					CostExport costExport = new CostExport(saveFileDialog.FileName);
					if (ApplyToAllColorantSets)
					{
						costExport.ColorantSetDS = CostExport.GetColorantSetsForCostExport((Guid)userGroupLookup.EditValue);
					}
					else
					{
						costExport.ColorantSetDS = colorantSetBo;
					}
					costExport.Export();
				}
				catch (Exception ex)
				{
					MessageBoxHelper.Instance.FatalError(ex);
				}
				finally
				{
					Cursor = Cursors.Default;
				}
			}
		}

		private void buttonImportXML_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.InitialDirectory = "";
			openFileDialog.ValidateNames = true;
			openFileDialog.Title = lit.GetLiteral("IMPORT_FILE_NAME");
			openFileDialog.Filter = lit.GetLiteral("IMPORT_FILEMASK");
			openFileDialog.FilterIndex = 2;
			openFileDialog.DefaultExt = "*.xml";
			openFileDialog.CheckPathExists = true;

			// Both lookups are checked before the dialog opens, because the import reads both ids.
			if (colorantSetLookup.EditValue == null)
			{
				MessageBoxHelper.Instance.Warning("PLEASE_SELECT_COLORANT_SET");
				return;
			}
			if (userGroupLookup.EditValue == null)
			{
				MessageBoxHelper.Instance.Warning("SELECT_A_USERGROUP");
				return;
			}

			if (DialogResult.OK == openFileDialog.ShowDialog(this))
			{
				try
				{
					Cursor = Cursors.WaitCursor;

					// Saves pending grid edits first, after asking, because the import works on a
					// fresh copy from the database, and the reload at the end would otherwise drop
					// them.
					SaveEverything(false);


					CostImport costImport = new CostImport(openFileDialog.FileName);
					if (userGroupLookup.EditValue != null)
					{
						costImport.CurrentUserGroupOID = (Guid)userGroupLookup.EditValue;
					}

					ColorantSetDS colorantSetDS;
					// Stays null for a single-set import, so the target group is passed only when
					// all colorant sets are updated.
					Guid? targetUserGroupOid = null;
					if (ApplyToAllColorantSets)
					{
						targetUserGroupOid = (Guid)userGroupLookup.EditValue;
						colorantSetDS = CostImport.GetColorantSetsForCostImport();
					}
					else
					{
						colorantSetDS = new ColorantSetDS();
						using (ColorantSetDO colorantSetDO = new ColorantSetDO())
						{
							colorantSetDO.GetColorantSet(colorantSetDS, (Guid)colorantSetLookup.EditValue, costImport.CurrentUserGroupOID, costImport.CurrentUserGroupOID);
						}
					}
					costImport.ColorantSetDS = colorantSetDS;

					// A failed import only warns; the dataset is still saved and reloaded below.
					if (!costImport.Import(targetUserGroupOid))
					{
						MessageBoxHelper.Instance.Warning("COST_IMPORT_FAILED");
					}

					using (ColorantSetDO colorantSetDO = new ColorantSetDO())
					{
						colorantSetDO.SaveColorantSet(colorantSetDS);
					}

					UpdateEverything();
				}
				catch (Exception ex)
				{
					MessageBoxHelper.Instance.FatalError(ex);
				}
				finally
				{
					Cursor = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Fills the unbound name column: a non-empty trade name wins, then Name, and the NO_NAME
		/// literal when both are missing.
		/// </summary>
		private void gridView_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
		{
			if (e.Column == gridColumnIngredientName)
			{
				// ListSourceRowIndex indexes the bound table, not the sorted grid order.
				ColorantSetDS.IngredientRow ingredientRow = colorantSetBo.Ingredient[e.ListSourceRowIndex];

				string name = lit.GetLiteral("NO_NAME");
				if (!ingredientRow.IsTradeNameNull() && ingredientRow.TradeName.Length > 0)
				{
					name = ingredientRow.TradeName;
				}
				else
				{
					name = ingredientRow.IsNameNull() ? lit.GetLiteral("NO_NAME") : ingredientRow.Name;
				}
				e.Value = name;
			}
		}

		private void checkEditApplyToAllColorantSets_CheckedChanged(object sender, EventArgs e)
		{
			ApplyToAllColorantSets = checkEditApplyToAllColorantSets.Checked;
		}

		/// <summary>
		/// Persists the choice in UserSettings and disables clipboard copy while it is on.
		/// </summary>
		private bool ApplyToAllColorantSets
		{
			get { return checkEditApplyToAllColorantSets.Checked; }
			set
			{
				checkEditApplyToAllColorantSets.Checked = value;
				UserSettings.Instance.ApplyToAllColorantSets = value;
				buttonCopyToClipboard.Enabled = !value;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout. Two format conditions colour tint strengths outside 90 to 111 and
		/// outside 50 to 200; the latter matches the range CheckTintStrength enforces. The name
		/// column is unbound and is filled by gridView_CustomUnboundColumnData.
		/// </summary>
		private void InitializeComponent()
		{
			DevExpress.XtraEditors.LabelControl label1;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PriceListEditForm));
			DevExpress.XtraEditors.LabelControl label2;
			DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition1 = new DevExpress.XtraGrid.StyleFormatCondition();
			DevExpress.XtraGrid.StyleFormatCondition styleFormatCondition2 = new DevExpress.XtraGrid.StyleFormatCondition();
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			gridColumnTintStrength = new DevExpress.XtraGrid.Columns.GridColumn();
			repositoryItemCalcEditTintStrength = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
			colorantSetLookup = new ColorantSetLookup();
			userGroupLookup = new UserGroupLookup();
			buttonOK = new DevExpress.XtraEditors.SimpleButton();
			buttonCancel = new DevExpress.XtraEditors.SimpleButton();
			gridControl = new DevExpress.XtraGrid.GridControl();
			gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			gridColumnColorPreview = new DevExpress.XtraGrid.Columns.GridColumn();
			gridColumnIngredientType = new DevExpress.XtraGrid.Columns.GridColumn();
			gridColumnColorGroup = new DevExpress.XtraGrid.Columns.GridColumn();
			gridColumnIngredientName = new DevExpress.XtraGrid.Columns.GridColumn();
			gridColumnProductCode = new DevExpress.XtraGrid.Columns.GridColumn();
			gridColumnDefaultPrice = new DevExpress.XtraGrid.Columns.GridColumn();
			gridColumnItemNumber = new DevExpress.XtraGrid.Columns.GridColumn();
			gridColumnLocalPrice = new DevExpress.XtraGrid.Columns.GridColumn();
			repositoryItemCalcEditLocalPrice = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
			gridColumnUseDefault = new DevExpress.XtraGrid.Columns.GridColumn();
			repositoryItemButtonEditUseDefault = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			checkEditAllGroups = new DevExpress.XtraEditors.CheckEdit();
			buttonCopyToClipboard = new DevExpress.XtraEditors.SimpleButton();
			radioGroupWeightVolume = new DevExpress.XtraEditors.RadioGroup();
			labelCostUnit = new DevExpress.XtraEditors.LabelControl();
			buttonExportXML = new DevExpress.XtraEditors.SimpleButton();
			buttonImportXML = new DevExpress.XtraEditors.SimpleButton();
			checkEditApplyToAllColorantSets = new DevExpress.XtraEditors.CheckEdit();
			label1 = new DevExpress.XtraEditors.LabelControl();
			label2 = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)repositoryItemCalcEditTintStrength).BeginInit();
			((System.ComponentModel.ISupportInitialize)colorantSetLookup.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)userGroupLookup.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)gridControl).BeginInit();
			((System.ComponentModel.ISupportInitialize)gridView).BeginInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemCalcEditLocalPrice).BeginInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemButtonEditUseDefault).BeginInit();
			((System.ComponentModel.ISupportInitialize)checkEditAllGroups.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)radioGroupWeightVolume.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)checkEditApplyToAllColorantSets.Properties).BeginInit();
			SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// gridColumnTintStrength
			// 
			resources.ApplyResources(gridColumnTintStrength, "gridColumnTintStrength");
			gridColumnTintStrength.ColumnEdit = repositoryItemCalcEditTintStrength;
			gridColumnTintStrength.DisplayFormat.FormatString = "n2";
			gridColumnTintStrength.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnTintStrength.FieldName = "ConcentrationFactor";
			gridColumnTintStrength.Name = "gridColumnTintStrength";
			gridColumnTintStrength.Tag = "";
			// 
			// repositoryItemCalcEditTintStrength
			// 
			resources.ApplyResources(repositoryItemCalcEditTintStrength, "repositoryItemCalcEditTintStrength");
			repositoryItemCalcEditTintStrength.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
			{
				new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemCalcEditTintStrength.Buttons"))
			});
			repositoryItemCalcEditTintStrength.DisplayFormat.FormatString = "n2";
			repositoryItemCalcEditTintStrength.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			repositoryItemCalcEditTintStrength.EditFormat.FormatString = "n2";
			repositoryItemCalcEditTintStrength.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			repositoryItemCalcEditTintStrength.Name = "repositoryItemCalcEditTintStrength";
			// 
			// colorantSetLookup
			// 
			colorantSetLookup.AutoColorantsetId = new Guid("00000000-0000-0000-0000-000000000000");
			colorantSetLookup.AutoSelectEntry = true;
			resources.ApplyResources(colorantSetLookup, "colorantSetLookup");
			colorantSetLookup.Name = "colorantSetLookup";
			colorantSetLookup.Properties.AccessibleDescription = resources.GetString("colorantSetLookup.Properties.AccessibleDescription");
			colorantSetLookup.Properties.AccessibleName = resources.GetString("colorantSetLookup.Properties.AccessibleName");
			colorantSetLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
			{
				new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("colorantSetLookup.Properties.Buttons"))
			});
			colorantSetLookup.Properties.DropDownRows = 10;
			colorantSetLookup.Properties.PopupWidth = 300;
			colorantSetLookup.EditValueChanged += new EventHandler(colorantSetLookup_EditValueChanged);
			// 
			// userGroupLookup
			// 
			resources.ApplyResources(userGroupLookup, "userGroupLookup");
			userGroupLookup.Name = "userGroupLookup";
			userGroupLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
			{
				new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("userGroupLookup.Properties.Buttons"))
			});
			userGroupLookup.EditValueChanged += new EventHandler(userGroupLookup_EditValueChanged);
			// 
			// buttonOK
			// 
			resources.ApplyResources(buttonOK, "buttonOK");
			buttonOK.Name = "buttonOK";
			buttonOK.Click += new EventHandler(buttonOK_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(buttonCancel, "buttonCancel");
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			// 
			// gridControl
			// 
			resources.ApplyResources(gridControl, "gridControl");
			gridControl.MainView = gridView;
			gridControl.Name = "gridControl";
			gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[]
			{
				repositoryItemCalcEditTintStrength,
				repositoryItemCalcEditLocalPrice,
				repositoryItemButtonEditUseDefault
			});
			gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[]
			{
				gridView
			});
			// 
			// gridView
			// 
			gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[]
			{
				gridColumnColorPreview,
				gridColumnIngredientType,
				gridColumnColorGroup,
				gridColumnIngredientName,
				gridColumnProductCode,
				gridColumnDefaultPrice,
				gridColumnItemNumber,
				gridColumnLocalPrice,
				gridColumnUseDefault,
				gridColumnTintStrength
			});
			styleFormatCondition1.Appearance.ForeColor = (Color)resources.GetObject("resource.ForeColor");
			styleFormatCondition1.Appearance.Options.UseForeColor = true;
			styleFormatCondition1.Column = gridColumnTintStrength;
			styleFormatCondition1.Condition = DevExpress.XtraGrid.FormatConditionEnum.NotBetween;
			styleFormatCondition1.Value1 = "90";
			styleFormatCondition1.Value2 = "111";
			styleFormatCondition2.Appearance.ForeColor = (Color)resources.GetObject("resource.ForeColor1");
			styleFormatCondition2.Appearance.Options.UseForeColor = true;
			styleFormatCondition2.Column = gridColumnTintStrength;
			styleFormatCondition2.Condition = DevExpress.XtraGrid.FormatConditionEnum.NotBetween;
			styleFormatCondition2.Value1 = "50";
			styleFormatCondition2.Value2 = "200";
			gridView.FormatConditions.AddRange(new DevExpress.XtraGrid.StyleFormatCondition[]
			{
				styleFormatCondition1,
				styleFormatCondition2
			});
			gridView.GridControl = gridControl;
			gridView.Name = "gridView";
			gridView.OptionsDetail.AllowZoomDetail = false;
			gridView.OptionsDetail.EnableMasterViewMode = false;
			gridView.OptionsDetail.ShowDetailTabs = false;
			gridView.OptionsDetail.SmartDetailExpand = false;
			gridView.OptionsView.ShowGroupPanel = false;
			gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[]
			{
				new DevExpress.XtraGrid.Columns.GridColumnSortInfo(gridColumnIngredientType, DevExpress.Data.ColumnSortOrder.Ascending),
				new DevExpress.XtraGrid.Columns.GridColumnSortInfo(gridColumnIngredientName, DevExpress.Data.ColumnSortOrder.Ascending)
			});
			gridView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(gridView_CustomDrawCell);
			gridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(gridView_CustomUnboundColumnData);
			// 
			// gridColumnColorPreview
			// 
			gridColumnColorPreview.FieldName = "DisplayColorOverWhiteBlack";
			gridColumnColorPreview.Name = "gridColumnColorPreview";
			gridColumnColorPreview.OptionsColumn.AllowEdit = false;
			gridColumnColorPreview.OptionsColumn.AllowSize = false;
			gridColumnColorPreview.OptionsColumn.FixedWidth = true;
			gridColumnColorPreview.OptionsColumn.ReadOnly = true;
			gridColumnColorPreview.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
			gridColumnColorPreview.Tag = "RestoreVisibility";
			resources.ApplyResources(gridColumnColorPreview, "gridColumnColorPreview");
			// 
			// gridColumnIngredientType
			// 
			resources.ApplyResources(gridColumnIngredientType, "gridColumnIngredientType");
			gridColumnIngredientType.FieldName = "IngredientType";
			gridColumnIngredientType.Name = "gridColumnIngredientType";
			gridColumnIngredientType.OptionsColumn.AllowEdit = false;
			gridColumnIngredientType.OptionsColumn.ReadOnly = true;
			gridColumnIngredientType.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
			gridColumnIngredientType.Tag = "RestoreVisibility";
			// 
			// gridColumnColorGroup
			// 
			resources.ApplyResources(gridColumnColorGroup, "gridColumnColorGroup");
			gridColumnColorGroup.FieldName = "ColorGroup";
			gridColumnColorGroup.Name = "gridColumnColorGroup";
			gridColumnColorGroup.OptionsColumn.AllowEdit = false;
			gridColumnColorGroup.OptionsColumn.ReadOnly = true;
			gridColumnColorGroup.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
			gridColumnColorGroup.Tag = "RestoreVisibility";
			// 
			// gridColumnIngredientName
			// 
			resources.ApplyResources(gridColumnIngredientName, "gridColumnIngredientName");
			gridColumnIngredientName.FieldName = "gridColumnIngredientName";
			gridColumnIngredientName.Name = "gridColumnIngredientName";
			gridColumnIngredientName.OptionsColumn.AllowEdit = false;
			gridColumnIngredientName.OptionsColumn.ReadOnly = true;
			gridColumnIngredientName.Tag = "RestoreVisibility";
			gridColumnIngredientName.UnboundType = DevExpress.Data.UnboundColumnType.String;
			// 
			// gridColumnProductCode
			// 
			resources.ApplyResources(gridColumnProductCode, "gridColumnProductCode");
			gridColumnProductCode.FieldName = "ProductCode";
			gridColumnProductCode.Name = "gridColumnProductCode";
			// 
			// gridColumnDefaultPrice
			// 
			resources.ApplyResources(gridColumnDefaultPrice, "gridColumnDefaultPrice");
			gridColumnDefaultPrice.DisplayFormat.FormatString = "n4";
			gridColumnDefaultPrice.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnDefaultPrice.FieldName = "GlobalPrice";
			gridColumnDefaultPrice.Name = "gridColumnDefaultPrice";
			gridColumnDefaultPrice.OptionsColumn.AllowEdit = false;
			gridColumnDefaultPrice.OptionsColumn.ReadOnly = true;
			gridColumnDefaultPrice.Tag = "";
			// 
			// gridColumnItemNumber
			// 
			resources.ApplyResources(gridColumnItemNumber, "gridColumnItemNumber");
			gridColumnItemNumber.FieldName = "ItemNumber";
			gridColumnItemNumber.Name = "gridColumnItemNumber";
			// 
			// gridColumnLocalPrice
			// 
			resources.ApplyResources(gridColumnLocalPrice, "gridColumnLocalPrice");
			gridColumnLocalPrice.ColumnEdit = repositoryItemCalcEditLocalPrice;
			gridColumnLocalPrice.DisplayFormat.FormatString = "n4";
			gridColumnLocalPrice.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			gridColumnLocalPrice.FieldName = "Price";
			gridColumnLocalPrice.Name = "gridColumnLocalPrice";
			gridColumnLocalPrice.Tag = "";
			// 
			// repositoryItemCalcEditLocalPrice
			// 
			resources.ApplyResources(repositoryItemCalcEditLocalPrice, "repositoryItemCalcEditLocalPrice");
			repositoryItemCalcEditLocalPrice.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
			{
				new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemCalcEditLocalPrice.Buttons"))
			});
			repositoryItemCalcEditLocalPrice.DisplayFormat.FormatString = "n2";
			repositoryItemCalcEditLocalPrice.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			repositoryItemCalcEditLocalPrice.EditFormat.FormatString = "n2";
			repositoryItemCalcEditLocalPrice.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			repositoryItemCalcEditLocalPrice.Name = "repositoryItemCalcEditLocalPrice";
			// 
			// gridColumnUseDefault
			// 
			gridColumnUseDefault.ColumnEdit = repositoryItemButtonEditUseDefault;
			gridColumnUseDefault.Name = "gridColumnUseDefault";
			gridColumnUseDefault.OptionsColumn.AllowSize = false;
			gridColumnUseDefault.OptionsColumn.FixedWidth = true;
			gridColumnUseDefault.Tag = "";
			resources.ApplyResources(gridColumnUseDefault, "gridColumnUseDefault");
			// 
			// repositoryItemButtonEditUseDefault
			// 
			resources.ApplyResources(repositoryItemButtonEditUseDefault, "repositoryItemButtonEditUseDefault");
			repositoryItemButtonEditUseDefault.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
			{
				new DevExpress.XtraEditors.Controls.EditorButton(
					(DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemButtonEditUseDefault.Buttons"),
					resources.GetString("repositoryItemButtonEditUseDefault.Buttons1"),
					(int)resources.GetObject("repositoryItemButtonEditUseDefault.Buttons2"),
					(bool)resources.GetObject("repositoryItemButtonEditUseDefault.Buttons3"),
					(bool)resources.GetObject("repositoryItemButtonEditUseDefault.Buttons4"),
					(bool)resources.GetObject("repositoryItemButtonEditUseDefault.Buttons5"),
					(DevExpress.XtraEditors.ImageLocation)resources.GetObject("repositoryItemButtonEditUseDefault.Buttons6"),
					(Image)resources.GetObject("repositoryItemButtonEditUseDefault.Buttons7"),
					new DevExpress.Utils.KeyShortcut(Keys.None),
					serializableAppearanceObject1,
					resources.GetString("repositoryItemButtonEditUseDefault.Buttons8"),
					resources.GetObject("repositoryItemButtonEditUseDefault.Buttons9"),
					(DevExpress.Utils.SuperToolTip)resources.GetObject("repositoryItemButtonEditUseDefault.Buttons10"),
					(bool)resources.GetObject("repositoryItemButtonEditUseDefault.Buttons11"))
			});
			repositoryItemButtonEditUseDefault.Name = "repositoryItemButtonEditUseDefault";
			repositoryItemButtonEditUseDefault.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			repositoryItemButtonEditUseDefault.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(repositoryItemButtonEditUseDefault_ButtonClick);
			// 
			// checkEditAllGroups
			// 
			resources.ApplyResources(checkEditAllGroups, "checkEditAllGroups");
			checkEditAllGroups.Name = "checkEditAllGroups";
			checkEditAllGroups.Properties.Caption = resources.GetString("checkEditAllGroups.Properties.Caption");
			checkEditAllGroups.CheckedChanged += new EventHandler(checkEditAllGroups_CheckedChanged);
			// 
			// buttonCopyToClipboard
			// 
			resources.ApplyResources(buttonCopyToClipboard, "buttonCopyToClipboard");
			buttonCopyToClipboard.Name = "buttonCopyToClipboard";
			buttonCopyToClipboard.Click += new EventHandler(buttonCopyToClipboard_Click);
			// 
			// radioGroupWeightVolume
			// 
			resources.ApplyResources(radioGroupWeightVolume, "radioGroupWeightVolume");
			radioGroupWeightVolume.Name = "radioGroupWeightVolume";
			radioGroupWeightVolume.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			radioGroupWeightVolume.Properties.Columns = 2;
			radioGroupWeightVolume.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[]
			{
				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupWeightVolume.Properties.Items"), resources.GetString("radioGroupWeightVolume.Properties.Items1")),
				new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetObject("radioGroupWeightVolume.Properties.Items2"), resources.GetString("radioGroupWeightVolume.Properties.Items3"))
			});
			radioGroupWeightVolume.SelectedIndexChanged += new EventHandler(radioGroupWeightVolume_SelectedIndexChanged);
			// 
			// labelCostUnit
			// 
			resources.ApplyResources(labelCostUnit, "labelCostUnit");
			labelCostUnit.Name = "labelCostUnit";
			// 
			// buttonExportXML
			// 
			resources.ApplyResources(buttonExportXML, "buttonExportXML");
			buttonExportXML.Name = "buttonExportXML";
			buttonExportXML.Click += new EventHandler(buttonExportXML_Click);
			// 
			// buttonImportXML
			// 
			resources.ApplyResources(buttonImportXML, "buttonImportXML");
			buttonImportXML.Name = "buttonImportXML";
			buttonImportXML.Click += new EventHandler(buttonImportXML_Click);
			// 
			// checkEditApplyToAllColorantSets
			// 
			resources.ApplyResources(checkEditApplyToAllColorantSets, "checkEditApplyToAllColorantSets");
			checkEditApplyToAllColorantSets.Name = "checkEditApplyToAllColorantSets";
			checkEditApplyToAllColorantSets.Properties.Caption = resources.GetString("checkEditApplyToAllColorantSets.Properties.Caption");
			checkEditApplyToAllColorantSets.CheckedChanged += new EventHandler(checkEditApplyToAllColorantSets_CheckedChanged);
			// 
			// PriceListEditForm
			// 
			AutoScaleMode = AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			Controls.Add(checkEditApplyToAllColorantSets);
			Controls.Add(buttonImportXML);
			Controls.Add(buttonExportXML);
			Controls.Add(labelCostUnit);
			Controls.Add(radioGroupWeightVolume);
			Controls.Add(buttonCopyToClipboard);
			Controls.Add(checkEditAllGroups);
			Controls.Add(userGroupLookup);
			Controls.Add(gridControl);
			Controls.Add(buttonCancel);
			Controls.Add(buttonOK);
			Controls.Add(label2);
			Controls.Add(colorantSetLookup);
			Controls.Add(label1);
			Name = "PriceListEditForm";
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Show;
			Load += new EventHandler(PriceListEditForm_Load);
			((System.ComponentModel.ISupportInitialize)repositoryItemCalcEditTintStrength).EndInit();
			((System.ComponentModel.ISupportInitialize)colorantSetLookup.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)userGroupLookup.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)gridControl).EndInit();
			((System.ComponentModel.ISupportInitialize)gridView).EndInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemCalcEditLocalPrice).EndInit();
			((System.ComponentModel.ISupportInitialize)repositoryItemButtonEditUseDefault).EndInit();
			((System.ComponentModel.ISupportInitialize)checkEditAllGroups.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)radioGroupWeightVolume.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)checkEditApplyToAllColorantSets.Properties).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Grid display format for the ingredient type column. GetFormat returns itself for any
		/// requested type, so the grid calls Format with the cell value cast to IngredientType. The
		/// static Format uses one shared instance for clipboard text.
		/// </summary>
		public class IngredientTypeFormatter : IFormatProvider, ICustomFormatter
		{
			public object GetFormat(Type type)
			{
				return this;
			}

			public string Format(string formatString, object arg, IFormatProvider formatProvider)
			{
				return IngredientTypeSafe.FromEnumOrDefault((IngredientType)arg).DisplayName;
			}

			// Simple ToString() for use in exporting tintstrength to clipboard 
			private static readonly IngredientTypeFormatter staticIngredientTypeFormatter = new IngredientTypeFormatter();

			public static string Format(object arg)
			{
				return staticIngredientTypeFormatter.Format(null, arg, null);
			}
		}

		/// <summary>
		/// Display format for the color group column. It works like IngredientTypeFormatter but
		/// casts the value to ColorGroup, and its static Format uses a shared instance for
		/// clipboard text.
		/// </summary>
		public class ColorGroupFormatter : IFormatProvider, ICustomFormatter
		{
			public object GetFormat(Type type)
			{
				return this;
			}

			public string Format(string formatString, object arg, IFormatProvider formatProvider)
			{
				return ColorGroupTypeSafe.FromEnum((ColorGroup)arg).DisplayString;
			}

			// Simple ToString() for use in exporting tintstrength to clipboard 
			private static readonly ColorGroupFormatter staticColorGroupFormatter = new ColorGroupFormatter();

			public static string Format(object arg)
			{
				return staticColorGroupFormatter.Format(null, arg, null);
			}
		}
	}
}
