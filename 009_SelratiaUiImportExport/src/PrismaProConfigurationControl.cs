/*
 * Collects export settings from the user: a unit name and type, a ratio, a set of cans, and
 * optional product and collection overwrite mappings. The caller reads them through the list,
 * dictionary and getter members. Most of the values live in the child controls, so this class
 * forwards to them. The panel is laid out as a vertical stack: can selection, the product
 * overwrite group, then the collection overwrite group. When a child reports a size change, or an
 * overwrite group is shown or hidden, the handlers move every control below that point by the same
 * offset and resize the panel to match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.ImportExport.PrismaPro;
using DevExpress.XtraEditors;

namespace Selratia.Ui.ImportExport;

public partial class PrismaProConfigurationControl : XtraUserControl
{
    /// <summary>
    /// The getters read from the child controls, not from these fields, so the fields only keep the
    /// last value that was assigned.
    /// </summary>
    private List<CanData> canList;
    private List<string> productList;
    private List<string> collectionList;

    /// <summary>
    /// Hidden from the designer and from its serialization, so the runtime list is never written
    /// into InitializeComponent.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<CanData> CanList
    {
        get => canSelectionControl.CanList;

        set
        {
            // A null or empty list is stored here but not passed on, so the can selection keeps
            // whatever list it had before.
            canList = value;

            if (canList is { Count: > 0 }) canSelectionControl.CanList = canList;
        }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<string> ProductList
    {
        get => overwriteProductsControl.ProductList;

        set
        {
            productList = value;

            // Unlike CanList, a null or empty value clears the child by giving it an empty list.
            if (productList is { Count: > 0 })
                overwriteProductsControl.ProductList = productList;
            else
                overwriteProductsControl.ProductList = [];
        }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<string> CollectionList
    {
        get => overwriteCollectionControl.ProductList;

        set
        {
            collectionList = value;

            if (collectionList is { Count: > 0 })
                overwriteCollectionControl.ProductList = collectionList;
            else
                overwriteCollectionControl.ProductList = [];
        }
    }

    /// <summary>
    /// Read live from the child control, so the result reflects the selection at the moment of the
    /// call.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Dictionary<CanData, bool> CanDictionary => canSelectionControl.CanDictionary;

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Dictionary<string, string> ProductDictionary => overwriteProductsControl.ProductDictionary;

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Dictionary<string, string> CollectionDictionary => overwriteCollectionControl.ProductDictionary;

    /// <summary>
    ///     Indicates if products should be overwritten.
    /// </summary>
    public bool HasOverwrittenProducts()
    {
        return checkEditOverwriteProducts.Checked;
    }
    
    /// <summary>
    ///     Indicates if collections should be overwritten.
    /// </summary>
    public bool HasOverwrittenCollections()
    {
        return checkEditOverwriteCollections.Checked;
    }

    public PrismaProConfigurationControl()
    {
        InitializeComponent();

        // Both overwrite groups start hidden because their checkboxes start unchecked, and the
        // checkbox handlers assume that state.
        overwriteProductsControl.ControlSizeChanged += OnProductControlSizeChanged;
        overwriteProductsControl.Visible = false;
        
        overwriteCollectionControl.ControlSizeChanged += OnCollectionControlSizeChanged;
        overwriteCollectionControl.Visible = false;
        
        overwriteCollectionControl.SetGroupControlTitle(TextRes.OverWriteCollections);
        overwriteCollectionControl.SetProductLabelText(string.Format("{0}:", TextRes.Collection));
        // Moves the collection checkbox and group up by the height of the hidden product group to
        // close the gap. The first uncheck-to-check toggle of the product checkbox undoes this
        // shift.
        UpdateLocationOfCollectionGroupControls(0, overwriteProductsControl.GetEffectiveHeight() * -1);
        
        canSelectionControl.ControlSizeChanged += OnCanControlSizeChanged;

        // Setting the index fires ComboBoxEditUnitNameSelectedIndexChanged, which keeps the unit
        // type in step with the name.
        comboBoxEditUnitName.SelectedIndex = 0;
        comboBoxEditUnitType.SelectedIndex = 0;
        // The current culture writes the default in the same format that GetRatio parses.
        textEditRatio.Text = 0.001d.ToString(CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// The can selection sits at the top of the stack, so both groups below it move by the offset
    /// rather than grow.
    /// </summary>
    private void OnCanControlSizeChanged(object sender, ControlSizeEventArgs e)
    {
        UpdateLocationOfProductGroupControls(e.OffsetX, e.OffsetY);
        UpdateLocationOfCollectionGroupControls(e.OffsetX, e.OffsetY);

        // The panel grows by the same offset so that the shifted controls stay inside it.
        Height += e.OffsetY;
        Width += e.OffsetX;
    }

    /// <summary>
    /// The product group itself resizes, so only the collection group below it moves.
    /// </summary>
    private void OnProductControlSizeChanged(object sender, ControlSizeEventArgs e)
    {
        UpdateSizeOfProductGroupControls(e.OffsetX, e.OffsetY);
        UpdateLocationOfCollectionGroupControls(e.OffsetX, e.OffsetY);

        Height += e.OffsetY;
        Width += e.OffsetX;
    }
    
    /// <summary>
    /// The collection group is the last one in the stack, so nothing below it needs to move.
    /// </summary>
    private void OnCollectionControlSizeChanged(object sender, ControlSizeEventArgs e)
    {
        UpdateSizeOfCollectionGroupControls(e.OffsetX, e.OffsetY);

        Height += e.OffsetY;
        Width += e.OffsetX;
    }

    private void UpdateSizeOfProductGroupControls(int xOffset, int yOffset)
    {
        overwriteProductsControl.Height += yOffset;
        overwriteProductsControl.Width += xOffset;
    }
    
    private void UpdateLocationOfCollectionGroupControls(int offsetX, int offsetY)
    {
        checkEditOverwriteCollections.Location = new Point(checkEditOverwriteCollections.Location.X + offsetX,
            checkEditOverwriteCollections.Location.Y + offsetY);
        overwriteCollectionControl.Location = new Point(overwriteCollectionControl.Location.X + offsetX,
            overwriteCollectionControl.Location.Y + offsetY);
    }

    private void UpdateSizeOfCollectionGroupControls(int offsetX, int offsetY)
    {
        overwriteCollectionControl.Height += offsetY;
        overwriteCollectionControl.Width += offsetX;
    }
    
    private void UpdateLocationOfProductGroupControls(int xOffset, int yOffset)
    {
        overwriteProductsControl.Location = new Point(overwriteProductsControl.Location.X + xOffset,
            overwriteProductsControl.Location.Y + yOffset);
        checkEditOverwriteProducts.Location = new Point(checkEditOverwriteProducts.Location.X + xOffset,
            checkEditOverwriteProducts.Location.Y + yOffset);
    }

    /// <summary>
    /// The unit type combo is read-only, so its index is set only here. For example, choosing index
    /// 2 sets the type to index 1, which GetUnitSpecificationType maps to Recipe.
    /// </summary>
    private void ComboBoxEditUnitNameSelectedIndexChanged(object sender, EventArgs e)
    {
        if (comboBoxEditUnitName.SelectedIndex is 0 or 1 or 4) //coverage, delta etc.
        {
            comboBoxEditUnitType.SelectedIndex = 0;
        }
        else
        {
            comboBoxEditUnitType.SelectedIndex = 1; //fan, deck etc.
        }
    }

    /// <summary>
    /// Indexes 0 to 4 map in combo order. Any other index, such as -1 when nothing is selected,
    /// falls back to Coverage.
    /// </summary>
    public UnitSpecificationName GetUnitSpecificationName()
    {
        if (comboBoxEditUnitName.SelectedIndex is 0) return UnitSpecificationName.Coverage;
        if (comboBoxEditUnitName.SelectedIndex is 1) return UnitSpecificationName.Delta;
        if (comboBoxEditUnitName.SelectedIndex is 2) return UnitSpecificationName.Fan;
        if (comboBoxEditUnitName.SelectedIndex is 3) return UnitSpecificationName.Deck;
        if (comboBoxEditUnitName.SelectedIndex is 4) return UnitSpecificationName.Generic;

        return UnitSpecificationName.Coverage;
    }

    /// <summary>
    /// Index 0 gives Color and index 1 gives Recipe. Any other index falls back to Color.
    /// </summary>
    public UnitSpecificationType GetUnitSpecificationType()
    {
        if (comboBoxEditUnitType.SelectedIndex is 0) return UnitSpecificationType.Color;
        if (comboBoxEditUnitType.SelectedIndex is 1) return UnitSpecificationType.Recipe;

        return UnitSpecificationType.Color;
    }

    /// <summary>
    /// The parse uses the current culture, the same culture the default text is written with.
    /// Text that fails to parse gives 0.
    /// </summary>
    public decimal GetRatio()
    {
        decimal.TryParse(textEditRatio.Text, out var ratio);

        return ratio;
    }

    private void CheckEditOverwriteProductCheckedChanged(object sender, EventArgs e)
    {
        // Checking the box moves the collection controls down and grows the panel by the product
        // group's effective height, and unchecking does the reverse. The two branches must stay
        // symmetric or the layout drifts with each toggle.
        if (checkEditOverwriteProducts.Checked)
        {
            UpdateLocationOfCollectionGroupControls(0, overwriteProductsControl.GetEffectiveHeight());
            overwriteProductsControl.Visible = true;
            Height += overwriteProductsControl.GetEffectiveHeight();
        }
        else
        {
            UpdateLocationOfCollectionGroupControls(0, overwriteProductsControl.GetEffectiveHeight() * -1);
            overwriteProductsControl.Visible = false;
            Height -= overwriteProductsControl.GetEffectiveHeight();
        }
    }

    private void CheckEditOverwriteCollectionsCheckedChanged(object sender, EventArgs e)
    {
        // The collection group is at the bottom of the stack, so only its visibility and the panel
        // height change.
        if (checkEditOverwriteCollections.Checked)
        {
            overwriteCollectionControl.Visible = true;
            Height += overwriteCollectionControl.GetEffectiveHeight();
        }
        else
        {
            overwriteCollectionControl.Visible = false;
            Height -= overwriteCollectionControl.GetEffectiveHeight();
        }
    }
}
