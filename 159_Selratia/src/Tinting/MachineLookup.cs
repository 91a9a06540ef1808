/*
 * A drop-down lookup that lists dispenser machines and keeps a sensible selection whenever its
 * list is replaced. Assigning DispenserMachines rebinds through UpdateItems. UpdateItems sets the
 * columns and buttons on first use, then reselects the machine with the previous name, or else the
 * first row. SelectedMachineOID can be set before a matching list exists: the OID waits in
 * rememberedOID and is applied after the next non-null list is assigned.
 */
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Selratia.Tinting
{
    public class MachineLookup : LookUpEdit
    {
        /// <summary>
        /// The bound data source. It stays null until assigned, and UpdateItems expects it to be
        /// non-null.
        /// </summary>
        IList<DispenserMachine> dispenserMachines;
        /// <summary>
        /// Guards SetLookAndFeel so that the editor setup runs once, when the value goes from 0 to
        /// 1.
        /// </summary>
        int callCount;
        private RepositoryItemLookUpEdit fProperties;
        /// <summary>
        /// An OID that was requested but not found in the current list. Guid.Empty means nothing is
        /// pending.
        /// </summary>
        Guid rememberedOID;


        #region Constructor

        public MachineLookup()
        {
            callCount = 0;
        }

        /// <summary>
        /// Called from UpdateItems, so setup happens on the first list assignment rather than in
        /// the constructor. It replaces any buttons and columns already present.
        /// </summary>
        private void SetLookAndFeel()
        {
            if (callCount == 0)
            {
                callCount++;
                SuspendLayout();

                // user literals
                Literals literals = Literals.Instance;

                // Look & Feel
                Properties.AppearanceDropDown.Font = new System.Drawing.Font("Tahoma", 8.25F);
                Properties.AppearanceDropDown.Options.UseFont = true;

                // Buttons
                Properties.Buttons.Clear();
                Properties.Buttons.AddRange(
                    new DevExpress.XtraEditors.Controls.EditorButton[]
                    { new DevExpress.XtraEditors.Controls.EditorButton(
                        DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});

                // Columns
                Properties.Columns.Clear();
                // Columns bind by property name on DispenserMachine. Name sorts ascending, and the
                // captions come from the localized literals.
                Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[]
                    {
                        new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", literals.GetLiteral("MACHINE_NAME"),  120, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending), 
                        new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DispenserType", literals.GetLiteral("MACHINE_TYPE"), 80),
                        new DevExpress.XtraEditors.Controls.LookUpColumnInfo("FormulationType", literals.GetLiteral("FORMULATION"), 80),
                    });

                // This equals the column widths 120 + 80 + 80.
                Properties.PopupFormWidth = 280;
                Properties.DisplayMember = "Name";
                Properties.Name = "Properties";
                Properties.NullText = literals.GetLiteral("PLEASE_SELECT");
                Properties.SortColumnIndex = 0;
                ResumeLayout();
            }
        }

        #endregion

        protected void UpdateItems()
        {
            SetLookAndFeel();
            // The old name is read before DataSource is replaced, because afterwards ItemIndex
            // would refer to the new list.
            object oldName = Properties.GetDataSourceValue("Name", ItemIndex);
            Properties.DataSource = dispenserMachines;
            // The row count is clamped to 4..12: 2 machines gives 4, 7 gives 7 and 20 gives 12.
            Properties.DropDownRows = Math.Min(12, Math.Max(4, dispenserMachines.Count));
            if (dispenserMachines.Count > 0)
            {
                // A machine with the same name keeps the selection. If no name was selected or
                // none matches, the first row is chosen.
                int newIndex = MyGetDataSourceRowIndexName(oldName);
                if (newIndex < 0)
                    newIndex = 0;
                EditValue = dispenserMachines[newIndex];
            }
            else
            {
                    Properties.NullText = Literals.Instance.GetLiteral("NO_MACHINES");
                EditValue = null;
            }

        }

        /// <summary>
        /// Linear search comparing Name with the string form of the old value. The first match wins
        /// when names repeat, and a null name gives -1.
        /// </summary>
        private int MyGetDataSourceRowIndexName(object name)
        {
            if (name != null)
            {
                for (int i = 0; i < dispenserMachines.Count; i++)
                    if (dispenserMachines[i].Name == name.ToString())
                        return i;
            }
            return -1;
        }

        /// <summary>
        /// The loop condition also handles a null list by returning -1.
        /// </summary>
        private int MyGetDataSourceRowIndexOID(Guid oid)
        {
            for (int i = 0; dispenserMachines != null && (i < dispenserMachines.Count); i++)
                if (dispenserMachines[i].MachineOID == oid)
                    return i;
            return -1;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<DispenserMachine> DispenserMachines
        {
            [DebuggerStepThrough]
            get
            {
                return dispenserMachines;
            }
            set
            {
                // This is a reference comparison, so reassigning the same list instance does not
                // rebind. Assigning null leaves the previous data source bound.
                if (value != dispenserMachines)
                {
                    dispenserMachines = value;
                    if (dispenserMachines != null)
                    {
                        UpdateItems();
                        // A pending OID is applied after rebinding. The setter either clears it or
                        // keeps it if the OID is still missing.
                        if (rememberedOID != Guid.Empty)
                        {
                            SelectedMachineOID = rememberedOID;
                            rememberedOID = Guid.Empty;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Equal only when the counts match and the items are equal in order under object.Equals.
        /// For example, [1,2] vs [1,2] gives true, but [1,2] vs [2,1] gives false.
        /// </summary>
        public static bool CompareListContents<T>(IList<T> list1, IList<T> list2)
        {
            if (list1.Count != list2.Count)
                return false;
            IEnumerator<T> en1 = list1.GetEnumerator(),
            en2 = list2.GetEnumerator();
            while (en1.MoveNext())
            {
                // The result is not checked because the counts are already known to be equal.
                en2.MoveNext();
                if (!object.Equals(en1.Current, en2.Current))
                    return false;
            }
            return true;
        }
        public string SelectedMachineName
        {
            get
            {
                // Returns an empty string when no row is selected.
                object name = Properties.GetDataSourceValue("Name", ItemIndex);
                if (name != null)
                    return name.ToString();
                else
                    return "";
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid SelectedMachineOID
        {
            get
            {
                Guid oid = Guid.Empty;
                if (dispenserMachines != null)
                {
                    object value = Properties.GetDataSourceValue("MachineOID", ItemIndex);
                    // The boxed Guid is unboxed, and a missing value maps to Guid.Empty.
                    oid = value == null ? Guid.Empty : ((Guid)value);
                }
                return oid;
            }

            set
            {
                if (dispenserMachines != null && dispenserMachines.Count > 0)
                {
                    // For example, setting OID X on a list without X shows row 0 and remembers X.
                    // A later list that contains X then selects it and clears the pending value.
                    int i = MyGetDataSourceRowIndexOID(value);
                    if (i < 0)
                    {
                        i = 0;
                        rememberedOID = value;
                    }
                    else
                        rememberedOID = Guid.Empty;
                    ItemIndex = i;
                    EditValue = dispenserMachines[i];
                }
                else
                    rememberedOID = value;
            }
        }

        public DispenserMachine SelectedDispenserMachine
        {
            get
            {
                // Null when nothing is selected or when EditValue is not a DispenserMachine.
                return EditValue as DispenserMachine;
            }
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.fProperties = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // fProperties
            // 
            this.fProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.fProperties.Name = "fProperties";
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
