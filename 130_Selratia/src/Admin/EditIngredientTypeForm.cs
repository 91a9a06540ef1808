/*
 * A dialog that edits an ingredient row's type, colour group and effect, either for an existing
 * row or in paste mode, where the caller supplies the target type and colour. On load it fills the
 * type list, builds one solid swatch per colour group index, filters the colour group list by the
 * chosen type and target colour, and sets the initial selections. Changing the type rebuilds the
 * colour group list and shows or hides the effect choice. OK writes the selections back into
 * IngredientRow and closes with DialogResult.OK, while Cancel closes without touching the row.
 * Callers must set IngredientRow, and in paste mode also the two target fields, before showing the
 * form.
 */
namespace Selratia.Admin;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

public class EditIngredientTypeForm : PopupForm
{
    /// <summary>
    /// Row that is read on load and written on OK. It must be set before the form loads, because
    /// Load dereferences it in both modes.
    /// </summary>
    public ColorantSetDS.IngredientRow IngredientRow;
    public bool IsPasteMode;
    /// <summary>
    /// In paste mode this must be set by the caller. Otherwise Load overwrites it with the row's
    /// stored type.
    /// </summary>
    public IngredientType TargetIngredientType;
    /// <summary>
    /// Drives the colour group filter: WhiteBlack lists only White and Black, and any other value
    /// lists every group index except those two. Outside paste mode Load sets it to All.
    /// </summary>
    public IngredientColor TargetIngredientColor;
    IContainer components;
    SimpleButton buttonCancel;
    SimpleButton buttonOK;
    LabelControl labelColorGroup;
    ImageComboBoxEdit comboBoxColorGroup;
    GroupControl groupBoxEffect;
    RadioGroup radioGroupEffect;
    ImageList imageList;
    ComboBoxEdit comboBoxEditIngredientType;
    LabelControl labelIngredientType;


    public EditIngredientTypeForm()
    {
        this.InitializeComponent();
    }


    #region Event-Handling

    /// <summary>
    /// The order matters here: the type list must be filled and selected before
    /// SetColorGroupBoxItems runs, because that method reads the type combo's EditValue to decide
    /// which colour groups to offer.
    /// </summary>
    private void ColorantSetPropertiesForm_Load(object sender, EventArgs
                                                    e)
    {
        // In paste mode the type is fixed by TargetIngredientType, so the type selector is
        // disabled and the title names the pasted row.
        if (this.IsPasteMode)
        {
            this.comboBoxEditIngredientType.Enabled = false;
            this.Text =
                $"{LiteralsResx.PASTING}: {this.IngredientRow.Name}";
        }
        else
        {
            this.TargetIngredientType =
                (IngredientType)this.IngredientRow.IngredientType;
            this.TargetIngredientColor = IngredientColor.All;
        }

        this.SetIngredientTypeBox();
        this.comboBoxEditIngredientType.EditValue =
            IngredientTypeSafe.FromEnumOrDefault(this.TargetIngredientType);
        this.SetColorGroupBoxImageList();
        this.SetColorGroupBoxItems();
        // SetColorGroupBoxItems has just selected None. In paste mode that is replaced by a
        // default derived from the target colour: WhiteBlack gives White, Colored gives Yellow,
        // and anything else stays None.
        if (this.IsPasteMode)
        {
            switch (this.TargetIngredientColor)
            {
                case IngredientColor.WhiteBlack:
                    this.comboBoxColorGroup.EditValue = (int)ColorGroup.White;
                    break;
                case IngredientColor.Colored:
                    this.comboBoxColorGroup.EditValue =
                        (int)ColorGroup.Yellow;
                    break;
                default:
                    this.comboBoxColorGroup.EditValue =
                        (int)ColorGroup.None;
                    break;
            }
        }
        else
        {
            // A database-null colour group is shown as None rather than read, since reading a null
            // typed-dataset column would throw.
            this.comboBoxColorGroup.EditValue =
                this.IngredientRow.IsColorGroupNull()
                    ? (int)ColorGroup.None
                    : this.IngredientRow.ColorGroup;
        }

        if (this.TargetIngredientType == IngredientType.Effectpigment)
        {
            // Paste mode ignores the row's stored effect and starts from Darkens, as does a row
            // with no effect.
            if (this.IngredientRow.IsEffectNull() || this.IsPasteMode)
            {
                this.radioGroupEffect.EditValue =
                    (int)ColorEffect.Darkens;
            }
            else
            {
                this.radioGroupEffect.EditValue =
                    this.IngredientRow.Effect;
            }
        }
        else
        {
            this.groupBoxEffect.Visible = false;
        }
    }

    /// <summary>
    /// Builds ten 16x16 single-colour swatches, one per colour group index 0–9, and appends them in
    /// index order. This lets each item added in SetColorGroupBoxItems use its group index as its
    /// image index.
    /// </summary>
    private void SetColorGroupBoxImageList()
    {
        var color = Color.White;

        for (var index = 0;
             index < 10;
             index++)
        {
            // An index with no matching case keeps the colour of the previous iteration, which
            // starts as White.
            switch ((ColorGroup)index)
            {
                case ColorGroup.Black:
                    color = Color.Black;
                    break;
                case ColorGroup.Blue:
                    color = Color.Blue;
                    break;
                case ColorGroup.Brown:
                    color = Color.Brown;
                    break;
                case ColorGroup.Green:
                    color = Color.Green;
                    break;
                case ColorGroup.Orange:
                    color = Color.Orange;
                    break;
                case ColorGroup.Purple:
                    color = Color.Purple;
                    break;
                case ColorGroup.Red:
                    color = Color.Red;
                    break;
                case ColorGroup.White:
                    color = Color.White;
                    break;
                case ColorGroup.Yellow:
                    color = Color.Yellow;
                    break;
            }

            var image = new Bitmap(16, 16);

            for (var y = 0;
                 y < 16;
                 ++y)
            {
                for (var x = 0;
                     x < 16;
                     ++x)
                {
                    image.SetPixel(x, y, color);
                }
            }

            this.imageList.Images.Add(image);
        }

        this.comboBoxColorGroup.Properties.SmallImages =
            this.imageList;
    }


    /// <summary>
    /// Rebuilds the colour group list from the currently selected type and always finishes with
    /// None selected. Callers that need another selection must assign it afterwards.
    /// </summary>
    private void SetColorGroupBoxItems()
    {
        this.comboBoxColorGroup.Properties.Items.Clear();
        var type = this.comboBoxEditIngredientType.EditValue as
            IngredientTypeSafe;

        // Any selected type other than Colorant only allows None. A Colorant, or no selection at
        // all, gets the filtered list below.
        if (type != null
            && type.EnumType != IngredientType.Colorant)
        {
            this.comboBoxColorGroup.Properties.Items.Add(
                new ImageComboBoxItem(
                    ColorGroupTypeSafe.FromEnum(
                        ColorGroup
                            .None).DisplayString,
                    (int)
                    ColorGroup
                        .None, 0));
            this.comboBoxColorGroup.EditValue =
                (int)ColorGroup.None;
        }
        else
        {
            for (var index = 0;
                 index < 10;
                 index++)
            {
                // For example, with TargetIngredientColor = WhiteBlack the first clause passes
                // only for White and Black. With All, the second clause rejects exactly White and
                // Black. Each added item uses the index as both its value and its image index.
                if ((this.TargetIngredientColor
                     != IngredientColor.WhiteBlack
                     || index == (int)ColorGroup.White
                     || index == (int)ColorGroup.Black) && (this
                                                                .TargetIngredientColor
                                                            ==
                                                            IngredientColor
                                                                .WhiteBlack
                                                            || index
                                                            != (int)
                                                            ColorGroup
                                                                .White
                                                            && index
                                                            != (int)
                                                            ColorGroup
                                                                .Black))
                {
                    this
                        .comboBoxColorGroup.Properties.Items.Add(new
                                                                     ImageComboBoxItem(
                                                                     ColorGroupTypeSafe
                                                                         .FromEnum(
                                                                             (ColorGroup
                                                                                 )
                                                                             index)
                                                                         .DisplayString,
                                                                     index,
                                                                     index));
                }
            }

            this.comboBoxColorGroup.EditValue =
                (int)ColorGroup.None;
        }
    }

    private void SetIngredientTypeBox()
    {
        // Paste mode offers five types. Editing an existing row offers only Colorant and
        // Effectpigment.
        if (this.IsPasteMode)
        {
            this.comboBoxEditIngredientType.Properties.Items.AddRange(
                [
                    IngredientTypeSafe.Binder,
                    IngredientTypeSafe.Colorant,
                    IngredientTypeSafe.Effectpigment,
                    IngredientTypeSafe.Additive,
                    IngredientTypeSafe.Leftover
                ]);
        }
        else
        {
            this.comboBoxEditIngredientType.Properties.Items.AddRange(
                [
                    IngredientTypeSafe.Colorant,
                    IngredientTypeSafe.Effectpigment
                ]);
        }
    }

    private void buttonCancel_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// The selected type is written first, so the effect check below sees the new type rather than
    /// the old one.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)
    {
        var typeSafe = this.comboBoxEditIngredientType.EditValue as
            IngredientTypeSafe;
        if (typeSafe != null)
        {
            this.IngredientRow.IngredientType =
                (int)typeSafe.EnumType;
        }

        // The unboxing cast needs the colour group editor to hold a boxed int. Load and
        // SetColorGroupBoxItems always assign one.
        this.IngredientRow.ColorGroup =
            (int)this.comboBoxColorGroup.EditValue;
        if (this.IngredientRow.IngredientType
            == (int)IngredientType.Effectpigment)
        {
            // Darkens is stored with Special cleared. Any other radio value, including No set by
            // the type-change handler, is stored as Lightens with Special set.
            if ((int)this.radioGroupEffect.EditValue
                == (int)ColorEffect.Darkens)
            {
                this.IngredientRow.Effect = (int)ColorEffect.Darkens;
                this.IngredientRow.Special = false;
            }
            else
            {
                this.IngredientRow.Effect = (int)ColorEffect.Lightens;
                this.IngredientRow.Special = true;
            }
        }
        else
        {
            // Types other than Effectpigment get effect No, and Special is left as it was.
            this.IngredientRow.Effect = (int)ColorEffect.No;
        }

        this.DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Rebuilding the colour group list resets its selection to None, so a type change discards any
    /// earlier colour group choice.
    /// </summary>
    private void comboBoxIngredientType_SelectedIndexChanged(object
                                                                 sender,
                                                             EventArgs e)
    {
        this.SetColorGroupBoxItems();
        var typeSafe = this.comboBoxEditIngredientType.EditValue as
            IngredientTypeSafe;
        if (typeSafe != null
            && typeSafe.EnumType == IngredientType.Effectpigment)
        {
            this.groupBoxEffect.Visible = true;
            // The radio shows No when the row has no stored effect. Otherwise it shows Darkens,
            // whatever effect the row actually holds.
            if (this.IngredientRow.IsEffectNull())
            {
                this.radioGroupEffect.EditValue =
                    (int)ColorEffect.No;
            }
            else
            {
                this.radioGroupEffect.EditValue =
                    (int)ColorEffect.Darkens;
            }
        }
        else
        {
            this.groupBoxEffect.Visible = false;
        }
    }


    #endregion


    /// <summary>
    ///   Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Only managed components such as imageList are released here, and only on an explicit
        // dispose.
        if (disposing
            && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///   Required method for Designer support - do not modify
    ///   the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        var resources = new ComponentResourceManager(typeof(EditIngredientTypeForm));
        this.buttonCancel = new SimpleButton();
        this.buttonOK = new SimpleButton();
        this.labelColorGroup = new LabelControl();
        this.comboBoxColorGroup = new ImageComboBoxEdit();
        this.radioGroupEffect = new RadioGroup();
        this.groupBoxEffect = new GroupControl();
        this.imageList = new ImageList(this.components);
        this.comboBoxEditIngredientType = new ComboBoxEdit();
        this.labelIngredientType = new LabelControl();
        ((ISupportInitialize)this.comboBoxColorGroup.Properties)
            .BeginInit();
        ((ISupportInitialize)this.radioGroupEffect.Properties)
            .BeginInit();
        ((ISupportInitialize)this.groupBoxEffect).BeginInit();
        this.groupBoxEffect.SuspendLayout();
        ((ISupportInitialize)this.comboBoxEditIngredientType
              .Properties)
            .BeginInit();
        this.SuspendLayout();
        // 
        // buttonCancel
        // 
        resources.ApplyResources(this.buttonCancel,
            "buttonCancel");
        this.buttonCancel.DialogResult =
            DialogResult.Cancel;
        this.buttonCancel.Name =
            "buttonCancel";
        this.buttonCancel.Click +=
            new EventHandler(this.buttonCancel_Click);
        // 
        // buttonOK
        // 
        resources.ApplyResources(this.buttonOK,
            "buttonOK");
        this.buttonOK.Name =
            "buttonOK";
        this.buttonOK.Click +=
            new EventHandler(this.buttonOK_Click);
        // 
        // labelColorGroup
        // 
        resources.ApplyResources(this.labelColorGroup,
            "labelColorGroup");
        this.labelColorGroup.Name =
            "labelColorGroup";
        // 
        // comboBoxColorGroup
        // 
        resources.ApplyResources(this.comboBoxColorGroup,
            "comboBoxColorGroup");
        this.comboBoxColorGroup.Name =
            "comboBoxColorGroup";
        this.comboBoxColorGroup.Properties.Buttons.AddRange(
            new[]
            {
                new EditorButton(
                    (ButtonPredefines)resources.GetObject(
                        "comboBoxColorGroup.Properties.Buttons"))
            });
        this.comboBoxColorGroup.Properties.DropDownRows =
            10;
        // 
        // radioGroupEffect
        // 
        resources.ApplyResources(this.radioGroupEffect,
            "radioGroupEffect");
        this.radioGroupEffect.Name =
            "radioGroupEffect";
        this.radioGroupEffect.Properties.BorderStyle =
            DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.radioGroupEffect.Properties.Columns =
            2;
        this.radioGroupEffect.Properties.Items.AddRange(new
                                                            DevExpress.XtraEditors.Controls.RadioGroupItem[]
                                                            {
                                                                new
                                                                    DevExpress.XtraEditors.Controls.RadioGroupItem(
                                                                        resources
                                                                            .GetObject(
                                                                                "radioGroupEffect.Properties.Items"),
                                                                        resources
                                                                            .GetString(
                                                                                "radioGroupEffect.Properties.Items1")),
                                                                new
                                                                    DevExpress.XtraEditors.Controls.RadioGroupItem(
                                                                        resources
                                                                            .GetObject(
                                                                                "radioGroupEffect.Properties.Items2"),
                                                                        resources
                                                                            .GetString(
                                                                                "radioGroupEffect.Properties.Items3"))
                                                            });
        this.groupBoxEffect.Controls.Add(this.radioGroupEffect);
        resources.ApplyResources(this.groupBoxEffect,
            "groupBoxEffect");
        this.groupBoxEffect.Name =
            "groupBoxEffect";
        // 
        // imageList
        // 
        this.imageList.ColorDepth =
            ColorDepth.Depth8Bit;
        resources.ApplyResources(this.imageList, "imageList");
        this.imageList.TransparentColor =
            Color.Transparent;
        // 
        // comboBoxEditIngredientType
        // 
        resources.ApplyResources(this.comboBoxEditIngredientType,
            "comboBoxEditIngredientType");
        this.comboBoxEditIngredientType.Name =
            "comboBoxEditIngredientType";
        this.comboBoxEditIngredientType.Properties.Buttons.AddRange(
            new[]
            {
                new EditorButton(
                    (ButtonPredefines)resources.GetObject(
                        "comboBoxEditIngredientType.Properties.Buttons"))
            });
        this.comboBoxEditIngredientType.Properties
            .TextEditStyle =
            DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        this.comboBoxEditIngredientType.SelectedIndexChanged +=
            new EventHandler(this.comboBoxIngredientType_SelectedIndexChanged);
        // 
        // labelIngredientType
        // 
        resources.ApplyResources(this.labelIngredientType,
            "labelIngredientType");
        this.labelIngredientType.Name =
            "labelIngredientType";
        // 
        // EditIngredientTypeForm
        // 
        this.AcceptButton = this.buttonOK;
        this.Appearance.Options.UseBackColor = true;
        this.CancelButton = this.buttonCancel;
        resources.ApplyResources(this, "$this");
        this.ControlBox =
            false;
        this.Controls.Add(this.labelIngredientType);
        this.Controls.Add(this.comboBoxEditIngredientType);
        this.Controls.Add(this.groupBoxEffect);
        this.Controls.Add(this.labelColorGroup);
        this.Controls.Add(this.comboBoxColorGroup);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.buttonOK);
        this.FormBorderStyle =
            System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Name =
            "EditIngredientTypeForm";
        this.Load +=
            new EventHandler(this.ColorantSetPropertiesForm_Load);
        ((ISupportInitialize)this.comboBoxColorGroup
              .Properties)
            .EndInit();
        ((ISupportInitialize)this.radioGroupEffect
              .Properties)
            .EndInit();
        ((ISupportInitialize)this.groupBoxEffect).EndInit();
        this.groupBoxEffect.ResumeLayout(false);
        ((ISupportInitialize)this.comboBoxEditIngredientType
              .Properties)
            .EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
