/*
 * Lets the user pick cans from a list, one combo box and one check box per row, and grows or
 * shrinks the control by 26 pixels for each row. The first row comes from the designer. Further
 * rows are created in code and found again by the names "cbeC"+n and "cheC"+n, while canCounter
 * holds the row count. Each change of rows or selection rebuilds every combo box's items from the
 * cans not chosen in any row. Each resize is raised through ControlSizeChanged so a host can shift
 * its own layout, and CanDictionary reads the choices back as can-to-default pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selratia.Domain.DbEntities.TintingAggregate;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Selratia.Ui.ImportExport
{
    /// <summary>
    /// Rows 1..canCounter-1 exist only as controls inside the group control, so every lookup
    /// depends on the naming scheme kept by AddCan and RemoveCan.
    /// </summary>
    public class CanSelectionControl : XtraUserControl
    {
        /// <summary>
        /// Vertical distance between rows; the buttons, Height, effectiveHeight and currentYOffset
        /// all move by this amount per row.
        /// </summary>
        private const int FixYOffset = 26;
        /// <summary>
        /// -1 means no fixed row count; any other value is enforced by FixiateCans and hides the
        /// add and remove buttons.
        /// </summary>
        private int fixedAmountOfCans;
        /// <summary>
        /// Number of rows including the designer row, so it starts at 1 and the added rows are
        /// numbered 1 to canCounter-1.
        /// </summary>
        private int canCounter;
        /// <summary>
        /// Starts at the control's height after designer setup (61) and follows every added or
        /// removed row.
        /// </summary>
        private int effectiveHeight;
        private List<CanData> canList;
        private bool defaultCanVisible;
        /// <summary>
        /// Rebuilt on every read of CanDictionary.
        /// </summary>
        private Dictionary<CanData, bool> canDictionary;
        /// <summary>
        /// Offset below the first row where the next added row is placed: 26 for the first added
        /// row, 52 for the second.
        /// </summary>
        private int currentYOffset = FixYOffset;

        private IContainer components;
        private GroupControl colibriGroupControlCanSelection;
        private CheckEdit checkEditDefault;
        private LabelControl labelControlProduct;
        private ComboBoxEdit comboBoxEditCans;
        private SimpleButton simpleButtonRemoveCan;
        private SimpleButton simpleButtonAddCan;

        #region Constructors and Destructors

        /// <summary>
        /// Assigns the backing field rather than FixedAmountOfCans, so FixiateCans does not run
        /// here and the buttons keep their designer visibility, with the remove button hidden.
        /// </summary>
        public CanSelectionControl()
        {
            InitializeComponent();
            fixedAmountOfCans = -1;
            canCounter = 1;
            effectiveHeight = Height;
            MaxAmountOfCans = -1;
            this.canList = new List<CanData>();
            this.checkEditDefault.Checked = true;
            this.defaultCanVisible = true;
            AddAllCansAutomatically = false;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after each row is added (+26) or removed (-26) and before canCounter changes, so
        /// a handler calling GetCanCount still sees the old count.
        /// </summary>
        public event ControlSizeEventHandler ControlSizeChanged;

        #endregion

        #region Public Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AddAllCansAutomatically { get; set; }

        /// <summary>
        /// Counts all rows including the first; -1 means unlimited. With 3, AddCan stops once
        /// canCounter reaches 3.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MaxAmountOfCans { get; set; }

        /// <summary>
        /// Setting this resizes the row set at once through FixiateCans.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FixedAmountOfCans
        {
            get { return fixedAmountOfCans; }
            set
            {
                fixedAmountOfCans = value;
                FixiateCans();
            }
        }

        /// <summary>
        /// The getter reads the live check box, while the setter also stores the value that AddCan
        /// uses for rows created later.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DefaultCanVisible
        {
            get { return checkEditDefault.Visible; }
            set
            {
                defaultCanVisible = value;
                ChangeDefaultCanVisibility(defaultCanVisible);
            }
        }

        /// <summary>
        /// Applies the visibility to the designer check box and to every added row's check box.
        /// </summary>
        private void ChangeDefaultCanVisibility(bool visible)
        {
            checkEditDefault.Visible = visible;
            for (int i = 1; i < canCounter; i++)
                ((CheckEdit)colibriGroupControlCanSelection.Controls.Find("cheC" + i, false)[0]).Visible = visible;
        }

        private void FixiateCans()
        {
            if (fixedAmountOfCans == -1)
            {
                simpleButtonAddCan.Visible = true;
                simpleButtonRemoveCan.Visible = true;
            }
            else
            {
                // The loop is also capped by the number of cans free at the start, so it ends even
                // when AddCan returns early. For example, fixed 3, one row and five free cans
                // gives two calls.
                if (canCounter < fixedAmountOfCans)
                {
                    int count = GetAvailableCanListEntries().Count;

                    for (int i = 0; canCounter < fixedAmountOfCans && i < count; i++)
                        AddCan();
                }
                else if (canCounter > fixedAmountOfCans)
                {
                    // RemoveCan returns without change when canCounter <= FixedAmountOfCans or only
                    // the first row is left, so this loop ends once the count matches or one row remains.
                    while (canCounter > fixedAmountOfCans && canCounter > 1)
                        RemoveCan();
                }
                simpleButtonAddCan.Visible = false;
                simpleButtonRemoveCan.Visible = false;
            }

        }

        /// <summary>
        /// The setter copies the given list, refills the first combo box and selects its first
        /// entry, then applies the fixed count and, if enabled, adds rows.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<CanData> CanList
        {
            get { return canList; }
            set
            {
                // Keeps the previous list size, because the empty branch uses it to decide how
                // many rows to remove.
                var i = this.canList?.Count ?? 0;

                if (value != null)
                    this.canList = new List<CanData>(value);
                else
                    this.canList = null;

                if (this.canList != null && this.canList.Count > 0)
                {
                    this.comboBoxEditCans.Properties.Items.Clear();
                    this.comboBoxEditCans.Properties.Items.AddRange(this.ConvertToCanDataViews(this.canList));
                    this.comboBoxEditCans.SelectedIndex = 0;

                    this.FixiateCans();

                    // Adds up to Count-1 rows so that each can gets a row; AddCan still stops at
                    // the max, the fixed count or when no can is free.
                    if (this.AddAllCansAutomatically)
                    {
                        for (int j = 0; j < this.canList.Count - 1; j++)
                            this.AddCan();
                    }
                }
                else
                {
                    this.comboBoxEditCans.Properties.Items.Clear();
                    this.comboBoxEditCans.SelectedItem = null;

                    // Removes at most the old count minus one rows; RemoveCan itself never removes
                    // the first row.
                    for (int j = 0; j < i - 1; j++)
                        this.RemoveCan();
                }
            }
        }
        #endregion

        #region

        /// <summary>
        /// Adds one row below the last one, copying the size and style of the first row's controls,
        /// then moves the buttons down and reports the growth.
        /// </summary>
        private void AddCan()
        {
            // Both limits count the first row, so a limit of 2 allows exactly one added row.
            if (MaxAmountOfCans > -1 && canCounter >= MaxAmountOfCans || FixedAmountOfCans > -1 && canCounter >= FixedAmountOfCans)
                return;

            var canList = GetAvailableCanListEntries();

            // No free can means no row, so there are never more rows than cans in CanList.
            if (canList.Count == 0)
                return;

            var newComboBoxEdit = new ComboBoxEdit();
            newComboBoxEdit.Name = "cbeC" + canCounter;
            newComboBoxEdit.Width = this.comboBoxEditCans.Width;
            newComboBoxEdit.Height = this.comboBoxEditCans.Height;
            newComboBoxEdit.Properties.TextEditStyle = this.comboBoxEditCans.Properties.TextEditStyle;
            newComboBoxEdit.Location = new Point(this.comboBoxEditCans.Location.X, this.comboBoxEditCans.Location.Y + currentYOffset);

            newComboBoxEdit.SelectedIndexChanged += ComboBoxEditCansSelectedIndexChanged;
            newComboBoxEdit.Properties.Items.AddRange(ConvertToCanDataViews(canList));
            AddToUserGroup(newComboBoxEdit);
            
            var newCheckEdit = new CheckEdit();
            newCheckEdit.Name = "cheC" + canCounter;
            newCheckEdit.Text = this.checkEditDefault.Text;
            newCheckEdit.Width = this.checkEditDefault.Width;
            newCheckEdit.Height = this.checkEditDefault.Height;
            newCheckEdit.Location = new Point(this.checkEditDefault.Location.X, this.checkEditDefault.Location.Y + currentYOffset);
            // Sharing RadioGroupIndex 0 with the first row's check box makes all check boxes act
            // as one radio group.
            newCheckEdit.Properties.RadioGroupIndex = 0;
            newCheckEdit.Visible = this.defaultCanVisible;
            AddToUserGroup(newCheckEdit);
            // Setting the index raises SelectedIndexChanged, but canCounter has not yet been
            // incremented, so this new row is not yet included in the rebuild.
            newComboBoxEdit.SelectedIndex = 0;

            this.simpleButtonAddCan.Location = new Point(this.simpleButtonAddCan.Location.X, this.simpleButtonAddCan.Location.Y + FixYOffset);
            this.simpleButtonRemoveCan.Location = new Point(this.simpleButtonRemoveCan.Location.X, this.simpleButtonRemoveCan.Location.Y + FixYOffset);
            this.simpleButtonRemoveCan.Visible = true;
            this.effectiveHeight += FixYOffset;
            currentYOffset += FixYOffset;
            Height += FixYOffset;

            if (ControlSizeChanged != null)
            {
                var controlSizeEventArgs = new ControlSizeEventArgs
                {
                    OffsetX = 0,
                    OffsetY = FixYOffset
                };

                ControlSizeChanged(this, controlSizeEventArgs);
            }

            // Counting the row only here makes it visible to the name lookups, and the rebuild
            // that follows then excludes its selection from all lists.
            this.canCounter++;
            this.UpdateComboBoxEditAvailabilities();
        }

        /// <summary>
        /// Removes only the last row, reversing every shift AddCan made, and never drops below the
        /// first row or the fixed count.
        /// </summary>
        private void RemoveCan()
        {
            if (canCounter == 1 || canCounter <= FixedAmountOfCans)
                return;

            this.colibriGroupControlCanSelection.Controls.RemoveByKey("cbeC" + (canCounter - 1));
            this.colibriGroupControlCanSelection.Controls.RemoveByKey("cheC" + (canCounter - 1));
            this.simpleButtonAddCan.Location = new Point(this.simpleButtonAddCan.Location.X, this.simpleButtonAddCan.Location.Y - FixYOffset);
            this.simpleButtonRemoveCan.Location = new Point(this.simpleButtonRemoveCan.Location.X, this.simpleButtonRemoveCan.Location.Y - FixYOffset);

            // Hides the remove button when only the first row will be left.
            if (canCounter - 1 == 1)
                this.simpleButtonRemoveCan.Visible = false;
            
            this.effectiveHeight -= FixYOffset;
            currentYOffset -= FixYOffset;
            Height -= FixYOffset;

            if (ControlSizeChanged != null)
            {
                var controlSizeEventArgs = new ControlSizeEventArgs
                {
                    OffsetX = 0,
                    OffsetY = -FixYOffset
                };

                ControlSizeChanged(this, controlSizeEventArgs);
            }

            this.canCounter--;
            this.UpdateComboBoxEditAvailabilities();
        }

        private void SimpleButtonAddCanClick(object sender, EventArgs e)
        {
            AddCan();
        }

        private void SimpleButtonRemoveCanClick(object sender, EventArgs e)
        {
            RemoveCan();
        }

        /// <summary>
        /// Requires a selection in the first combo box, because its value is added without a null
        /// check. Later rows use TryAdd, so a can that is already present keeps its first flag.
        /// </summary>
        public Dictionary<CanData, bool> CanDictionary
        {
            get
            {
                this.canDictionary = new Dictionary<CanData, bool>();
                this.canDictionary.Add(((CanDataView)comboBoxEditCans.SelectedItem).CanData, this.checkEditDefault.Checked);

                for (int i = 1; i < this.canCounter; i++)
                {
                    var newComboBoxEdit = (ComboBoxEdit)this.colibriGroupControlCanSelection.Controls.Find("cbeC" + i, false)[0];
                    var newCheckEdit = (CheckEdit)this.colibriGroupControlCanSelection.Controls.Find("cheC" + i, false)[0];
                    this.canDictionary.TryAdd(((CanDataView)newComboBoxEdit.SelectedItem).CanData, newCheckEdit.Checked);
                }
                return this.canDictionary;
            }
        }

        public int GetCanCount()
        {
            return this.canCounter;
        }

        /// <summary>
        /// Lets a host size its layout from the row-adjusted height.
        /// </summary>
        public int GetEffectiveHeight()
        {
            return this.effectiveHeight;
        }

        #endregion

        #region

        /// <summary>
        /// Gives the first combo box and every added one the same freshly built list of cans that
        /// are free in no row, sharing the view instances between them.
        /// </summary>
        private void UpdateComboBoxEditAvailabilities()
        {
            var availableCans = this.GetAvailableCanListEntries();
            var availableCansViews = this.ConvertToCanDataViews(availableCans);

            this.comboBoxEditCans.Properties.Items.Clear();
            this.comboBoxEditCans.Properties.Items.AddRange(availableCansViews);

            for (int i = 1; i < this.canCounter; i++)
            {
                var comboBoxEdit = (ComboBoxEdit)this.colibriGroupControlCanSelection.Controls.Find("cbeC" + i, false)[0];
                comboBoxEdit.Properties.Items.Clear();
                comboBoxEdit.Properties.Items.AddRange(availableCansViews);
            }
        }

        /// <summary>
        /// Filters CanList by removing every can selected in any row, comparing with CanData's
        /// equality.
        /// </summary>
        private List<CanData> GetAvailableCanListEntries()
        {
            var notAvailableCans = new List<CanData>();

            if (this.comboBoxEditCans.SelectedItem != null)
            {
                notAvailableCans.Add(((CanDataView)this.comboBoxEditCans.SelectedItem).CanData);
            }

            // Added rows are read without a null check, so each is expected to hold a selection;
            // AddCan gives each one its first entry.
            for (int i = 1; i < this.canCounter; i++)
            {
                var newComboBoxEdit = (ComboBoxEdit)this.colibriGroupControlCanSelection.Controls.Find("cbeC" + i, false)[0];
                notAvailableCans.Add(((CanDataView)newComboBoxEdit.SelectedItem).CanData);
             }

            // Reads the public CanList; a null list offers no sizes.
            return (this.CanList ?? new List<CanData>()).Where(can => !notAvailableCans.Contains(can)).ToList();
        }

        private void ComboBoxEditCansSelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateComboBoxEditAvailabilities();
        }

        private delegate void AddToUserGroupCallback(Control control);

        /// <summary>
        /// When called off the control's thread, Invoke waits while the same method runs again on
        /// the UI thread, and there it adds the control directly.
        /// </summary>
        private void AddToUserGroup(Control control)
        {
	        if (colibriGroupControlCanSelection.InvokeRequired)
	        {
		        AddToUserGroupCallback d = AddToUserGroup;
		        Invoke(d, control);
	        }
	        else
	        {
		        colibriGroupControlCanSelection.Controls.Add(control);
	        }
        }

        /// <summary>
        /// Wraps each can so the combo box shows its Name; the caller must pass a non-null list.
        /// </summary>
        private List<CanDataView> ConvertToCanDataViews(List<CanData> canDataList)
        {
            var result = new List<CanDataView>();
            
            foreach (var canData in canDataList)
            {
                result.Add(new CanDataView(canData));
            }

            return result;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the first row sits at Y 27, and the text editor of comboBoxEditCans is
        /// disabled so values can only be picked from the list. Added rows copy these settings.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CanSelectionControl));
            this.colibriGroupControlCanSelection = new GroupControl();
            this.simpleButtonRemoveCan = new SimpleButton();
            this.simpleButtonAddCan = new SimpleButton();
            this.checkEditDefault = new CheckEdit();
            this.labelControlProduct = new LabelControl();
            this.comboBoxEditCans = new ComboBoxEdit();
            ((ISupportInitialize)this.colibriGroupControlCanSelection).BeginInit();
            this.colibriGroupControlCanSelection.SuspendLayout();
            ((ISupportInitialize)this.checkEditDefault.Properties).BeginInit();
            ((ISupportInitialize)this.comboBoxEditCans.Properties).BeginInit();
            this.SuspendLayout();

            this.colibriGroupControlCanSelection.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.colibriGroupControlCanSelection.Controls.Add(this.simpleButtonRemoveCan);
            this.colibriGroupControlCanSelection.Controls.Add(this.simpleButtonAddCan);
            this.colibriGroupControlCanSelection.Controls.Add(this.checkEditDefault);
            this.colibriGroupControlCanSelection.Controls.Add(this.labelControlProduct);
            this.colibriGroupControlCanSelection.Controls.Add(this.comboBoxEditCans);
            this.colibriGroupControlCanSelection.Location = new Point(3, 3);
            this.colibriGroupControlCanSelection.Name = "colibriGroupControlCanSelection";
            this.colibriGroupControlCanSelection.Size = new Size(355, 55);
            this.colibriGroupControlCanSelection.TabIndex = 13;
            this.colibriGroupControlCanSelection.Text = "Select Cans";

            this.simpleButtonRemoveCan.ButtonStyle = BorderStyles.UltraFlat;
            this.simpleButtonRemoveCan.Image = (Image)resources.GetObject("simpleButtonRemoveCan.Image");
            this.simpleButtonRemoveCan.ImageLocation = ImageLocation.MiddleCenter;
            this.simpleButtonRemoveCan.Location = new Point(330, 27);
            this.simpleButtonRemoveCan.Name = "simpleButtonRemoveCan";
            this.simpleButtonRemoveCan.Size = new Size(20, 20);
            this.simpleButtonRemoveCan.TabIndex = 14;
            this.simpleButtonRemoveCan.ToolTip = "Remove Product";
            this.simpleButtonRemoveCan.Visible = false;
            this.simpleButtonRemoveCan.Click += this.SimpleButtonRemoveCanClick;

            this.simpleButtonAddCan.ButtonStyle = BorderStyles.UltraFlat;
            this.simpleButtonAddCan.Image = (Image)resources.GetObject("simpleButtonAddCan.Image");
            this.simpleButtonAddCan.ImageLocation = ImageLocation.MiddleCenter;
            this.simpleButtonAddCan.Location = new Point(304, 27);
            this.simpleButtonAddCan.Name = "simpleButtonAddCan";
            this.simpleButtonAddCan.Size = new Size(20, 20);
            this.simpleButtonAddCan.TabIndex = 13;
            this.simpleButtonAddCan.ToolTip = "Add Product";
            this.simpleButtonAddCan.Click += this.SimpleButtonAddCanClick;

            this.checkEditDefault.Location = new Point(215, 27);
            this.checkEditDefault.Name = "checkEditDefault";
            this.checkEditDefault.Properties.Caption = "Default";
            this.checkEditDefault.Properties.RadioGroupIndex = 0;
            this.checkEditDefault.Size = new Size(75, 19);
            this.checkEditDefault.TabIndex = 11;

            this.labelControlProduct.Location = new Point(5, 30);
            this.labelControlProduct.Name = "labelControlProduct";
            this.labelControlProduct.Size = new Size(23, 13);
            this.labelControlProduct.TabIndex = 8;
            this.labelControlProduct.Text = "Can:";

            this.comboBoxEditCans.Location = new Point(71, 27);
            this.comboBoxEditCans.Name = "comboBoxEditCans";
            this.comboBoxEditCans.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            this.comboBoxEditCans.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this.comboBoxEditCans.Size = new Size(138, 20);
            this.comboBoxEditCans.TabIndex = 10;
            this.comboBoxEditCans.SelectedIndexChanged += this.ComboBoxEditCansSelectedIndexChanged;

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.colibriGroupControlCanSelection);
            this.Name = "CanSelectionControl";
            this.Size = new Size(361, 61);
            ((ISupportInitialize)this.colibriGroupControlCanSelection).EndInit();
            this.colibriGroupControlCanSelection.ResumeLayout(false);
            this.colibriGroupControlCanSelection.PerformLayout();
            ((ISupportInitialize)this.checkEditDefault.Properties).EndInit();
            ((ISupportInitialize)this.comboBoxEditCans.Properties).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Combo box item that displays a can by Name through ToString and keeps the CanData for
        /// reading back.
        /// </summary>
        public class CanDataView
        {
            public CanDataView(CanData canData)
            {
                this.CanData = canData;
            }

            public CanData CanData { get; set; }

            public override string ToString()
            {
                return this.CanData.Name;
            }
        }
    }

    /// <summary>
    /// Carries how far the control's size changed; in this control OffsetX is 0 and OffsetY is +26
    /// or -26 per row.
    /// </summary>
    public class ControlSizeEventArgs : EventArgs
    {
        #region Public Properties

        public int OffsetX { get; set; }

        public int OffsetY { get; set; }

        #endregion
    }
}
