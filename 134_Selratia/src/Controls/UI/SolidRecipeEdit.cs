/*
 * Grid editor for a sample's recipe ingredients, with sequence, colour swatch, name,
 * concentration, weight and volume columns. The columns are built on the first DataSource
 * assignment. The DataSource setter then scales each ingredient weight by the weight of the first
 * formulation parameter row, read as a percentage, once per ingredient object, and binds the
 * ingredient list. CalculationParameters sets the decimal places for each column and reformats the
 * existing columns. Leaving a weight or volume editor refreshes the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C5.Windows.Utils;
using Selratia.BusinessObject;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Selratia.Biz.Interfaces;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;


namespace Selratia.Controls.UI
{
    #pragma warning disable
    public class SolidRecipeEdit : XtraUserControl
    {
        #region Inner Classes

        /// <summary>
        /// Grid column with a single Init call that sets caption, field name, editability, unbound
        /// type and numeric format.
        /// </summary>
        public class RecipeIngredientColumn : GridColumn
		{
			public void Init(string fieldName, int index, string caption, UnboundColumnType type, bool editable, string format, int numberOfDecimals)
			{
				Caption = caption;
				FieldName = fieldName;
				Name = fieldName;
				Visible = true;
				VisibleIndex = index;
				ToolTip = caption;
				
				OptionsColumn.AllowSort = DefaultBoolean.False;
				OptionsColumn.AllowEdit = editable;
				OptionsColumn.AllowFocus = editable;
				OptionsColumn.AllowIncrementalSearch = false;
				
				UnboundType = type;
				// Tag holds a unit suffix that SetNumberOfDecimals appends as literal text to the
				// display format.
				Tag = format;

				SetNumberOfDecimals(numberOfDecimals);
			}

			internal void SetNumberOfDecimals(int numberOfDecimals)
			{
				// Only Decimal columns get a numeric format; the other columns ignore the decimal
				// count.
				if (UnboundType == UnboundColumnType.Decimal)
				{
					// The count must be 0 to 10, otherwise Substring throws. Example: 3 with Tag
					// "%" gives "0.000'%'" for cells and "{0:0.000'%'}" for the footer sum.
					string numberOfZeros = "0000000000".Substring(0, numberOfDecimals);

					DisplayFormat.FormatType = FormatType.Numeric;
					string tag = "0." + numberOfZeros + "'" + (Tag!=null?Tag.ToString():"") + "'";
					DisplayFormat.FormatString = tag;
					SummaryItem.DisplayFormat = "{0:" + tag + "}";
				}
			}
		}

		#endregion //Inner Classes

		/// <summary>
		/// These names serve as field names, column names, literal keys and keys into
		/// numberOfDecimals.
		/// </summary>
		public static readonly string COLUMN_COLOR_PREVIEW = "ColorPreview";
		public static readonly string COLUMN_SEQUENCE = "Sequence";
		public static readonly string COLUMN_NAME = "Name";
		public static readonly string COLUMN_CONCENTRATION = "Concentration";
		public static readonly string COLUMN_WEIGHT = "Weight";
		public static readonly string COLUMN_VOLUME = "Volume";

		private RecipeIngredientColumn concCol;
		private RecipeIngredientColumn volCol;
		private RecipeIngredientColumn weightCol;

		/// <summary>
		/// Decimal places per column name, read through Get when columns are built or reformatted.
		/// </summary>
		private readonly MDictionary<string, int> numberOfDecimals;

		/// <summary>
		/// Ingredient objects whose weight has already been scaled, so a repeated assignment does
		/// not scale them again.
		/// </summary>
		private readonly HashSet<IRecipeIngredient> scaledIngredients = new HashSet<IRecipeIngredient>();

		public SolidRecipeEdit()
		{
			InitializeComponent();

			numberOfDecimals = new MDictionary<string, int>(2, 5);
		}

		private void CreateColumns()
		{
			// Subscribed here because CreateColumns runs only while concCol is null, so the
			// handler is attached once.
			gridView1.CustomDrawCell +=new RowCellCustomDrawEventHandler(gridView1_CustomDrawCell);

			Literals literals = Literals.Instance;

			int index = 0;

			RecipeIngredientColumn colSeq = new RecipeIngredientColumn();
			colSeq.Init(COLUMN_SEQUENCE, index++, literals.GetLiteral(COLUMN_SEQUENCE), UnboundColumnType.Integer, false, "", numberOfDecimals.Get(COLUMN_SEQUENCE));
			// Sequence is the only sortable column, and it fixes the row order to ascending
			// sequence.
			colSeq.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			colSeq.SortOrder = ColumnSortOrder.Ascending;
			gridView1.Columns.Add(colSeq);

			RecipeIngredientColumn colColorPreview = new RecipeIngredientColumn();
			colColorPreview.Init(COLUMN_COLOR_PREVIEW, index++, "", UnboundColumnType.String, false, "", numberOfDecimals.Get(COLUMN_COLOR_PREVIEW));
			colColorPreview.Width = 30;
			colColorPreview.OptionsColumn.AllowSize = false;
			colColorPreview.SortOrder = ColumnSortOrder.None;
			gridView1.Columns.Add(colColorPreview);

			RecipeIngredientColumn colName = new RecipeIngredientColumn();
			colName.Init(COLUMN_NAME, index++, literals.GetLiteral(COLUMN_NAME), UnboundColumnType.String, false, "", numberOfDecimals.Get(COLUMN_NAME));
			gridView1.Columns.Add(colName);

			concCol = new RecipeIngredientColumn();
			concCol.Init(COLUMN_CONCENTRATION, index++, literals.GetLiteral(COLUMN_CONCENTRATION), UnboundColumnType.Decimal, false, "%", numberOfDecimals.Get(COLUMN_CONCENTRATION));
			gridView1.Columns.Add(concCol);
			// Concentration, weight and volume show footer sums formatted with the same decimals
			// and suffix as their cells.
			concCol.SummaryItem.SummaryType = SummaryItemType.Sum;

			weightCol = new RecipeIngredientColumn();
			weightCol.Init(COLUMN_WEIGHT, index++, literals.GetLiteral(COLUMN_WEIGHT), UnboundColumnType.Decimal, true, "", numberOfDecimals.Get(COLUMN_WEIGHT));
			gridView1.Columns.Add(weightCol);
			weightCol.ColumnEdit = repositoryItemTextEdit2;
			weightCol.SummaryItem.SummaryType = SummaryItemType.Sum;
			// Leaving the weight or volume editor refreshes the grid so that the footer sums
			// follow the edit.
			weightCol.ColumnEdit.Leave += ColumnEdit_Leave;

			volCol = new RecipeIngredientColumn();
			volCol.Init(COLUMN_VOLUME, index++, literals.GetLiteral(COLUMN_VOLUME), UnboundColumnType.Decimal, true, "", numberOfDecimals.Get(COLUMN_VOLUME));
			gridView1.Columns.Add(volCol);
			volCol.ColumnEdit = repositoryItemTextEdit3;
			volCol.SummaryItem.SummaryType = SummaryItemType.Sum;
			volCol.ColumnEdit.Leave += ColumnEdit_Leave;

		}

		private void ColumnEdit_Leave(object sender, EventArgs e)
		{
			UpdateData();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ISample DataSource
		{
			set
			{
				// Test if the columns were already created
				if (concCol == null)
				{
					CreateColumns();
				}

                FormulationParametersDS.FormulationParameterRow row = null;
                double value100P = 100;
                // The value must be a SampleImpl with a SolidRecipeImpl recipe, or the casts throw
                // InvalidCastException.
                SampleImpl sample = (SampleImpl)value;

				if (sample.RecipeResult != null &&
				    ((IResult)sample.RecipeResult).LastResultSequence != null &&
                    ((IResult)sample.RecipeResult).LastResultSequence.FormulationParameters.FormulationParameter.Count > 0)
				{
                    row = ((IResult)sample.RecipeResult).LastResultSequence.FormulationParameters.FormulationParameter[0];
				    // value100P defaults to 100 (scale factor 1) when there is no result sequence
				    // or no formulation parameter row.
				    value100P = row.Weight;
				}

				BindingList<IRecipeIngredient> recipe = ((SolidRecipeImpl)value.Recipe).Ingredients;
				foreach (var ingr in recipe)
				{
					ingr.Weight = ingr.Weight;
				}
                
				// Sets the weight position by the suitable percentual
				double percent = 1;
                // The factor is applied only when the row has a formulation type. Example: a row
                // weight of 250 gives a percent of 2.5.
                if (row != null && !row.IsFormulationTypeNull())
                {
                    var formType = row.FormulationType;
                    percent = value100P/100.0;
                }
                    
				// Scaling changes the ingredient objects themselves, so each ingredient is scaled
				// only once even when the same sample is assigned again.
				foreach (var ingr in recipe)
				{
					if (scaledIngredients.Add(ingr))
					{
						// Example: with a percent of 2.5, an ingredient weight of 40 becomes 100.
						ingr.Weight = ingr.Weight*percent;
					}
				}

				gridControl1.DataSource = recipe;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CalculationParametersDS CalculationParameters
		{
			set
			{
				// Only the first row is read, so an empty table throws. Concentration falls back
				// to 2 decimals when unset, and weight and volume share the formulation digit
				// count.
				CalculationParametersDS.CalculationParametersRow calcParams = value.CalculationParameters[0];
				numberOfDecimals[COLUMN_CONCENTRATION] = calcParams.IsNoDigitsConcentrationNull() ? 2 : calcParams.NoDigitsConcentration;
				numberOfDecimals[COLUMN_WEIGHT] = calcParams.NoDigitsFormulation;
				numberOfDecimals[COLUMN_VOLUME] = calcParams.NoDigitsFormulation;

				// If this runs before the first DataSource, there are no columns yet, and the
				// stored counts are applied when CreateColumns builds them. Each column is cast to
				// RecipeIngredientColumn.
				foreach (RecipeIngredientColumn col in gridView1.Columns)
				{
					col.SetNumberOfDecimals(numberOfDecimals.Get(col.Name));
				}
			}
		}

		public void UpdateData()
		{
			// Re-reads the bound ingredient list so that cells and footer sums show current
			// values.
			gridControl1.RefreshDataSource();
		}

		private static void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			// The colour column is drawn by the helper, and Handled stops the grid from drawing
			// the cell text over it.
			if (e.Column.FieldName == COLUMN_COLOR_PREVIEW)
			{
				DevExpressHelperWin.DrawColorPreview(e);
				e.Handled = true;
			}
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private GridControl gridControl1;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private RepositoryItemTextEdit repositoryItemTextEdit1;
		private RepositoryItemTextEdit repositoryItemTextEdit2;
		private RepositoryItemTextEdit repositoryItemTextEdit3;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.gridControl1 = new GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.repositoryItemTextEdit1 = new RepositoryItemTextEdit();
			this.repositoryItemTextEdit2 = new RepositoryItemTextEdit();
			this.repositoryItemTextEdit3 = new RepositoryItemTextEdit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
			this.SuspendLayout();
			// 
			// gridControl1
			// 
			this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridControl1.EmbeddedNavigator.Name = "";
			this.gridControl1.Location = new System.Drawing.Point(0, 0);
			this.gridControl1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
			this.gridControl1.LookAndFeel.UseDefaultLookAndFeel = true;
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.RepositoryItems.AddRange(new RepositoryItem[] {
				this.repositoryItemTextEdit1,
				this.repositoryItemTextEdit2,
				this.repositoryItemTextEdit3});
			this.gridControl1.Size = new System.Drawing.Size(497, 318);
			this.gridControl1.TabIndex = 0;
			this.gridControl1.ViewCollection.AddRange(new BaseView[] {
				this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.GridControl = this.gridControl1;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsView.ShowFooter = true;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.OptionsView.ShowIndicator = false;
			// 
			// repositoryItemTextEdit1
			// 
			this.repositoryItemTextEdit1.AutoHeight = false;
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// repositoryItemTextEdit2
			// 
			this.repositoryItemTextEdit2.AutoHeight = false;
			this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
			// 
			// repositoryItemTextEdit3
			// 
			this.repositoryItemTextEdit3.AutoHeight = false;
			this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
			// 
			// SolidRecipeEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gridControl1);
			this.Name = "SolidRecipeEdit";
			this.Size = new System.Drawing.Size(497, 318);
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
    }
}
