/*
 * Shows a read-only grid that compares the colour coordinates of a target standard with a physical
 * sample and a predicted sample, along with their colour differences, for one illuminant and
 * observer. Setting Target, Physical, Predicted or a new CoordCalcCondition rebuilds the rows and
 * columns through UpdateView, while DeltaType, K1 to K3 and ShowSpecialLchValues only take effect
 * at the next rebuild. The rows are positional: UpdateView adds them in a fixed order, and
 * CopyColorCoordinates and CopyColorDifferences write to them by index, so the three methods must
 * agree on that order. BeginInit and EndInit hold off rebuilds during setup, and NaN cells are
 * drawn blank.
 */
using Selratia.Biz.Interfaces;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Selratia.Controls {
    public partial class DeltaGridControl : XtraUserControl, ISupportInitialize {
        /// <summary>
        /// While true, UpdateView returns without doing anything; BeginInit and the constructor set
        /// it.
        /// </summary>
        bool inInit = false;
		IDependentStandard target;
		ISample physical;
		ISample predicted;
		ICoordCalcCondition coordCalcCondition;
		/// <summary>
		/// Rebuilt on every UpdateView; each row's index carries its meaning (0 is the total
		/// difference, then L, a, b and, outside Hunter, C and h).
		/// </summary>
		BindingList<DeltaGridControlDataSource> dataSource;
		DELTA_TYPE deltaType = DELTA_TYPE.CIELab;
		/// <summary>
		/// Number of decimals in the "f" display format of the value columns; 2 matches the "f2"
		/// the designer sets.
		/// </summary>
		int precisionColorimetry = 2;

		/// <summary>
		/// K1 to K3 start at 1 to match their DefaultValue(1), and both delta column captions are
		/// set to Δ with inInit raised.
		/// </summary>
		public DeltaGridControl () {
			InitializeComponent ();
			this.K1 = this.K2 = this.K3 = 1;
			this.inInit = true;
			this.colDeltaPredicted.Caption = "Δ";
			this.colDeltaPhysical.Caption = "Δ";
			this.inInit = false;
		}

		/// <summary>
		/// Reuses the grid view's print table, titles it with the group caption (the
		/// illuminant/observer text once UpdateView has run) and makes its first colour white.
		/// </summary>
		public Selratia.BusinessObject.PrintTable PrintTable {
			get {
				Selratia.BusinessObject.PrintTable printTable = this.gridViewColorimetricData.PrintTable;

				printTable.TableTitle = this.groupControlDelta.Text;

				printTable.Colors [0] = System.Drawing.Color.White;
				return printTable;
			}
		}

		public void UpdateView () {
			// Until a coordinate calculation condition is set, nothing is built. With illuminant
			// D65 and observer 10, for example, the caption becomes "   D65/10°".
			if ( this.inInit || this.DesignMode || this.coordCalcCondition == null )
				return;
			this.groupControlDelta.Text = "   " + this.coordCalcCondition.Illuminant + "/" + this.coordCalcCondition.Observer + "°";

			this.dataSource = new BindingList <DeltaGridControlDataSource>();
			// A ColorAndCoords is built only when its source has spectrum measurements; otherwise
			// it stays null and its column is hidden further down.
			ColorAndCoords target = null;
			if ( this.target != null && this.target.HasSpectrumMeasCollection )
				target = new ColorAndCoords ( this.target, this.coordCalcCondition );

			ColorAndCoords physical = null;
			if ( this.physical != null && this.physical.HasSpectrumMeasCollection )
				physical = new ColorAndCoords ( this.physical, this.coordCalcCondition );

			ColorAndCoords predicted = null;
			if ( this.predicted != null && this.predicted.HasSpectrumMeasCollection )
				predicted = new ColorAndCoords ( this.predicted, this.coordCalcCondition );

			// A difference needs both the target and the compared sample. K1, K2 and K3 are passed
			// in this repeated pattern to both difference objects.
			SimpleColorDiff simpleColorDiffPhysical = null;
			if ( target != null && physical != null )
				simpleColorDiffPhysical = new SimpleColorDiff ( target, physical, this.K1, this.K2, this.K3, this.K1, this.K2, this.K1, this.K2, this.K3 );

			SimpleColorDiff simpleColorDiffPredicted = null;
			if ( target != null && predicted != null )
				simpleColorDiffPredicted = new SimpleColorDiff ( target, predicted, this.K1, this.K2, this.K3, this.K1, this.K2, this.K1, this.K2, this.K3 );

			// Hunter uses four rows: the total at index 0, then L, a and b at 1 to 3.
			if ( this.deltaType == DELTA_TYPE.Hunter ) {
				DeltaGridControlDataSource deE_Hunter = new DeltaGridControlDataSource ( "Hunter (" + this.coordCalcCondition.Illuminant + "/" + this.coordCalcCondition.Observer + "°)" );
				this.dataSource.Add ( deE_Hunter );

				DeltaGridControlDataSource deL_Hunter = new DeltaGridControlDataSource ( "L Hunter / ΔL" );
				this.dataSource.Add ( deL_Hunter );

				DeltaGridControlDataSource dea_Hunter = new DeltaGridControlDataSource ( "a Hunter / Δa" );
				this.dataSource.Add ( dea_Hunter );

				DeltaGridControlDataSource deb_Hunter = new DeltaGridControlDataSource ( "b Hunter / Δb" );
				this.dataSource.Add ( deb_Hunter );
			} else {
				string sDeltaE = "ΔE*";
				// This picks the label of the total row. Hunter cannot reach this branch, CIELab
				// keeps "ΔE*", and any other type keeps "ΔE*" unless it orders before CIELab, in
				// which case only the illuminant suffix remains. CMC under D65/10, for example,
				// gives "CMC (D65/10°)".
				switch ( this.deltaType ) {
					case DELTA_TYPE.Hunter:
						break;
					case DELTA_TYPE.CIELab:
						break;
					case DELTA_TYPE.CMC:
						sDeltaE = "CMC";
						break;
					case DELTA_TYPE.E94:
						sDeltaE = "E94";
						break;
					case DELTA_TYPE.E2000:
						sDeltaE = "E00";
						break;
					case DELTA_TYPE.FMC2:
						sDeltaE = "FMC2";
						break;
					case DELTA_TYPE.Lab:
						sDeltaE = "L*a*b*";
						break;
					case DELTA_TYPE.LCH:
						sDeltaE = "L*C*h°";
						break;
					default:
						if ( this.deltaType < DELTA_TYPE.CIELab )
							sDeltaE = "";
						break;
				}
				sDeltaE = sDeltaE + " (" + this.coordCalcCondition.Illuminant + "/" + this.coordCalcCondition.Observer + "°)";

				DeltaGridControlDataSource deE = new DeltaGridControlDataSource ( sDeltaE );
				this.dataSource.Add ( deE );

				DeltaGridControlDataSource deL;
				DeltaGridControlDataSource deC;
				DeltaGridControlDataSource deH;
				// With ShowSpecialLchValues on, CMC and E2000 relabel the L, C and h rows to match
				// the formula-specific deltas that CopyColorDifferences writes into those rows.
				if ( this.ShowSpecialLchValues && this.deltaType == DELTA_TYPE.CMC ) {
					deL = new DeltaGridControlDataSource ( "L* / ΔL CMC" );
					deC = new DeltaGridControlDataSource ( "C* / ΔC CMC" );
					deH = new DeltaGridControlDataSource ( "h° / ΔH CMC" );
				} else if ( this.ShowSpecialLchValues && this.deltaType == DELTA_TYPE.E2000 ) {
					deL = new DeltaGridControlDataSource ( "L* / " + Localization.Abstractions.LiteralsResx.Delta_DeltaLprimeE00 );
					deC = new DeltaGridControlDataSource ( "C* / " + Localization.Abstractions.LiteralsResx.Delta_DeltaCprimeE00 );
					deH = new DeltaGridControlDataSource ( "h° / " + Localization.Abstractions.LiteralsResx.Delta_DeltaHprimeE00 );
				} else{
					deL = new DeltaGridControlDataSource ( "L* / ΔL*" );
					deC = new DeltaGridControlDataSource ( "C* / ΔC*" );
					deH = new DeltaGridControlDataSource ( "h° / ΔH*" );
				}
				// Rows are added in the order total, L, a, b, C, h. deC and deH are created
				// earlier but added last, so they land at indices 4 and 5 as the copy methods
				// expect.
				this.dataSource.Add ( deL );

				DeltaGridControlDataSource dea = new DeltaGridControlDataSource ( "a* / Δa*" );
				this.dataSource.Add ( dea );

				DeltaGridControlDataSource deb = new DeltaGridControlDataSource ( "b* / Δb*" );
				this.dataSource.Add ( deb );

				this.dataSource.Add ( deC );

				this.dataSource.Add ( deH );
			}
			// Visible indices start at 1 and advance only for columns that are shown, so hidden
			// columns leave no gaps. With a valid target and predicted sample but no physical one,
			// for example, Parameter is 1, Target 2, Predicted 3 and DeltaPredicted 4.
			int visibleIndex = 1;
			this.colParameter.VisibleIndex = visibleIndex++;

			if ( target != null && target.IsValid ) {
				CopyColorCoordinates ( "Target", target );
				this.colTarget.VisibleIndex = visibleIndex++;
			} else {
				this.colTarget.Visible = false;
			}

			if ( physical != null && physical.IsValid ) {
				this.colPhysical.Caption = Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("SAMPLE");
				CopyColorCoordinates ( "Physical", physical );

				// The sample's own name replaces the localized "SAMPLE" caption when it is not
				// empty.
				if ( !string.IsNullOrEmpty(this.physical.Name) )
					this.colPhysical.Caption = this.physical.Name;

				this.colPhysical.VisibleIndex = visibleIndex++;
			} else {
				this.colPhysical.Visible = false;
			}

			if ( simpleColorDiffPhysical != null ) {
				CopyColorDifferences ( "DeltaPhysical", simpleColorDiffPhysical );
				this.colDeltaPhysical.VisibleIndex = visibleIndex++;
			} else {
				this.colDeltaPhysical.Visible = false;
			}

			if ( predicted != null && predicted.IsValid ) {
				CopyColorCoordinates ( "Predicted", predicted );
				this.colPredicted.VisibleIndex = visibleIndex++;
			} else {
				this.colPredicted.Visible = false;
			}

			if ( simpleColorDiffPredicted != null ) {
				CopyColorDifferences ( "DeltaPredicted", simpleColorDiffPredicted );
				// This is the last column, so the index is not advanced.
				this.colDeltaPredicted.VisibleIndex = visibleIndex;
			} else {
				this.colDeltaPredicted.Visible = false;
			}
			// The grid is bound only after every row is filled, then columns are sized to their
			// content.
			this.gridControlColorimetricData.DataSource = this.dataSource;
			this.gridViewColorimetricData.BestFitColumns ();
		}

		/// <summary>
		/// Writes one difference column by calling, through reflection, the setter of the
		/// DeltaGridControlDataSource property named propName on each row. propName must name a
		/// public settable property, and the rows must have been built for the current deltaType.
		/// It returns when there is no difference row.
		/// </summary>
		private void CopyColorDifferences (string propName, SimpleColorDiff simpleColorDiff) {
			if ( simpleColorDiff == null || simpleColorDiff.ColorDifferenceRow == null )
				return;
			MethodInfo of_dataSource = typeof ( DeltaGridControlDataSource ).GetProperty ( propName ).GetSetMethod ();
			if ( this.deltaType == DELTA_TYPE.Hunter ) {
				of_dataSource.Invoke ( this.dataSource [0], new object [] { simpleColorDiff.ColorDifferenceRow.dE_Hunter } );
				of_dataSource.Invoke ( this.dataSource [1], new object [] { simpleColorDiff.ColorDifferenceRow.dL_Hunter } );
				of_dataSource.Invoke ( this.dataSource [2], new object [] { simpleColorDiff.ColorDifferenceRow.da_Hunter } );
				of_dataSource.Invoke ( this.dataSource [3], new object [] { simpleColorDiff.ColorDifferenceRow.db_Hunter } );
			} else {
				// Rows 1 to 5 first get the plain deltas. The switch then fills row 0 with the
				// chosen total and, for CMC or E2000 with ShowSpecialLchValues on, overwrites rows
				// 1, 4 and 5. For types without a case, row 0 is left unset.
				of_dataSource.Invoke ( this.dataSource [1], new object [] { simpleColorDiff.ColorDifferenceRow.dL } );
				of_dataSource.Invoke ( this.dataSource [2], new object [] { simpleColorDiff.ColorDifferenceRow.da } );
				of_dataSource.Invoke ( this.dataSource [3], new object [] { simpleColorDiff.ColorDifferenceRow.db } );
				of_dataSource.Invoke ( this.dataSource [4], new object [] { simpleColorDiff.ColorDifferenceRow.dC } );
				of_dataSource.Invoke ( this.dataSource [5], new object [] { simpleColorDiff.ColorDifferenceRow.dH } );

				switch ( this.deltaType ) {
					case DELTA_TYPE.Hunter:
						break;
					case DELTA_TYPE.CIELab:
					case DELTA_TYPE.Lab:
					case DELTA_TYPE.LCH:
						of_dataSource.Invoke ( this.dataSource [0], new object [] { simpleColorDiff.ColorDifferenceRow.dE } );
						break;
					case DELTA_TYPE.CMC:
						of_dataSource.Invoke ( this.dataSource [0], new object [] { simpleColorDiff.ColorDifferenceRow.CMC } );
						if ( this.ShowSpecialLchValues ) {
							of_dataSource.Invoke ( this.dataSource [1], new object [] { simpleColorDiff.ColorDifferenceRow.DeltaLCmc } );
							of_dataSource.Invoke ( this.dataSource [4], new object [] { simpleColorDiff.ColorDifferenceRow.DeltaCCmc } );
							of_dataSource.Invoke ( this.dataSource [5], new object [] { simpleColorDiff.ColorDifferenceRow.DeltaHCmc } );
						}
						break;
					case DELTA_TYPE.E2000:
						of_dataSource.Invoke ( this.dataSource [0], new object [] { simpleColorDiff.ColorDifferenceRow.E00 } );
						if ( this.ShowSpecialLchValues ) {
							of_dataSource.Invoke ( this.dataSource [1], new object [] { simpleColorDiff.ColorDifferenceRow.DeltaLprimeE00 } );
							of_dataSource.Invoke ( this.dataSource [4], new object [] { simpleColorDiff.ColorDifferenceRow.DeltaCprimeE00 } );
							of_dataSource.Invoke ( this.dataSource [5], new object [] { simpleColorDiff.ColorDifferenceRow.DeltaHprimeE00 } );
						}
						break;
					case DELTA_TYPE.E94:
						of_dataSource.Invoke ( this.dataSource [0], new object [] { simpleColorDiff.ColorDifferenceRow.E94 } );
						break;
					case DELTA_TYPE.FMC2:
						of_dataSource.Invoke ( this.dataSource [0], new object [] { simpleColorDiff.ColorDifferenceRow.FMC2 } );
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Writes one coordinate column the same way through reflection. Row 0 gets NaN because a
		/// single sample has no total difference, and CustomDrawCell then shows that cell as empty.
		/// </summary>
		private void CopyColorCoordinates (string propName, ColorAndCoords colorAndCoords) {
			if ( colorAndCoords == null || colorAndCoords.CoordinateRow == null )
				return;
			MethodInfo of_dataSource = typeof ( DeltaGridControlDataSource ).GetProperty ( propName ).GetSetMethod ();
			if ( this.deltaType == DELTA_TYPE.Hunter ) {
				of_dataSource.Invoke ( this.dataSource [0], new object [] { double.NaN } );
				of_dataSource.Invoke ( this.dataSource [1], new object [] { colorAndCoords.CoordinateRow.L_hunter } );
				of_dataSource.Invoke ( this.dataSource [2], new object [] { colorAndCoords.CoordinateRow.a_hunter } );
				of_dataSource.Invoke ( this.dataSource [3], new object [] { colorAndCoords.CoordinateRow.b_hunter } );
			} else {
				of_dataSource.Invoke ( this.dataSource [0], new object [] { double.NaN } );
				of_dataSource.Invoke ( this.dataSource [1], new object [] { colorAndCoords.CoordinateRow.L } );
				of_dataSource.Invoke ( this.dataSource [2], new object [] { colorAndCoords.CoordinateRow.a } );
				of_dataSource.Invoke ( this.dataSource [3], new object [] { colorAndCoords.CoordinateRow.b } );
				of_dataSource.Invoke ( this.dataSource [4], new object [] { colorAndCoords.CoordinateRow.C } );
				of_dataSource.Invoke ( this.dataSource [5], new object [] { colorAndCoords.CoordinateRow.h } );
			}
		}

		/// <summary>
		/// These setters have no getter. Each stores the value and rebuilds the view at once.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		public IDependentStandard Target {
			set {
				this.target = value;
				this.UpdateView ();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		public ISample Physical {
			set {
				this.physical = value;
				this.UpdateView ();
			}
		}

		/// <summary>
		/// The value is accepted and discarded.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		public ISample Substrate {
			set {
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		public ISample Predicted {
			set {
				this.predicted = value;
				this.UpdateView ();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		public ICoordCalcCondition CoordCalcCondition {
			set {
				// Assigning a value that equals the stored condition does nothing, so reassigning
				// the same condition causes no rebuild.
				if ( this.coordCalcCondition == null || !this.coordCalcCondition.Equals ( value ) ) {
					this.coordCalcCondition = value;
					this.UpdateView ();
				}
			}
			get {
				return this.coordCalcCondition;
			}
		}

		[DefaultValue ( 2 )]
		public int PrecisionColorimetry {
			get {
				return this.precisionColorimetry;
			}
			// Only the five value columns change format; Parameter is text. A value of 3, for
			// example, gives "f3".
			set {
				if ( this.precisionColorimetry != value ) {
					this.precisionColorimetry = value;
					string formatString = "f" + precisionColorimetry.ToString ();

					this.colTarget.DisplayFormat.FormatString = formatString;
					this.colPhysical.DisplayFormat.FormatString = formatString;
					this.colDeltaPhysical.DisplayFormat.FormatString = formatString;
					this.colPredicted.DisplayFormat.FormatString = formatString;
					this.colDeltaPredicted.DisplayFormat.FormatString = formatString;
				}
			}
		}

		[DefaultValue(DELTA_TYPE.CIELab)]
		public DELTA_TYPE DeltaType {
			get {
				return this.deltaType;
			}
			// The view is not rebuilt here; the new type shows only after UpdateView runs again,
			// for example through another setter or EndInit.
			set {
				this.deltaType = value;
			}
		}

		[DefaultValue(1)]
		public double K1 {
			get;
			set;
		}

		[DefaultValue(1)]
		public double K2 {
			get;
			set;
		}

		[DefaultValue(1)]
		public double K3 {
			get;
			set;
		}

		/// <summary>
		/// Hidden from designer serialization. UpdateView uses it for the row labels and
		/// CopyColorDifferences for the values, so it should be set before the rebuild.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowSpecialLchValues {
			get;
			set;
		}

		public void Clear () {
		}

		/// <summary>
		/// Splits the grid height among the data rows plus the header, capping each at 1.8 font
		/// heights and giving the header any remainder up to the same cap. For example, with height
		/// 200, six rows (rows = 7) and a font height of 20, the cap is 36, each row is 28, and the
		/// header is min(36, 28 + 200 − 196) = 32.
		/// </summary>
		private void gridViewColorimetricData_CalcRowHeight (object sender, RowHeightEventArgs eventArgs) {
			int max = (int) (1.8 * this.gridControlColorimetricData.Font.GetHeight ());
			int rows = this.dataSource.Count + 1;
			int height = this.gridControlColorimetricData.Height / rows;
			height = Math.Min ( max, height );
			eventArgs.RowHeight = height;
			this.gridViewColorimetricData.ColumnPanelRowHeight = Math.Min ( max, height + this.gridControlColorimetricData.Height - rows * height );
		}

		#region ISupportInitialize Members

		public void BeginInit () {
			this.inInit = true;
		}

		/// <summary>
		/// Clears the flag and rebuilds once with everything set during initialization.
		/// </summary>
		public void EndInit () {
			this.inInit = false;
			UpdateView ();
		}

		#endregion

		/// <summary>
		/// After the shared even/odd row drawing, NaN values are blanked so the total row shows
		/// nothing in the coordinate columns.
		/// </summary>
		private void gridViewColorimetricData_CustomDrawCell (object sender, RowCellCustomDrawEventArgs e) {
			C5.Windows.Utils.DevExpressHelperWin.GridView_CustomDrawCellEvenOdd ( sender, e );
			if ( e.CellValue is double && double.IsNaN ( (double) e.CellValue ) ) {
				e.DisplayText = "";
				e.Handled = true;
			}
		}
	}
}
