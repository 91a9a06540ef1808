/*
 * Shows a DRADETEC dispenser as a grid of canister controls and keeps that grid in step with the
 * dispenser's state. UpdateAll rebuilds the header, the purge reminder and the canister controls,
 * sizes the grid and reapplies the cached ingredient mapping. The driver and the dispenser call
 * OnDispenseStart, OnDispenseProgress, OnDispenseDone, OnLock and OnUnLock, often from worker
 * threads. Each of these re-posts itself onto the UI thread with BeginInvoke before it touches any
 * control. The dispenser, the driver, the multiplier and the formulation type must be set from
 * outside before UpdateAll runs.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Controls.UI;
using Selratia.Dispenser;
using Selratia.Dispenser.Driver;
using FontHelper = Selratia.Framework.Windows.Ui.FontHelper;

#endregion

namespace Selratia.Dispenser.Driver
{
    public partial class DispenserForm : RootForm
    {
        /// <summary>
        /// Scale factor that goes to each canister control and to DriverBase.GetDisplayUnit. It
        /// only takes effect on screen at the next UpdateAll.
        /// </summary>
        private double multiplier = 1.0;

        /// <summary>
        /// Starts as PRECISION to match the DefaultValue on FormulationType. It is pushed to every
        /// canister control and to the fill dialog.
        /// </summary>
        private Selratia.Domain.Constants.FORMULATION_TYPE formulationType =
            Selratia.Domain.Constants.FORMULATION_TYPE.PRECISION;


        /// <summary>
        /// Source of all canister data. UpdateAll, OnDispenseProgress and the two toggle handlers
        /// use it without a null check, so it must be set before they can run.
        /// </summary>
        private DRADETEC.Dispenser2 dradetecDispenser;

        /// <summary>
        /// Entry i shows dispenser canister index i. UpdateAll keeps the count equal to
        /// CanisterCount, and this order also fixes each control's grid cell.
        /// </summary>
        private readonly IList<CanisterControl> myCanisters = new List<CanisterControl>();

        /// <summary>
        /// Control last highlighted by ActivateCanister. OnDispenseDone switches it off and clears
        /// it.
        /// </summary>
        private CanisterControl activeCanister;

        private DevExpress.XtraEditors.PanelControl panelCanisters;
        private DevExpress.XtraEditors.LabelControl labelType;
        private DevExpress.XtraEditors.SimpleButton buttonAbort;
        private DevExpress.XtraEditors.SimpleButton buttonConfiguration;
        private DevExpress.XtraEditors.SimpleButton buttonCleanNozzles;
        private DevExpress.XtraEditors.SimpleButton buttonSmartPurge;
        private DevExpress.XtraEditors.SimpleButton buttonReset;
        private DevExpress.XtraEditors.SimpleButton buttonMaintenance;
        private DevExpress.XtraEditors.LabelControl labelNextSmartPurge;
        private DevExpress.XtraEditors.LabelControl labellabelNextSmartPurge;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar statusBar;
        private DevExpress.XtraBars.BarStaticItem barStaticItemLastMessage;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.CheckButton buttonRecirculate;
        private DevExpress.XtraEditors.CheckButton buttonAgitate;
        private IngredientMapping ingredientMapping;
        private DevExpress.Utils.ImageCollection imageCollection;

        /// <summary>
        /// Supplies the lock events, the smart purge schedule, the canister split keys and
        /// produced-liters bookkeeping.
        /// </summary>
        private Driver driver;

        private IContainer components;
        /// <summary>
        /// Grid size worked out by UpdateAll and read by panelCanisters_SizeChanged when it places
        /// the controls.
        /// </summary>
        private int numberOfColumns;
        private int numberOfRows;

        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("DRADETEC.DispenserForm");

        private delegate void DradetecDispenserDelegate(int resultCode, string errorText);

        public DispenserForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Lock events are only subscribed here. A driver assigned after the form has loaded gets
        /// no lock handling.
        /// </summary>
        private void DispenserForm_Load(object sender, EventArgs e)
        {
            if (this.driver != null)
            {
                this.driver.OnLock += OnLock;
                this.driver.OnUnLock += OnUnLock;
            }
        }

        /// <summary>
        /// Write-only switch for Enabled and Visible together, on the form buttons and on each
        /// canister control's buttons. buttonAbort is not touched, so it stays usable while the
        /// driver is locked.
        /// </summary>
        private bool ButtonsEnabled
        {
            set
            {
                foreach (var myCanister in this.myCanisters)
                {
                    myCanister.ButtonsEnabled = value;
                }
                this.buttonCleanNozzles.Enabled = value;
                this.buttonSmartPurge.Enabled = value;
                this.buttonMaintenance.Enabled = value;
                this.buttonConfiguration.Enabled = value;
                this.buttonReset.Enabled = value;
                this.buttonAgitate.Enabled = value;
                this.buttonRecirculate.Enabled = value;

                this.buttonCleanNozzles.Visible = value;
                this.buttonSmartPurge.Visible = value;
                this.buttonMaintenance.Visible = value;
                this.buttonConfiguration.Visible = value;
                this.buttonReset.Visible = value;
                this.buttonAgitate.Visible = value;
                this.buttonRecirculate.Visible = value;
            }
        }

        /// <summary>
        /// Can be raised from a driver thread. It re-posts itself, and WinForms calls an
        /// argument-less EventHandler with the control and EventArgs.Empty, which this handler
        /// ignores.
        /// </summary>
        private void OnLock(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(this.OnLock));
            }
            else
            {
                this.ButtonsEnabled = false;
            }
        }

        /// <summary>
        /// Mirror of OnLock. It shows and enables the buttons again on the UI thread.
        /// </summary>
        private void OnUnLock(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler(this.OnUnLock));
            }
            else
            {
                this.ButtonsEnabled = true;
            }
        }


        /// <summary>
        /// Write-only and hidden from designer serialization, so only runtime code assigns it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DRADETEC.Dispenser2 DradetecDispenser
        {
            set { this.dradetecDispenser = value; }
        }

        [DefaultValue(1.0)]
        public double Multiplier
        {
            get { return this.multiplier; }
            set { this.multiplier = value; }
        }

        [DefaultValue(Selratia.Domain.Constants.FORMULATION_TYPE.PRECISION)]
        public Selratia.Domain.Constants.FORMULATION_TYPE FormulationType
        {
            get { return this.formulationType; }
            set { this.formulationType = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dispenser.Driver.Driver Driver
        {
            get { return this.driver; }
            set { this.driver = value; }
        }

        /// <summary>
        /// Rebuilds the header, the purge reminder and every canister control from the current
        /// state of dradetecDispenser. It marshals itself onto the UI thread first, so it can be called
        /// from driver threads. It needs dradetecDispenser and driver to be set.
        /// </summary>
        internal void UpdateAll()
        {
            // Off the UI thread the call is queued and returns at once, so the rebuild happens
            // later and asynchronously.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(
                    (UsefulDelegates.VoidVoidCallback) (() => this.UpdateAll()));
            }
            else
            {
                this.labelType.Text = this.dradetecDispenser.DispenserType + " / " + this.dradetecDispenser.SerialCode;

                this.labelNextSmartPurge.Text = this.driver.NextSmartPurge.ToString("g");
                // When a purge is due, the value turns red and bold. Otherwise it copies the
                // caption label's colour and font, and the button copies buttonAbort's colour,
                // which undoes an earlier red state.
                if (this.driver.NeedSmartPurge)
                {
                    this.labelNextSmartPurge.ForeColor = System.Drawing.Color.Red;
                    this.labelNextSmartPurge.Font = FontHelper.GetBoldFont(labelNextSmartPurge.Font);
                    this.buttonSmartPurge.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    this.labelNextSmartPurge.ForeColor = this.labellabelNextSmartPurge.ForeColor;
                    this.labelNextSmartPurge.Font = this.labellabelNextSmartPurge.Font;
                    this.buttonSmartPurge.ForeColor = this.buttonAbort.ForeColor;
                }

                // Layout is suspended while controls are added, removed and resized, so the panel
                // lays out once at ResumeLayout.
                panelCanisters.SuspendLayout();
                for (int i = 0; i < this.dradetecDispenser.CanisterCount; i++)
                {
                    DRADETEC.Canister2 canister = ((DRADETEC.Canister2) this.dradetecDispenser.GetCanisterByIndex(i));
                    CanisterControl cc;
                    // Existing controls are reused by index. A new control is only created when
                    // the dispenser reports more canisters than there are controls.
                    if (this.myCanisters.Count > i)
                    {
                        cc = this.myCanisters[i];
                    }
                    else
                    {
                        cc = new CanisterControl();
                        // These subscriptions are undone in the trimming loop below, before a
                        // control is disposed.
                        cc.ButtonFillClick += this.CanisterControl_ButtonFillClick;
                        cc.ButtonPurgeClick += this.CanisterControl_ButtonPurgeClick;
                        panelCanisters.Controls.Add(cc);
                        this.myCanisters.Add(cc);
                    }
                    cc.Multiplier = this.multiplier;
                    cc.FormulationType = this.formulationType;
                    cc.Density = canister.ComponentDensity;
                    cc.UnitString = DriverBase.GetDisplayUnit(this.formulationType, this.multiplier);
                    cc.Id = canister.Id;
                    cc.Index = i;
                    cc.Max = canister.MaximumLevel;
                    cc.Code = canister.ComponentId;
                    cc.Level = canister.CurrentLevel;
                    // A failure while setting these three values is logged, and the loop goes on.
                    // Values already assigned above, such as Max, Code and Level, stay on the
                    // control.
                    try
                    {
                        cc.Preferred = 0;
                        cc.Min = canister.MinimumLevel;
                        cc.Warn = canister.WarningLevel;
                    }
                    catch (Exception exc)
                    {
                        Log.Error("DRADETEC dispenserForm UpdateAll " + canister.ComponentId + " with error only display -> NOT STOPPING EXECUTION!", exc);
                    }
                }
                // Surplus controls are removed from the end. For example, 12 controls and 10
                // canisters: the last two are unsubscribed, taken off the panel, disposed and
                // dropped from the list.
                while (this.myCanisters.Count > this.dradetecDispenser.CanisterCount)
                {
                    var cc = this.myCanisters[this.myCanisters.Count - 1];
                    cc.ButtonFillClick -= this.CanisterControl_ButtonFillClick;
                    cc.ButtonPurgeClick -= this.CanisterControl_ButtonPurgeClick;
                    cc.Parent.Controls.Remove(cc);
                    cc.Dispose();
                    this.myCanisters.Remove(cc);
                }
                // Counts below 30 use the lookup table; larger counts use max(3, floor(sqrt(n)) *
                // 2). For example, 9 canisters gives table[9] = 5 columns and ceil(9/5) = 2 rows,
                // while 40 gives floor(6.32) * 2 = 12 columns and 4 rows.
                this.numberOfColumns = NumberOfColumnsTable.Length > this.myCanisters.Count?
                    NumberOfColumnsTable[this.myCanisters.Count] :
                Math.Max(3, (int)(Math.Floor(Math.Sqrt(this.myCanisters.Count)) * 2));
                this.numberOfRows = (int)Math.Ceiling((double)this.myCanisters.Count / this.numberOfColumns);
                // Each column needs 90 px plus a 30 px margin, and each row 150 px plus 140 px for
                // the header and status bar. With 5 columns and 2 rows that gives 480 x 440.
                int w = this.numberOfColumns * 90 + 30;
                int h = this.numberOfRows * 150 + 140;
                this.MinimumSize = new System.Drawing.Size(w, h);

                // Called directly so the controls get placed even when the panel's size does not
                // change and SizeChanged never fires.
                this.panelCanisters_SizeChanged(this, null);
                // Reapplies the cached mapping with no sample, which resets IsUsed to false on
                // every canister. If no mapping has been set yet, it returns without changes.
                this.SetIngredients(this.ingredientMapping, null);
                panelCanisters.ResumeLayout();
            }
        }

        /// <summary>
        /// Finds the canister by the control's Id and opens the modal fill dialog with the
        /// control's colour and ingredient name. The view is only rebuilt when the dialog returns
        /// OK.
        /// </summary>
        void CanisterControl_ButtonFillClick(object sender, System.EventArgs e)
        {
            var cc = (CanisterControl)sender;
            DRADETEC.Canister2 canister = this.dradetecDispenser.GetCanisterById(cc.Id);
            var fillCanisterForm = new FillCanisterForm
            {
                DradetecDispenser = this.dradetecDispenser,
                FormulationType = this.FormulationType,
                Canister = canister,
                Color = cc.Color,
                IngredientName = cc.IngredientName
            };

            if (fillCanisterForm.ShowDialog() == DialogResult.OK)
            {
                this.UpdateAll();
            }
            fillCanisterForm.Dispose();
        }

        /// <summary>
        /// Places control i at row i / columns and column i % columns. Each control fills its cell
        /// less a 2 px margin on every side. Example: a 500 px wide panel with 5 columns gives 100
        /// px cells, so control 7 sits at column 2 with Left 202 and Width 96.
        /// </summary>
        private void panelCanisters_SizeChanged(object sender, EventArgs e)
        {
            if (this.myCanisters.Count > 0)
            {
                panelCanisters.SuspendLayout();
                // Clamped to at least 1, so the divisions below can never divide by zero, even if
                // this runs before UpdateAll has worked out the grid.
                this.numberOfColumns = Math.Max(1, this.numberOfColumns);
                this.numberOfRows = Math.Max(1, this.numberOfRows);
                int w = panelCanisters.Width / this.numberOfColumns;
                int h = panelCanisters.Height / this.numberOfRows;
                for (int i = 0; i < this.myCanisters.Count; i++)
                {
                    int j = i / this.numberOfColumns;
                    int k = i % this.numberOfColumns;
                    Control c = this.myCanisters[i];
                    c.Left = k * w + 2;
                    c.Top = j * h + 2;
                    c.Width = w - 4;
                    c.Height = h - 4;
                }
                panelCanisters.ResumeLayout();
            }
        }

        /// <summary>
        /// Signature matches OnDispenseProgress, so BeginInvoke can pass the boxed arguments back
        /// to it.
        /// </summary>
        internal delegate void OnDispenseProgressDelegate(int ingredientIndex, string ingredientComponentId,
                                                          double amountDispensed, DRADETEC.TAmountUnit amountDispensedUnit,
                                                          string canisterId, bool completed);

        /// <summary>
        /// On the UI thread, highlights the canister being dispensed and shows its current level,
        /// the amount dispensed and the preferred amount of the job ingredient at ingredientIndex.
        /// When completed is true, the highlight is switched off instead.
        /// </summary>
        internal void OnDispenseProgress(int ingredientIndex, string ingredientComponentId, double amountDispensed,
                                         DRADETEC.TAmountUnit amountDispensedUnit, string canisterId, bool completed)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new OnDispenseProgressDelegate(this.OnDispenseProgress), new object[]
            {
                ingredientIndex,
                ingredientComponentId,
                amountDispensed,
                amountDispensedUnit,
                canisterId,
                completed
            }
                );
            }
            else
            {
                //update the UI

                try
                {
                    // An unknown canisterId yields null here. The exception that follows is caught
                    // and logged below.
                    CanisterControl cc = this.ActivateCanister(canisterId, completed);
                    var c = this.dradetecDispenser.GetCanisterById(canisterId);
                    cc.Level = c.CurrentLevel;
                    cc.Dispensed = amountDispensed;
                    var ing = this.dradetecDispenser.DispenseJob.GetIngredientByIndex(ingredientIndex);
                    cc.Preferred = ing.PreferredAmount;
                }
                catch (Exception exc)
                {
                    Log.Error("OnDispenseProgress DRADETEC3 problem? With canisterId:" + canisterId, exc);
                }

                // Pumps pending messages so the updated controls repaint during dispensing. It
                // runs even after a logged exception.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Looks up the control and records it as the active one. A null or unknown id clears
        /// activeCanister but leaves the previous control's Active flag unchanged.
        /// </summary>
        private CanisterControl ActivateCanister(string canisterId, bool deactivate = false)
        {
            CanisterControl cc = canisterId == null ? null : this.GetCanisterControl(canisterId);

            this.activeCanister = cc;
            if (activeCanister != null)
            {
                activeCanister.Active = !deactivate;
            }

            return cc;
        }

        internal delegate void OnDispenseStartDelegate();

        /// <summary>
        /// Resets every canister control for a new job. Preferred comes from the job ingredient
        /// with the same component code, or 0 when the job has none, and Dispensed starts at 0.
        /// </summary>
        internal void OnDispenseStart()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new OnDispenseStartDelegate(this.OnDispenseStart)
                );
            }
            else
            {
                foreach (var cc in this.myCanisters)
                {
                    var ing = Driver.GetIngredientByComponentId(this.dradetecDispenser, cc.Code);
                    cc.Preferred = ing != null ? ing.PreferredAmount : 0;
                    cc.Dispensed = 0;
                }
            }
        }

        internal delegate void OnDispenseDoneDelegate();

        /// <summary>
        /// Switches off the tracked highlight and any other control still marked active, then
        /// rebuilds the view. Exceptions from queuing the call, or from the UI-thread work, go to
        /// the fatal error box.
        /// </summary>
        internal void OnDispenseDone()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new OnDispenseDoneDelegate(this.OnDispenseDone)
                    );
                }
                else
                {
                    if (activeCanister != null)
                    {
                        activeCanister.Active = false;
                        activeCanister = null;
                    }
                    foreach (var cc in this.myCanisters)
                    {
                        if (cc.Active)
                        {
                            cc.Active = false;
                        }
                    }
                    this.UpdateAll();
                }
            }
            catch
            (Exception exception)
            {
                Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError(exception);
            }
        }

        /// <summary>
        /// Linear search that returns the first control whose Id matches, or null.
        /// </summary>
        private CanisterControl GetCanisterControl(string canisterId)
        {
            foreach (CanisterControl canisterControl in this.myCanisters)
            {
                if (canisterControl.Id == canisterId)
                {
                    return canisterControl;
                }
            }

            return null;
        }

        /// <summary>
        /// A null mapping leaves everything unchanged. Otherwise the mapping is cached so that
        /// UpdateAll can reapply it.
        /// </summary>
        public void SetIngredients(IngredientMapping anIngredientMapping, Biz.Datasets.SampleDS sample)
        {
            if (anIngredientMapping == null)
            {
                return;
            }
            this.ingredientMapping = anIngredientMapping;
            foreach (CanisterControl canisterControl in this.myCanisters)
            {
                string ids = canisterControl.Code;
                ICollection<Guid> authorizedIngredients = null;
                // Each split key from the driver is removed from the code in turn. For example, if
                // a key were "/2", then "RED/2" would fall back to "RED". The raw code is tried
                // first.
                string newCode = driver.GetCanisterSplitKeys().Aggregate(ids, (current, t) => current.Replace(t, ""));
                if (anIngredientMapping.IsValid(ids))
                {
                    canisterControl.Color = anIngredientMapping.GetColor(ids);
                    canisterControl.IngredientName = anIngredientMapping.GetName(ids);
                    authorizedIngredients = anIngredientMapping.GetIngredientIDs(ids);
                }
                else if (anIngredientMapping.IsValid(newCode))
                {
                    canisterControl.Color = anIngredientMapping.GetColor(newCode);
                    canisterControl.IngredientName = anIngredientMapping.GetName(newCode);
                    authorizedIngredients = anIngredientMapping.GetIngredientIDs(newCode);
                }
                // With no sample, nothing is marked used. With a sample, a canister is used when
                // any SolidRecipe row's Ingredient_OID is among its authorized ingredients.
                if(sample == null)
                {
                    canisterControl.IsUsed = false;
                } else
                {
                    bool found = false;
                    foreach (Biz.Datasets.SampleDS.SolidRecipeRow row in sample.SolidRecipe)
                    {
                        // Deleted rows are skipped because reading a column of a deleted DataRow
                        // throws DeletedRowInaccessibleException.
                        if(row.RowState == System.Data.DataRowState.Deleted )
                        {
                            continue;
                        }
                        if(authorizedIngredients == null)
                        {
                            continue;
                        }
                        if (authorizedIngredients.Contains(row.Ingredient_OID))
                        {
                            found = true;
                            break;
                        }
                    }
                    canisterControl.IsUsed = found;
                }
            }
        }

        /// <summary>
        /// Only a close by the user is turned into hide-and-minimize. Other close reasons, such as
        /// application shutdown, let the form close.
        /// </summary>
        private void DispenserForm_FormClosing(object sender, FormClosingEventArgs formClosingEventArgs)
        {
            if (formClosingEventArgs.CloseReason == CloseReason.UserClosing)
            {
                // Don't destroy the form. Just hide it:
                formClosingEventArgs.Cancel = true;
                this.Visible = false;
                this.WindowState = FormWindowState.Minimized;
            }
        }

        private void buttonAbort_Click(object sender, EventArgs e)
        {
            if (this.dradetecDispenser != null)
            {
                this.dradetecDispenser.Abort();
            }
        }

        /// <summary>
        /// The form is minimized, and pending messages are pumped, so it is out of the way while
        /// the editor shows. Afterwards the previous window state is restored.
        /// </summary>
        private void buttonConfiguration_Click(object sender, EventArgs e)
        {
            if (this.dradetecDispenser != null)
            {
                FormWindowState fws = this.WindowState;
                this.WindowState = FormWindowState.Minimized;
                Application.DoEvents();

                // The editor gets lock level 10 unless the current user holds
                // DispenserConfigAllowed, in which case it gets 0. The view is only rebuilt when
                // the editor returns true.
                int lockLevel = 10;
                var dradetec = Selratia.Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<Selratia.Domain.Interfaces.Biz.AppState.IUserState>();
                if (dradetec.Principal.HasColibriPermission(Selratia.Permissions.Permission.DispenserConfigAllowed))
                {
                    lockLevel = 0;
                }
                if (this.dradetecDispenser.ShowConfigEditor(lockLevel))
                {
                    this.UpdateAll();
                }
                this.WindowState = fws;
            }
        }

        private delegate void OnPurgeProgressDelegate(string canisterId, bool completed);

        /// <summary>
        /// Highlights the canister being purged. On completion, the driver adds 0.001 produced
        /// liters for that canister, and ActivateCanister(null) drops the reference without
        /// clearing the control's Active flag.
        /// </summary>
        private void OnPurgeProgress(string canisterId, bool completed)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new OnPurgeProgressDelegate(this.OnPurgeProgress), new object[] { canisterId, completed });
            }
            else
            {
                this.ActivateCanister(canisterId);
                if (completed)
                {
                    driver.AddProducedLiters(canisterId, 0.001);
                    this.ActivateCanister(null);
                }
            }
        }
        /// <summary>
        /// Always queues the callback on the UI thread, even when called from it, so it runs after
        /// the current message has been handled. BeginInvoke needs the form's handle to exist.
        /// </summary>
        public void LoopBack(UsefulDelegates.VoidVoidCallback callback)
        {
            this.BeginInvoke(callback);
        }
        
        /// <summary>
        /// Opens the maintenance dialog modally with this form as owner, and gives it the driver
        /// and this form. The cursor is restored only after the dialog has been disposed.
        /// </summary>
        private void buttonMaintenance_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            var maintenanceForm = new MaintenanceForm
                                  {
                                      Driver = this.driver,
                                      DispenserForm = this
                                  };
            maintenanceForm.ShowDialog(this);
            maintenanceForm.Dispose();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Write-only and with no thread check, so callers must already be on the UI thread.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StatusText
        {
            set { this.barStaticItemLastMessage.Caption = value; }
        }

        /// <summary>
        /// Sends the new checked state to the dispenser on every change, including changes made
        /// from code.
        /// </summary>
        private void buttonAgitate_CheckedChanged(object sender, System.EventArgs e)
        {
            this.dradetecDispenser.SetAgitation(this.buttonAgitate.Checked);
        }
        
        private void buttonRecirculate_CheckedChanged(object sender, System.EventArgs e)
        {
            this.dradetecDispenser.SetRecirculation(this.buttonRecirculate.Checked);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DispenserForm));
            this.panelCanisters = new DevExpress.XtraEditors.PanelControl();
            this.labelType = new DevExpress.XtraEditors.LabelControl();
            this.buttonAbort = new DevExpress.XtraEditors.SimpleButton();
            this.imageCollection = new DevExpress.Utils.ImageCollection(this.components);
            this.buttonConfiguration = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCleanNozzles = new DevExpress.XtraEditors.SimpleButton();
            this.buttonSmartPurge = new DevExpress.XtraEditors.SimpleButton();
            this.buttonReset = new DevExpress.XtraEditors.SimpleButton();
            this.buttonMaintenance = new DevExpress.XtraEditors.SimpleButton();
            this.labellabelNextSmartPurge = new DevExpress.XtraEditors.LabelControl();
            this.labelNextSmartPurge = new DevExpress.XtraEditors.LabelControl();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.statusBar = new DevExpress.XtraBars.Bar();
            this.barStaticItemLastMessage = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.buttonAgitate = new DevExpress.XtraEditors.CheckButton();
            this.buttonRecirculate = new DevExpress.XtraEditors.CheckButton();
            ((System.ComponentModel.ISupportInitialize)(this.panelCanisters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCanisters
            // 
            resources.ApplyResources(this.panelCanisters, "panelCanisters");
            this.panelCanisters.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelCanisters.Name = "panelCanisters";
            this.panelCanisters.SizeChanged += new System.EventHandler(this.panelCanisters_SizeChanged);
            // 
            // labelType
            // 
            this.labelType.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelType.Appearance.Font")));
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.Name = "labelType";
            // 
            // buttonAbort
            // 
            resources.ApplyResources(this.buttonAbort, "buttonAbort");
            this.buttonAbort.ImageIndex = 0;
            this.buttonAbort.ImageList = this.imageCollection;
            this.buttonAbort.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.buttonAbort.Name = "buttonAbort";
            this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
            // 
            // imageCollection
            // 
            this.imageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imageCollection.ImageStream")));
            this.imageCollection.Images.SetKeyName(0, "slash.png");
            this.imageCollection.Images.SetKeyName(1, "broom.png");
            this.imageCollection.Images.SetKeyName(2, "bandaid.png");
            this.imageCollection.Images.SetKeyName(3, "gear.png");
            this.imageCollection.Images.SetKeyName(4, "arrow-circle-315-left.png");
            // 
            // buttonConfiguration
            // 
            resources.ApplyResources(this.buttonConfiguration, "buttonConfiguration");
            this.buttonConfiguration.ImageIndex = 3;
            this.buttonConfiguration.ImageList = this.imageCollection;
            this.buttonConfiguration.Name = "buttonConfiguration";
            this.buttonConfiguration.Click += new System.EventHandler(this.buttonConfiguration_Click);
            // 
            // buttonCleanNozzles
            // 
            resources.ApplyResources(this.buttonCleanNozzles, "buttonCleanNozzles");
            this.buttonCleanNozzles.ImageIndex = 1;
            this.buttonCleanNozzles.ImageList = this.imageCollection;
            this.buttonCleanNozzles.Name = "buttonCleanNozzles";
            this.buttonCleanNozzles.Click += new System.EventHandler(this.buttonCleanNozzles_Click);
            // 
            // buttonSmartPurge
            // 
            resources.ApplyResources(this.buttonSmartPurge, "buttonSmartPurge");
            this.buttonSmartPurge.Name = "buttonSmartPurge";
            this.buttonSmartPurge.Click += new System.EventHandler(this.buttonSmartPurge_Click);
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.ImageIndex = 4;
            this.buttonReset.ImageList = this.imageCollection;
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonMaintenance
            // 
            resources.ApplyResources(this.buttonMaintenance, "buttonMaintenance");
            this.buttonMaintenance.Appearance.Options.UseTextOptions = true;
            this.buttonMaintenance.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.buttonMaintenance.ImageIndex = 2;
            this.buttonMaintenance.ImageList = this.imageCollection;
            this.buttonMaintenance.Name = "buttonMaintenance";
            this.buttonMaintenance.Click += new System.EventHandler(this.buttonMaintenance_Click);
            // 
            // labellabelNextSmartPurge
            // 
            this.labellabelNextSmartPurge.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labellabelNextSmartPurge.Appearance.Font")));
            resources.ApplyResources(this.labellabelNextSmartPurge, "labellabelNextSmartPurge");
            this.labellabelNextSmartPurge.Name = "labellabelNextSmartPurge";
            // 
            // labelNextSmartPurge
            // 
            this.labelNextSmartPurge.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("labelNextSmartPurge.Appearance.Font")));
            resources.ApplyResources(this.labelNextSmartPurge, "labelNextSmartPurge");
            this.labelNextSmartPurge.Name = "labelNextSmartPurge";
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowItemAnimatedHighlighting = false;
            this.barManager.AllowMoveBarOnToolbar = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.AllowShowToolbarsPopup = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.statusBar});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barStaticItemLastMessage});
            this.barManager.MaxItemId = 1;
            this.barManager.StatusBar = this.statusBar;
            // 
            // statusBar
            // 
            this.statusBar.BarName = "Status bar";
            this.statusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.statusBar.DockCol = 0;
            this.statusBar.DockRow = 0;
            this.statusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.statusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemLastMessage)});
            this.statusBar.OptionsBar.AllowQuickCustomization = false;
            this.statusBar.OptionsBar.DrawDragBorder = false;
            this.statusBar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.statusBar, "statusBar");
            // 
            // barStaticItemLastMessage
            // 
            this.barStaticItemLastMessage.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            resources.ApplyResources(this.barStaticItemLastMessage, "barStaticItemLastMessage");
            this.barStaticItemLastMessage.Id = 0;
            this.barStaticItemLastMessage.LeftIndent = 12;
            this.barStaticItemLastMessage.Name = "barStaticItemLastMessage";
            this.barStaticItemLastMessage.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // buttonAgitate
            // 
            resources.ApplyResources(this.buttonAgitate, "buttonAgitate");
            this.buttonAgitate.Name = "buttonAgitate";
            this.buttonAgitate.CheckedChanged += new System.EventHandler(this.buttonAgitate_CheckedChanged);
            // 
            // buttonRecirculate
            // 
            resources.ApplyResources(this.buttonRecirculate, "buttonRecirculate");
            this.buttonRecirculate.Name = "buttonRecirculate";
            this.buttonRecirculate.CheckedChanged += new System.EventHandler(this.buttonRecirculate_CheckedChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonRecirculate);
            this.Controls.Add(this.buttonAgitate);
            this.Controls.Add(this.labellabelNextSmartPurge);
            this.Controls.Add(this.labelNextSmartPurge);
            this.Controls.Add(this.buttonMaintenance);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonSmartPurge);
            this.Controls.Add(this.buttonCleanNozzles);
            this.Controls.Add(this.buttonConfiguration);
            this.Controls.Add(this.buttonAbort);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.panelCanisters);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "DispenserForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DispenserForm_FormClosing);
            this.Load += new System.EventHandler(this.DispenserForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelCanisters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Indexed by canister count from 0 to 29, giving the column count UpdateAll uses. For
        /// example, 5 canisters give 3 columns and 16 give 8.
        /// </summary>
        private static readonly int[] NumberOfColumnsTable = {1, 1, 2, 3, 4, 3, 3, 4, 4,
                                                        5, 5, 6, 6, 7, 7, 8, 8,6, 6, 7, 7, 7, 8, 8, 8, 9, 9, 9, 7, 7};
    }
}
