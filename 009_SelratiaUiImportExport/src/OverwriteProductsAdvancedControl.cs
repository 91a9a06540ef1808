namespace Selratia.Ui.ImportExport {

	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;

	using DevExpress.XtraEditors;

	public partial class OverwriteProductsAdvancedControl : XtraUserControl {
		/// <summary>
		/// Event to handle size changes which can occur through adding or removing orride entries
		/// </summary>
		public event ControlSizeEventHandler ControlSizeChanged;

		/// <summary>
		/// Vertical step between rows, in pixels. Every added row sits 52 below the previous one,
		/// and the add and remove buttons move by the same amount.
		/// </summary>
		private const Int32 FixYOffset = 52;

		/// <summary>
		/// Number of rows, counting the designer row. Dynamic rows are numbered 1 to controlCounter
		/// - 1, and that number is the suffix of their control names.
		/// </summary>
		private Int32 controlCounter;
		private Int32 fixedAmountOfRows;
		private Int32 effectiveHeight;

		private List<String> productList;
		private Dictionary<string, string> productNameDictionary;
		private Dictionary<string, int> productIdDictionary;

		/// <summary>
		/// Starts one step down, so the first added row lands at +52 below the designer row, the
		/// second at +104, and so on.
		/// </summary>
		private Int32 currentYOffset = FixYOffset;

		public OverwriteProductsAdvancedControl() {
			this.InitializeComponent();

			this.productList = new List<String>();
			// The designer-built row always exists, so the count starts at 1.
			this.controlCounter = 1;
			this.MaxAmountOfRows = -1;
			this.MinAmountOfRows = 1;
			this.fixedAmountOfRows = -1;
			// Tracks only the height added or removed by rows. It starts from the designed height.
			this.effectiveHeight = this.Height;
		}

		/// <summary>
		/// Determines how much addtional overwrite groups are allowed at maximum. Value of '-1' allows an unlimited amount of new overwrite controls. Value >=1 allows for the given amount of new overwrite controls
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Int32 MaxAmountOfRows { get; set; }

		/// <summary>
		/// Determines how much overwrite groups need to be present at least. Defaults to 1 and needs to be set before the ProductList is set.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Int32 MinAmountOfRows { get; set; }

		/// <summary>
		/// Number of entries which need to be overriden. Value of 2 will automatically create 2 override entries on load and both will be usable. This property takes precedence over MaxAmountOfRows and MinAmountOfRows
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Int32 FixedAmountOfRows {
			get {
				return this.fixedAmountOfRows;
			}
			set {
				this.fixedAmountOfRows = value;
				// Setting the property immediately adds or removes rows to match it.
				this.FixiateProducts();
			}
		}

		/// <summary>
		/// Brings the row count to fixedAmountOfRows and hides the add and remove buttons. A value
		/// of -1 leaves the count alone and shows both buttons again.
		/// </summary>
		private void FixiateProducts() {
			if (this.fixedAmountOfRows == -1) {
				this.simpleButtonAddOverwriteLine.Visible = true;
				this.simpleButtonRemoveOverwriteLine.Visible = true;
				return;
			}

			if (this.controlCounter < this.fixedAmountOfRows) {
				// Bounds the loop by the number of unselected products. Each add can return
				// without adding a row when none is left, so this stops the loop from spinning
				// forever.
				Int32 amountOfMissingEntries = this.GetAvailableProductListEntries().Count;
				for (Int32 i = 0; this.controlCounter < this.fixedAmountOfRows && i < amountOfMissingEntries; i++) {
					this.AddOverwriteProductRow();
				}
			} else if (this.controlCounter > this.fixedAmountOfRows) {
				// RemoveOverwriteProductRow refuses to remove at or below FixedAmountOfRows,
				// MinAmountOfRows or the designer row. This loop stops at the first of these.
				while (this.controlCounter > this.fixedAmountOfRows && this.controlCounter > 1 && this.controlCounter > this.MinAmountOfRows) {
					this.RemoveOverwriteProductRow();
				}
			}
			this.simpleButtonAddOverwriteLine.Visible = false;
			this.simpleButtonRemoveOverwriteLine.Visible = false;
		}

		/// <summary>
		/// Complete ProductList without removed entries (entries already selected in another group are removed), this way duplicate entries are avoided
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<String> ProductList {
			get {
				return this.productList;
			}
			set {
				this.productList = value;
				if (this.productList != null && this.productList.Count > 0) {
					this.comboBoxEditProducts.Properties.Items.Clear();
					this.comboBoxEditProducts.Properties.Items.AddRange(this.productList);
					this.comboBoxEditProducts.SelectedIndex = 0;
				} else {
					this.comboBoxEditProducts.Properties.Items.Clear();
					this.comboBoxEditProducts.SelectedIndex = 0;
					this.textEditProduct.Text = "";
					this.textEditId.Text = "";
					// With no products, only dynamic rows above the minimum can go. The designer
					// row is never removed.
					this.RemoveOverwriteProductRow();
				}
				this.FixiateProducts();
			}
		}

		/// <summary>
		/// Sets the TitleText for the given GroupTextControl with the given text.
		/// </summary>
		/// <param name="title">Title text to display.</param>
		public void SetGroupControlTitle(String title) {
			this.selratiaGroupControlOverwriteProduct.Text = title;
		}

		/// <summary>
		/// Sets the Label text for "Product" with the given label text.
		/// </summary>
		/// <param name="labelText">Text to display.</param>
		public void SetProductLabelText(String labelText) {
			this.labelControlProduct.Text = labelText;
		}

		/// <summary>
		/// Adds a new ComboBoxEdit pair to select a product for overwriting with a corresponding text box to change the current product list entry and a corresponding second text box to contain an optional ean number (license number). Usually for holding prices from external data sources in the case of productPrices
		/// </summary>
		public void AddOverwriteProductRow() {
			// Adding stops once the count reaches either limit. -1 disables that limit.
			if ((this.MaxAmountOfRows > -1 && this.controlCounter >= this.MaxAmountOfRows) || (this.FixedAmountOfRows > -1 && this.controlCounter >= this.FixedAmountOfRows)) {
				return;
			}

			// Only products not selected in any existing row are offered, so a product can be
			// chosen once.
			List<String> availableProductListEntries = this.GetAvailableProductListEntries();
			if (availableProductListEntries.Count == 0) {
				return;
			}

			DevExpress.XtraEditors.ComboBoxEdit comboBoxEditProduct = new ComboBoxEdit();
			// The four-character prefix plus the row number is what RemoveOverwriteProductRow, the
			// dictionaries and the selection handler use to find this row again. Every prefix here
			// must stay four characters, because the handler reads the number from index 4.
			comboBoxEditProduct.Name = "cbeP" + this.controlCounter;
			comboBoxEditProduct.Width = this.comboBoxEditProducts.Width;
			comboBoxEditProduct.Height = this.comboBoxEditProducts.Height;
			comboBoxEditProduct.Properties.TextEditStyle = this.comboBoxEditProducts.Properties.TextEditStyle;
			comboBoxEditProduct.Location = new System.Drawing.Point(this.comboBoxEditProducts.Location.X, this.comboBoxEditProducts.Location.Y + this.currentYOffset);
			comboBoxEditProduct.Properties.Items.AddRange(availableProductListEntries);
			// The new combo shares the handler with the designer combo. The handler tells them
			// apart by control name.
			comboBoxEditProduct.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEditProductsSelectedIndexChanged);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(comboBoxEditProduct);

			DevExpress.XtraEditors.TextEdit textEditProduct = new TextEdit();
			textEditProduct.Name = "tePn" + this.controlCounter;
			textEditProduct.Width = this.textEditProduct.Width;
			textEditProduct.Height = this.textEditProduct.Height;
			textEditProduct.Location = new System.Drawing.Point(this.textEditProduct.Location.X, this.textEditProduct.Location.Y + this.currentYOffset);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(textEditProduct);

			DevExpress.XtraEditors.TextEdit textEditId = new TextEdit();
			textEditId.Name = "tePi" + this.controlCounter;
			// Copies the id mask from the designer field so added rows accept the same input.
			textEditId.Properties.Mask.EditMask = this.textEditId.Properties.Mask.EditMask;
			textEditId.Properties.Mask.MaskType = this.textEditId.Properties.Mask.MaskType;
			textEditId.Width = this.textEditId.Width;
			textEditId.Height = this.textEditId.Height;
			textEditId.Location = new System.Drawing.Point(this.textEditId.Location.X, this.textEditId.Location.Y + this.currentYOffset);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(textEditId);

			DevExpress.XtraEditors.LabelControl labelControlProduct = new DevExpress.XtraEditors.LabelControl();
			labelControlProduct.Name = "lcPr" + this.controlCounter;
			labelControlProduct.Text = this.labelControlProduct.Text;
			labelControlProduct.Height = this.labelControlProduct.Height;
			labelControlProduct.Width = this.labelControlProduct.Width;
			labelControlProduct.Location = new System.Drawing.Point(this.labelControlProduct.Location.X, this.labelControlProduct.Location.Y + this.currentYOffset);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(labelControlProduct);

			DevExpress.XtraEditors.LabelControl labelControlName = new DevExpress.XtraEditors.LabelControl();
			labelControlName.Name = "lcPn" + this.controlCounter;
			labelControlName.Text = this.labelControlName.Text;
			labelControlName.Height = this.labelControlName.Height;
			labelControlName.Width = this.labelControlName.Width;
			labelControlName.Location = new System.Drawing.Point(this.labelControlName.Location.X, this.labelControlName.Location.Y + this.currentYOffset);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(labelControlName);

			DevExpress.XtraEditors.LabelControl labelControlId = new DevExpress.XtraEditors.LabelControl();
			labelControlId.Name = "lcPi" + this.controlCounter;
			labelControlId.Text = this.labelControlId.Text;
			labelControlId.Height = this.labelControlId.Height;
			labelControlId.Width = this.labelControlId.Width;
			labelControlId.Location = new System.Drawing.Point(this.labelControlId.Location.X, this.labelControlId.Location.Y + this.currentYOffset);
			this.selratiaGroupControlOverwriteProduct.Controls.Add(labelControlId);

			// Selecting here raises the handler, which looks up this row's name and id fields. The
			// selection must therefore come after those fields are added to the group.
			comboBoxEditProduct.SelectedIndex = 0;
			this.simpleButtonAddOverwriteLine.Location = new System.Drawing.Point(this.simpleButtonAddOverwriteLine.Location.X, this.simpleButtonAddOverwriteLine.Location.Y + OverwriteProductsAdvancedControl.FixYOffset);
			this.simpleButtonRemoveOverwriteLine.Location = new System.Drawing.Point(this.simpleButtonRemoveOverwriteLine.Location.X, this.simpleButtonRemoveOverwriteLine.Location.Y + OverwriteProductsAdvancedControl.FixYOffset);
			this.simpleButtonRemoveOverwriteLine.Visible = true;
			this.effectiveHeight += OverwriteProductsAdvancedControl.FixYOffset;
			this.currentYOffset += OverwriteProductsAdvancedControl.FixYOffset;
			// Listeners receive only the change, here +52 in Y, and must resize the host
			// themselves.
			if (this.ControlSizeChanged != null) {
				ControlSizeEventArgs args = new ControlSizeEventArgs();
				args.OffsetX = 0;
				args.OffsetY = OverwriteProductsAdvancedControl.FixYOffset;
				this.ControlSizeChanged(this, args);
			}

			// Incremented after the row is complete, so the update below includes the new combo in
			// its loop.
			this.controlCounter++;
			this.UpdateComboBoxEditAvailabilities();
		}

		/// <summary>
		/// Removes the last added overwrite product group
		/// </summary>
		public void RemoveOverwriteProductRow() {
			// Never removes the designer row, and never goes below the fixed or minimum count.
			if (this.controlCounter == 1 || this.controlCounter <= this.FixedAmountOfRows || this.controlCounter <= this.MinAmountOfRows) {
				return;
			}

			// Removes the highest-numbered row, so row numbers stay contiguous from 1.
			this.selratiaGroupControlOverwriteProduct.Controls.RemoveByKey("cbeP" + (this.controlCounter - 1));
			this.selratiaGroupControlOverwriteProduct.Controls.RemoveByKey("tePn" + (this.controlCounter - 1));
			this.selratiaGroupControlOverwriteProduct.Controls.RemoveByKey("tePi" + (this.controlCounter - 1));
			this.selratiaGroupControlOverwriteProduct.Controls.RemoveByKey("lcPr" + (this.controlCounter - 1));
			this.selratiaGroupControlOverwriteProduct.Controls.RemoveByKey("lcPn" + (this.controlCounter - 1));
			this.selratiaGroupControlOverwriteProduct.Controls.RemoveByKey("lcPi" + (this.controlCounter - 1));

			this.simpleButtonAddOverwriteLine.Location = new System.Drawing.Point(this.simpleButtonAddOverwriteLine.Location.X, this.simpleButtonAddOverwriteLine.Location.Y - OverwriteProductsAdvancedControl.FixYOffset);
			this.simpleButtonRemoveOverwriteLine.Location = new System.Drawing.Point(this.simpleButtonRemoveOverwriteLine.Location.X, this.simpleButtonRemoveOverwriteLine.Location.Y - OverwriteProductsAdvancedControl.FixYOffset);
			// When only the designer row will remain, there is nothing left to remove, so the
			// button is hidden.
			if ((this.controlCounter - 1) == 1) {
				this.simpleButtonRemoveOverwriteLine.Visible = false;
			}
			this.effectiveHeight -= OverwriteProductsAdvancedControl.FixYOffset;
			this.currentYOffset -= OverwriteProductsAdvancedControl.FixYOffset;

			if (this.ControlSizeChanged != null) {
				ControlSizeEventArgs args = new ControlSizeEventArgs();
				args.OffsetX = 0;
				// A negative offset tells listeners to shrink by one row.
				args.OffsetY = -(OverwriteProductsAdvancedControl.FixYOffset);
				this.ControlSizeChanged(this, args);
			}

			this.controlCounter--;
			this.UpdateComboBoxEditAvailabilities();
		}

		/// <summary>
		/// Dictionary of the selected product and its replacement/overwrite name for further processing
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dictionary<string, string> ProductNameDictionary {
			get {
				productNameDictionary = new Dictionary<string, string>();
				// Keyed by the selected product. The value is the replacement name.
				productNameDictionary.Add(this.comboBoxEditProducts.SelectedItem.ToString(), this.textEditProduct.Text);
				for (int i = 1; i < this.controlCounter; i++) {
					ComboBoxEdit comboBox = (ComboBoxEdit)this.selratiaGroupControlOverwriteProduct.Controls.Find("cbeP" + i, false)[0];
					TextEdit textBox = (TextEdit)this.selratiaGroupControlOverwriteProduct.Controls.Find("tePn" + i, false)[0];
					// On a duplicate product the first row wins and later rows are skipped.
					if (!productNameDictionary.ContainsKey(comboBox.SelectedItem.ToString())) {
						productNameDictionary.Add(comboBox.SelectedItem.ToString(), textBox.Text);
					}
				}
				return productNameDictionary;
			}
		}

		/// <summary>
		/// Dictionary of the selected product and its Id Input value (usually to better identify products, found on a receipt for example) for further processing
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Dictionary<string, int> ProductIdDictionary {
			get {
				// Keyed by the replacement name text, not by the selected product. Rows whose id
				// does not parse as an int are left out.
				productIdDictionary = new Dictionary<string, int>();
				if (int.TryParse(this.textEditId.Text, out _)) {
					productIdDictionary.Add(this.textEditProduct.Text, int.Parse(this.textEditId.Text));
				}
				for (int i = 1; i < this.controlCounter; i++) {
					TextEdit textBoxN = (TextEdit)this.selratiaGroupControlOverwriteProduct.Controls.Find("tePn" + i, false)[0];
					TextEdit textBoxI = (TextEdit)this.selratiaGroupControlOverwriteProduct.Controls.Find("tePi" + i, false)[0];
					int savedId;
					// On a duplicate replacement name the first row with a valid id wins.
					if (!productIdDictionary.ContainsKey(textBoxN.Text) && int.TryParse(textBoxI.Text, out savedId)) {
						productIdDictionary.Add(textBoxN.Text, int.Parse(textBoxI.Text));
					}
				}
				return productIdDictionary;
			}
		}

		private void SimpleButtonAddOverwriteLineClick(object sender, EventArgs e) {
			this.AddOverwriteProductRow();
		}

		private void SimpleButtonRemoveOverwriteLineClick(object sender, EventArgs e) {
			this.RemoveOverwriteProductRow();
		}

		/// <summary>
		/// Returns the current row count of the override ComboBoxEdit and TextEdit controls
		/// </summary>
		/// <returns>Returns the current row count of the override ComboBoxEdit and TextEdit controls</returns>
		public Int32 GetOverwriteProductRowCount() {
			return this.controlCounter;
		}

		/// <summary>
		/// Returns the effective height of the whole control.
		/// </summary>
		/// <returns>Returns the effective height of the whole control.</returns>
		public Int32 GetEffectiveHeight() {
			return this.effectiveHeight;
		}

		/// <summary>
		/// Returns ProductList entries not selected in any row. It expects every dynamic row to
		/// have a selection.
		/// </summary>
		private List<String> GetAvailableProductListEntries() {
			List<String> notAvailableProducts = new List<String>();

			// The designer combo may have no selection when its item list is empty.
			if (this.comboBoxEditProducts.SelectedItem != null) {
				notAvailableProducts.Add(this.comboBoxEditProducts.SelectedItem.ToString());
			}
			for (int i = 1; i < this.controlCounter; i++) {
				ComboBoxEdit combobox = (ComboBoxEdit)this.selratiaGroupControlOverwriteProduct.Controls.Find("cbeP" + i, false)[0];
				notAvailableProducts.Add(combobox.SelectedItem.ToString());
			}
			return (this.ProductList ?? new List<String>()).Where(product => !notAvailableProducts.Contains(product)).ToList();
		}

		private void ComboBoxEditProductsSelectedIndexChanged(object sender, EventArgs e) {
			ComboBoxEdit comboBoxEdit = (ComboBoxEdit)sender;
			// The designer combo is identified by its designer name. Every other combo is a
			// dynamic row.
			if (comboBoxEdit.Name.Equals("comboBoxEditProducts")) {
				this.textEditProduct.Text = this.comboBoxEditProducts.SelectedItem.ToString();
				this.textEditId.Text = "";
			} else {
				// Reads the row number after the four-character prefix, so "cbeP3" gives 3.
				int currentNumber = int.Parse(comboBoxEdit.Name.Substring(4));
				((TextEdit)this.selratiaGroupControlOverwriteProduct.Controls.Find("tePn" + currentNumber, false)[0]).Text = comboBoxEdit.SelectedItem.ToString();
				((TextEdit)this.selratiaGroupControlOverwriteProduct.Controls.Find("tePi" + currentNumber, false)[0]).Text = "";
			}
			// Refreshes every combo's items so the new choice is excluded elsewhere.
			this.UpdateComboBoxEditAvailabilities();
		}

		/// <summary>
		/// Replaces the items of every combo with the currently unselected products.
		/// </summary>
		private void UpdateComboBoxEditAvailabilities() {
			List<String> availableProductListEntries = this.GetAvailableProductListEntries();
			this.comboBoxEditProducts.Properties.Items.Clear();
			this.comboBoxEditProducts.Properties.Items.AddRange(availableProductListEntries);

			for (int i = 1; i < this.controlCounter; i++) {
				ComboBoxEdit comboBox = (ComboBoxEdit)this.selratiaGroupControlOverwriteProduct.Controls.Find("cbeP" + i, false)[0];
				comboBox.Properties.Items.Clear();
				comboBox.Properties.Items.AddRange(availableProductListEntries);
			}
		}
	}
}
