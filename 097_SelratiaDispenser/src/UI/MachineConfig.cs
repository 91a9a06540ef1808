/*
 * Lets a user edit dispenser machines, their links to colorant sets and the per-dispenser
 * ingredient settings. All of these live in the tables of one DispenserConfigMachine instance, and
 * the three grids are bound to those tables on Load. Edits in the machine grid fill in the model
 * name, driver file and modification date. The chosen driver library is loaded on demand, either
 * to learn which formulation types it allows or to open its own configuration form. Focusing or
 * editing a colorant-set link runs IngredientFilter, which creates missing ingredient rows for
 * that dispenser and narrows the ingredient grid to them. Nothing is saved until OK calls
 * SaveDispenserConfig.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Dispenser.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.WinForms.Services;
using Selratia.Framework.SequentialGuids;
using Selratia.Images;
using Selratia.Services.Colorants;
using Selratia.Ui.Factory;
using Selratia.Ui.Message.Windows;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using C5.Windows.Utils;

namespace Selratia.Dispenser.UI
{
    public partial class MachineConfig : DispenserConfigBase
    {
        /// <summary>
        /// Formulation types that the focused row's driver reports as allowed. ListFormulationType
        /// fills it when a formulation or action popup opens, and the formulation combo reads it
        /// while drawing its items.
        /// </summary>
        private IList<FORMULATION_TYPE> allowedFormulationTypes;
        /// <summary>
        /// Holds every table this form edits: dispensers, colorant-set links, dispenser ingredients
        /// and the driver map. The grids bind straight to these tables, so each grid edit changes
        /// this object in place.
        /// </summary>
        private readonly DispenserConfigMachine configMachine;

        public MachineConfig(IDataBrowser dataBrowser) : base(dataBrowser)
        {
            configMachine = new DispenserConfigMachine();
            InitializeComponent();
            // This is set after InitializeComponent so that it replaces the value applied from
            // resources there. The lookup's only column then shows the same dispenser name that
            // DisplayMember uses.
            repositoryLookUpEditDispenser.Columns[0].FieldName = "DispenserName";
            Icon = ImageLoader.Instance.GetTintingIcon();
        }

        private void DispenserGridInitialization()
        {
            gridDispensers.DataSource = configMachine.Dispenser;

            // Each key of the Driver map becomes a type choice.
            // gridViewDispenser_CellValueChanging later uses the chosen key to look up the driver
            // file.
            foreach (string item in configMachine.Driver.Keys)
            {
                repositoryItemComboDispenserType.Items.Add(new ComboBoxItem(item));
            }

            // The stored values 0, 1 and 2 are what the IngredientMissingAction column holds for
            // these three choices.
            repositoryItemImageComboAction.Items.Add(new ImageComboBoxItem(literals.GetLiteral("MESSAGE_DISPENSE"), 0, 0));
            repositoryItemImageComboAction.Items.Add(new ImageComboBoxItem(literals.GetLiteral("DONT_DISPENSE"), 1, 0));
            repositoryItemImageComboAction.Items.Add(new ImageComboBoxItem(literals.GetLiteral("DISPENSE_ANYWAY"), 2, 0));

            FormulationType ft = new FormulationType(FORMULATION_TYPE.POWDER);
            repositoryItemImageComboFormulation.Items.Add(new ImageComboBoxItem(ft.GetFormulationType(FORMULATION_TYPE.ASSISTANCE), (int)FORMULATION_TYPE.ASSISTANCE, 0));
            repositoryItemImageComboFormulation.Items.Add(new ImageComboBoxItem(ft.GetFormulationType(FORMULATION_TYPE.POWDER), (int)FORMULATION_TYPE.POWDER, 0));
            repositoryItemImageComboFormulation.Items.Add(new ImageComboBoxItem(ft.GetFormulationType(FORMULATION_TYPE.BASE), (int)FORMULATION_TYPE.BASE, 0));
            repositoryItemHyperLinkSpecific.Caption = literals.GetLiteral("MODIFY");

            // Clearing drops the string items that InitializeComponent loaded from resources, so
            // each list offers Double values that match its numeric column.
            repoItemComboBoxVolume.Items.Clear();
            repoItemComboBoxVolume.Items.AddRange(new Double[] { 29.57, 31.24 });
            repoItemComboBoxFraction.Items.Clear();
            repoItemComboBoxFraction.Items.AddRange(new Double[] { 48, 96, 192, 384, 576, 1152 });
            repoItemComboBoxRoundOff.Items.Clear();
            repoItemComboBoxRoundOff.Items.AddRange(new Double[] { 1, .5, .25, .1, .01, .001, 0 });
            repoItemComboBoxMultiplier.Items.Clear();
            repoItemComboBoxMultiplier.Items.AddRange(new Double[] { 0.001, 1, 1000 });
        }

        private void ListFormulationType()
        {
            // The list is created on first use and cleared on every call, so types allowed by an
            // earlier row's driver never carry over.
            if (allowedFormulationTypes == null)
            {
                allowedFormulationTypes = new List<FORMULATION_TYPE>();
            }

            allowedFormulationTypes.Clear();

            int selectedRow = gridViewDispenser.FocusedRowHandle;

            string driver = gridViewDispenser.GetRowCellValue(selectedRow, gridColDispenserDriver).ToString();
            // An empty driver leaves the list empty, and DrawItem then strikes through every
            // formulation item.
            if (driver == string.Empty)
            {
                return;
            }

            // The driver cell holds a file name relative to the driver folder.
            driver = Path.Combine(ColibriPaths.Instance.SpectrometerAndDispenserDriverPath, driver);
            if (File.Exists(driver))
            {
                // The library is loaded by path and the named type is created. The four
                // formulation types are queried in turn, then the instance is disposed. If the
                // file does not exist nothing is added, so every item is drawn as not allowed.
                IDispenserDriver dispenserDriver = (IDispenserDriver)ClassLoaderHelper.CreateInstance(driver, "Selratia.Dispenser.Driver.Driver");
                if (dispenserDriver.IsDriverFormulationAllowed(FORMULATION_TYPE.SOLVENT))
                {
                    allowedFormulationTypes.Add(FORMULATION_TYPE.SOLVENT);
                }

                if (dispenserDriver.IsDriverFormulationAllowed(FORMULATION_TYPE.POWDER))
                {
                    allowedFormulationTypes.Add(FORMULATION_TYPE.POWDER);
                }

                if (dispenserDriver.IsDriverFormulationAllowed(FORMULATION_TYPE.ASSISTANCE))
                {
                    allowedFormulationTypes.Add(FORMULATION_TYPE.ASSISTANCE);
                }

                if (dispenserDriver.IsDriverFormulationAllowed(FORMULATION_TYPE.BASE))
                {
                    allowedFormulationTypes.Add(FORMULATION_TYPE.BASE);
                }

                dispenserDriver.Dispose();
            }
        }

        /// <summary>
        /// Runs before the combo opens. With no driver it warns and cancels the popup. Otherwise it
        /// refreshes allowedFormulationTypes, so the DrawItem calls that follow see the focused
        /// row's driver. The designer attaches this same handler to the action combo's QueryPopUp.
        /// </summary>
        private void repositoryImageComboBoxFormulation_QueryPopUp(object sender, CancelEventArgs e)
        {
            int selectedRow = gridViewDispenser.FocusedRowHandle;
            string driver = gridViewDispenser.GetRowCellValue(selectedRow, gridColDispenserDriver).ToString();
            e.Cancel = false;
            if (driver == string.Empty)
            {
                MessageBoxHelper.Instance.Warning("SELECT_DRIVER");
                e.Cancel = true;
                return;
            }

            ListFormulationType();
        }

        private void repositoryImageComboBoxFormulation_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            ImageComboBoxItem itemToDraw = e.Item as ImageComboBoxItem;
            // Items whose value is not in allowedFormulationTypes are drawn here by hand: a gray
            // fill when selected, black text and a red line through the middle. Allowed items fall
            // through to the default drawing.
            if (!IsFormulationTypeAllowed((FORMULATION_TYPE)itemToDraw.Value))
            {
                if (e.State == DrawItemState.Selected)
                {
                    // gradient rectangle  
                    e.Cache.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds, Color.Gray, Color.Gray, System.Drawing.Drawing2D.LinearGradientMode.Horizontal), e.Bounds);
                }

                e.Cache.DrawString(e.Item.ToString(), e.Appearance.Font, new SolidBrush(Color.Black), e.Bounds, e.Appearance.GetStringFormat());
                // The line runs across the full width at mid-height. For bounds with top 20 and
                // height 16 it sits at y = 28.
                e.Cache.Graphics.DrawLine(new Pen(Color.Red), new Point(e.Bounds.X, e.Bounds.Top + (e.Bounds.Height / 2)), new Point(e.Bounds.X + e.Bounds.Width, e.Bounds.Top + (e.Bounds.Height / 2)));
                // do not draw default item content.                
                e.Handled = true;
            }
        }

        /// <summary>
        /// Hands the row's DispenserSpecific string to the driver and shows the driver's own
        /// configuration form. Afterwards it writes the driver's ConfigString back into the cell,
        /// which raises CellValueChanged and so stamps the modification date.
        /// </summary>
        private void repositoryHyperLinkSpecific_OpenLink(Object sender, OpenLinkEventArgs e)
        {
            int selectedRow = gridViewDispenser.FocusedRowHandle;
            string driver = gridViewDispenser.GetRowCellValue(selectedRow, gridColDispenserDriver).ToString();
            if (driver == string.Empty)
            {
                MessageBoxHelper.Instance.Warning("SELECT_DRIVER");
                return;
            }
            string driverLibPath = Path.Combine(ColibriPaths.Instance.SpectrometerAndDispenserDriverPath, driver);
            if (File.Exists(driverLibPath))
            {
                IDispenserDriver dispenserDriver = (IDispenserDriver)ClassLoaderHelper.CreateInstance(driverLibPath, "Selratia.Dispenser.Driver.Driver");
                dispenserDriver.ConfigString = gridViewDispenser.GetRowCellValue(selectedRow, gridColSpecific).ToString();
                dispenserDriver.ConfigurationForm(null);
                gridViewDispenser.SetRowCellValue(selectedRow, gridColSpecific, dispenserDriver.ConfigString);
                dispenserDriver.Dispose();
            }
            else
            {
                // Reached when the driver file named in the row is not in the driver folder.
                MessageBoxHelper.Instance.Warning("DRIVER_NOT_AVAILABLE", driver);
            }
        }

        /// <summary>
        /// Relies on ListFormulationType having created the list. The QueryPopUp handler calls it
        /// before the popup draws its items.
        /// </summary>
        private bool IsFormulationTypeAllowed(FORMULATION_TYPE formulationType)
        {
            if (allowedFormulationTypes.IndexOf(formulationType) >= 0)
                return true;
            return false;
        }

        private void buttonAddMachine_Click(object sender, EventArgs e)
        {
            bool rowFound = false;
            // Deleted rows are skipped because their values can't be read. Any live row that still
            // has an empty driver blocks adding another one.
            foreach (DispenserDS.DispenserRow row in configMachine.Dispenser)
            {
                if (row.RowState != DataRowState.Deleted && row.DispenserDriver == string.Empty)
                {
                    rowFound = true;
                }
            }

            if (rowFound)
            {
                MessageBoxHelper.Instance.Warning("PLEASE_COMPLETE");
                return;
            }

            // The new row gets a sequential Guid as its key and a UTC timestamp.
            configMachine.Dispenser.AddDispenserRow(SequentialGuidCreator.NewGuid(), "", "", "", 29.57, 384, 1, 0, 0, "", 1, "Site", DateTime.UtcNow, 1);
        }

        private void btnRemoveMachine_Click(object sender, EventArgs e)
        {
            int selectedRow = gridViewDispenser.FocusedRowHandle;
            // A negative handle means no data row is focused, and then nothing happens.
            if (selectedRow >= 0)
            {
                string message = literals.GetLiteral("REMOVE_DISPENSER_1") + gridViewDispenser.GetRowCellValue(selectedRow, gridColModel) + "\"";
                message += literals.GetLiteral("REMOVE_DISPENSER_2");
                string title = literals.GetLiteral("DELETING_DISPENSER");
                DialogResult message_res = MessageBox.Show(message, title, MessageBoxButtons.YesNo);
                if (message_res == DialogResult.Yes)
                {
                    // The OID is read before DeleteRow because afterwards the handle no longer
                    // refers to this row.
                    Guid dispenserOID = new Guid(gridViewDispenser.GetRowCellValue(selectedRow, gridColDispenserOID).ToString());
                    gridViewDispenser.DeleteRow(selectedRow);
                    // The removed dispenser's colorant-set links and dispenser-ingredient rows are
                    // deleted too. The loops run backwards because Delete on a row added since the
                    // last load removes it from the collection outright, which would shift later
                    // indices in a forward loop.
                    for (int i = configMachine.DispenserColorantSet.Count - 1; i >= 0; i--)
                    {
                        if (configMachine.DispenserColorantSet[i].RowState != DataRowState.Deleted &&
                            configMachine.DispenserColorantSet[i].Dispenser_OID == dispenserOID)
                        {
                            // Remove link from Dispenser
                            configMachine.DispenserColorantSet[i].Delete();
                        }
                    }
                    for (int i = configMachine.DispenserIngredient.Count - 1; i >= 0; i--)
                    {
                        if (configMachine.DispenserIngredient[i].RowState != DataRowState.Deleted &&
                            configMachine.DispenserIngredient[i].Dispenser_OID == dispenserOID)
                        {
                            configMachine.DispenserIngredient[i].Delete();
                        }
                    }
                }
            }
        }

        private void gridViewDispenser_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            // Choosing a type fills in the model name and driver file. It also clears the specific
            // config string, since that string came from the previous driver's form. Example: site
            // "Lab" with type "X" gives model "Lab-X"; with a null or empty site the model is just
            // "X".
            if (e.Column == gridColType)
            {
                string model = (string)e.Value;
                var tmp = (string)gridViewDispenser.GetRowCellValue(e.RowHandle, gridColSite);
                if (tmp != null && tmp.Length > 0)
                {
                    model = tmp + "-" + model;
                }
                gridViewDispenser.SetRowCellValue(e.RowHandle, gridColModel, model);
                // The type combo's text editor is disabled, so the value is one of the Driver keys
                // added in DispenserGridInitialization and the lookup finds it.
                gridViewDispenser.SetRowCellValue(e.RowHandle, gridColDispenserDriver, configMachine.Driver[e.Value.ToString()]);
                gridViewDispenser.SetRowCellValue(e.RowHandle, gridColSpecific, "");
            }
        }

        private void gridViewDispenser_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Any edited cell stamps ModificationDate with local time. The date column itself is
            // excluded because setting it raises this event again, and Int32.MinValue is the
            // grid's invalid row handle.
            if (e.RowHandle != Int32.MinValue && e.Column != gridColModDate)
                gridViewDispenser.SetRowCellValue(e.RowHandle, gridColModDate, DateTime.Now);
        }

        private void ColorantSetGridInitialization()
        {
            gridControlColorantSet.DataSource = configMachine.DispenserColorantSet;
            // Binding the dispenser lookup to the Dispenser table makes link rows show dispenser
            // names while storing Dispenser_OID.
            repositoryLookUpEditDispenser.DataSource = configMachine.Dispenser;
        }

        private void buttonAddColorantSet_Click(object sender, EventArgs e)
        {
            Guid colorantSetOID = Guid.Empty;
            Guid dispenserOID = Guid.Empty;
            // A new link starts with empty Guids and an empty name. IngredientFilter shows no
            // ingredients for it until both a dispenser and a colorant set are chosen.
            configMachine.DispenserColorantSet.AddDispenserColorantSetRow(SequentialGuidCreator.NewGuid(), colorantSetOID, dispenserOID, "");
            // Focusing the new row raises FocusedRowChanged, which runs IngredientFilter again.
            int selectedRow = gridViewColorantSet.GetRowHandle(configMachine.DispenserColorantSet.Count - 1);
            gridViewColorantSet.FocusedRowHandle = selectedRow;
        }

        private void buttonRemoveColorantSet_Click(object sender, EventArgs e)
        {
            int selectedRow = gridViewColorantSet.FocusedRowHandle;
            if (selectedRow >= 0)
            {
                string message = literals.GetLiteral("REMOVE_COLORANTSET_1") + gridViewColorantSet.GetRowCellValue(selectedRow, grid2ColorantSetName) + "\"";
                message += literals.GetLiteral("REMOVE_COLORANTSET_2");
                string title = literals.GetLiteral("DELETING_COLORANTSET");
                DialogResult message_res = MessageBox.Show(message, title, MessageBoxButtons.YesNo);
                // Only the link row is deleted; dispenser-ingredient rows created for it stay in
                // their table.
                if (message_res == DialogResult.Yes)
                {
                    // Remove data from grid
                    gridViewColorantSet.DeleteRow(selectedRow);
                }
            }
        }

        private void repositoryButtonEditColorantSet_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ConfigurationGetColorantSet dialog = new ConfigurationGetColorantSet(dataBrowser);
            // On OK the chosen set's name and OID go into the focused link row, and
            // IngredientFilter then adds any of the set's ingredients this dispenser lacks. Any
            // other result leaves the row unchanged.
            DialogResult dialogResult = dialog.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                int rowIndex = gridViewColorantSet.FocusedRowHandle;
                gridViewColorantSet.SetRowCellValue(rowIndex, grid2ColorantSetName, dialog.ColorantSetName);
                gridViewColorantSet.SetRowCellValue(rowIndex, grid2ColorantSetOID, dialog.ColorantSetOID);
                IngredientFilter();
            }
        }

        private void gridViewColorantSet_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column == grid2DispenserOID)
            {
                // The designer attaches this handler to CellValueChanging, so the new dispenser is
                // still only in the editor. PostEditor commits it to the row so that
                // IngredientFilter reads the new Dispenser_OID.
                gridViewColorantSet.PostEditor();
                IngredientFilter();
            }
        }

        private void gridViewColorantSet_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            IngredientFilter();
        }

        /// <summary>
        /// Works in two passes. First, when both a dispenser and a colorant set are chosen, each
        /// ingredient of the set gets a DispenserIngredient row for that dispenser; existing rows
        /// missing a ColorPreview get one filled in. Second, the ingredient grid is filtered to
        /// this dispenser's rows whose ingredient belongs to the set.
        /// </summary>
        private void IngredientFilter()
        {
            grid3DispenserIngredient_OID.ClearFilter();
            Guid dispenserOID = Guid.Empty;
            Guid colorantSetOID = Guid.Empty;
            // With no focused row or an empty cell the cast throws. The exception is swallowed and
            // that Guid stays empty, so the grid ends up showing no rows.
            try
            {
                dispenserOID = (Guid)gridViewColorantSet.GetFocusedRowCellValue(grid2DispenserOID);
                colorantSetOID = (Guid)gridViewColorantSet.GetFocusedRowCellValue(grid2ColorantSetOID);
            }
            catch
            {
                // ignored
            }

            // This empty dataset remains when either OID is empty, so IsIngredientInColorantSet
            // returns false for every row in the second pass.
            ColorantSetDS thisColSet = new ColorantSetDS();

            if ((colorantSetOID != Guid.Empty) && (dispenserOID != Guid.Empty))
            {
                thisColSet = configMachine.GetColorantSet(colorantSetOID);
                foreach (ColorantSetDS.IngredientRow colSetRow in thisColSet.Ingredient)
                {
                    bool foundDispenserIngredient = false;
                    for (int i = 0; i < configMachine.DispenserIngredient.Rows.Count; i++)
                    {
                        DispenserDS.DispenserIngredientRow disIngRow = (DispenserDS.DispenserIngredientRow)configMachine.DispenserIngredient.Rows[i];
                        if (disIngRow.RowState != DataRowState.Deleted &&
                            disIngRow.Dispenser_OID == dispenserOID &&
                            disIngRow.Ingredient_OID == colSetRow.Ingredient_OID)
                        {
                            foundDispenserIngredient = true;
                            // A colour preview is copied from the set only when the row has none,
                            // so one already stored is kept.
                            if (disIngRow.IsColorPreviewNull() || disIngRow.ColorPreview.Length == 0)
                            {
                                if (!colSetRow.IsDisplayColorOverWhiteBlackNull())
                                {
                                    disIngRow.ColorPreview = colSetRow.DisplayColorOverWhiteBlack;
                                }
                            }
                            break;
                        }
                    }
                    if (!foundDispenserIngredient)
                    {
                        AddDispenserIngredient(dispenserOID, colSetRow);
                    }
                }
            }

            //IngredientFilter
            var ingredientFilter = string.Empty;
            // Example: two matching rows with OIDs g1 and g2 give "[Dispenser_Ingredient_OID]='g1'
            // OR [Dispenser_Ingredient_OID]='g2'".
            for (int i = 0; i < configMachine.DispenserIngredient.Rows.Count; i++)
            {
                DispenserDS.DispenserIngredientRow disIngRow = (DispenserDS.DispenserIngredientRow)configMachine.DispenserIngredient.Rows[i];
                if (disIngRow.RowState != DataRowState.Deleted && disIngRow.Dispenser_OID == dispenserOID)
                {
                    if (IsIngredientInColorantSet(disIngRow.Ingredient_OID, thisColSet))
                    {
                        if (ingredientFilter != string.Empty)
                        {
                            ingredientFilter += " OR ";
                        }
                        ingredientFilter += "[Dispenser_Ingredient_OID]='" + disIngRow.Dispenser_Ingredient_OID.ToString() + "'";
                    }
                }
            }
            // An empty filter would show every row. '0' is not the text of any Guid, so this
            // filter shows none.
            if (ingredientFilter == string.Empty)
                ingredientFilter += "[Dispenser_Ingredient_OID]='0'";

            grid3DispenserIngredient_OID.FilterInfo = new ColumnFilterInfo(ingredientFilter, "");
        }

        private void AddDispenserIngredient(Guid dispenserOID, ColorantSetDS.IngredientRow row)
        {
            string code = string.Empty;
            int dispType = -1;
            Guid dispenserIngredient_OID = SequentialGuidCreator.NewGuid();
            // dispType is -1 at this point, so the branch is always taken. A null IngredientType
            // gives 1; otherwise 1 maps to 1, 2 to 0 and any other value to 2.
            if (dispType == -1)
            {
                dispType = 1;  // Manually
                if (!row.IsIngredientTypeNull())
                {
                    switch (row.IngredientType)
                    {
                        case 1: // manual
                            dispType = 1; break;
                        case 2: // auto
                            dispType = 0; break;
                        default: // never drawn/never use
                            dispType = 2; break;
                    }
                }
            }

            // Reuses the first non-empty code found on a live row for the same ingredient,
            // whatever its dispenser, so an ingredient keeps one code across machines.
            foreach (DispenserDS.DispenserIngredientRow disIngRow in configMachine.DispenserIngredient)
            {
                if (disIngRow.RowState != DataRowState.Deleted &&
                    disIngRow.Ingredient_OID == row.Ingredient_OID &&
                    disIngRow.Code.Length > 0)
                {
                    code = disIngRow.Code;
                    break;
                }
            }

            // With no code to reuse it falls back in order to ProductCode, TradeName and Name, and
            // stays empty if all of them are null or empty.
            if (string.IsNullOrEmpty(code))
            {
                if (!row.IsProductCodeNull() && !string.IsNullOrEmpty(row.ProductCode))
                {
                    code = row.ProductCode;
                }
                else if (!row.IsTradeNameNull() && !string.IsNullOrEmpty(row.TradeName))
                {
                    code = row.TradeName;
                }
                else if (!row.IsNameNull() && !string.IsNullOrEmpty(row.Name))
                {
                    code = row.Name;
                }
            }

            // A null display colour is stored as an empty string, a null IngredientType as 1 and a
            // null density as 0.
            configMachine.DispenserIngredient.AddDispenserIngredientRow(dispenserIngredient_OID, dispenserOID,
                row.Ingredient_OID, Guid.Empty, row.Name, code, row.IsDisplayColorOverWhiteBlackNull() ? string.Empty : row.DisplayColorOverWhiteBlack,
                row.IsIngredientTypeNull() ? 1 : row.IngredientType, dispType, row.IsDensityNull() ? 0 : row.Density);
        }

        private static bool IsIngredientInColorantSet(Guid ingredientOID, ColorantSetDS thisColSet)
        {
            // Looks the ingredient up by the table's key; null means the set does not contain it.
            ColorantSetDS.IngredientRow ingredientInColorantSet = thisColSet.Ingredient.FindByIngredient_OID(ingredientOID);
            if (ingredientInColorantSet == null)
            {
                return false;
            }
            return true;
        }

        private void IngredientGridInitialization()
        {
            gridControlIngredient.DataSource = configMachine.DispenserIngredient;
            // Values 0, 1 and 2 are what the IngredientDispenseType column holds for these
            // choices.
            repositoryIngredientType.Items.Add(new ImageComboBoxItem(literals.GetLiteral("AUTOMATICALLY"), 0, 0));
            repositoryIngredientType.Items.Add(new ImageComboBoxItem(literals.GetLiteral("NEVER"), 1, 0));
            repositoryIngredientType.Items.Add(new ImageComboBoxItem(literals.GetLiteral("MANUALLY"), 2, 0));
        }

        private void gridIngredient_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == grid3IngredientColor)
            {
                // Only the ColorPreview column is painted by the helper; every other cell keeps
                // default drawing.
                DevExpressHelperWin.DrawColorPreview(e);
            }
        }
         
        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Every edit has been held in configMachine's tables until this point; this call
            // writes them.
            configMachine.SaveDispenserConfig();
        }

        private void MachineConfig_Load(object sender, EventArgs e)
        {
            // The dispenser grid is set up first; the colorant-set lookup then binds to the same
            // Dispenser table, and the ingredient grid follows.
            DispenserGridInitialization();
            ColorantSetGridInitialization();
            IngredientGridInitialization();
        }
    }
}
