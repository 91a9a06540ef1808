/*
 * Edits a single ingredient row of a colorant set dataset in a modal dialog. On load, the form
 * finds the row and a DataRowView over it, binds each editor to that view, and adjusts which
 * fields are shown and what defaults are written based on the ingredient type (binder, colorant,
 * effect pigment, additive or leftover) and on the set's industry flags (plastics,
 * paints/coatings, inks, perfume). The view is put into edit mode when loading ends. OK validates,
 * normalizes the effect and concentration fields, links new rows to the set, seeds placeholder
 * optical data, and then commits with EndEdit. Any close without OK cancels the pending edit. The
 * viscosity and expert-rule buttons first turn a new ingredient into a stored one, so the
 * follow-up dialogs work on a linked row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Framework.Interfaces;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Biz.Datasets;
using DevExpress.XtraEditors;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Framework.ExecutionContext;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Permissions;
using Selratia.Ui.Validators;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using Selratia.Images;

namespace Selratia.Admin
{
    public class EditIngredientForm : Selratia.Controls.UI.RootForm, IEditIngredientForm
    {
        /// <summary>
        /// Null when no object factory is registered, which is why every use goes through the
        /// null-conditional operator.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(EditIngredientForm));

        #region Properties

        /// <summary>
        /// The row being edited. Type checks and derived values such as BindConc, Conc,
        /// InkPasteConc and ColorGroup are written straight to this row, while user input reaches
        /// it only through the bindings on _ingredientRowView.
        /// </summary>
        private ColorantSetDS.IngredientRow _ingredientRow;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selratia.Biz.Datasets.ColorantSetDS.IngredientRow IngredientRow
        {
            [DebuggerStepThrough]
            get { return _ingredientRow; }
            [DebuggerStepThrough]
            set { _ingredientRow = value; }
        }

        /// <summary>
        /// Binding source for every editor. It is opened with BeginEdit at the end of Load,
        /// committed with EndEdit on OK, AddNewIngredient or a type change, and rolled back with
        /// CancelEdit when the form closes without OK. It stays null if no matching row is found,
        /// and then no editor is bound.
        /// </summary>
        private DataRowView _ingredientRowView;

        /// <summary>
        /// Supplies the industry flags, the sibling ingredients used by the uniqueness validators,
        /// and the tables that receive the link and optical rows. Most load branches tolerate null,
        /// but SetColorGroupBox, AddNewIngredient and the leftover path dereference it directly.
        /// </summary>
        private Selratia.BusinessObject.ColorantSetBO _colorantSet;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selratia.BusinessObject.ColorantSetBO ColorantSet
        {
            [DebuggerStepThrough]
            get { return _colorantSet; }
            [DebuggerStepThrough]
            set { _colorantSet = value; }
        }

        /// <summary>
        /// Filters the color group list. WhiteBlack keeps only White and Black, Colored removes
        /// both, and All keeps every group. InitBeforeLoad resets it to All whenever it recognizes
        /// the task arguments.
        /// </summary>
        private IngredientColor _currentIngredientColor;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IngredientColor CurrentIngredientColor
        {
            [DebuggerStepThrough]
            get { return _currentIngredientColor; }
            [DebuggerStepThrough]
            set { _currentIngredientColor = value; }
        }

        /// <summary>
        /// NEW_INGREDIENT changes the title and the OK caption, and makes OK link the row to the
        /// set and add it to the Ingredient table. AddNewIngredient switches the mode to
        /// EDIT_INGREDIENT, so a later OK does not link the row a second time.
        /// </summary>
        private COLORANTSET_EDIT_MODE _editMode;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public COLORANTSET_EDIT_MODE EditMode
        {
            [DebuggerStepThrough]
            get { return _editMode; }
            [DebuggerStepThrough]
            set { _editMode = value; }
        }

        /// <summary>
        /// When this is anything other than None, both check boxes are forced on and locked. White
        /// or Black also pins the color group, and any other value only changes the title to the
        /// default-binder wording.
        /// </summary>
        private ColorGroup _forceAsDefaultIngredient;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColorGroup ForceAsDefaultIngredient
        {
            [DebuggerStepThrough]
            get { return _forceAsDefaultIngredient; }
            [DebuggerStepThrough]
            set { _forceAsDefaultIngredient = value; }
        }

        /// <summary>
        /// Read only for binders. The change-type button appears only when this is null or holds no
        /// Sample rows, and the binder is not recommended.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Selratia.BusinessObject.CalibrationSampleBO CalibrationSamples
        {
            [DebuggerStepThrough]
            get { return _calibrationSamples; }
            [DebuggerStepThrough]
            set { _calibrationSamples = value; }
        }
        private Selratia.BusinessObject.CalibrationSampleBO _calibrationSamples = null;

      #endregion  

        #region Fields

        /// <summary>
        /// A list of leftover tones that match the currently selected colorant set
        /// </summary>
        private List<global::ExternalRecipe.Lanletix.Biz.LeftoverDefinition> selectableLeftovers = null;
     
        /// <summary>
        /// The required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private DevExpress.XtraEditors.LabelControl labelName;
        private DevExpress.XtraEditors.TextEdit textEditDensity;
        private DevExpress.XtraEditors.TextEdit textEditConc;
        private DevExpress.XtraEditors.TextEdit textEditBinderConc;
        private DevExpress.XtraEditors.LabelControl labelConc;
        private DevExpress.XtraEditors.LabelControl labelBinderConc;
        private DevExpress.XtraEditors.LabelControl labelMaxConc;
        private DevExpress.XtraEditors.LabelControl labelMinConc;
        private DevExpress.XtraEditors.LabelControl labelDensity;
        private DevExpress.XtraEditors.LabelControl labelPrice;
        private DevExpress.XtraEditors.TextEdit textEditMinConc;
        private DevExpress.XtraEditors.TextEdit textEditMaxConc;
        private DevExpress.XtraEditors.TextEdit textEditTradeName;
        private DevExpress.XtraEditors.LabelControl labelTradeName;
        private DevExpress.XtraEditors.LabelControl labelColorGroup;
        private DevExpress.XtraEditors.TextEdit textEditName;
        private DevExpress.XtraEditors.CheckEdit checkEditRecommended;
        private DevExpress.XtraEditors.CheckEdit checkEditApprovedForDALTELIX;
        private DevExpress.XtraEditors.MemoEdit memoEditRemarks;
        private DevExpress.XtraEditors.SimpleButton buttonOK;
        private DevExpress.XtraEditors.SimpleButton buttonCancel;
        private DevExpress.XtraEditors.TextEdit textEditColorIndex;
        private DevExpress.XtraEditors.LabelControl labelColorIndex;
        private DevExpress.XtraEditors.SimpleButton buttonEditViscosity;
        private DevExpress.XtraEditors.TextEdit textEditTiter;
        private DevExpress.XtraEditors.LabelControl labelTiter;
        private DevExpress.XtraEditors.SimpleButton buttonEditExpertSystemRules;
        private System.Windows.Forms.ImageList imageList;
        private DevExpress.XtraEditors.ImageComboBoxEdit comboBoxEditColorGroup;
        private Selratia.Ui.Validators.FormValidator formValidator;
        private Selratia.Ui.Validators.RequiredFieldValidator reqName;
        private Selratia.Ui.Validators.CompareValidator cmpDensity;
        private Selratia.Ui.Validators.CompareValidator cmpMaxConc;
        private Selratia.Ui.Validators.CompareValidator cmpTiter;
        private Selratia.Ui.Validators.RangeValidator rngMinConc;
        private Selratia.Ui.Validators.RangeValidator rngMaxConc;
        private Selratia.Ui.Validators.RangeValidator rngConc;
        private Selratia.Ui.Validators.RangeValidator rngBinderConc;
        private DevExpress.XtraEditors.LabelControl labelConcCorr;
        private DevExpress.XtraEditors.LabelControl textConcCorr;
        private DevExpress.XtraEditors.GroupControl groupBoxPhysicalProperties;
        private DevExpress.XtraEditors.GroupControl groupBoxConcLimits;
        private DevExpress.XtraEditors.GroupControl groupBoxPrice;
        private DevExpress.XtraEditors.GroupControl groupBoxRemarks;
        private DevExpress.XtraEditors.GroupControl groupBoxEffect;
        private DevExpress.XtraEditors.RadioGroup radioGroupEffect;
        private DevExpress.XtraEditors.LabelControl textWithScattering;
        private DevExpress.XtraEditors.LabelControl labelWithScattering;
        private DevExpress.XtraEditors.LabelControl labelSolvent;
        private Selratia.Ui.Validators.CustomValidator customConc;
        private Selratia.Ui.Validators.CustomValidator customBinderConc;
        private Selratia.Ui.Validators.CustomValidator customName;
        private DevExpress.XtraEditors.TextEdit textEditSolvent_InkPasteConc;
        private DevExpress.XtraEditors.SimpleButton buttonChangeType;
        private DevExpress.XtraEditors.TextEdit textEditProductCode;
        private DevExpress.XtraEditors.LabelControl labelProductCode;
        private DevExpress.XtraEditors.SimpleButton buttonEditComposition;
        private DevExpress.XtraEditors.TextEdit textEditStrength;
        private DevExpress.XtraEditors.LabelControl label1;
        private TextEdit textEditLotNumber;
        private LabelControl labelLotNumber;
        private CustomValidator customLotNumberUnique;
        private SpinEdit spinEditPrice;
        private CustomValidator customPrice;
        private ComboBoxEdit comboBoxEditName;

        /// <summary>
        /// Marks the current execution context. When a context carrying this label is active, OK
        /// seeds placeholder optical data for an ingredient that already exists, just as it does
        /// for a new one.
        /// </summary>
        internal class AddIngredientContext : LabeledExecutionContext
        {
            private const string AddIngredientButtonClickLabel = "AddIngredientButtonClick";

            protected override string Label => AddIngredientButtonClickLabel;

            /// <summary>
            /// True while the surrounding execution context carries the add-ingredient label,
            /// queried through the base helper.
            /// </summary>
            public static bool IsLabeled => IsExecutionContextLabeled(AddIngredientButtonClickLabel);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Components are created first, so the price group and the solvent editor exist before
        /// they are adjusted.
        /// </summary>
        public EditIngredientForm()
        {
            InitializeComponent();

            // The solvent / ink paste value is derived by CalcConcentrations rather than typed in,
            // so the editor starts disabled.
            textEditSolvent_InkPasteConc.Enabled = false;

            // Uses the shared colorant-set icon from the image loader singleton.
            var imageLoader = ImageLoader.Instance;
            this.Icon = imageLoader.GetColorantSetIcon();

            // When ObjectFactory is null the whole chain evaluates to null, and null == false is
            // false, so the price group stays visible. It is hidden only when the permission check
            // really returns false.
            if (ServiceLocator.ObjectFactory?.Create<IUserState>().Principal.HasColibriPermission(Permission.ShowCost) == false)
            {
                this.groupBoxPrice.Visible = false;
            }
        }

      #endregion  

        #region Member functions

        /// <summary>
        /// Casts the base Controller. A null controller gives null, which many branches check for,
        /// while a controller of another type makes the cast throw InvalidCastException.
        /// </summary>
        protected ColorantSetAdminController TaskController
        {
            [DebuggerStepThrough]
            get { return (ColorantSetAdminController)Controller; }
        }

        /// <summary>
        /// Reads the task arguments in one of two shapes: the row itself, or a list holding the row
        /// at index 0 and the ColorantSetBO at index 1. Both shapes set the color filter to All and
        /// the mode to EDIT_INGREDIENT. Any other shape leaves the properties as the caller set
        /// them, and since the method is virtual, a derived form can replace this lookup.
        /// </summary>
        protected virtual void InitBeforeLoad()
        {
            if (Args != null && Args.TaskArguments is TaskArgumentContainer taskArguments)
            {
                if (taskArguments.DataObject is ColorantSetDS.IngredientRow ingredientRow)
                {
                    IngredientRow = ingredientRow;
                    CurrentIngredientColor = IngredientColor.All;
                    EditMode = COLORANTSET_EDIT_MODE.EDIT_INGREDIENT;
                }
                else if (taskArguments.DataObject is List<object> lstInput2)
                {
                    // The list must hold at least two items, and the first two must be of the
                    // expected types. Otherwise nothing is taken from it.
                    if (lstInput2.Count >= 2 && lstInput2[0] is ColorantSetDS.IngredientRow ingredientRow1 && lstInput2[1] is ColorantSetBO colorantSetBo)
                    {
                        this.IngredientRow = ingredientRow1;
                        this.ColorantSet = colorantSetBo;
                        this.CurrentIngredientColor = IngredientColor.All;
                        this.EditMode = COLORANTSET_EDIT_MODE.EDIT_INGREDIENT;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the full setup. InitBeforeLoad must come first because the DataView below is built
        /// from _ingredientRow.Table, so a null row at that point throws.
        /// </summary>
        private void EditIngredientForm_Load(object sender, EventArgs e)
        {
          this.InitBeforeLoad();

            DataView dataView = new DataView(this._ingredientRow.Table);

            _ingredientRowView = null;
            // The controller's selected view wins when one exists. Otherwise the DataView is
            // scanned for the row with the same Ingredient_OID.
            if (TaskController != null && TaskController.SelectedIngredient != null)
            {
                _ingredientRowView = TaskController.SelectedIngredient;
            }
            else
            {
                // The loop condition also checks that _ingredientRowView is still null, so the
                // scan stops at the first match.
                for (int i = 0; i < this._ingredientRow.Table.Rows.Count && this._ingredientRowView == null; i++)
                {
                    // Both sides are unboxed to Guid, so the comparison is by value rather than by
                    // object reference.
                    if ((System.Guid)this.IngredientRow.Ingredient_OID == (System.Guid)dataView[i]["Ingredient_OID"])
                    {
                        _ingredientRowView = dataView[i];
                    }
                }
            }

            // Everything below, including the type- and industry-specific layout, runs only when a
            // view was found. Without one, the editors stay unbound and keep their designer state.
            if (this._ingredientRowView != null)
            {
                // Each binding writes into the row view, so typed values stay pending until
                // EndEdit commits them or CancelEdit discards them.
                this.textEditName.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "Name"));
                this.textEditLotNumber.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "LotNo"));
                this.textEditColorIndex.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "ColorIndex"));
                this.textEditProductCode.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "ProductCode"));

                this.textEditTradeName.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "TradeName"));
                this.memoEditRemarks.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "Memo"));

                this.textEditConc.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "Conc"));
                this.textEditBinderConc.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "BindConc"));

                this.textEditMinConc.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "MinConc"));
                this.textEditMaxConc.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "MaxConc"));
                this.textEditDensity.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "Density"));
                this.textEditStrength.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "Strength"));
                this.spinEditPrice.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "GlobalPrice"));
                this.textEditTiter.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "Titer"));
                this.comboBoxEditColorGroup.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "ColorGroup"));
                this.checkEditApprovedForDALTELIX.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "ApprovedForDALTELIX"));

                this.checkEditRecommended.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "Recommended"));

                // A null IsConcCorr is displayed as NO, the same as false.
                if (this._ingredientRow.IsIsConcCorrNull())
                {
                    this.textConcCorr.Text = LiteralsResx.NO;
                }
                else
                {
                    this.textConcCorr.Text = (this._ingredientRow.IsConcCorr) ? LiteralsResx.YES : LiteralsResx.NO;
                }


                // The scattering label shows the inverse of IsTransparent: transparent shows NO,
                // opaque shows YES, and a null value also shows YES.
                if (this._ingredientRow.IsIsTransparentNull())
                {
                    this.textWithScattering.Text = LiteralsResx.YES;
                }
                else
                {
                    this.textWithScattering.Text = (this._ingredientRow.IsTransparent) ? LiteralsResx.NO : LiteralsResx.YES;
                }

                // Binders have no concentration, color index, concentration limits or color group.
                // Clearing ControlToValidate detaches each related validator, so the hidden,
                // unvalidated fields cannot block OK. ColorGroup is written as 0.
                if (this._ingredientRow.IngredientType == (int)IngredientType.Binder)
                {
                    this.labelConc.Visible = false;
                    this.textEditConc.Visible = false;
                    this.rngConc.ControlToValidate = null;

                    this.labelColorIndex.Visible = false;
                    this.textEditColorIndex.Visible = false;

                    this.groupBoxConcLimits.Visible = false;
                    this.labelMinConc.Visible = false;
                    this.textEditMinConc.Visible = false;
                    this.rngMinConc.ControlToValidate = null;

                    this.labelMaxConc.Visible = false;
                    this.textEditMaxConc.Visible = false;
                    this.rngMaxConc.ControlToValidate = null;

                    this.cmpMaxConc.ControlToValidate = null;


                    this.labelColorGroup.Visible = false;
                    this.comboBoxEditColorGroup.Visible = false;
                    this._ingredientRow.ColorGroup = 0;

                    // The type can be changed only for a binder that is not recommended and has no
                    // calibration samples attached.
                    if (!this._ingredientRow.Recommended && (CalibrationSamples == null || CalibrationSamples.Sample.Count == 0))
                    {
                        this.buttonChangeType.Visible = true;
                    }
                    else
                    {
                        this.buttonChangeType.Visible = false;
                    }

                    // For binders, the ConcCorr label is reused to show whether the binder is
                    // opaque.
                    this.labelConcCorr.Text = LiteralsResx.BINDER_IS_OPAQUE + " :";
                }
                else if (this._ingredientRow.IngredientType == (int)IngredientType.Colorant && this.CurrentIngredientColor == IngredientColor.WhiteBlack)
                {

                }
                else
                {
                    // Every other combination hides Recommended, including colorants opened with
                    // the All filter that InitBeforeLoad sets.
                    this.checkEditRecommended.Visible = false;
                }

                // Effect pigments use radio value 1 when Special is null or false, and 2 when it
                // is true. These are the same values buttonOK_Click maps back to Effect and
                // Special.
                if (this._ingredientRow.IngredientType == (int)IngredientType.Effectpigment)
                {
                    if (this._ingredientRow.IsSpecialNull())
                    {
                        radioGroupEffect.EditValue = 1;
                    }
                    else
                    {
                        radioGroupEffect.EditValue = this._ingredientRow.Special == true ? 2 : 1; /* Metallic */
                    }

                    // Effect pigments take no color group, so the editor is hidden and ColorGroup
                    // is written as 0.
                    this.labelColorGroup.Visible = false;
                    this.comboBoxEditColorGroup.Visible = false;
                    this._ingredientRow.ColorGroup = 0;
                }
                else
                {
                    this.groupBoxEffect.Visible = false;
                }

                // The expert-rule, composition and change-type actions all go through
                // TaskController, so their buttons are hidden when it is null.
                if (this.TaskController == null)
                {
                    this.buttonEditExpertSystemRules.Visible = false;
                    this.buttonEditComposition.Visible = false;
                    this.buttonChangeType.Visible = false;
                }

                // The composition button is hidden in every case, regardless of the controller.
                this.buttonEditComposition.Visible = false;

                // In plastics, the solvent field is shown only when the set reports viscosity. A
                // binder is fixed at BindConc 100 and Conc 0.
                if (this.ColorantSet != null && this.ColorantSet.IsPlastics)
                {
                    this.labelSolvent.Visible = this.ColorantSet.GetHasViscosity();
                    this.textEditSolvent_InkPasteConc.Visible = this.ColorantSet.GetHasViscosity();
                    if (this._ingredientRow.IngredientType == (int)IngredientType.Binder)
                    {
                        this.textEditBinderConc.EditValue = 100;
                        this._ingredientRow.BindConc = 100.0;
                        this._ingredientRow.Conc = 0;
                        this.textEditBinderConc.Enabled = false;
                    }
                    else
                    {
                        this.textEditBinderConc.Enabled = false;
                    }

                    // The final Enabled state of the binder concentration editor in plastics comes
                    // from HasTechnicalBinder, whatever the ingredient type.
                    this.textEditBinderConc.Enabled = this.ColorantSet.HasTechnicalBinder;
                }
                else if (this.ColorantSet != null && this.ColorantSet.IsPaintsCoatings)
                {
                    if (this._ingredientRow.IngredientType == (int)IngredientType.Binder)
                    {
                        this.textEditBinderConc.Enabled = true;
                    }
                }
                else if (this.ColorantSet != null && this.ColorantSet.IsInks)
                {
                    this.textEditConc.Visible = false;
                    this.labelConc.Visible = false;
                    this.groupBoxPhysicalProperties.Text = LiteralsResx.PHYSICAL_PROPERTIES_HEAVY_INK;

                    if (this._ingredientRow.IngredientType == (int)IngredientType.Binder)
                    {
                        // A null or effectively zero (below 1e-5) ink paste concentration on a
                        // binder becomes 100, so the technical binder share shown below is 100 -
                        // 100 = 0.
                        if (this._ingredientRow.IsInkPasteConcNull() || Math.Abs(this._ingredientRow.InkPasteConc) < 0.00001)
                        {
                            this._ingredientRow.InkPasteConc = 100.0;
                        }

                        this._ingredientRow.Conc = 0;
                        this._ingredientRow.BindConc = 100.0;
                        // The solvent editor is bound to InkPasteConc for binders in inks, but
                        // stays disabled because CalcConcentrations sets its value.
                        this.textEditSolvent_InkPasteConc.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "InkPasteConc"));
                        this.labelSolvent.Text = LiteralsResx.INGREDIENT_BINDER_CONC + " :";
                        this.labelSolvent.Visible = true;
                        this.textEditSolvent_InkPasteConc.Visible = true;
                        this.textEditSolvent_InkPasteConc.Enabled = false;

                        // The binding is removed so the derived technical binder value, 100 -
                        // InkPasteConc, is only displayed and not written back into BindConc. For
                        // example, InkPasteConc 70 displays 30.
                        this.textEditBinderConc.DataBindings.Clear();
                        this.textEditBinderConc.EditValue = 100.0 - this._ingredientRow.InkPasteConc;
                        this.labelBinderConc.Text = LiteralsResx.TECHNICAL_BINDER_CONC + " :";
                    }
                    else if (this._ingredientRow.IngredientType == (int)IngredientType.Leftover)
                    {
                        // Ink leftovers get fixed values: Conc 100, BindConc 0 and InkPasteConc
                        // 100. The binder concentration fields are hidden.
                        this._ingredientRow.Conc = 100;
                        this._ingredientRow.BindConc = 0;
                        this._ingredientRow.InkPasteConc = 100;

                        this.textEditBinderConc.Visible = false;
                        this.labelBinderConc.Visible = false;

                        this.textEditSolvent_InkPasteConc.Visible = this.ColorantSet.GetHasViscosity();
                        this.labelSolvent.Visible = false;
                    }
                    else
                    {
                        // Other ink ingredients get Conc 100 and BindConc 0. The binder editor
                        // shows 100 - InkPasteConc, or 0 when InkPasteConc is null.
                        this._ingredientRow.Conc = 100;
                        this._ingredientRow.BindConc = 0;

                        this.textEditSolvent_InkPasteConc.DataBindings.Add(new Binding("EditValue", this._ingredientRowView, "InkPasteConc"));
                        this.labelSolvent.Text = LiteralsResx.PASTE_CONC + " :";
                        this.textEditBinderConc.DataBindings.Clear();
                        this.textEditBinderConc.EditValue = _ingredientRow.IsInkPasteConcNull() ? 0 : (100.0 - this._ingredientRow.InkPasteConc);
                        this.labelBinderConc.Text = LiteralsResx.TECHNICAL_BINDER_CONC + " :";
                        this.labelSolvent.Visible = true;
                    }
                }

                // In the perfume sub-industry, the row and the first colorant set row are marked
                // transparent and not opaque.
                if (this.ColorantSet != null && this.ColorantSet.SubIndustry_OID == Selratia.Domain.Constants.SUB_INDUSTRY_GUID.PERFUME)
                {
                    this._ingredientRow.IsTransparent = true;
                    this.ColorantSet.ColorantSet[0].IsOpaque = false;
                    this.ColorantSet.ColorantSet[0].IsTransparent = true;
                }

                // When a default binder exists, its transparency overrides the value above, with
                // null counting as false. Any exception here is swallowed so that missing data
                // does not stop the form from loading.
                try
                {
                    if (this.ColorantSet != null && this.ColorantSet.DefaultBinder != null)
                    {
                        this._ingredientRow.IsTransparent = (!this.ColorantSet.DefaultBinder.IsIsTransparentNull() && this.ColorantSet.DefaultBinder.IsTransparent);
                    }
                }
                catch { }

                // Starting values for CalcConcentrations, with null columns counting as 0.
                double conc = 0;
                double binderConc = 0;
                double technicalBinderConc = 0;

                if (!this._ingredientRow.IsConcNull())
                {
                    conc = this._ingredientRow.Conc;
                }

                if (!this._ingredientRow.IsBindConcNull())
                {
                    binderConc = this._ingredientRow.BindConc;
                }

                // For inks, a binder's binder share is its InkPasteConc, and the technical share
                // is 100 - InkPasteConc. For example, with 80, the technical share is 20 and
                // CalcConcentrations writes InkPasteConc back as 100 - 20 = 80.
                if (this.ColorantSet != null && this.ColorantSet.IsInks)
                {
                    if (this._ingredientRow.IngredientType == (int)IngredientType.Binder)
                    {
                        binderConc = this._ingredientRow.IsInkPasteConcNull() ? 0 : this._ingredientRow.InkPasteConc;
                    }

                    technicalBinderConc = this._ingredientRow.IsInkPasteConcNull() ? 0 : 100.0 - this._ingredientRow.InkPasteConc;
                }

                // Writes the derived BindConc, solvent or ink paste value before the form is
                // shown.
                this.CalcConcentrations(conc, binderConc, technicalBinderConc);

                if (this.ColorantSet != null)
                {
                    // Titer applies only to binders in sets with HasTiter. Otherwise it is hidden
                    // and its validator detached. With no colorant set, it stays visible.
                    if (this.ColorantSet.HasTiter == false || this._ingredientRow.IngredientType != (int)IngredientType.Binder)
                    {
                        this.labelTiter.Visible = false;
                        this.textEditTiter.Visible = false;
                        this.cmpTiter.ControlToValidate = null;
                    }
                }

                if (this.ColorantSet != null)
                {
                    // The viscosity button follows the set's HasViscosity flag. With no set, it
                    // keeps the designer state.
                    this.buttonEditViscosity.Visible = this.ColorantSet.HasViscosity;
                }

                // Picks the title from the ingredient type and the mode. Colorants also get their
                // color group list built and, when new, a default group.
                switch (this._ingredientRow.IngredientType)
                {
                    case (int)IngredientType.Binder:
                        this.Text = (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT) ? LiteralsResx.NEW_BINDER : LiteralsResx.EDIT_BINDER;
                        break;
                    case (int)IngredientType.Colorant:
                        // Only colorants get combo items, so for every other type the color group
                        // combo stays empty.
                        this.SetColorGroupBox();

                        // A new white/black colorant defaults to White, and any other new colorant
                        // defaults to Yellow. These are written to both the editor and the row.
                        if (this.CurrentIngredientColor == IngredientColor.WhiteBlack)
                        {
                            this.Text = (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT) ? LiteralsResx.NEW_WHITE_BLACK : LiteralsResx.EDIT_WHITE_BLACK;
                            if (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT)
                            {
                                this.comboBoxEditColorGroup.EditValue = (int)ColorGroup.White;
                                this._ingredientRow.ColorGroup = (int)ColorGroup.White;
                            }
                        }
                        else
                        {
                            this.Text = (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT) ? LiteralsResx.NEW_COLORANT : LiteralsResx.EDIT_COLORANT;
                            if (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT)
                            {
                                this.comboBoxEditColorGroup.EditValue = (int)ColorGroup.Yellow;
                                this._ingredientRow.ColorGroup = (int)ColorGroup.Yellow;
                            }
                        }

                        break;

                    case (int)IngredientType.Additive:
                        this.Text = (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT) ? LiteralsResx.NEW_ADDITIVE : LiteralsResx.EDIT_ADDITIVE;
                        break;

                    case (int)IngredientType.Effectpigment:
                        this.Text = (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT) ? LiteralsResx.NEW_EFFECT : LiteralsResx.EDIT_EFFECT;

                        break;
                    // Leftovers opened from the recipe module by a user with the Lanletix
                    // permission choose their name from configured leftover definitions instead of
                    // typing it. ObjectFactory is dereferenced here without a null check.
                    case (int)IngredientType.Leftover:
                        this.Text = (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT) ? LiteralsResx.NEW_LEFTOVER : LiteralsResx.EDIT_LEFTOVER;
                        
                        //Special handling for new leftovers: if coming from recipe module with Lanletix
                        if (StartedFromRecipeModule && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ExternalRecipeLanletixAllowed))
                        {
                            var lanletixConfig = global::ExternalRecipe.Lanletix.Biz.ExternalRecipeLanletixConfiguration.CreateInstance();
                            List<global::ExternalRecipe.Lanletix.Biz.LeftoverDefinition> allLeftovers = new List<global::ExternalRecipe.Lanletix.Biz.LeftoverDefinition>();
                            // The configuration holds an Ac list and a Pvc list, each tied to one
                            // colorant set OID. Only the list whose OID equals the current set's
                            // is used. If neither matches, the name stays free text.
                            if (lanletixConfig.LanletixAcLeftover.ColorantSetOid == this._colorantSet.ColorantSet_OID)
                            {
                                allLeftovers.AddRange(lanletixConfig.LanletixAcLeftover.LeftoverDefinitions);
                            }
                            else if (lanletixConfig.LanletixPvcLeftover.ColorantSetOid == this._colorantSet.ColorantSet_OID)
                            {
                                allLeftovers.AddRange(lanletixConfig.LanletixPvcLeftover.LeftoverDefinitions);
                            }

                            if (allLeftovers.Count > 0)
                            {
                                selectableLeftovers = new List<global::ExternalRecipe.Lanletix.Biz.LeftoverDefinition>();
                                foreach(var leftoverDefinition in allLeftovers)
                                {
                                    // A definition is offered only if no ingredient in the set
                                    // already has its product code. Rows with a null ProductCode
                                    // never count as a match.
                                    if (this._colorantSet.Ingredient.Count(i => (!i.IsProductCodeNull() && i.ProductCode == leftoverDefinition.ProductCode)) == 0)
                                    {
                                        selectableLeftovers.Add(leftoverDefinition);
                                    }
                                }

                                // The free-text name is swapped for the drop-down. Trade name and
                                // product code become read-only because the selection handler
                                // fills them in.
                                this.textEditName.Visible = false;
                                this.textEditTradeName.Properties.ReadOnly = true;
                                this.textEditProductCode.Properties.ReadOnly = true;
                                this.comboBoxEditName.Visible = true;
                                this.comboBoxEditName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;

                                if (selectableLeftovers.Count > 0)
                                {
                                    // Every entry is the leftover name followed by a space and
                                    // today's date as day.month.year, so the same definition gives
                                    // a different name on another day.
                                    string formattedDate = DateTime.Now.ToString("dd.MM.yyyy");

                                    // Fill items and select the first one
                                    foreach (var leftover in selectableLeftovers)
                                    {
                                        this.comboBoxEditName.Properties.Items.Add(leftover.Name + " " + formattedDate);
                                    }
                                    // Selects the first entry so the selection handler can copy
                                    // its name and product code into the row.
                                    this.comboBoxEditName.SelectedItem = selectableLeftovers[0].Name + " " + formattedDate;
                                }
                                else
                                {
                                    // No product code is free in this set, so the dialog warns and
                                    // closes during Load. The Closing handler then cancels the
                                    // edit because the result is not OK.
                                    MessageBoxHelper.Instance.Warning(LiteralsResx.NoFreeProductCode);
                                    // OK - cancel dialog and return to main form to allow to do correct selection of colorant set
                                    Close();
                                }
                            }
                        }

                        break;
                }

                // Applied after the type switch, so these titles and group values replace the ones
                // set above.
                if (this.ForceAsDefaultIngredient != ColorGroup.None)
                {
                    this.checkEditRecommended.Checked = true;
                    this.checkEditRecommended.Enabled = false;

                    this.checkEditApprovedForDALTELIX.Checked = true;
                    this.checkEditApprovedForDALTELIX.Enabled = false;

                    // A forced default white, or black below, pins the color group in both the
                    // editor and the row and locks the combo.
                    if (this.ForceAsDefaultIngredient == ColorGroup.White)
                    {
                        this.Text = (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT) ? LiteralsResx.NEW_DEFAULT_WHITE : LiteralsResx.EDIT_DEFAULT_WHITE;
                        this.comboBoxEditColorGroup.EditValue = (int)ColorGroup.White;
                        this._ingredientRow.ColorGroup = (int)ColorGroup.White;
                        this.comboBoxEditColorGroup.Enabled = false;
                    }
                    else if (this.ForceAsDefaultIngredient == ColorGroup.Black)
                    {
                        this.Text = (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT) ? LiteralsResx.NEW_DEFAULT_BLACK : LiteralsResx.EDIT_DEFAULT_BLACK;
                        this.comboBoxEditColorGroup.EditValue = (int)ColorGroup.Black;
                        this._ingredientRow.ColorGroup = (int)ColorGroup.Black;
                        this.comboBoxEditColorGroup.Enabled = false;
                    }
                    else
                    {
                        // Any other forced group, such as a binder, changes only the title.
                        this.Text = (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT) ? LiteralsResx.NEW_DEFAULT_BINDER : LiteralsResx.EDIT_DEFAULT_BINDER;
                    }
                }

                // New ingredients get an Add caption on the OK button and start approved.
                if (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT)
                {
                    this.buttonOK.Text = LiteralsResx.ADD;

                    this.checkEditApprovedForDALTELIX.Checked = true;
                }

                // The radio items are rebuilt with localized captions, using value 1 for metallic
                // and 2 for pearlescent. These match the values set and read elsewhere in this
                // form.
                this.radioGroupEffect.Properties.Items.Clear();
                this.radioGroupEffect.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
                    new DevExpress.XtraEditors.Controls.RadioGroupItem(1, LiteralsResx.METALLIC),
                    new DevExpress.XtraEditors.Controls.RadioGroupItem(2, LiteralsResx.PEARLESCENT)});
            }

            // Opens the edit that OK, AddNewIngredient or a type change commits and that Closing
            // rolls back.
            this._ingredientRowView?.BeginEdit();
            this.BringToFront();
        }

        /// <summary>
        /// Builds the color group combo. Ten 16x16 swatches are drawn into imageList, so image
        /// index i shows group i as long as the list starts empty. Items are then added for the
        /// groups allowed by the current color filter and the set's default white/black flags.
        /// </summary>
        private void SetColorGroupBox()
        {
            Color currColor = Color.White;

            for (int i = 0; i < 10; i++)
            {
                // A value with no case here reuses the previous color, and index 0 falls back to
                // the initial White.
                switch ((ColorGroup)i)
                {
                    case ColorGroup.White:
                        currColor = Color.White;
                        break;
                    case ColorGroup.Orange:
                        currColor = Color.Orange;
                        break;
                    case ColorGroup.Yellow:
                        currColor = Color.Yellow;
                        break;
                    case ColorGroup.Red:
                        currColor = Color.Red;
                        break;
                    case ColorGroup.Green:
                        currColor = Color.Green;
                        break;
                    case ColorGroup.Blue:
                        currColor = Color.Blue;
                        break;
                    case ColorGroup.Purple:
                        currColor = Color.Purple;
                        break;
                    case ColorGroup.Brown:
                        currColor = Color.Brown;
                        break;
                    case ColorGroup.Black:
                        currColor = Color.Black;
                        break;

                }

                // Each swatch is a solid bitmap. The Graphics object is disposed after painting,
                // and the bitmap itself is handed to the image list.
                Bitmap bmp = new Bitmap(16, 16);
                using (Graphics graphics = Graphics.FromImage(bmp))
                {
                    graphics.FillRectangle(new SolidBrush(currColor), 0, 0, 16, 16);
                }   // Graphics
                // Each call appends ten more images, so the images match group indices only on the
                // first call.
                this.imageList.Images.Add(bmp);
            }

            // Attaching the list lets each combo item point to its swatch by image index.
            this.comboBoxEditColorGroup.Properties.SmallImages = this.imageList;

            for (int i = 0; i < 10; i++)
            {
                ColorGroup colorGroup = (ColorGroup)i;

                // In WhiteBlack mode, only Black and White are offered.
                if ( this.CurrentIngredientColor == IngredientColor.WhiteBlack && colorGroup != ColorGroup.Black && colorGroup != ColorGroup.White)
                {
                  continue;
                }

                // In Colored mode, Black and White are left out.
                if ( this.CurrentIngredientColor == IngredientColor.Colored && ( colorGroup == ColorGroup.Black || colorGroup == ColorGroup.White ) )
                {
                  continue;
                }

                // Black is offered only if the set works with a default black, and White only with
                // a default white. For example, in WhiteBlack mode with both flags off, the list
                // ends up empty.
                if ( ( colorGroup != ColorGroup.Black || this.ColorantSet.IsWorkWithDefaultBlack ) && ( colorGroup != ColorGroup.White || this.ColorantSet.IsWorkWithDefaultWhite ) )
                {
                  // The item value and the image index are both (int)colorGroup, which matches how
                  // ColorGroup is stored on the row.
                  this.comboBoxEditColorGroup.Properties.Items.Add( new DevExpress.XtraEditors.Controls.ImageComboBoxItem( ( ColorGroupTypeSafe.FromEnum( colorGroup ) ).DisplayString,
                  (int)colorGroup, (int)colorGroup ) );
                }
                
            }
        }

        /// <summary>
        /// Every close without OK discards the pending edits: the Cancel button, the window's close
        /// box, or the early Close in Load.
        /// </summary>
        private void EditIngredientForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
            {
                _ingredientRowView?.CancelEdit();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( EditIngredientForm ) );
            this.labelName = new DevExpress.XtraEditors.LabelControl();
            this.labelConc = new DevExpress.XtraEditors.LabelControl();
            this.labelBinderConc = new DevExpress.XtraEditors.LabelControl();
            this.labelMaxConc = new DevExpress.XtraEditors.LabelControl();
            this.labelMinConc = new DevExpress.XtraEditors.LabelControl();
            this.labelDensity = new DevExpress.XtraEditors.LabelControl();
            this.labelPrice = new DevExpress.XtraEditors.LabelControl();
            this.labelColorGroup = new DevExpress.XtraEditors.LabelControl();
            this.textEditName = new DevExpress.XtraEditors.TextEdit();
            this.memoEditRemarks = new DevExpress.XtraEditors.MemoEdit();
            this.textEditDensity = new DevExpress.XtraEditors.TextEdit();
            this.textEditConc = new DevExpress.XtraEditors.TextEdit();
            this.textEditBinderConc = new DevExpress.XtraEditors.TextEdit();
            this.textEditMinConc = new DevExpress.XtraEditors.TextEdit();
            this.textEditMaxConc = new DevExpress.XtraEditors.TextEdit();
            this.textEditTradeName = new DevExpress.XtraEditors.TextEdit();
            this.labelTradeName = new DevExpress.XtraEditors.LabelControl();
            this.checkEditRecommended = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditApprovedForDALTELIX = new DevExpress.XtraEditors.CheckEdit();
            this.buttonOK = new DevExpress.XtraEditors.SimpleButton();
            this.buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.textEditColorIndex = new DevExpress.XtraEditors.TextEdit();
            this.labelColorIndex = new DevExpress.XtraEditors.LabelControl();
            this.reqName = new Selratia.Ui.Validators.RequiredFieldValidator();
            this.buttonEditViscosity = new DevExpress.XtraEditors.SimpleButton();
            this.textEditTiter = new DevExpress.XtraEditors.TextEdit();
            this.labelTiter = new DevExpress.XtraEditors.LabelControl();
            this.groupBoxPhysicalProperties = new DevExpress.XtraEditors.GroupControl();
            this.textEditStrength = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.textEditSolvent_InkPasteConc = new DevExpress.XtraEditors.TextEdit();
            this.labelSolvent = new DevExpress.XtraEditors.LabelControl();
            this.textWithScattering = new DevExpress.XtraEditors.LabelControl();
            this.labelWithScattering = new DevExpress.XtraEditors.LabelControl();
            this.textConcCorr = new DevExpress.XtraEditors.LabelControl();
            this.labelConcCorr = new DevExpress.XtraEditors.LabelControl();
            this.comboBoxEditColorGroup = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.groupBoxConcLimits = new DevExpress.XtraEditors.GroupControl();
            this.groupBoxPrice = new DevExpress.XtraEditors.GroupControl();
            this.spinEditPrice = new DevExpress.XtraEditors.SpinEdit();
            this.groupBoxRemarks = new DevExpress.XtraEditors.GroupControl();
            this.buttonEditExpertSystemRules = new DevExpress.XtraEditors.SimpleButton();
            this.imageList = new System.Windows.Forms.ImageList( this.components );
            this.cmpDensity = new Selratia.Ui.Validators.CompareValidator();
            this.formValidator = new Selratia.Ui.Validators.FormValidator();
            this.cmpMaxConc = new Selratia.Ui.Validators.CompareValidator();
            this.cmpTiter = new Selratia.Ui.Validators.CompareValidator();
            this.rngMinConc = new Selratia.Ui.Validators.RangeValidator();
            this.rngMaxConc = new Selratia.Ui.Validators.RangeValidator();
            this.rngConc = new Selratia.Ui.Validators.RangeValidator();
            this.rngBinderConc = new Selratia.Ui.Validators.RangeValidator();
            this.groupBoxEffect = new DevExpress.XtraEditors.GroupControl();
            this.radioGroupEffect = new DevExpress.XtraEditors.RadioGroup();
            this.customConc = new Selratia.Ui.Validators.CustomValidator();
            this.customBinderConc = new Selratia.Ui.Validators.CustomValidator();
            this.customName = new Selratia.Ui.Validators.CustomValidator();
            this.buttonChangeType = new DevExpress.XtraEditors.SimpleButton();
            this.textEditProductCode = new DevExpress.XtraEditors.TextEdit();
            this.labelProductCode = new DevExpress.XtraEditors.LabelControl();
            this.buttonEditComposition = new DevExpress.XtraEditors.SimpleButton();
            this.textEditLotNumber = new DevExpress.XtraEditors.TextEdit();
            this.labelLotNumber = new DevExpress.XtraEditors.LabelControl();
            this.customLotNumberUnique = new Selratia.Ui.Validators.CustomValidator();
            this.customPrice = new Selratia.Ui.Validators.CustomValidator();
            this.comboBoxEditName = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditRemarks.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDensity.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditConc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBinderConc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMinConc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxConc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTradeName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRecommended.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditApprovedForDALTELIX.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditColorIndex.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.reqName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTiter.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxPhysicalProperties)).BeginInit();
            this.groupBoxPhysicalProperties.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditStrength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSolvent_InkPasteConc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditColorGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxConcLimits)).BeginInit();
            this.groupBoxConcLimits.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxPrice)).BeginInit();
            this.groupBoxPrice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPrice.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxRemarks)).BeginInit();
            this.groupBoxRemarks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmpDensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.formValidator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmpMaxConc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmpTiter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rngMinConc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rngMaxConc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rngConc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rngBinderConc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxEffect)).BeginInit();
            this.groupBoxEffect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupEffect.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customConc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customBinderConc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProductCode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditLotNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customLotNumberUnique)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.customPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelName
            // 
            resources.ApplyResources( this.labelName, "labelName" );
            this.labelName.Name = "labelName";
            // 
            // labelConc
            // 
            resources.ApplyResources( this.labelConc, "labelConc" );
            this.labelConc.Name = "labelConc";
            // 
            // labelBinderConc
            // 
            resources.ApplyResources( this.labelBinderConc, "labelBinderConc" );
            this.labelBinderConc.Name = "labelBinderConc";
            // 
            // labelMaxConc
            // 
            resources.ApplyResources( this.labelMaxConc, "labelMaxConc" );
            this.labelMaxConc.Name = "labelMaxConc";
            // 
            // labelMinConc
            // 
            resources.ApplyResources( this.labelMinConc, "labelMinConc" );
            this.labelMinConc.Name = "labelMinConc";
            // 
            // labelDensity
            // 
            resources.ApplyResources( this.labelDensity, "labelDensity" );
            this.labelDensity.Name = "labelDensity";
            // 
            // labelPrice
            // 
            resources.ApplyResources( this.labelPrice, "labelPrice" );
            this.labelPrice.Name = "labelPrice";
            // 
            // labelColorGroup
            // 
            resources.ApplyResources( this.labelColorGroup, "labelColorGroup" );
            this.labelColorGroup.Name = "labelColorGroup";
            // 
            // textEditName
            // 
            resources.ApplyResources( this.textEditName, "textEditName" );
            this.textEditName.Name = "textEditName";
            // 
            // memoEditRemarks
            // 
            resources.ApplyResources( this.memoEditRemarks, "memoEditRemarks" );
            this.memoEditRemarks.Name = "memoEditRemarks";
            this.memoEditRemarks.UseOptimizedRendering = true;
            // 
            // textEditDensity
            // 
            resources.ApplyResources( this.textEditDensity, "textEditDensity" );
            this.textEditDensity.Name = "textEditDensity";
            // 
            // textEditConc
            // 
            resources.ApplyResources( this.textEditConc, "textEditConc" );
            this.textEditConc.Name = "textEditConc";
            this.textEditConc.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // textEditBinderConc
            // 
            resources.ApplyResources( this.textEditBinderConc, "textEditBinderConc" );
            this.textEditBinderConc.Name = "textEditBinderConc";
            this.textEditBinderConc.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            // 
            // textEditMinConc
            // 
            resources.ApplyResources( this.textEditMinConc, "textEditMinConc" );
            this.textEditMinConc.Name = "textEditMinConc";
            // 
            // textEditMaxConc
            // 
            resources.ApplyResources( this.textEditMaxConc, "textEditMaxConc" );
            this.textEditMaxConc.Name = "textEditMaxConc";
            // 
            // textEditTradeName
            // 
            resources.ApplyResources( this.textEditTradeName, "textEditTradeName" );
            this.textEditTradeName.Name = "textEditTradeName";
            // 
            // labelTradeName
            // 
            resources.ApplyResources( this.labelTradeName, "labelTradeName" );
            this.labelTradeName.Name = "labelTradeName";
            // 
            // checkEditRecommended
            // 
            resources.ApplyResources( this.checkEditRecommended, "checkEditRecommended" );
            this.checkEditRecommended.Name = "checkEditRecommended";
            this.checkEditRecommended.Properties.Caption = resources.GetString("checkEditRecommended.Properties.Caption");
            this.checkEditRecommended.Click += new System.EventHandler( this.checkEditRecommended_Click );
            // 
            // checkEditApprovedForDALTELIX
            // 
            resources.ApplyResources( this.checkEditApprovedForDALTELIX, "checkEditApprovedForDALTELIX" );
            this.checkEditApprovedForDALTELIX.Name = "checkEditApprovedForDALTELIX";
            this.checkEditApprovedForDALTELIX.Properties.Caption = resources.GetString("checkEditApprovedForDALTELIX.Properties.Caption");
            // 
            // buttonOK
            // 
            resources.ApplyResources( this.buttonOK, "buttonOK" );
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // buttonCancel
            // 
            resources.ApplyResources( this.buttonCancel, "buttonCancel" );
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler( this.buttonCancel_Click );
            // 
            // textEditColorIndex
            // 
            resources.ApplyResources( this.textEditColorIndex, "textEditColorIndex" );
            this.textEditColorIndex.Name = "textEditColorIndex";
            // 
            // labelColorIndex
            // 
            resources.ApplyResources( this.labelColorIndex, "labelColorIndex" );
            this.labelColorIndex.Name = "labelColorIndex";
            // 
            // reqName
            // 
            this.reqName.ControlToValidate = this.textEditName;
            resources.ApplyResources( this.reqName, "reqName" );
            this.reqName.Icon = ( (System.Drawing.Icon)( resources.GetObject( "reqName.Icon" ) ) );
            // 
            // buttonEditViscosity
            // 
            resources.ApplyResources( this.buttonEditViscosity, "buttonEditViscosity" );
            this.buttonEditViscosity.Name = "buttonEditViscosity";
            this.buttonEditViscosity.Click += new System.EventHandler( this.buttonEditViscosity_Click );
            // 
            // textEditTiter
            // 
            resources.ApplyResources( this.textEditTiter, "textEditTiter" );
            this.textEditTiter.Name = "textEditTiter";
            // 
            // labelTiter
            // 
            resources.ApplyResources( this.labelTiter, "labelTiter" );
            this.labelTiter.Name = "labelTiter";
            // 
            // groupBoxPhysicalProperties
            // 
            this.groupBoxPhysicalProperties.Controls.Add( this.textEditStrength );
            this.groupBoxPhysicalProperties.Controls.Add( this.label1 );
            this.groupBoxPhysicalProperties.Controls.Add( this.textEditSolvent_InkPasteConc );
            this.groupBoxPhysicalProperties.Controls.Add( this.labelSolvent );
            this.groupBoxPhysicalProperties.Controls.Add( this.textWithScattering );
            this.groupBoxPhysicalProperties.Controls.Add( this.labelWithScattering );
            this.groupBoxPhysicalProperties.Controls.Add( this.textConcCorr );
            this.groupBoxPhysicalProperties.Controls.Add( this.labelConcCorr );
            this.groupBoxPhysicalProperties.Controls.Add( this.labelConc );
            this.groupBoxPhysicalProperties.Controls.Add( this.labelBinderConc );
            this.groupBoxPhysicalProperties.Controls.Add( this.textEditConc );
            this.groupBoxPhysicalProperties.Controls.Add( this.textEditBinderConc );
            this.groupBoxPhysicalProperties.Controls.Add( this.labelDensity );
            this.groupBoxPhysicalProperties.Controls.Add( this.textEditDensity );
            this.groupBoxPhysicalProperties.Controls.Add( this.labelTiter );
            this.groupBoxPhysicalProperties.Controls.Add( this.labelColorGroup );
            this.groupBoxPhysicalProperties.Controls.Add( this.textEditTiter );
            this.groupBoxPhysicalProperties.Controls.Add( this.comboBoxEditColorGroup );
            resources.ApplyResources( this.groupBoxPhysicalProperties, "groupBoxPhysicalProperties" );
            this.groupBoxPhysicalProperties.Name = "groupBoxPhysicalProperties";
            // 
            // textEditStrength
            // 
            resources.ApplyResources( this.textEditStrength, "textEditStrength" );
            this.textEditStrength.Name = "textEditStrength";
            // 
            // label1
            // 
            resources.ApplyResources( this.label1, "label1" );
            this.label1.Name = "label1";
            // 
            // textEditSolvent_InkPasteConc
            // 
            resources.ApplyResources( this.textEditSolvent_InkPasteConc, "textEditSolvent_InkPasteConc" );
            this.textEditSolvent_InkPasteConc.Name = "textEditSolvent_InkPasteConc";
            // 
            // labelSolvent
            // 
            resources.ApplyResources( this.labelSolvent, "labelSolvent" );
            this.labelSolvent.Name = "labelSolvent";
            // 
            // textWithScattering
            // 
            this.textWithScattering.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("textWithScattering.Appearance.ForeColor")));
            resources.ApplyResources( this.textWithScattering, "textWithScattering" );
            this.textWithScattering.Name = "textWithScattering";
            // 
            // labelWithScattering
            // 
            resources.ApplyResources( this.labelWithScattering, "labelWithScattering" );
            this.labelWithScattering.Name = "labelWithScattering";
            // 
            // textConcCorr
            // 
            this.textConcCorr.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("textConcCorr.Appearance.ForeColor")));
            resources.ApplyResources( this.textConcCorr, "textConcCorr" );
            this.textConcCorr.Name = "textConcCorr";
            // 
            // labelConcCorr
            // 
            resources.ApplyResources( this.labelConcCorr, "labelConcCorr" );
            this.labelConcCorr.Name = "labelConcCorr";
            // 
            // comboBoxEditColorGroup
            // 
            resources.ApplyResources( this.comboBoxEditColorGroup, "comboBoxEditColorGroup" );
            this.comboBoxEditColorGroup.Name = "comboBoxEditColorGroup";
            this.comboBoxEditColorGroup.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditColorGroup.Properties.Buttons"))))} );
            this.comboBoxEditColorGroup.Properties.DropDownRows = 10;
            this.comboBoxEditColorGroup.SelectedIndexChanged += new System.EventHandler( this.comboBoxEditColorGroup_SelectedIndexChanged );
            // 
            // groupBoxConcLimits
            // 
            this.groupBoxConcLimits.Controls.Add( this.textEditMinConc );
            this.groupBoxConcLimits.Controls.Add( this.labelMaxConc );
            this.groupBoxConcLimits.Controls.Add( this.labelMinConc );
            this.groupBoxConcLimits.Controls.Add( this.textEditMaxConc );
            resources.ApplyResources( this.groupBoxConcLimits, "groupBoxConcLimits" );
            this.groupBoxConcLimits.Name = "groupBoxConcLimits";
            // 
            // groupBoxPrice
            // 
            this.groupBoxPrice.Controls.Add( this.spinEditPrice );
            this.groupBoxPrice.Controls.Add( this.labelPrice );
            resources.ApplyResources( this.groupBoxPrice, "groupBoxPrice" );
            this.groupBoxPrice.Name = "groupBoxPrice";
            // 
            // spinEditPrice
            // 
            resources.ApplyResources( this.spinEditPrice, "spinEditPrice" );
            this.spinEditPrice.Name = "spinEditPrice";
            this.spinEditPrice.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinEditPrice.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEditPrice.Properties.Buttons"))))} );
            this.spinEditPrice.Properties.DisplayFormat.FormatString = "N4";
            this.spinEditPrice.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditPrice.Properties.EditFormat.FormatString = "N9";
            this.spinEditPrice.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditPrice.Properties.MaxValue = new decimal(new int[] {
            -1981284353,
            -1966660860,
            0,
            589824});
            // 
            // groupBoxRemarks
            // 
            this.groupBoxRemarks.Controls.Add( this.memoEditRemarks );
            resources.ApplyResources( this.groupBoxRemarks, "groupBoxRemarks" );
            this.groupBoxRemarks.Name = "groupBoxRemarks";
            // 
            // buttonEditExpertSystemRules
            // 
            resources.ApplyResources( this.buttonEditExpertSystemRules, "buttonEditExpertSystemRules" );
            this.buttonEditExpertSystemRules.Name = "buttonEditExpertSystemRules";
            this.buttonEditExpertSystemRules.Click += new System.EventHandler( this.buttonEditExpertSystemRules_Click );
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources( this.imageList, "imageList" );
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cmpDensity
            // 
            this.cmpDensity.ControlToValidate = this.textEditDensity;
            resources.ApplyResources( this.cmpDensity, "cmpDensity" );
            this.cmpDensity.Icon = ( (System.Drawing.Icon)( resources.GetObject( "cmpDensity.Icon" ) ) );
            this.cmpDensity.Operator = Selratia.Ui.Validators.ValidationCompareOperator.GreaterThan;
            this.cmpDensity.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            this.cmpDensity.ValueToCompare = "0";
            // 
            // formValidator
            // 
            this.formValidator.HostingForm = this;
            this.formValidator.ValidateOnAccept = false;
            // 
            // cmpMaxConc
            // 
            this.cmpMaxConc.ControlToCompare = this.textEditMinConc;
            this.cmpMaxConc.ControlToValidate = this.textEditMaxConc;
            resources.ApplyResources( this.cmpMaxConc, "cmpMaxConc" );
            this.cmpMaxConc.Icon = ( (System.Drawing.Icon)( resources.GetObject( "cmpMaxConc.Icon" ) ) );
            this.cmpMaxConc.Operator = Selratia.Ui.Validators.ValidationCompareOperator.GreaterThan;
            this.cmpMaxConc.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // cmpTiter
            // 
            this.cmpTiter.ControlToValidate = this.textEditTiter;
            resources.ApplyResources( this.cmpTiter, "cmpTiter" );
            this.cmpTiter.Icon = ( (System.Drawing.Icon)( resources.GetObject( "cmpTiter.Icon" ) ) );
            this.cmpTiter.Operator = Selratia.Ui.Validators.ValidationCompareOperator.GreaterThan;
            this.cmpTiter.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            this.cmpTiter.ValueToCompare = "0";
            // 
            // rngMinConc
            // 
            this.rngMinConc.ControlToValidate = this.textEditMinConc;
            resources.ApplyResources( this.rngMinConc, "rngMinConc" );
            this.rngMinConc.Icon = ( (System.Drawing.Icon)( resources.GetObject( "rngMinConc.Icon" ) ) );
            this.rngMinConc.MaximumValue = "100";
            this.rngMinConc.MinimumValue = "0";
            this.rngMinConc.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // rngMaxConc
            // 
            this.rngMaxConc.ControlToValidate = this.textEditMaxConc;
            resources.ApplyResources( this.rngMaxConc, "rngMaxConc" );
            this.rngMaxConc.Icon = ( (System.Drawing.Icon)( resources.GetObject( "rngMaxConc.Icon" ) ) );
            this.rngMaxConc.MaximumValue = "100";
            this.rngMaxConc.MinimumValue = "0";
            this.rngMaxConc.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // rngConc
            // 
            this.rngConc.ControlToValidate = this.textEditConc;
            resources.ApplyResources( this.rngConc, "rngConc" );
            this.rngConc.Icon = ( (System.Drawing.Icon)( resources.GetObject( "rngConc.Icon" ) ) );
            this.rngConc.MaximumValue = "100";
            this.rngConc.MinimumValue = "0";
            this.rngConc.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // rngBinderConc
            // 
            this.rngBinderConc.ControlToValidate = this.textEditBinderConc;
            resources.ApplyResources( this.rngBinderConc, "rngBinderConc" );
            this.rngBinderConc.Icon = ( (System.Drawing.Icon)( resources.GetObject( "rngBinderConc.Icon" ) ) );
            this.rngBinderConc.MaximumValue = "100";
            this.rngBinderConc.MinimumValue = "0";
            this.rngBinderConc.Type = Selratia.Ui.Validators.ValidationDataType.Double;
            // 
            // groupBoxEffect
            // 
            this.groupBoxEffect.Controls.Add( this.radioGroupEffect );
            resources.ApplyResources( this.groupBoxEffect, "groupBoxEffect" );
            this.groupBoxEffect.Name = "groupBoxEffect";
            // 
            // radioGroupEffect
            // 
            resources.ApplyResources( this.radioGroupEffect, "radioGroupEffect" );
            this.radioGroupEffect.Name = "radioGroupEffect";
            this.radioGroupEffect.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.radioGroupEffect.Properties.Items.AddRange( new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupEffect.Properties.Items"))), resources.GetString("radioGroupEffect.Properties.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(((object)(resources.GetObject("radioGroupEffect.Properties.Items2"))), resources.GetString("radioGroupEffect.Properties.Items3"))} );
            // 
            // customConc
            // 
            this.customConc.ControlToValidate = this.textEditConc;
            resources.ApplyResources( this.customConc, "customConc" );
            this.customConc.Icon = ( (System.Drawing.Icon)( resources.GetObject( "customConc.Icon" ) ) );
            this.customConc.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler( this.customConc_Validating );
            // 
            // customBinderConc
            // 
            this.customBinderConc.ControlToValidate = this.textEditBinderConc;
            resources.ApplyResources( this.customBinderConc, "customBinderConc" );
            this.customBinderConc.Icon = ( (System.Drawing.Icon)( resources.GetObject( "customBinderConc.Icon" ) ) );
            this.customBinderConc.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler( this.customConc_Validating );
            // 
            // customName
            // 
            this.customName.ControlToValidate = this.textEditName;
            resources.ApplyResources( this.customName, "customName" );
            this.customName.Icon = ( (System.Drawing.Icon)( resources.GetObject( "customName.Icon" ) ) );
            this.customName.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler( this.customName_Validating );
            // 
            // buttonChangeType
            // 
            resources.ApplyResources( this.buttonChangeType, "buttonChangeType" );
            this.buttonChangeType.Name = "buttonChangeType";
            this.buttonChangeType.Click += new System.EventHandler( this.buttonChangeType_Click );
            // 
            // textEditProductCode
            // 
            resources.ApplyResources( this.textEditProductCode, "textEditProductCode" );
            this.textEditProductCode.Name = "textEditProductCode";
            // 
            // labelProductCode
            // 
            resources.ApplyResources( this.labelProductCode, "labelProductCode" );
            this.labelProductCode.Name = "labelProductCode";
            // 
            // buttonEditComposition
            // 
            resources.ApplyResources( this.buttonEditComposition, "buttonEditComposition" );
            this.buttonEditComposition.Name = "buttonEditComposition";
            this.buttonEditComposition.Click += new System.EventHandler( this.buttonEditComposition_Click );
            // 
            // textEditLotNumber
            // 
            resources.ApplyResources( this.textEditLotNumber, "textEditLotNumber" );
            this.textEditLotNumber.Name = "textEditLotNumber";
            // 
            // labelLotNumber
            // 
            resources.ApplyResources( this.labelLotNumber, "labelLotNumber" );
            this.labelLotNumber.Name = "labelLotNumber";
            // 
            // customLotNumberUnique
            // 
            this.customLotNumberUnique.ControlToValidate = this.textEditLotNumber;
            resources.ApplyResources( this.customLotNumberUnique, "customLotNumberUnique" );
            this.customLotNumberUnique.Icon = ( (System.Drawing.Icon)( resources.GetObject( "customLotNumberUnique.Icon" ) ) );
            this.customLotNumberUnique.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler( this.customLotNumberUnique_Validating );
            // 
            // customPrice
            // 
            this.customPrice.ControlToValidate = this.spinEditPrice;
            resources.ApplyResources( this.customPrice, "customPrice" );
            this.customPrice.Icon = ( (System.Drawing.Icon)( resources.GetObject( "customPrice.Icon" ) ) );
            this.customPrice.Validating += new Selratia.Ui.Validators.CustomValidator.ValidatingEventHandler( this.customPrice_Validating );
            // 
            // comboBoxEditName
            // 
            resources.ApplyResources( this.comboBoxEditName, "comboBoxEditName" );
            this.comboBoxEditName.Name = "comboBoxEditName";
            this.comboBoxEditName.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("comboBoxEditName.Properties.Buttons"))))} );
            this.comboBoxEditName.SelectedIndexChanged += new System.EventHandler( this.comboBoxEditName_SelectedIndexChanged );
            // 
            // EditIngredientForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources( this, "$this" );
            this.Appearance.Options.UseBackColor = true;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add( this.textEditName );
            this.Controls.Add( this.comboBoxEditName );
            this.Controls.Add( this.textEditLotNumber );
            this.Controls.Add( this.labelLotNumber );
            this.Controls.Add( this.buttonEditComposition );
            this.Controls.Add( this.textEditProductCode );
            this.Controls.Add( this.labelProductCode );
            this.Controls.Add( this.buttonChangeType );
            this.Controls.Add( this.buttonEditExpertSystemRules );
            this.Controls.Add( this.groupBoxRemarks );
            this.Controls.Add( this.groupBoxPrice );
            this.Controls.Add( this.groupBoxConcLimits );
            this.Controls.Add( this.groupBoxPhysicalProperties );
            this.Controls.Add( this.buttonEditViscosity );
            this.Controls.Add( this.textEditColorIndex );
            this.Controls.Add( this.labelColorIndex );
            this.Controls.Add( this.buttonCancel );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.checkEditRecommended );
            this.Controls.Add( this.textEditTradeName );
            this.Controls.Add( this.labelTradeName );
            this.Controls.Add( this.labelName );
            this.Controls.Add( this.checkEditApprovedForDALTELIX );
            this.Controls.Add( this.groupBoxEffect );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "EditIngredientForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.EditIngredientForm_Closing );
            this.Load += new System.EventHandler( this.EditIngredientForm_Load );
            ((System.ComponentModel.ISupportInitialize)(this.textEditName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memoEditRemarks.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditDensity.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditConc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditBinderConc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMinConc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditMaxConc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTradeName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditRecommended.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditApprovedForDALTELIX.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditColorIndex.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.reqName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditTiter.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxPhysicalProperties)).EndInit();
            this.groupBoxPhysicalProperties.ResumeLayout( false );
            this.groupBoxPhysicalProperties.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditStrength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditSolvent_InkPasteConc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditColorGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxConcLimits)).EndInit();
            this.groupBoxConcLimits.ResumeLayout( false );
            this.groupBoxConcLimits.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxPrice)).EndInit();
            this.groupBoxPrice.ResumeLayout( false );
            this.groupBoxPrice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditPrice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxRemarks)).EndInit();
            this.groupBoxRemarks.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.cmpDensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.formValidator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmpMaxConc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmpTiter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rngMinConc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rngMaxConc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rngConc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rngBinderConc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBoxEffect)).EndInit();
            this.groupBoxEffect.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupEffect.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customConc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customBinderConc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditProductCode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditLotNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customLotNumberUnique)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.customPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxEditName.Properties)).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        /// <summary>
        /// Cancel sets the result explicitly, so the Closing handler rolls back the row view.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Accept flow: validate, require viscosity data where the set uses it, normalize effect
        /// and concentration fields, mark the row as default if recommended, link new rows to the
        /// set, seed placeholder optical data, then commit with EndEdit and close with OK.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            
            this.formValidator.Validate();

            if (!this.formValidator.IsValid)
            {
                // Clearing the result keeps the modal dialog open so the user can correct the
                // invalid fields.
                this.DialogResult = DialogResult.None;
                this.Cursor = Cursors.Default;
                return;
            }

            // When the set uses viscosity and the row has no viscosity rows yet, the dialog does
            // not close. It warns, opens the viscosity editor, and stays open.
            if ( this.TaskController != null && this.ColorantSet != null && this.ColorantSet.HasViscosity && this._ingredientRow != null )
            {
                if ( this._ingredientRow.GetViscosityRows().Length == 0 )
                {
                    Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.Warning( LiteralsResx.PLEASE_ENTER_VISCOSITY );
                    if ( this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT )
                    {
                        // A new ingredient is added without a confirmation first, so the viscosity
                        // editor works on a linked row. This also switches the mode to
                        // EDIT_INGREDIENT, so the next OK does not link it again.
                        if ( !this.AddNewIngredient( false ) )
                        {
                            this.Cursor = Cursors.Default;
                            return;
                        }

                        this.ToEditViscosity();
                        this.DialogResult = DialogResult.None;
                    }
                    else
                    {
                        this.ToEditViscosity();
                        this.DialogResult = DialogResult.None;
                    }
                    this.Cursor = Cursors.Default;
                    return;
                }
                this.Cursor = Cursors.Default;
            }

            // New binders carry no pigment concentration. Effect and Special are reset before the
            // effect pigment branch sets them.
            if (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT)
            {
                if (this._ingredientRow.IngredientType == (int)IngredientType.Binder)
                {
                    this._ingredientRow.Conc = 0;
                }
                this._ingredientRow.Effect = 0;
                this._ingredientRow.Special = false;
            }

            // Radio value 1 maps to Effect 1 with Special false, and value 2 maps to Effect 2 with
            // Special true. Non-effect types always end with Effect 0.
            if (this._ingredientRow.IngredientType == (int)IngredientType.Effectpigment)
            {
                if ((int)this.radioGroupEffect.EditValue == 1)
                {
                    this._ingredientRow.Effect = 1;
                    this._ingredientRow.Special = false;
                }
                else
                {
                    this._ingredientRow.Effect = 2;
                    this._ingredientRow.Special = true;
                }
            }
            else
            {
                this._ingredientRow.Effect = 0;
            }

            // set "IsRecommended" if selected before openeing ingredient dlg
            if (!this._ingredientRow.IsRecommendedNull() && this._ingredientRow.Recommended)
            {
                // A recommended row, including one marked by the color group handler, is made the
                // set's default through the controller.
                ColorantSetAdminController.SetIngredientAsDefault(this._ingredientRow);
            }

            // New rows are linked to the first colorant set row, and the Recommended flag is
            // copied onto the link.
            if (this.ColorantSet != null && this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT)
            {
                // create zuordnung
                this.ColorantSet.ColorantSet_Ingredient.AddColorantSet_IngredientRow( SequentialGuidCreator.NewGuid(), this.ColorantSet.ColorantSet[0], this._ingredientRow, this._ingredientRow.Recommended );
            }

            // The default binder's Br spectrum, read only when saving a binder. It stays null if
            // any of the data is missing or the read throws.
            double[] xPointsBr = null;

            try
            {
                if ( this.ColorantSet != null )
                {
                    if ( this._ingredientRow.IngredientType == (int)IngredientType.Binder )
                    {
                        if ( this.ColorantSet.DefaultBinder != null )
                        {
                            ColorantSetDS.OpticalDataRow[] rows = this.ColorantSet.DefaultBinder.GetOpticalDataRows();
                            if ( rows != null && rows.Length > 0 && ( !rows[0].IsBrNull() ) )
                            {
                                xPointsBr = SpectrumHelper.SpectrumStringToArray( rows[0].Br );
                            }
                        }
                    }
                }
            }
            catch { }

            // A new perfume binder is added to the Ingredient table and gets an optical row under
            // the selected spectrum condition. The condition is copied into the set first if it is
            // not already there.
            if (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT && this.ColorantSet != null
                && this.ColorantSet.ColorantSet[0].SubIndustry_OID == SUB_INDUSTRY_GUID.PERFUME
                && this._ingredientRow.IngredientType == (int)IngredientType.Binder)
            {
                try
                {
                    // create new spectrum conditions
                    SpectrumConditionsDS.SpectrumConditionsRow spectrumRow = this.TaskController.SelectedSpectrumCondition;
                    var optDataSpectrumConditionsRow = this.ColorantSet.SpectrumConditions.FindBySpectrumConditions_OID( spectrumRow.SpectrumConditions_OID );
                    if ( optDataSpectrumConditionsRow == null )
                    {
                        optDataSpectrumConditionsRow = this.ColorantSet.SpectrumConditions.AddSpectrumConditionsRow( spectrumRow.SpectrumConditions_OID,
                  spectrumRow.Mode, spectrumRow.Geometry, spectrumRow.Specular, spectrumRow.FirstValue, spectrumRow.Step,
                  spectrumRow.ValuesCount, spectrumRow.XUnit, spectrumRow.YUnit, spectrumRow.Origin, spectrumRow.InstrumentSupplier, spectrumRow.InstrumentType, spectrumRow.InstrumentSerialNumber,
                  spectrumRow.OriginInfo, spectrumRow.Aperture, spectrumRow.CutOff, (int)spectrumRow.GetBandpassCorrectedState() );
                    }

                    // init Optical Data
                    double[] x = new double[spectrumRow.ValuesCount];
                    double[] y = new double[spectrumRow.ValuesCount];
                    // The x arrays are all zeros. y takes the default binder's Br values, or a
                    // constant 1.0001 when none exist. A Br array shorter than ValuesCount throws,
                    // and the catch below logs it.
                    for ( int i = 0 ; i < spectrumRow.ValuesCount ; i++ )
                    {
                        x[i] = 0;
                        if ( xPointsBr != null )
                        {
                            y[i] = xPointsBr[i];
                        }
                        else
                        {
                            y[i] = 1.0001;
                        }
                    }

                    // The ingredient row is added to the table before the optical row that
                    // references it.
                    this.ColorantSet.Ingredient.AddIngredientRow( this._ingredientRow );
                    this.ColorantSet.OpticalData.AddOpticalDataRow(
                        SequentialGuidCreator.NewGuid(),
                      optDataSpectrumConditionsRow, this._ingredientRow, SpectrumHelper.SpectrumArrayToString( x ),
                      SpectrumHelper.SpectrumArrayToString( x ), SpectrumHelper.SpectrumArrayToString( y ), (int)ScientificEngineModel.Na, SpectrumHelper.SpectrumArrayToString( x ),
                      SpectrumHelper.SpectrumArrayToString( x ), SpectrumHelper.SpectrumArrayToString( x ), SpectrumHelper.SpectrumArrayToString( x ), SpectrumHelper.SpectrumArrayToString( x ) );
                }
                catch ( Exception ex )
                {
                    // A failure is only logged, and OK still commits and closes.
                    Log?.Warn( "buttonOK_Click: PerfumeBinder: ColorantSet.SpectrumConditions.AddSpectrumConditionsRow / init Optical Data: ", ex );
                }
            }
            else if (this.ColorantSet != null)
            {
                // Other sets seed optical data for new ingredients, or for existing ones while the
                // add-ingredient context is active. The check for existing optical rows keeps a
                // repeated OK from adding a second set.
                if (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT || EditIngredientForm.AddIngredientContext.IsLabeled)
                {
                    if (this._ingredientRow.GetOpticalDataRows().Length == 0)
                    {
                        try
                        {
                            // create new spectrum conditions
                            SpectrumConditionsDS.SpectrumConditionsRow spectrumRow = this.TaskController.SelectedSpectrumCondition;
                            var optDataSpectrumConditionsRow =
                                this.ColorantSet.SpectrumConditions.FindBySpectrumConditions_OID(
                                    spectrumRow.SpectrumConditions_OID);
                            if (optDataSpectrumConditionsRow == null)
                            {
                                optDataSpectrumConditionsRow = this.ColorantSet.SpectrumConditions.AddSpectrumConditionsRow(
                                    spectrumRow.SpectrumConditions_OID,
                                    spectrumRow.Mode, spectrumRow.Geometry, spectrumRow.Specular, spectrumRow.FirstValue,
                                    spectrumRow.Step,
                                    spectrumRow.ValuesCount, spectrumRow.XUnit, spectrumRow.YUnit, spectrumRow.Origin,
                                    spectrumRow.InstrumentSupplier, spectrumRow.InstrumentType,
                                    spectrumRow.InstrumentSerialNumber,
                                    spectrumRow.OriginInfo, spectrumRow.Aperture, spectrumRow.CutOff,
                                    (int) spectrumRow.GetBandpassCorrectedState());
                            }

                            // init Optical Data
                            double[] x = new double[spectrumRow.ValuesCount];
                            double[] y = new double[spectrumRow.ValuesCount];
                            for (int i = 0; i < spectrumRow.ValuesCount; i++)
                            {
                                x[i] = 0;
                                if (xPointsBr != null)
                                {
                                    y[i] = xPointsBr[i];
                                }
                                else
                                {
                                    // Without a Br spectrum, y is a slight ramp. For example, with
                                    // 31 values it runs from 1.0001 at i = 0 to 1.0301 at i = 30.
                                    y[i] = 1.0001 + (i * 0.001);
                                }
                            }

                            // In the labeled context the row is already in the table, so only new
                            // ingredients are added here.
                            if (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT)
                            {
                                this.ColorantSet.Ingredient.AddIngredientRow(this._ingredientRow);
                            }
                            this.ColorantSet.OpticalData.AddOpticalDataRow(
                                SequentialGuidCreator.NewGuid(),
                                optDataSpectrumConditionsRow,
                                this._ingredientRow, SpectrumHelper.SpectrumArrayToString(x),
                                SpectrumHelper.SpectrumArrayToString(x), SpectrumHelper.SpectrumArrayToString(y),
                                (int) ScientificEngineModel.Na, SpectrumHelper.SpectrumArrayToString(x),
                                SpectrumHelper.SpectrumArrayToString(x), SpectrumHelper.SpectrumArrayToString(x),
                                SpectrumHelper.SpectrumArrayToString(x), SpectrumHelper.SpectrumArrayToString(x));
                        }
                        catch (Exception ex2)
                        {
                            Log?.Warn(
                                "buttonOK_Click: Non-PerfumeBinder: ColorantSet.SpectrumConditions.AddSpectrumConditionsRow / init Optical Data: ",
                                ex2);
                        }
                    }
                }
            }

            // Commits the bound editor values into the row. Setting OK then closes the modal
            // dialog, and the Closing handler leaves the edit in place.
            this._ingredientRowView?.EndEdit();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Opens the expert-system rules through the controller, after validation and a check that
        /// expert keys exist. A new ingredient must be added, with a confirmation, before the rules
        /// can refer to it. TaskController is dereferenced directly; its button is hidden at load
        /// when the controller is null.
        /// </summary>
        private void buttonEditExpertSystemRules_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            
            // Validieren
            this.formValidator.Validate();

            if (!this.formValidator.IsValid)
            {
                this.Cursor = Cursors.Default;
                return;
            }

            if (this.TaskController.ExpertData.ExpertKey.Rows.Count == 0)
            {
                // Hinweis anzeigen
                Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.Warning("NO_EXPERT_SYSTEM_DATA");
                this.Cursor = Cursors.Default;
                return;
            }

            // If the user declines to add the ingredient, nothing else happens.
            if (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT && !this.AddNewIngredient())
            {
                this.Cursor = Cursors.Default;
                return;
            }

            this.TaskController.ToEditIngredientExpertSystem();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Opens the viscosity editor after validation, adding a new ingredient first with a
        /// confirmation.
        /// </summary>
        private void buttonEditViscosity_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            
            // Validieren
            this.formValidator.Validate();

            if (!this.formValidator.IsValid)
            {
                this.Cursor = Cursors.Default;
                return;
            }

            if (this.EditMode == COLORANTSET_EDIT_MODE.NEW_INGREDIENT && !this.AddNewIngredient())
            {
                this.Cursor = Cursors.Default;
                return;
            }

            this.ToEditViscosity();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Shows the viscosity editor modally over this form and disposes it once it closes. No
        /// data is passed to it directly.
        /// </summary>
        private void ToEditViscosity()
        {
            EditViscosityForm viscosityDlg = new EditViscosityForm();
            viscosityDlg.ShowDialog(this);
            viscosityDlg.Dispose();
        }

        /// <summary>
        /// After validation, opens the type dialog on the same row. If it returns OK, the pending
        /// edits are committed and this form closes with OK.
        /// </summary>
        private void buttonChangeType_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            
            // Validieren
            this.formValidator.Validate();

            if (!this.formValidator.IsValid)
            {
                this.Cursor = Cursors.Default;
                return;
            }

            EditIngredientTypeForm dlg = new EditIngredientTypeForm() { IngredientRow = _ingredientRow };
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this._ingredientRowView?.EndEdit();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }

            this.Cursor = Cursors.Default;
        }

        private bool AddNewIngredient()
        {
            return this.AddNewIngredient( true );
        }

        /// <summary>
        /// Shared by OK-time viscosity handling and the sub-dialog buttons. It applies the same
        /// Conc, Effect and Special normalization as OK, marks a recommended row as default, links
        /// the row to the set, commits the view, and switches to edit mode. It does not add the row
        /// to the Ingredient table or create optical data; OK does that later for the labeled
        /// context. Recommended is read without a null check here, unlike in OK.
        /// </summary>
        private bool AddNewIngredient(bool confirm)
        {
            // Only an explicit No cancels. Passing false skips the question, and the method then
            // always returns true.
            if (confirm && Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.YesNoQuestion("INGREDIENT_MUST_BE_ADDED") == DialogResult.No)
            {
                return false;
            }

            if (this._ingredientRow.IngredientType == (int)IngredientType.Binder)
            {
                this._ingredientRow.Conc = 0;
            }
            this._ingredientRow.Effect = 0;
            this._ingredientRow.Special = false;

            if (this._ingredientRow.IngredientType == (int)IngredientType.Effectpigment)
            {
                if ((int)this.radioGroupEffect.EditValue == 1)
                {
                    this._ingredientRow.Effect = 1;
                    this._ingredientRow.Special = false;
                }
                else
                {
                    this._ingredientRow.Effect = 2;
                    this._ingredientRow.Special = true;
                }
            }

            // set "IsRecommended" if selected before openeing ingredient dlg
            if (this._ingredientRow.Recommended)
            {
                ColorantSetAdminController.SetIngredientAsDefault(this._ingredientRow);
            }

            this.ColorantSet.ColorantSet_Ingredient.AddColorantSet_IngredientRow( SequentialGuidCreator.NewGuid(), this.ColorantSet.ColorantSet[0], this._ingredientRow, this._ingredientRow.Recommended );

            // The commit happens before the mode switch, so the sub-dialogs see the typed values
            // on the row.
            this._ingredientRowView?.EndEdit();

            // From here on the row counts as existing, so OK will not link it again, and the
            // button reads OK instead of Add.
            this.EditMode = COLORANTSET_EDIT_MODE.EDIT_INGREDIENT;
            this.buttonOK.Text = LiteralsResx.OK;

            return true;
        }

        /// <summary>
        /// Reminds the user when the box is checked; unchecking shows nothing.
        /// </summary>
        private void checkEditRecommended_Click(object sender, EventArgs e)
        {
            if (this.checkEditRecommended.Checked)
            {
                Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.Information("SET_ANOTHER_INGREDIENT_AS_DEFAULT");
            }
        }

        /// <summary>
        /// Choosing Black or White in a set that has no colorant of that group yet marks the row as
        /// recommended. Other choices leave Recommended unchanged, and it is never cleared.
        /// EditValue is cast directly to int.
        /// </summary>
        private void comboBoxEditColorGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((int)this.comboBoxEditColorGroup.EditValue == (int)ColorGroup.Black && !this.ColorantSet. HasColorant( ColorGroup.Black ) )
            {
                this._ingredientRow.Recommended = true;
                return;
            }

            if ((int)this.comboBoxEditColorGroup.EditValue == (int)ColorGroup.White && !this.ColorantSet.HasColorant(ColorGroup.White))
            {
                this._ingredientRow.Recommended = true;
            }
        }

        /// <summary>
        /// Shared by the concentration and binder concentration validators. It parses both editors
        /// (null or DBNull counts as 0), and any conversion error marks the field invalid. It then
        /// recomputes the derived values, and for paints/coatings rejects a total above 100. For
        /// example, 60 + 45 = 105 is rejected.
        /// </summary>
        private void customConc_Validating(object sender, Selratia.Ui.Validators.CustomValidator.ValidatingCancelEventArgs e)
        {
            double conc = 0;
            double binderConc = 0;
            double technicalBinderConc = 0;

            try
            {
                if (this.textEditConc.EditValue != null && this.textEditConc.EditValue != System.DBNull.Value)
                {
                    conc = System.Convert.ToDouble(this.textEditConc.EditValue);
                }

                // In sets with a technical binder, the binder editor holds the technical share.
                // binderConc then stays 0, so the paints/coatings limit below checks conc alone.
                if ( this.ColorantSet != null && this.ColorantSet.HasTechnicalBinder )
                {
                    if ( this.textEditBinderConc.EditValue != null && this.textEditBinderConc.EditValue != System.DBNull.Value )
                    {
                        technicalBinderConc = System.Convert.ToDouble( this.textEditBinderConc.EditValue );
                    }
                }
                else if ( this.textEditBinderConc.EditValue != null && this.textEditBinderConc.EditValue != System.DBNull.Value )
                {
                    binderConc = System.Convert.ToDouble(this.textEditBinderConc.EditValue);
                }
            }
            catch (Exception)
            {
                e.Valid = false;
                return;
            }

            // The derived fields are refreshed even when the limit check below then fails.
            this.CalcConcentrations(conc, binderConc, technicalBinderConc);

            // invalid if ingredients exceed max range
            if (this.ColorantSet != null && this.ColorantSet.IsPaintsCoatings )
            {
                if (conc + binderConc > 100)
                {
                    e.Valid = false;
                    return;
                }
            }
            e.Valid = true;
        }

        /// <summary>
        /// Derives the dependent concentration from the others, clamped to 0..100. Plastics:
        /// BindConc = 100 - conc, so conc 30 gives 70 and conc 120 gives 0. Paints/coatings:
        /// solvent = 100 - conc - binder - technical, shown as text only, so 20, 30 and 10 give 40.
        /// Inks: InkPasteConc = 100 - technical, written to both the row and the editor. With no
        /// set or another industry, nothing changes.
        /// </summary>
        private void CalcConcentrations(double conc, double binderConc, double technicalBinderConc)
        {
            if (this.ColorantSet != null && this.ColorantSet.IsPlastics)
            {
                binderConc = 100 - conc;
                if (binderConc < 0) binderConc = 0;
                if (binderConc > 100) binderConc = 100;

                this._ingredientRow.BindConc = binderConc;
            }
            else if (this.ColorantSet != null && this.ColorantSet.IsPaintsCoatings)
            {
                double solventConc = 100 - conc - binderConc - technicalBinderConc;
                if (solventConc < 0) solventConc = 0;
                if (solventConc > 100) solventConc = 100;
                this.textEditSolvent_InkPasteConc.EditValue = solventConc.ToString();

            }
            else if (this.ColorantSet != null && this.ColorantSet.IsInks)
            {
                double inkPasteConc = 100 - technicalBinderConc;

                if (inkPasteConc < 0) inkPasteConc = 0;
                if (inkPasteConc > 100) inkPasteConc = 100;

                this._ingredientRow.InkPasteConc = inkPasteConc;
                this.textEditSolvent_InkPasteConc.EditValue = inkPasteConc;
            }
        }
        /// <summary>
        /// Rejects a name already used by another non-deleted ingredient of the same type in the
        /// set. Comparison is exact and case-sensitive after trimming, and the same name is allowed
        /// across different types.
        /// </summary>
        private void customName_Validating(object sender, Selratia.Ui.Validators.CustomValidator.ValidatingCancelEventArgs e)
        {
            if (this.ColorantSet != null && this.ColorantSet.Ingredient != null && this.ColorantSet.Ingredient != null)
            {
                foreach (ColorantSetDS.IngredientRow ingredientRow in this.ColorantSet.Ingredient.Rows)
                {
                    if (ingredientRow.RowState != DataRowState.Deleted)
                    {
                        // The trimmed text is written back into the editor, so surrounding spaces
                        // are also removed from the bound Name.
                        this.textEditName.Text = this.textEditName.Text.Trim();

                        // The OID check skips the row being edited, so keeping an unchanged name
                        // is valid.
                        if (this.textEditName.Text == ingredientRow.Name && ingredientRow.Ingredient_OID != this._ingredientRow.Ingredient_OID)
                        {
                            if (ingredientRow.IngredientType == this._ingredientRow.IngredientType)
                            {
                                e.Valid = false;
                                return;
                            }
                        }
                    }
                }
            }
            e.Valid = true;
        }

        /// <summary>
        /// Uses the controller's colorant set rather than this form's ColorantSet. Load hides this
        /// button in every case.
        /// </summary>
        private void buttonEditComposition_Click(object sender, EventArgs e)
        {
            IngredientCompositionForm compositionDlg = new IngredientCompositionForm() { IngredientRow = _ingredientRow, ColorantSetBO = this.TaskController.ColorantSet };

            compositionDlg.ShowDialog();
        }

        /// <summary>
        /// Lot numbers must be unique among non-deleted ingredients of the same type. The text is
        /// trimmed into the editor first, and an empty lot number never conflicts.
        /// </summary>
        private void customLotNumberUnique_Validating(object sender, Selratia.Ui.Validators.CustomValidator.ValidatingCancelEventArgs e)
        {
            textEditLotNumber.Text = textEditLotNumber.Text.Trim();

            if (this.ColorantSet != null)
            {
                foreach (ColorantSetDS.IngredientRow ingredientRow in this.ColorantSet.Ingredient.Rows)
                {
                    if (ingredientRow.RowState != DataRowState.Deleted)
                    {
                        if (!string.IsNullOrEmpty(textEditLotNumber.Text.Trim()) && !ingredientRow.IsLotNoNull() && ingredientRow.LotNo == textEditLotNumber.Text)
                        {
                            // Skips the row being edited, so saving an unchanged lot number is
                            // valid.
                            if (ingredientRow.Ingredient_OID != this._ingredientRow.Ingredient_OID)
                            {
                                if (ingredientRow.IngredientType == this._ingredientRow.IngredientType)
                                {
                                    e.Valid = false;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            e.Valid = true;
        }

        /// <summary>
        /// A null price is accepted. Otherwise the text must parse as a double in the current
        /// culture and must not be negative. For example, -0.5 is rejected and 0 is accepted.
        /// </summary>
        private void customPrice_Validating(object sender, Selratia.Ui.Validators.CustomValidator.ValidatingCancelEventArgs e)
        {
            if (spinEditPrice.EditValue == null)
            {
                e.Valid = true;
                return;
            }

            double price = 0;
            if (!double.TryParse(spinEditPrice.EditValue.ToString(), out price))
            {
                e.Valid = false;
                return;
            }

            if (price < 0)
            {
                e.Valid = false;
                return;
            }

            e.Valid = true;
        }

        /// <summary>
        /// Copies the chosen leftover into the row. The display text becomes both Name and
        /// TradeName, and the product code comes from the same index of selectableLeftovers, which
        /// matches because the items were added in list order. Each value goes to the row, the
        /// bound view and the editor so all three agree.
        /// </summary>
        void comboBoxEditName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (selectableLeftovers != null && comboBoxEditName.SelectedIndex >= 0)
            {
                string name = comboBoxEditName.SelectedItem.ToString();
                string productCode = selectableLeftovers[comboBoxEditName.SelectedIndex].ProductCode;

                // take the display member as new name
                _ingredientRow.Name = name;
                _ingredientRowView["Name"] = name;
                textEditName.Text = name;

                // Take display member (huge name) also as ITRadeName 
                _ingredientRow.TradeName = name;
                _ingredientRowView["TradeName"] = name;
                textEditTradeName.Text = name;

                // Take matching article number from selection table
                _ingredientRow.ProductCode = productCode;
                _ingredientRowView["ProductCode"] = productCode;
                textEditProductCode.Text = productCode;
            }
        }

        #endregion

        /// <summary>
        /// Set by the caller before the form is shown. Only Load reads it, to decide whether
        /// leftovers use the configured name list.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool StartedFromRecipeModule { get; set; } = false;
    }
}
