using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ExternalRecipe.Lanletix.Biz;

namespace ExternalRecipe.Lanletix.UI
{
    /// <summary>
    /// Edits the leftover definitions (product code and name) of one line (PVC or AC). The colorant
    /// set of the definitions is the one of the leftover ("Restfarben") template.
    /// </summary>
    public class LeftoverDefinitionControl : UserControl
    {
        private const string ProductCodeColumn = "ProductCode";
        private const string NameColumn = "Name";

        private readonly GroupBox groupBox;
        private readonly DataGridView grid;
        private string preGroupText = string.Empty;

        public LeftoverDefinitionControl()
        {
            this.grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = true,
                AllowUserToDeleteRows = true,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                Name = "gridLeftoverDefinitions"
            };
            this.grid.Columns.Add(ProductCodeColumn, ProductCodeColumn);
            this.grid.Columns.Add(NameColumn, NameColumn);

            this.groupBox = new GroupBox { Dock = DockStyle.Fill, Name = "groupBoxLeftover" };
            this.groupBox.Controls.Add(this.grid);
            this.Controls.Add(this.groupBox);
            this.UpdateGroupText();
        }

        /// <summary>
        /// Put in front of the group's title, e.g. "PVC ".
        /// </summary>
        public string PreGroupText
        {
            get => this.preGroupText;
            set
            {
                this.preGroupText = value ?? string.Empty;
                this.UpdateGroupText();
            }
        }

        /// <summary>
        /// Result code of the leftover template; its colorant set is ColorantSetOid.
        /// </summary>
        public string LeftoverTemplateCode { get; set; }

        /// <summary>
        /// The colorant set of the leftover template, Guid.Empty when no single template has the
        /// code.
        /// </summary>
        public Guid ColorantSetOid
        {
            get
            {
                if (string.IsNullOrEmpty(this.LeftoverTemplateCode))
                {
                    return Guid.Empty;
                }

                var templates = Selratia.BusinessLayer.Results.GetResultsByResultCode(this.LeftoverTemplateCode);
                return templates.Result.Count == 1 ? templates.Result[0].ColorantSet : Guid.Empty;
            }
        }

        /// <summary>
        /// The rows as definitions; rows without a product code are left out.
        /// </summary>
        public List<LeftoverDefinition> LeftoverDefinitions
        {
            get
            {
                var definitions = new List<LeftoverDefinition>();
                foreach (DataGridViewRow row in this.grid.Rows)
                {
                    if (row.IsNewRow)
                    {
                        continue;
                    }

                    var productCode = row.Cells[ProductCodeColumn].Value as string;
                    if (string.IsNullOrWhiteSpace(productCode))
                    {
                        continue;
                    }

                    definitions.Add(new LeftoverDefinition { ProductCode = productCode.Trim(), Name = (row.Cells[NameColumn].Value as string)?.Trim() });
                }

                return definitions;
            }
            set
            {
                this.grid.Rows.Clear();
                if (value == null)
                {
                    return;
                }

                foreach (var definition in value)
                {
                    this.grid.Rows.Add(definition.ProductCode, definition.Name);
                }
            }
        }

        private void UpdateGroupText()
        {
            this.groupBox.Text = this.preGroupText + "Leftover";
        }
    }
}
