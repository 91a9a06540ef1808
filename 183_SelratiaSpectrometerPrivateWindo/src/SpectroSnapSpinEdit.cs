/*
 * A spin editor whose arrows first snap the value to a multiple of the step and then move, with
 * modifier keys choosing the step size, plus an optional range check on validation.
 * RepositoryItemSnapSpinEdit registers this editor with the DevExpress editor registry under its
 * editor name, calling Register from its static constructor, so the editor can be used through the
 * repository item.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;
using Selratia.Spectrometer.Localization.Abstractions;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Spectrometer.Private.Windows.UI
{
    public class SpectroSnapSpinEdit : DevExpress.XtraEditors.SpinEdit
    {
        private IContainer components;

        public SpectroSnapSpinEdit()
        {
            InitializeComponent();
        }

        [
        Category("SpectroSnapSpinEdit"),
        DefaultValue(0)
        ]
        public double DoubleValue
        {
            get => (double)Value;
            set => EditValue = (decimal)value;
        }

        [
        Category("SpectroSnapSpinEdit"),
        DefaultValue(0)
        ]
        public Int32 IntValue
        {
            // Value is decimal, so this cast drops the fraction toward zero: 7.9 reads as 7 and
            // -7.9 as -7.
            get => (int)Value;
            set => EditValue = (decimal)value;
        }

        protected override void OnSpin(SpinEventArgs e)
        {
            // Make sure the spinners act as expected with a few "special" keydowns
            if ((ModifierKeys & Keys.Shift) == Keys.Shift) // Normal spin behavior
            {
                base.OnSpin(e);
                return;
            }
            // Alt gives ten times the configured step and Control a tenth of it; if both are held,
            // Alt wins.
            decimal increment = Properties.Increment;
            if ((ModifierKeys & Keys.Alt) == Keys.Alt) // Use a larger increment
            {
                increment = 10 * Properties.Increment;
            } else if ((ModifierKeys & Keys.Control) == Keys.Control) // Use a smaller increment
            {
                increment = Properties.Increment / 10;
            }
            if (e.IsSpinUp)
            {
                // Snapping first moves an off-grid value to the next grid point. With step 1, 7.3
                // floors to 7 and the base spin steps it to 8, while spinning down ceils 7.3 to 8
                // and steps it to 7. A value already on the grid moves a full step.
                Value = Math.Floor(Value / increment) * increment;
            } else
            {
                Value = Math.Ceiling(Value / increment) * increment;
            }
            // Exercise the base spin method with appropriate increment, then restore increment
            var saveIncrement = Properties.Increment;
            // The base spin reads its step from Properties, so the chosen increment is swapped in
            // only for this call and then restored, which leaves the configured increment
            // unchanged.
            Properties.Increment = increment;
            base.OnSpin(e);
            Properties.Increment = saveIncrement;
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            // When both bounds are zero, which is their default, no range is enforced. Otherwise
            // an out-of-range value raises the invalid-value notification and cancels validation,
            // so focus stays in the editor.
            if ((MinValue != 0 || MaxValue != 0) && (Value < MinValue || Value > MaxValue))
            {
                OnInvalidValue(new WarningException(SpectroLiteralsResx.InvalidInput));
                e.Cancel = true;
                return;
            }
            base.OnValidating(e);
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public decimal MinValue
        {
            get; set;
        }

        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public decimal MaxValue
        {
            get; set;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }

    [
    UserRepositoryItem("Register")
    ]
    public class RepositoryItemSnapSpinEdit : RepositoryItemSpinEdit
    {
        internal const string EditorName = "SpectroSnapSpinEdit";
        static RepositoryItemSnapSpinEdit()
        {
            Register();
        }

        public static void Register()
        {
            // Pairs the editor name with the editor type, this repository item type, and the stock
            // button-edit view info and painter.
            EditorRegistrationInfo.Default.Editors.Add(
                new EditorClassInfo(
                    EditorName,
                    typeof(SpectroSnapSpinEdit),
                    typeof(RepositoryItemSnapSpinEdit),
                    typeof(DevExpress.XtraEditors.ViewInfo.ButtonEditViewInfo),
                    new DevExpress.XtraEditors.Drawing.ButtonEditPainter(),
                    true,
                    null
                )
            );
        }

        [
        Browsable(false)
        ]
        public override string EditorTypeName => EditorName;

        public RepositoryItemSnapSpinEdit() { }
    }
}
