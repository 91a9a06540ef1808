/*
 * Lets the user pick one or more binders, each on its own row with editors for prefilled amount,
 * nominal amount and capacity, below a first row built in the designer part. Extra rows are
 * created at run time and named by a prefix plus a row index. They are found again only by those
 * names, so binderCounter must always equal the number of rows, including the designer row.
 * Setting BinderList fills the choices, then FixiateBinders and SetCanDataBinder set the row count
 * and fill in values; BinderDictionary reads the rows back. Each row added or removed grows or
 * shrinks the control by FixYOffset and reports that change to ControlSizeChanged listeners.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Selratia.Controls.UI;
using Selratia.Domain.DbEntities.TintingAggregate;

namespace Selratia.Dispenser.UI
{
    public partial class MultipleBinderSelectionControl : XtraUserControl
    {
        /// <summary>
        /// Every binder the user may choose from; a row is offered only the entries that no row has
        /// selected.
        /// </summary>
        private List<string> binderList;
        private int fixedAmountOfBinders;
        /// <summary>
        /// Number of rows shown, counting the designer row, so added rows use indexes 1 to
        /// binderCounter - 1.
        /// </summary>
        private int binderCounter;
        /// <summary>
        /// Vertical distance from the designer row to where the next added row goes; it starts one
        /// row step down and moves by FixYOffset with each add or remove.
        /// </summary>
        private int currentYOffset = 26;
        /// <summary>
        /// Value reported by GetEffectiveHeight, kept in step with Height as rows come and go.
        /// </summary>
        private int effectiveHeight;
        private const int FixYOffset = 26;
        private Dictionary<string, BinderCanDataValues> binderDictionary;
        private List<CanData_Binder> canDataBinderList;

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> BinderList
        {
            get { return binderList; }
            set
            {
                binderList = value;
                // A null or empty list is stored but changes nothing else.
                if (binderList is {Count: > 0})
                {
                    comboBoxEditBinder.Properties.Items.AddRange(binderList);
                    // Selecting the first entry marks it as taken before FixiateBinders asks which
                    // binders are still free, so added rows get other binders.
                    comboBoxEditBinder.SelectedIndex = 0;
                    FixiateBinders();
                    // Saved can data is applied last, after the rows it fills exist.
                    SetCanDataBinder();
                }
            }
        }

        /// <summary>
        /// Largest number of rows AddBinder allows, counting the designer row; -1, the constructor
        /// default, means no limit.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MaxAmountOfCans { get; set; }

        /// <summary>
        /// -1 lets the user add and remove rows freely; any other value makes FixiateBinders add or
        /// remove rows toward that count and hides both buttons.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FixedAmountOfBinders
        {
            get { return fixedAmountOfBinders; }
            set
            {
                fixedAmountOfBinders = value;
                FixiateBinders();
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, BinderCanDataValues> BinderDictionary
        {
            get
            {
                // A new dictionary is built on every read, keyed by binder name, with values
                // parsed from each editor's displayed Text using the current culture.
                binderDictionary = new Dictionary<string, BinderCanDataValues>();
                // "<None>" in the designer row yields an empty result, whatever the added rows
                // hold.
                if (comboBoxEditBinder.SelectedItem.Equals("<None>"))
                {
                    return binderDictionary;
                }
                binderDictionary.Add(comboBoxEditBinder.SelectedItem.ToString(), new BinderCanDataValues(Convert.ToDouble(snapSpinEditPrefilledAmount.Text), Convert.ToDouble(snapSpinEditNominalAmount.Text), Convert.ToDouble(snapSpinEditCapacity.Text)));
                for (var i = 1; i < binderCounter; i++)
                {
                    var cbeB = (ComboBoxEdit)Controls.Find("cbeB" + i, false)[0];
                    var speB = (SpinEdit)Controls.Find("speB" + i, false)[0];
                    var speN = (SpinEdit)Controls.Find("speN" + i, false)[0];
                    var speC = (SpinEdit)Controls.Find("speC" + i, false)[0];
                    // When two rows name the same binder, the earlier row's values are kept and
                    // the later row is ignored.
                    if (!binderDictionary.ContainsKey(cbeB.SelectedItem.ToString()))
                    {
                        binderDictionary.Add(cbeB.SelectedItem.ToString(), new BinderCanDataValues(Convert.ToDouble(speB.Text), Convert.ToDouble(speN.Text), Convert.ToDouble(speC.Text)));
                    }
                }
                return binderDictionary;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CanData_Binder> CanDataBinderList
        {
            get { return canDataBinderList; }
            set
            {
                // Setting the list applies it at once, and its entries are changed in place (see
                // SetCanDataBinder).
                canDataBinderList = value;
                SetCanDataBinder();
            }
        }

        /// <summary>
        /// Raised after each added or removed row with OffsetY of +26 or -26, so the host can move
        /// what lies below.
        /// </summary>
        public event ControlSizeEventHandler ControlSizeChanged;

        public MultipleBinderSelectionControl()
        {
            InitializeComponent();
            binderList = new List<string>();
            fixedAmountOfBinders = -1;
            binderCounter = 1;
            // Starts at the designer height and afterwards changes only in FixYOffset steps.
            effectiveHeight = Height;
            MaxAmountOfCans = -1;
        }

        /// <summary>
        /// Copies saved binder rows into the editors in list order: the first usable entry goes to
        /// the designer row, the next ones overwrite rows that already exist, and the rest get new
        /// rows through AddBinder. With binderCounter 2 and three entries that have a prefilled
        /// amount, they fill the designer row, row 1, and a new row 2.
        /// </summary>
        private void SetCanDataBinder()
        {
            var cntBinder = 0;
            if (canDataBinderList == null)
            {
                return;
            }
            foreach (CanData_Binder canDataBinder in canDataBinderList)
            {
                // Null nominal amounts and capacities are written back to the entity as 0, so
                // callers holding the list see the change.
                if (canDataBinder.NominalAmount == null)
                {
                    canDataBinder.NominalAmount = 0;
                }

                if (canDataBinder.Capacity == null)
                {
                    canDataBinder.Capacity = 0;
                }

                // Entries without a prefilled amount get no row and do not advance cntBinder.
                if (canDataBinder.PrefilledAmount == null)
                {
                    continue;
                }
                if (cntBinder == 0)
                {
                    comboBoxEditBinder.SelectedItem = canDataBinder.Binder.Name;
                    snapSpinEditPrefilledAmount.DoubleValue = (double)canDataBinder.PrefilledAmount;
                    snapSpinEditNominalAmount.DoubleValue = (double)canDataBinder.NominalAmount;
                    snapSpinEditCapacity.DoubleValue = (double)canDataBinder.Capacity;
                    cntBinder++;
                    continue;
                }
                if (cntBinder < binderCounter)
                {
                    var cbeB = (ComboBoxEdit)Controls.Find("cbeB" + cntBinder, false)[0];
                    var speB = (SpinEdit)Controls.Find("speB" + cntBinder, false)[0];
                    var speN = (SpinEdit)Controls.Find("speN" + cntBinder, false)[0];
                    var speC = (SpinEdit)Controls.Find("speC" + cntBinder, false)[0];
                    speB.Value = (decimal)canDataBinder.PrefilledAmount;
                    speN.Value = (decimal)canDataBinder.NominalAmount;
                    speC.Value = (decimal)canDataBinder.Capacity;
                    cbeB.SelectedItem = canDataBinder.Binder.Name;
                    cntBinder++;
                    continue;
                }
                // cntBinder still advances when AddBinder adds nothing because of a limit or
                // because no binder is free.
                AddBinder(canDataBinder.Binder.Name, (double)canDataBinder.PrefilledAmount, (double)canDataBinder.NominalAmount, (double)canDataBinder.Capacity);
                cntBinder++;
            }
        }

        private void SimpleButtonAddBinderClick(object sender, EventArgs e)
        {
            AddBinder();
        }

        private void SimpleButtonRemoveBinderClick(object sender, EventArgs e)
        {
            RemoveBinder();
        }

        /// <summary>
        /// NaN marks an amount the caller did not give, which leaves the new editor at its default;
        /// a null binder selects the first free one.
        /// </summary>
        private void AddBinder(string selectedBinder = null, double prefilledAmount = double.NaN, double nominalAmount = double.NaN, double capacity = double.NaN)
        {
            // Both limits count the designer row: with MaxAmountOfCans at 3 and three rows shown,
            // nothing is added.
            if ((MaxAmountOfCans > -1 && binderCounter >= MaxAmountOfCans)
                || (FixedAmountOfBinders > -1 && binderCounter >= FixedAmountOfBinders))
            {
                return;
            }

            var notUsedBinderList = GetAvailableBinderListEntries();
            
            // Nothing is added when every binder is already selected in some row.
            if (notUsedBinderList.Count == 0)
            {
                return;
            }

            // The new row copies the designer row's sizes and X positions and sits currentYOffset
            // below it, so the first added row lands at Y 3 + 26 = 29.
            var cb = new ComboBoxEdit
                         {
                             Name = "cbeB" + binderCounter,
                             Width = comboBoxEditBinder.Width,
                             Height = comboBoxEditBinder.Height,
                             Properties = { TextEditStyle = comboBoxEditBinder.Properties.TextEditStyle },
                             Location = new Point(comboBoxEditBinder.Location.X, comboBoxEditBinder.Location.Y + currentYOffset)
                         };
            // All combo boxes share one handler, so a selection in any row refreshes the free
            // lists.
            cb.SelectedIndexChanged += ComboBoxEditBinderSelectedIndexChanged;
            cb.Properties.Items.AddRange(notUsedBinderList);
            Controls.Add(cb);

            var sPrefilledAmount = new SpinEdit
                                       {
                                           Name = "speB" + binderCounter,
                                           Width = snapSpinEditPrefilledAmount.Width,
                                           Height = snapSpinEditPrefilledAmount.Height,
                                           Location = new Point(snapSpinEditPrefilledAmount.Location.X, snapSpinEditPrefilledAmount.Location.Y + currentYOffset)
                                       };
            if (!double.IsNaN(prefilledAmount))
            {
                sPrefilledAmount.Value = (decimal)prefilledAmount;
            }
            Controls.Add(sPrefilledAmount);

            var sNominalAmount = new SpinEdit
                                     {
                                         Name = "speN" + binderCounter,
                                         Width = snapSpinEditNominalAmount.Width,
                                         Height = snapSpinEditNominalAmount.Height,
                                         Location = new Point(snapSpinEditNominalAmount.Location.X, snapSpinEditNominalAmount.Location.Y + currentYOffset)
                                     };
            if (!double.IsNaN(nominalAmount))
            {
                sNominalAmount.Value = (decimal)nominalAmount;
            }
            Controls.Add(sNominalAmount);

            var sCapacity = new SpinEdit
                                {
                                    Name = "speC" + binderCounter,
                                    Width = snapSpinEditCapacity.Width,
                                    Height = snapSpinEditCapacity.Height,
                                    Location = new Point(snapSpinEditCapacity.Location.X, snapSpinEditCapacity.Location.Y + currentYOffset)
                                };
            if (!double.IsNaN(capacity))
            {
                sCapacity.Value = (decimal)capacity;
            }
            Controls.Add(sCapacity);

            if (selectedBinder != null)
            {
                cb.SelectedItem = selectedBinder;
            }
            else
            {
                cb.SelectedIndex = 0;
            }

            // The add and remove buttons move down one row so they stay beside the last row.
            simpleButtonAddBinder.Location = new Point(simpleButtonAddBinder.Location.X, simpleButtonAddBinder.Location.Y + FixYOffset);
            simpleButtonRemoveBinder.Location = new Point(simpleButtonRemoveBinder.Location.X, simpleButtonRemoveBinder.Location.Y + FixYOffset);
            simpleButtonRemoveBinder.Visible = true;

            effectiveHeight += FixYOffset;
            currentYOffset += FixYOffset;
            Height += FixYOffset;

            if (ControlSizeChanged != null)
            {
                var e1 = new ControlSizeEventArgs {OffsetX = 0, OffsetY = FixYOffset};
                ControlSizeChanged(this, e1);
            }

            // binderCounter rises only after all four named controls exist, because every loop
            // over rows 1 to binderCounter - 1 looks them up by name and takes the first match.
            binderCounter++;
            UpdateComboBoxEditAvailabilities();
        }

        private void RemoveBinder()
        {
            // The designer row is never removed.
            if (binderCounter == 1)
            {
                return;
            }

            // In fixed mode the row count may not fall to or below the fixed value; with -1 this
            // check never blocks a removal.
            if (binderCounter <= FixedAmountOfBinders)
            {
                return;
            }

            // Only the last row, index binderCounter - 1, is removed, so the remaining indexes
            // stay contiguous for the name lookups.
            Controls.RemoveByKey("cbeB"+(binderCounter-1));
            Controls.RemoveByKey("speB"+(binderCounter-1));
            Controls.RemoveByKey("speN" + (binderCounter - 1));
            Controls.RemoveByKey("speC"+(binderCounter-1));
            
            simpleButtonAddBinder.Location = new Point(simpleButtonAddBinder.Location.X, simpleButtonAddBinder.Location.Y - FixYOffset);
            simpleButtonRemoveBinder.Location = new Point(simpleButtonRemoveBinder.Location.X, simpleButtonRemoveBinder.Location.Y - FixYOffset);
            // Once only the designer row is left, there is nothing more to remove.
            if (binderCounter - 1 == 1)
            {
                simpleButtonRemoveBinder.Visible = false;
            }

            effectiveHeight -= FixYOffset;
            currentYOffset -= FixYOffset;
            Height -= FixYOffset;

            if (ControlSizeChanged != null)
            {
                var e1 = new ControlSizeEventArgs {OffsetX = 0, OffsetY = -1 * FixYOffset};
                ControlSizeChanged(this, e1);
            }

            // The counter drops before the refresh so the update loop no longer looks up the
            // removed controls.
            binderCounter--;
            UpdateComboBoxEditAvailabilities();
        }

        /// <summary>
        /// Brings the row count to FixedAmountOfBinders and hides both buttons, or shows both
        /// buttons and returns when the count is -1.
        /// </summary>
        private void FixiateBinders()
        {
            if (fixedAmountOfBinders == -1)
            {
                simpleButtonAddBinder.Visible = true;
                simpleButtonRemoveBinder.Visible = true;
                return;
            }
            
            if (binderCounter < fixedAmountOfBinders)
            {
                var notUsedBinderCount = GetAvailableBinderListEntries().Count;

                // The number of calls is capped by the free-binder count taken once beforehand,
                // since AddBinder can return without adding a row. With a fixed count of 4, one
                // row and two free binders, there are two calls and three rows at the end.
                for (var i = 0; (binderCounter < fixedAmountOfBinders) && (i < notUsedBinderCount); i++)
                {
                    AddBinder();
                }

            }
            else if(binderCounter > fixedAmountOfBinders)
            {
                // Math.Max keeps the target at least 1 because RemoveBinder never drops the
                // designer row. With a fixed count of 0 and three rows, two rows go and the loop
                // stops at one instead of repeating forever.
                while(binderCounter > Math.Max(fixedAmountOfBinders, 1))
                {
                    RemoveBinder();
                }
            }
            // The buttons are hidden after the adds and removes, because those calls set the
            // remove button's visibility themselves.
            simpleButtonAddBinder.Visible = false;
            simpleButtonRemoveBinder.Visible = false;
        }

        /// <summary>
        /// Returns the BinderList entries, in their original order, that are not selected in the
        /// designer row or any added row. With BinderList A, B, C and A and C selected, the result
        /// is B.
        /// </summary>
        private List<string> GetAvailableBinderListEntries()
        {
            var notAvailableBinders = new List<string>();
            if (comboBoxEditBinder.SelectedItem != null)
            {
                notAvailableBinders.Add(comboBoxEditBinder.SelectedItem.ToString());
            }

            for (var i = 1; i < binderCounter; i++)
            {
                var cbeB = (ComboBoxEdit)Controls.Find("cbeB" + i, false)[0];
                if ((cbeB != null) && (cbeB.SelectedItem != null))
                {
                    notAvailableBinders.Add(cbeB.SelectedItem.ToString());
                }
            }
            return BinderList.Where(binder => !notAvailableBinders.Contains(binder)).ToList();
        }

        /// <summary>
        /// Refills every combo box from the same free list; the designer combo also gets
        /// "&lt;None&gt;" first so that choice stays available there.
        /// </summary>
        private void UpdateComboBoxEditAvailabilities()
        {
            var notUsedBinderList = GetAvailableBinderListEntries();
            comboBoxEditBinder.Properties.Items.Clear();
            comboBoxEditBinder.Properties.Items.Insert(0, "<None>");
            comboBoxEditBinder.Properties.Items.AddRange(notUsedBinderList);

            for(var i = 1; i < binderCounter; i++)
            {
                var cbeB = (ComboBoxEdit)Controls.Find("cbeB" + i, false)[0];
                cbeB.Properties.Items.Clear();
                cbeB.Properties.Items.AddRange(notUsedBinderList);
            }
        }

        private void ComboBoxEditBinderSelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the designer combo enables or disables the other editors; choosing "<None>"
            // there disables all of them.
            if (sender == comboBoxEditBinder)
            {
                SetComboBoxActivity(!comboBoxEditBinder.SelectedItem.Equals("<None>"));
            }
            UpdateComboBoxEditAvailabilities();
        }

        /// <summary>
        /// Equals the designer height plus 26 for each added row, for hosts that lay out around
        /// this control.
        /// </summary>
        public int GetEffectiveHeight()
        {
            return effectiveHeight;
        }

        /// <summary>
        /// The designer combo box itself stays enabled, so the user can leave "&lt;None&gt;" again.
        /// </summary>
        private void SetComboBoxActivity(bool enabled)
        {
            snapSpinEditPrefilledAmount.Enabled = enabled;
            snapSpinEditNominalAmount.Enabled = enabled;
            snapSpinEditCapacity.Enabled = enabled;
            for (var b = 1; b < binderCounter; b++)
            {
                var cbeB = (ComboBoxEdit)Controls.Find("cbeB" + b, false)[0];
                cbeB.Enabled = enabled;
                var speB = (SpinEdit)Controls.Find("speB" + b, false)[0];
                speB.Enabled = enabled;
                var speN = (SpinEdit)Controls.Find("speN" + b, false)[0];
                speN.Enabled = enabled;
                var speC = (SpinEdit)Controls.Find("speC" + b, false)[0];
                speC.Enabled = enabled;
            }
        }
    }

    /// <summary>
    /// Holds one binder's three amounts, in the order prefilled, nominal, capacity, as
    /// BinderDictionary fills them.
    /// </summary>
    public class BinderCanDataValues(double prefilled, double nominal, double capacity)
    {
        public double PrefilledAmount { get; set; } = prefilled;

        public double NominalAmount { get; set; } = nominal;

        public double Capacity { get; set; } = capacity;
    }
}
