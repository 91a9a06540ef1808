/*
 * A modal dialog where an operator enters a per-component amount and a number of cans for a manual
 * dispense. The caller sets Canisters, IngredientMapping, Amounts, Multiplier, NumberOfDecimals,
 * FormulationType and MainWindow, then calls ShowIt. ShowIt keeps one canister per component id,
 * builds ManualCanister grid rows with amounts scaled by the multiplier, sets up formats and
 * captions, and shows the dialog. On OK, any amount above a row's maximum blocks closing with a
 * warning. Otherwise the caller's Amounts dictionary is rewritten in place, and the entries are
 * kept in static fields for the "last recipe" button of a later dialog.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;

using System.Windows.Forms;

using log4net;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;

using C5.Windows.Utils;

using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Images;
using Selratia.Domain.Constants;
using Constants = Selratia.Domain.Constants;

namespace Selratia.Dispenser.UI
{
    public class ManualDispenseForm : Controls.UI.RootForm2
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ManualDispenseForm));
        private static readonly Literals Lit = Literals.Instance;
        /// <summary>
        /// Static, so it is shared by every instance for the life of the process. It is keyed by
        /// component id and holds amounts in grid units, already multiplied by the multiplier.
        /// RememberValues fills it and RestoreValues reads it.
        /// </summary>
        private static readonly IDictionary<String, double> SavedAmounts = new Dictionary<String, double>();
        private static int savedNumberOfCans = 1;

        private Form mainWindow = null;
        private IList<Canister> canisters = null;
        private IngredientMapping ingredientMapping = null;
        /// <summary>
        /// The caller's dictionary, in stored units. ShowIt reads it, and ButtonOK_Click adds or
        /// removes its keys in place.
        /// </summary>
        private IDictionary<String, double> amounts = null;

        /// <summary>
        /// The rows bound to the grid. They are built by ShowIt, so CheckAndWarn, RememberValues,
        /// RestoreValues and the OK handler all depend on ShowIt having run first.
        /// </summary>
        private IList<ManualCanister> manualCanisters = null;
        private int numberOfDecimals;
        /// <summary>
        /// The factor between stored and shown amounts: shown = stored * multiplier, and OK writes
        /// back shown / multiplier.
        /// </summary>
        private double multiplier;
        Constants.FORMULATION_TYPE formulationType;

        private IContainer components = null;
        private SimpleButton buttonCancel;
        private SimpleButton buttonOK;
        private GridControl gridControl;
        private GridView gridView;
        private GridColumn colColor;
        private GridColumn colName;
        private GridColumn colComponentId;
        private GridColumn colCurrentLevel;
        private GridColumn colAmount;
        private RepositoryItemSpinEdit repositoryItemSpinEditAmount;
        private GridColumn colMinimumLevel;
        private LabelControl labelDisplayName;
        private GridColumn colMaxAmount;
        private GridColumn colCanisterId;
        private LabelControl labelControl1;
        private Controls.UI.SnapSpinEdit spinEditNumberCans;
        private SimpleButton buttonLastRecipe;


        public ManualDispenseForm()
        {
            InitializeComponent();
            Icon = ImageLoader.Instance.GetTintingIcon();
        }
        #region Properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Form MainWindow
        {
            get { return mainWindow; }
            set { mainWindow = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<Canister> Canisters
        {
            get { return canisters; }
            set { canisters = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IngredientMapping IngredientMapping
        {
            get { return ingredientMapping; }
            set { ingredientMapping = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String DispenserName { set { labelDisplayName.Text = value.Replace("&", "&&"); } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDictionary<String, double> Amounts
        {
            get { return amounts; }
            set { amounts = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int NumberOfDecimals { set { numberOfDecimals = value; } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double Multiplier
        {
            get { return multiplier; }
            set { multiplier = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Constants.FORMULATION_TYPE FormulationType
        {
            get { return formulationType; }
            set { formulationType = value; }
        }

        /// <summary>
        /// Casting the spin edit's decimal value to int truncates any fraction.
        /// </summary>
        public int NumberOfCans => (int)spinEditNumberCans.Value;
        #endregion Properties

        #region Methods
        /// <summary>
        /// When called from another thread, ShowIt queues itself on the UI thread and returns at
        /// once, without waiting for the dialog to close.
        /// </summary>
        public void ShowIt()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Controls.UI.UsefulDelegates.VoidVoidCallback(ShowIt));
                return;
            }
            // An empty list only logs a warning, and the grid then ends up with no rows.
            if ((canisters == null) || (canisters.Count == 0)) Log.Warn("no canisters for the dispenser driver!");
            // For each component id, keeps the canister with the highest CurrentLevel; on a tie
            // the first one wins. For example, two "C1" canisters at levels 2.0 and 5.0 leave only
            // the 5.0 canister in the map.
            IDictionary<String, Canister> canisterMapping = new Dictionary<String, Canister>();
            foreach (Canister dbCanister in canisters)
            {
                String displayedComponendId = dbCanister.ComponentId;
                if (canisterMapping.ContainsKey(displayedComponendId) == false)
                {
                    canisterMapping[displayedComponendId] = dbCanister;
                }
                else
                {
                    if (canisterMapping[displayedComponendId].CurrentLevel < dbCanister.CurrentLevel) canisterMapping[displayedComponendId] = dbCanister;
                }
            }
            manualCanisters = new List<ManualCanister>(canisters.Count);
            foreach (Canister dbCanister in canisters)
            {
                String compid = dbCanister.ComponentId;
                // Components the mapping rejects get no row, and their entries in amounts are left
                // untouched by OK.
                if (ingredientMapping.IsValid(compid))
                {
                    // Compares by Id so that, among canisters sharing a component id, only the one
                    // chosen above becomes a row.
                    if (canisterMapping[compid].Id == dbCanister.Id)
                    {
                        ManualCanister manualCanister = new ManualCanister(dbCanister);
                        manualCanister.Name = ingredientMapping.GetName(compid);
                        manualCanister.ColorPreview = ingredientMapping.GetColor(compid).ToArgb().ToString();
                        double amount;
                        if ((amounts != null) && (amounts.TryGetValue(compid, out amount)))
                        {
                            // The stored amount is rounded before scaling. For example, 1.23456
                            // with 2 decimals and a multiplier of 1000 becomes 1.23, then 1230.
                            double modifiedAmount = Math.Round(amount, this.numberOfDecimals);
                            manualCanister.Amount = modifiedAmount * multiplier;
                        }
                        else
                        {
                            manualCanister.Amount = 0.0;
                        }
                        // This must run before the two lines below: GetMaxAmount expects the raw
                        // levels, and converting first would apply density twice for weight
                        // formulations.
                        manualCanister.MaxAmount = GetMaxAmount(manualCanister) * multiplier;
                        // Levels are shown multiplied by density but not by the multiplier, which
                        // is why their captions use a factor of 1.0.
                        manualCanister.CurrentLevel = manualCanister.CurrentLevel * manualCanister.Density;
                        manualCanister.MinimumLevel = manualCanister.MinimumLevel * manualCanister.Density;
                        manualCanisters.Add(manualCanister);
                    }
                }
            }
            gridControl.DataSource = manualCanisters;
            // Resets the can count to 1 on every show; the saved count only comes back through the
            // last-recipe button.
            spinEditNumberCans.Value = 1;
            // Sets the row height by canister count: up to 8 gives 30, 9 to 16 gives 24, and more
            // gives -1, which leaves the grid's default height. The count includes canisters that
            // got no row.
            gridView.RowHeight = (canisters.Count <= 8 ? 30 : (canisters.Count <= 16 ? 24 : -1));
            // This local shadows the field and clamps negatives to 0. For example, 2 gives the
            // format "f2" and the summary format "{0:f2}", and -1 gives "f0".
            int numberOfDecimals = Math.Max(0, this.numberOfDecimals);
            String customFormat = "f" + numberOfDecimals;
            String customStringFormat = "{0:f" + numberOfDecimals + "}";

            repositoryItemSpinEditAmount.DisplayFormat.FormatType = FormatType.Custom;
            repositoryItemSpinEditAmount.DisplayFormat.FormatString = customFormat;
            repositoryItemSpinEditAmount.EditFormat.FormatType = FormatType.Custom;
            repositoryItemSpinEditAmount.EditFormat.FormatString = customFormat;
            // Each spin step is one thousandth of the multiplier, so a multiplier of 1000 steps by
            // 1.
            repositoryItemSpinEditAmount.Increment = (decimal)(multiplier / 1000.0);

            colAmount.DisplayFormat.FormatString = customFormat;
            colAmount.SummaryItem.DisplayFormat = customStringFormat;
            // Captions combine a localized literal with the unit that DriverBase derives from the
            // formulation type and multiplier.
            colAmount.Caption = $"{Lit["AMOUNT"]} [{DriverBase.GetDisplayUnit(formulationType, multiplier)}]";
            colMaxAmount.Caption = $"{Lit["MAXIMUM_AMOUNT"]} [{DriverBase.GetDisplayUnit(formulationType, multiplier)}]";
            colMaxAmount.DisplayFormat.FormatString = customFormat;


            colCurrentLevel.Caption = $"{Lit["CURRENT_LEVEL"]} [{DriverBase.GetDisplayUnit( formulationType, 1.0)}]";
            colMinimumLevel.Caption = $"{Lit["MINIMUM_LEVEL"]} [{DriverBase.GetDisplayUnit( formulationType, 1.0)}]";
            ShowDialog(mainWindow);
        }
        #endregion Methods


        #region Event-Handler
        /// <summary>
        /// Paints the colour swatch; ColorPreview holds the ARGB integer as a string.
        /// </summary>
        private void gridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (e.Column == colColor)
            {
                DevExpressHelperWin.DrawColorPreview(e);
            }
        }
        private void repositoryItemSpinEditAmount_Enter(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Returns the quantity above the minimum level, never below 0, and multiplies it by
        /// density for weight formulations. For example, current 5.0, minimum 1.0 and density 1.2
        /// under Weight give 4.8, which ShowIt then multiplies by the multiplier.
        /// </summary>
        private double GetMaxAmount(ManualCanister manualCanister)
        {
            double result = Math.Max(0.0, manualCanister.CurrentLevel - manualCanister.MinimumLevel);
            if (formulationType == Constants.FORMULATION_TYPE.Weight)
            {
                result = result * manualCanister.Density;
            }
            return result;
        }
        /// <summary>
        /// Checks every row rather than stopping at the first problem, so each over-limit row
        /// raises its own warning. Returns false if any row exceeds its maximum.
        /// </summary>
        private bool CheckAndWarn()
        {
            bool result = true;
            foreach (ManualCanister manualCanister in manualCanisters)
            {
                if (manualCanister.Amount > manualCanister.MaxAmount)
                {
                    MessageBoxHelper.Instance.Warning("AMOUNT_TOO_HIGH_IN_CANISTER", manualCanister.Name);
                    result = false;
                }
            }
            return result;
        }
        
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // If validation fails, nothing is saved and the dialog stays open.
            if (CheckAndWarn() == false) return;
            RememberValues();
            foreach (ManualCanister manualCanister in manualCanisters)
            {
                // A component id counts as split only when it has exactly two underscore-separated
                // parts and the second is an integer. "RED_2" qualifies; "RED", "RED_A" and
                // "A_B_1" do not.
                String[] splitParts = manualCanister.ComponentId.Split('_');
                bool isSplitted = ((splitParts.Length == 2) && (int.TryParse(splitParts[1], out int _)));

                // Zero or negative amounts remove the key instead of storing 0, so the caller only
                // sees components with something to dispense.
                if (manualCanister.Amount > 0)
                {
                    // Divides by the multiplier to convert back to stored units: 1230 with a
                    // multiplier of 1000 is written back as 1.23.
                    amounts[manualCanister.ComponentId] = manualCanister.Amount / multiplier;
                    if (isSplitted)
                        ingredientMapping.SplitedCanisterAmountMapping.Add(manualCanister.ComponentId, manualCanister.Amount / multiplier);
                }
                else
                {
                    amounts.Remove(manualCanister.ComponentId);
                    if (isSplitted)
                        ingredientMapping.SplitedCanisterAmountMapping.Remove(manualCanister.ComponentId);
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Saves amounts in grid units, not divided by the multiplier, along with the can count.
        /// </summary>
        private void RememberValues()
        {
            savedNumberOfCans = (int)spinEditNumberCans.Value;
            foreach (var manualCanister in manualCanisters)
            {
                SavedAmounts[manualCanister.ComponentId] = manualCanister.Amount;
            }
        }
        /// <summary>
        /// Only rows whose component id was saved are overwritten; the rest keep their current
        /// values. Restored amounts are not checked against MaxAmount until OK.
        /// </summary>
        private void RestoreValues()
        {
            spinEditNumberCans.Value = savedNumberOfCans;
            foreach (var manualCanister in manualCanisters)
            {
                if (SavedAmounts.TryGetValue(manualCanister.ComponentId, out double amount))
                {
                    manualCanister.Amount = amount;
                }
            }
            // The grid is not notified of changes made directly to row properties, so it has to
            // reload them explicitly.
            gridControl.RefreshDataSource();
            }

        private void ManualDispenseForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Puts focus on the Amount column so the operator can start typing amounts right away.
        /// </summary>
        private void ManualDispenseForm_Shown(object sender, EventArgs e)
        {
            gridView.Focus();
            gridView.FocusedColumn = colAmount;
        }

        private void ButtonLastRecipe_Click(object sender, EventArgs e)
        {
            RestoreValues();
        }
        #endregion Event-Handler

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. ShowIt later replaces the "0.###" amount formats set here. The format
        /// condition colours the Amount cell with a resource-defined foreground when Amount &gt;
        /// MaxAmount, the same test that CheckAndWarn applies.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ManualDispenseForm));
            StyleFormatCondition styleFormatCondition1 = new StyleFormatCondition();
            colAmount = new GridColumn();
            repositoryItemSpinEditAmount = new RepositoryItemSpinEdit();
            buttonCancel = new SimpleButton();
            buttonOK = new SimpleButton();
            gridControl = new GridControl();
            gridView = new GridView();
            colColor = new GridColumn();
            colCanisterId = new GridColumn();
            colName = new GridColumn();
            colComponentId = new GridColumn();
            colCurrentLevel = new GridColumn();
            colMinimumLevel = new GridColumn();
            colMaxAmount = new GridColumn();
            labelDisplayName = new LabelControl();
            labelControl1 = new LabelControl();
            spinEditNumberCans = new Controls.UI.SnapSpinEdit();
            buttonLastRecipe = new SimpleButton();
            ((ISupportInitialize)repositoryItemSpinEditAmount).BeginInit();
            ((ISupportInitialize)gridControl).BeginInit();
            ((ISupportInitialize)gridView).BeginInit();
            ((ISupportInitialize)spinEditNumberCans.Properties).BeginInit();
            SuspendLayout();
            // 
            // colAmount
            // 
            colAmount.AppearanceCell.Font = (Font)resources.GetObject("colAmount.AppearanceCell.Font");
            colAmount.AppearanceCell.Options.UseFont = true;
            colAmount.AppearanceHeader.Options.UseTextOptions = true;
            colAmount.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
            resources.ApplyResources(colAmount, "colAmount");
            colAmount.ColumnEdit = repositoryItemSpinEditAmount;
            colAmount.DisplayFormat.FormatString = "0.###";
            colAmount.DisplayFormat.FormatType = FormatType.Numeric;
            colAmount.FieldName = "Amount";
            colAmount.MinWidth = 60;
            colAmount.Name = "colAmount";
            colAmount.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            // 
            // repositoryItemSpinEditAmount
            // 
            resources.ApplyResources(repositoryItemSpinEditAmount, "repositoryItemSpinEditAmount");
            repositoryItemSpinEditAmount.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            repositoryItemSpinEditAmount.DisplayFormat.FormatString = "0.###";
            repositoryItemSpinEditAmount.DisplayFormat.FormatType = FormatType.Numeric;
            repositoryItemSpinEditAmount.EditFormat.FormatString = "0.###";
            repositoryItemSpinEditAmount.EditFormat.FormatType = FormatType.Numeric;
            repositoryItemSpinEditAmount.Name = "repositoryItemSpinEditAmount";
            repositoryItemSpinEditAmount.Enter += new EventHandler(repositoryItemSpinEditAmount_Enter);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.Name = "buttonOK";
            buttonOK.Click += new EventHandler(ButtonOK_Click);
            // 
            // gridControl
            // 
            resources.ApplyResources(gridControl, "gridControl");
            gridControl.MainView = gridView;
            gridControl.Name = "gridControl";
            gridControl.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemSpinEditAmount });
            gridControl.ViewCollection.AddRange(new BaseView[] { gridView });
            // 
            // gridView
            // 
            gridView.Appearance.FooterPanel.Font = (Font)resources.GetObject("gridView.Appearance.FooterPanel.Font");
            gridView.Appearance.FooterPanel.Options.UseFont = true;
            gridView.Columns.AddRange(new GridColumn[] {
                colColor,
                colCanisterId,
                colName,
                colComponentId,
                colCurrentLevel,
                colMinimumLevel,
                colMaxAmount,
                colAmount});
            styleFormatCondition1.Appearance.ForeColor = (Color)resources.GetObject("resource.ForeColor");
            styleFormatCondition1.Appearance.Options.UseForeColor = true;
            styleFormatCondition1.Column = colAmount;
            styleFormatCondition1.Condition = FormatConditionEnum.Expression;
            styleFormatCondition1.Expression = "[Amount] > [MaxAmount]";
            styleFormatCondition1.Value1 = "";
            styleFormatCondition1.Value2 = "";
            gridView.FormatConditions.AddRange(new StyleFormatCondition[] { styleFormatCondition1 });
            gridView.GridControl = gridControl;
            gridView.Name = "gridView";
            gridView.OptionsCustomization.AllowColumnMoving = false;
            gridView.OptionsCustomization.AllowFilter = false;
            gridView.OptionsCustomization.AllowGroup = false;
            gridView.OptionsCustomization.AllowQuickHideColumns = false;
            gridView.OptionsCustomization.AllowSort = false;
            gridView.OptionsMenu.EnableColumnMenu = false;
            gridView.OptionsMenu.EnableFooterMenu = false;
            gridView.OptionsMenu.EnableGroupPanelMenu = false;
            gridView.OptionsView.ShowFooter = true;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.OptionsView.ShowIndicator = false;
            gridView.CustomDrawCell += new RowCellCustomDrawEventHandler(gridView_CustomDrawCell);
            // 
            // colColor
            // 
            resources.ApplyResources(colColor, "colColor");
            colColor.FieldName = "ColorPreview";
            colColor.MaxWidth = 50;
            colColor.MinWidth = 40;
            colColor.Name = "colColor";
            colColor.OptionsColumn.AllowEdit = false;
            colColor.OptionsColumn.AllowFocus = false;
            colColor.OptionsColumn.ReadOnly = true;
            colColor.OptionsColumn.TabStop = false;
            // 
            // colCanisterId
            // 
            resources.ApplyResources(colCanisterId, "colCanisterId");
            colCanisterId.FieldName = "Id";
            colCanisterId.Name = "colCanisterId";
            colCanisterId.OptionsColumn.AllowEdit = false;
            colCanisterId.OptionsColumn.AllowFocus = false;
            colCanisterId.OptionsColumn.ReadOnly = true;
            colCanisterId.OptionsColumn.TabStop = false;
            // 
            // colName
            // 
            resources.ApplyResources(colName, "colName");
            colName.FieldName = "Name";
            colName.MinWidth = 50;
            colName.Name = "colName";
            colName.OptionsColumn.AllowEdit = false;
            colName.OptionsColumn.AllowFocus = false;
            colName.OptionsColumn.ReadOnly = true;
            colName.OptionsColumn.TabStop = false;
            // 
            // colComponentId
            // 
            resources.ApplyResources(colComponentId, "colComponentId");
            colComponentId.FieldName = "ComponentId";
            colComponentId.MinWidth = 50;
            colComponentId.Name = "colComponentId";
            colComponentId.OptionsColumn.AllowEdit = false;
            colComponentId.OptionsColumn.AllowFocus = false;
            colComponentId.OptionsColumn.ReadOnly = true;
            colComponentId.OptionsColumn.TabStop = false;
            // 
            // colCurrentLevel
            // 
            colCurrentLevel.AppearanceHeader.Options.UseTextOptions = true;
            colCurrentLevel.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
            resources.ApplyResources(colCurrentLevel, "colCurrentLevel");
            colCurrentLevel.DisplayFormat.FormatString = "0.000";
            colCurrentLevel.DisplayFormat.FormatType = FormatType.Numeric;
            colCurrentLevel.FieldName = "CurrentLevel";
            colCurrentLevel.MinWidth = 50;
            colCurrentLevel.Name = "colCurrentLevel";
            colCurrentLevel.OptionsColumn.AllowEdit = false;
            colCurrentLevel.OptionsColumn.AllowFocus = false;
            colCurrentLevel.OptionsColumn.ReadOnly = true;
            colCurrentLevel.OptionsColumn.TabStop = false;
            // 
            // colMinimumLevel
            // 
            colMinimumLevel.AppearanceHeader.Options.UseTextOptions = true;
            colMinimumLevel.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Far;
            resources.ApplyResources(colMinimumLevel, "colMinimumLevel");
            colMinimumLevel.DisplayFormat.FormatString = "0.000";
            colMinimumLevel.DisplayFormat.FormatType = FormatType.Numeric;
            colMinimumLevel.FieldName = "MinimumLevel";
            colMinimumLevel.MinWidth = 50;
            colMinimumLevel.Name = "colMinimumLevel";
            colMinimumLevel.OptionsColumn.AllowEdit = false;
            colMinimumLevel.OptionsColumn.AllowFocus = false;
            colMinimumLevel.OptionsColumn.ReadOnly = true;
            colMinimumLevel.OptionsColumn.TabStop = false;
            // 
            // colMaxAmount
            // 
            resources.ApplyResources(colMaxAmount, "colMaxAmount");
            colMaxAmount.DisplayFormat.FormatString = "0.000";
            colMaxAmount.DisplayFormat.FormatType = FormatType.Numeric;
            colMaxAmount.FieldName = "MaxAmount";
            colMaxAmount.MinWidth = 60;
            colMaxAmount.Name = "colMaxAmount";
            colMaxAmount.OptionsColumn.AllowEdit = false;
            colMaxAmount.OptionsColumn.AllowFocus = false;
            colMaxAmount.OptionsColumn.ReadOnly = true;
            colMaxAmount.OptionsColumn.TabStop = false;
            // 
            // labelDisplayName
            // 
            labelDisplayName.Appearance.Font = (Font)resources.GetObject("labelDisplayName.Appearance.Font");
            resources.ApplyResources(labelDisplayName, "labelDisplayName");
            labelDisplayName.Name = "labelDisplayName";
            // 
            // labelControl1
            // 
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Appearance.Font = (Font)resources.GetObject("labelControl1.Appearance.Font");
            labelControl1.Name = "labelControl1";
            // 
            // spinEditNumberCans
            // 
            resources.ApplyResources(spinEditNumberCans, "spinEditNumberCans");
            spinEditNumberCans.DoubleValue = 1.0;
            spinEditNumberCans.IntValue = 1;
            spinEditNumberCans.Name = "spinEditNumberCans";
            spinEditNumberCans.Properties.Appearance.Font = (Font)resources.GetObject("spinEditNumberCans.Properties.Appearance.Font");
            spinEditNumberCans.Properties.Appearance.Options.UseFont = true;
            spinEditNumberCans.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
            spinEditNumberCans.Properties.DisplayFormat.FormatString = "###0";
            spinEditNumberCans.Properties.DisplayFormat.FormatType = FormatType.Numeric;
            spinEditNumberCans.Properties.EditFormat.FormatString = "###0";
            spinEditNumberCans.Properties.EditFormat.FormatType = FormatType.Numeric;
            spinEditNumberCans.Properties.IsFloatValue = false;
            spinEditNumberCans.Properties.Mask.EditMask = resources.GetString("spinEditNumberCans.Properties.Mask.EditMask");
            spinEditNumberCans.Properties.MaxValue = new decimal(new int[] { 9999, 0, 0, 0 });
            // 
            // buttonLastRecipe
            // 
            resources.ApplyResources(buttonLastRecipe, "buttonLastRecipe");
            buttonLastRecipe.Name = "buttonLastRecipe";
            buttonLastRecipe.Click += new EventHandler(ButtonLastRecipe_Click);
            // 
            // ManualDispenseForm
            // 
            AcceptButton = buttonOK;
            AutoDispose = false;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(buttonLastRecipe);
            Controls.Add(spinEditNumberCans);
            Controls.Add(labelControl1);
            Controls.Add(labelDisplayName);
            Controls.Add(gridControl);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            Name = "ManualDispenseForm";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            Load += new EventHandler(ManualDispenseForm_Load);
            Shown += new EventHandler(ManualDispenseForm_Shown);
            ((ISupportInitialize)repositoryItemSpinEditAmount).EndInit();
            ((ISupportInitialize)gridControl).EndInit();
            ((ISupportInitialize)gridView).EndInit();
            ((ISupportInitialize)spinEditNumberCans.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion Designer
    }
    /// <summary>
    /// A grid row that copies a Canister's identity, density and levels, and adds the display-only
    /// fields Name, ColorPreview, Amount and MaxAmount.
    /// </summary>
    public class ManualCanister : Canister
    {
        private string colorPreview;
        private string name;
        private double amount;
        private double maxAmount;

        /// <summary>
        /// ShowIt later rescales CurrentLevel and MinimumLevel on this row object by density.
        /// </summary>
        public ManualCanister(Canister canister)
            : base(canister.Id)
        {
            density = canister.Density;
            componentId = canister.ComponentId;
            currentLevel = canister.CurrentLevel;
            maximumLevel = canister.MaximumLevel;
            minimumLevel = canister.MinimumLevel;
        }

        public String ColorPreview { get { return colorPreview; } set { colorPreview = value; } }
        public String Name { get { return name; } set { name = value; } }
        public double Amount
        {
            get { return amount; }
            set { amount = value; }
        }
        public double MaxAmount
        {
            get { return maxAmount; }
            set { maxAmount = value; }
        }
    }
}
