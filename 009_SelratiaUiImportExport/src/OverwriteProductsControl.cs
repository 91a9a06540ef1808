using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Selratia.Ui.ImportExport
{
    /// <summary>
    /// Stellt eine dynamische Liste von Produkten zum Überschreiben in der Mengenüberschreibungsdatei zur Auswahl zur Verfügung.
    /// </summary>
    public partial class OverwriteProductsControl : XtraUserControl
    {
        /// <summary>
        /// Vertical step per row in pixels: each added row sits 26 px below the previous one, and
        /// the buttons, effectiveHeight and the ControlSizeChanged offset all move by the same
        /// amount, so these must stay in step.
        /// </summary>
        private const int FixYOffset = 26;

        /// <summary>
        /// Offset of the next dynamic row from the designer row; starts one step down and grows or
        /// shrinks by FixYOffset with each add or remove.
        /// </summary>
        private int currentYOffset = FixYOffset;
        /// <summary>
        /// Total row count including the designer row, so it starts at 1. Dynamic rows are named
        /// "cbeP1".."cbeP{n-1}" and "teP1".."teP{n-1}", and lookups by name rely on those suffixes
        /// staying contiguous.
        /// </summary>
        private int controlCounter;
        private int fixedAmountOfRows;
        private int effectiveHeight;

        private List<string> productList;
        private Dictionary<string, string> productDictionary;

        /// <summary>
        /// Wird ausgelöst, wenn sich die logische Größe des Controls ändert (z.B. durch mehr Zeilen).
        /// </summary>
        public event ControlSizeEventHandler ControlSizeChanged;

        /// <summary>
        /// Erstellt eine neue Instanz der <see cref="OverwriteProductsControl"/> Klasse.
        /// </summary>
        public OverwriteProductsControl()
        {
            InitializeComponent();

            this.productList = new List<string>();
            // One row always exists: the designer-placed combo box and text edit.
            this.controlCounter = 1;
            this.MaxAmountOfRows = -1;
            this.MinAmountOfRows = 1;
            this.fixedAmountOfRows = -1;
            // Captured after InitializeComponent so it starts from the designer height; with two
            // rows added it is that height plus 52.
            this.effectiveHeight = this.Height;
        }

        /// <summary>
        /// Gibt die obere Grenze der anzeigbaren Zeilenanzahl an (-1 = unendlich).
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MaxAmountOfRows { get; set; }

        /// <summary>
        /// Gibt die untere Grenze der anzeigbaren Zeilenanzahl an (-1 = unendlich).
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MinAmountOfRows { get; set; }

        /// <summary>
        /// Legt eine feste Anzahl an Zeilen fest. Diese kann nicht mehr durch den Benutzer verändert werden (-1 = not set).
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FixedAmountOfRows
        {
            get
            {
                return this.fixedAmountOfRows;
            }

            set
            {
                this.fixedAmountOfRows = value;
                this.FixiateProducts();
            }
        }

        /// <summary>
        /// With -1 the add and remove buttons are shown again. Otherwise rows are added or removed
        /// toward the fixed count, and then both buttons are hidden.
        /// </summary>
        private void FixiateProducts()
        {
            // Deactivate add and remove buttons in fixed mode
            if (this.fixedAmountOfRows == -1)
            {
                this.simpleButtonAddOverwriteLine.Visible = true;
                this.simpleButtonRemoveOverwriteLine.Visible = true;

                return;
            }

            if (this.controlCounter < this.fixedAmountOfRows)
            {
                // The count is taken once up front so the loop stops when products run out;
                // AddOverwriteProductRow returns without adding anything once no product is left,
                // and without this bound the loop would never end.
                int availableProductsCount = this.GetAvailableProductListEntries().Count;

                while (this.controlCounter < this.fixedAmountOfRows && availableProductsCount > 0)
                {
                    this.AddOverwriteProductRow();
                    availableProductsCount--;
                }
            }
            else if (this.controlCounter > this.fixedAmountOfRows)
            {
                // RemoveOverwriteProductRow removes a row only while the count is above 1,
                // MinAmountOfRows and FixedAmountOfRows, so the loop stops at those bounds too.
                while (this.controlCounter > this.fixedAmountOfRows &&
                       this.controlCounter > 1 &&
                       this.controlCounter > this.MinAmountOfRows)
                {
                    this.RemoveOverwriteProductRow();
                }
            }

            this.simpleButtonAddOverwriteLine.Visible = false;
            this.simpleButtonRemoveOverwriteLine.Visible = false;
        }

        /// <summary>
        /// Gibt die erlaubte Produktliste an.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ProductList
        {
            get
            {
                return this.productList;
            }

            set
            {
                // Null or an empty list clears the selection and removes one row at most, not all
                // rows.
                this.productList = value;

                if (this.productList is not null &&
                    this.productList.Count > 0)
                {
                    this.comboBoxEditProducts.Properties.Items.Clear();
                    this.comboBoxEditProducts.Properties.Items.AddRange(this.productList);
                    // Selecting index 0 raises SelectedIndexChanged, which copies the product name
                    // into the text edit and narrows the available items before FixiateProducts
                    // adds rows.
                    this.comboBoxEditProducts.SelectedIndex = 0;
                    this.FixiateProducts();
                }
                else
                {
                    if (this.comboBoxEditProducts is not null)
                    {
                        this.comboBoxEditProducts.Properties.Items.Clear();
                        this.comboBoxEditProducts.SelectedIndex = 0;
                    }

                    this.textEditProduct.Text = string.Empty;

                    this.RemoveOverwriteProductRow();
                }
            }
        }

        /// <summary>
        /// Legt den Titel der Gruppenbox fest, die die einzelnen Produkt-/Menge-Überschreibungen enthält.
        /// </summary>
        /// <param name="title">Titel der Gruppenbox</param>
        public void SetGroupControlTitle(string title)
        {
            this.selratiaGroupControlOverwriteProduct.Text = title;
        }

        /// <summary>
        /// Legt den LabelControl Text für "Überschreiben mit..." (default = "Überschreiben mit:") fest.
        /// </summary>
        /// <param name="labelText">Text des Labels</param>
        public void SetProductLabelText(string labelText)
        {
            this.labelControlProduct.Text = labelText;
        }

        /// <summary>
        /// Fügt dynamisch eine neue Zeile hinzu um Produkt und Menge in ihrem Verhältnis überschreiben zu können.
        /// </summary>
        public void AddOverwriteProductRow()
        {
            // A value of -1 or below for MaxAmountOfRows or FixedAmountOfRows means that limit
            // does not apply.
            if ((this.MaxAmountOfRows <= -1 || this.controlCounter < this.MaxAmountOfRows) &&
                (this.FixedAmountOfRows <= -1 || this.controlCounter < this.FixedAmountOfRows))
            {
                List<string> availableProducts = this.GetAvailableProductListEntries();

                if (availableProducts.Count > 0)
                {
                    // New ComboBox
                    ComboBoxEdit comboBoxEdit = new ComboBoxEdit();
                    // The name carries the row index; RemoveOverwriteProductRow, ProductDictionary
                    // and ComboBoxEditProductsSelectedIndexChanged find or parse the row by it.
                    comboBoxEdit.Name = "cbeP" + this.controlCounter;
                    comboBoxEdit.Width = this.comboBoxEditProducts.Width;
                    comboBoxEdit.Height = this.comboBoxEditProducts.Height;
                    comboBoxEdit.Properties.TextEditStyle = this.comboBoxEditProducts.Properties.TextEditStyle;
                    comboBoxEdit.Location = new System.Drawing.Point(this.comboBoxEditProducts.Location.X, this.comboBoxEditProducts.Location.Y + this.currentYOffset);
                    // The new row is offered only products no other row has chosen yet.
                    comboBoxEdit.Properties.Items.AddRange(availableProducts);
                    comboBoxEdit.SelectedIndexChanged += this.ComboBoxEditProductsSelectedIndexChanged;

                    this.selratiaGroupControlOverwriteProduct.Controls.Add(comboBoxEdit);

                    // New TextEdit
                    TextEdit newTextEditProducts = new TextEdit();
                    newTextEditProducts.Name = "teP" + this.controlCounter;
                    newTextEditProducts.Width = this.textEditProduct.Width;
                    newTextEditProducts.Height = this.textEditProduct.Height;
                    newTextEditProducts.Location = new System.Drawing.Point(this.textEditProduct.Location.X, this.textEditProduct.Location.Y + this.currentYOffset);

                    this.selratiaGroupControlOverwriteProduct.Controls.Add(newTextEditProducts);

                    // Default Select first item
                    comboBoxEdit.SelectedIndex = 0;

                    // Move buttons
                    this.simpleButtonAddOverwriteLine.Location = new System.Drawing.Point(this.simpleButtonAddOverwriteLine.Location.X, this.simpleButtonAddOverwriteLine.Location.Y + FixYOffset);
                    this.simpleButtonRemoveOverwriteLine.Location = new System.Drawing.Point(this.simpleButtonRemoveOverwriteLine.Location.X, this.simpleButtonRemoveOverwriteLine.Location.Y + FixYOffset);

                    // Make sure the remove button is enabled (after 2 or more rows)
                    this.simpleButtonRemoveOverwriteLine.Visible = true;

                    // Fix the height
                    this.effectiveHeight += FixYOffset;
                    this.currentYOffset += FixYOffset;

                    // Raise event to inform the parent control about the asked change
                    if (this.ControlSizeChanged is not null)
                    {
                        ControlSizeEventArgs sizeEventArgs = new ControlSizeEventArgs();

                        sizeEventArgs.OffsetX = 0;
                        sizeEventArgs.OffsetY = FixYOffset;

                        this.ControlSizeChanged(this, sizeEventArgs);
                    }

                    // The counter is raised only after the event fires, so while the new row's
                    // selection event runs the row is not yet counted.
                    this.controlCounter++;

                    // Make sure the ComboBoxEdits only offer the products still available
                    this.UpdateComboBoxEditAvailabilities();
                }
            }
        }

        /// <summary>
        /// Entfernt die aktuell ausgewählte Zeile um Produkt und Menge in ihrem Verhältnis überschreiben zu können.
        /// </summary>
        private void RemoveOverwriteProductRow()
        {
            // The designer row is never removed; only the row with the highest index is removed,
            // which keeps the name suffixes contiguous.
            if (this.controlCounter > 1 &&
                this.controlCounter > this.FixedAmountOfRows &&
                this.controlCounter > this.MinAmountOfRows)
            {
                this.selratiaGroupControlOverwriteProduct.Controls.RemoveByKey("cbeP" + (this.controlCounter - 1));
                this.selratiaGroupControlOverwriteProduct.Controls.RemoveByKey("teP" + (this.controlCounter - 1));

                this.simpleButtonAddOverwriteLine.Location = new System.Drawing.Point(this.simpleButtonAddOverwriteLine.Location.X, this.simpleButtonAddOverwriteLine.Location.Y - FixYOffset);
                this.simpleButtonRemoveOverwriteLine.Location = new System.Drawing.Point(this.simpleButtonRemoveOverwriteLine.Location.X, this.simpleButtonRemoveOverwriteLine.Location.Y - FixYOffset);

                // When only the designer row remains, the remove button is hidden.
                if (this.controlCounter - 1 == 1)
                {
                    this.simpleButtonRemoveOverwriteLine.Visible = false;
                }

                // Fix the height
                this.effectiveHeight -= FixYOffset;
                this.currentYOffset -= FixYOffset;

                // Raise event to inform the parent control about the asked change
                if (this.ControlSizeChanged is not null)
                {
                    ControlSizeEventArgs sizeEventArgs = new ControlSizeEventArgs();

                    sizeEventArgs.OffsetX = 0;
                    sizeEventArgs.OffsetY = -FixYOffset;

                    this.ControlSizeChanged(this, sizeEventArgs);
                }

                this.controlCounter--;

                // Make sure the ComboBoxEdits only offer the products still available
                this.UpdateComboBoxEditAvailabilities();
            }
        }

        /// <summary>
        /// Gibt die ausgewählte Produktliste zurück.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Dictionary<string, string> ProductDictionary
        {
            // The dictionary is rebuilt on each read; product name maps to the text entered in the
            // same row.
            get
            {
                // Reset Dictionary
                this.productDictionary = new Dictionary<string, string>();

                // Add first entry
                if (this.comboBoxEditProducts.SelectedItem is not null)
                {
                    // The designer row is added only when something is selected in it; dynamic
                    // rows are read without a null check on their selection.
                    this.productDictionary.Add(this.comboBoxEditProducts.SelectedItem.ToString(), this.textEditProduct.Text);
                }

                // Add additional entries
                for (int index = 1; index < this.controlCounter; index++)
                {
                    ComboBoxEdit cbEdit = this.selratiaGroupControlOverwriteProduct.Controls.Find("cbeP" + index, false)[0] as ComboBoxEdit;
                    TextEdit teEdit = this.selratiaGroupControlOverwriteProduct.Controls.Find("teP" + index, false)[0] as TextEdit;

                    // A product chosen in more than one row keeps only the first row's text.
                    if (!this.productDictionary.ContainsKey(cbEdit.SelectedItem.ToString()))
                    {
                        this.productDictionary.Add(cbEdit.SelectedItem.ToString(), teEdit.Text);
                    }
                }

                return this.productDictionary;
            }
        }

        private void SimpleButtonAddOverwriteLineClick(object sender, EventArgs e)
        {
            this.AddOverwriteProductRow();
        }

        private void SimpleButtonRemoveOverwriteLineClick(object sender, EventArgs e)
        {
            this.RemoveOverwriteProductRow();
        }

        /// <summary>
        /// Gibt die Anzahl der Produkt-/Mengeüberschreibungsfelder aus.
        /// </summary>
        /// <returns>Anzahl der Felder</returns>
        public int GetOverwriteProductRowCount()
        {
            return this.controlCounter;
        }

        /// <summary>
        /// Gibt die tatsächliche, durch hinzugefügte Zeilen skalierte Höhe zurück.
        /// </summary>
        /// <returns>Höhe des Controls</returns>
        public int GetEffectiveHeight()
        {
            return this.effectiveHeight;
        }

        // Because a product may only be used once, the remaining available products are calculated
        private List<string> GetAvailableProductListEntries()
        {
            List<string> notAvailableProducts = new List<string>();

            // Products chosen in any row count as taken, including the designer row when it has a
            // selection.
            if (this.comboBoxEditProducts.SelectedItem is not null)
            {
                notAvailableProducts.Add(this.comboBoxEditProducts.SelectedItem.ToString());
            }

            for (int index = 1; index < this.controlCounter; index++)
            {
                ComboBoxEdit comboBoxEdit = this.selratiaGroupControlOverwriteProduct.Controls.Find("cbeP" + index, false)[0] as ComboBoxEdit;

                notAvailableProducts.Add(comboBoxEdit.SelectedItem.ToString());
            }

            // The result keeps the order of ProductList; an empty result stops
            // AddOverwriteProductRow from adding a row.
            return (this.ProductList ?? new List<string>()).Where(product => !notAvailableProducts.Contains(product)).ToList();
        }

        private void ComboBoxEditProductsSelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBoxEdit comboBoxEdit = sender as ComboBoxEdit;

            // The designer combo box is told apart by its designer name; every other sender must
            // be named "cbeP" + number, or the parse below throws.
            if (comboBoxEdit.Name.Equals("comboBoxEditProducts"))
            {
                // Selecting a product fills that row's text edit with the product name as its
                // starting value.
                this.textEditProduct.Text = this.comboBoxEditProducts.SelectedItem.ToString();
            }
            else
            {
                int counter = int.Parse(comboBoxEdit.Name.Substring("cbeP".Length));
                TextEdit extendedTextEdit = this.selratiaGroupControlOverwriteProduct.Controls.Find("teP" + counter, false)[0] as TextEdit;

                extendedTextEdit.Text = comboBoxEdit.SelectedItem.ToString();
            }

            this.UpdateComboBoxEditAvailabilities();
        }

        private void UpdateComboBoxEditAvailabilities()
        {
            List<string> availableProducts = this.GetAvailableProductListEntries();

            // Every combo box, including those of earlier rows, is refilled with the same list of
            // products not yet taken.
            this.comboBoxEditProducts.Properties.Items.Clear();
            this.comboBoxEditProducts.Properties.Items.AddRange(availableProducts);

            for (int index = 1; index < this.controlCounter; index++)
            {
                ComboBoxEdit cbEdit = this.selratiaGroupControlOverwriteProduct.Controls.Find("cbeP" + index, false)[0] as ComboBoxEdit;

                cbEdit.Properties.Items.Clear();
                cbEdit.Properties.Items.AddRange(availableProducts);
            }
        }
    }
}
