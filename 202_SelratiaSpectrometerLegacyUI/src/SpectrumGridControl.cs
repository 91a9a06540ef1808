/*
 * Shows measured spectra in a grid, one row per SpectrumWrapper held in a BindingList that is the
 * grid's data source. Measurement callers feed it through UpdateOrAddSpectrum, EndMeasure and
 * RemoveSpectrum, which act on the current spectrum. With no current spectrum, the first call adds
 * a row at the top and makes it current; later calls update that row until
 * SetCurrentSpectrumToNone, RemoveCurrentSpectrum, RemoveAllSamples or deleting the row clears it.
 * Rows can be removed with the remove-button column or dragged out as XML, and AllSamplesDs merges
 * every row into one SampleBO. Changes to the list are forwarded through SampleListChanged.
 */
using System.ComponentModel;
using System.Diagnostics;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using C5.Windows.Utils;
using DevExpress.XtraGrid.Views.Base;
using Selratia.Localization.Abstractions;
using Selratia.XtraGrid;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;

namespace Selratia.Spectrometer.Legacy.UI;

public partial class SpectrumGridControl : DevExpress.XtraEditors.XtraUserControl
{
	/// <summary>
	/// Its order is the grid's row order, and index 0 is the newest row because AddSpectrum inserts
	/// at the front.
	/// </summary>
	private readonly BindingList<SpectrumWrapper> spectrums = [];
	/// <summary>
	/// Target of measurement updates; null means the next UpdateOrAddSpectrum adds a new row. Every
	/// path that removes this row from spectrums also sets it back to null.
	/// </summary>
	private SpectrumWrapper? currentSpectrum;
	private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit? repositoryItemRemoveButton;
	/// <summary>
	/// Hit result of the last mouse-down on the grid. It is not reset on mouse-up, so MouseMove's
	/// left-button check is what keeps drags from starting without a press.
	/// </summary>
	private DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo? grHitInfo;
	/// <summary>
	/// Built in code by InitRemoveButton; both mouse handlers compare against it by reference to
	/// tell a remove click from a drag.
	/// </summary>
	private readonly ColibriGridColumn gridColumnDelete = new();
	public event ListChangedEventHandler? SampleListChanged;
	/// <summary>
	/// Supplies visible indexes while the constructor adds columns: 0 to 6 for the value columns,
	/// then 7 for the remove column.
	/// </summary>
	private readonly int colIndex;
	private Selratia.BusinessObject.IlluminantBO? illuminantBo;
	private string[]? proposedNames;

	public SpectrumGridControl()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();

		// Hooked after InitializeComponent, because that call creates gridView and gridControl.
		this.gridView.CustomDrawCell += gridView1_CustomDrawCell;
		this.gridView.MouseUp += gridView1_MouseUp;
		this.gridControl.MouseDown += gridControl1_MouseDown;
		this.gridControl.MouseMove += gridControl1_MouseMove;

		//
		// Column collection
		//
		colIndex = 0;
		colorPreviewColumn.OptionsColumn.ReadOnly = true;
		colorPreviewColumn.OptionsColumn.AllowEdit = false;
		// Only the Name column is editable. Each call passes colIndex and then increments it, so
		// Name sits at 0 and Gloss at 6.
		this.gridView.Columns.Add(new ValueGridColumn("Name", this.colIndex++, LiteralsResx.NAME, true));
		this.gridView.Columns.Add(new ValueGridColumn("CieL", this.colIndex++, LiteralsResx.L, false));
		this.gridView.Columns.Add(new ValueGridColumn("CieA", this.colIndex++, LiteralsResx.A, false));
		this.gridView.Columns.Add(new ValueGridColumn("CieB", this.colIndex++, LiteralsResx.B, false));
		this.gridView.Columns.Add(new ValueGridColumn("CieC", this.colIndex++, LiteralsResx.C, false));
		this.gridView.Columns.Add(new ValueGridColumn("CieH", this.colIndex++, LiteralsResx.H, false));
		this.gridView.Columns.Add(new ValueGridColumn("Gloss", this.colIndex++, LiteralsResx.Gloss, false));
		this.InitRemoveButton(this.colIndex);

		// Binding to the BindingList lets the grid follow inserts, removals and ResetItem calls
		// without manual refreshes.
		this.gridControl.DataSource = spectrums;
		this.spectrums.ListChanged += spectrums_ListChanged;
	}

	[DefaultValue(null)]
	public Selratia.BusinessObject.IlluminantBO? IlluminantBo
	{
		[DebuggerStepThrough]
		get => this.illuminantBo;

		// Pushes the illuminant to every existing row. Rows added later get it through
		// AddSpectrum.
		set
		{
			this.illuminantBo = value;
			foreach (SpectrumWrapper sp in this.spectrums)
			{
				sp.IlluminantBo = this.illuminantBo;
			}
		}
	}

	[DefaultValue(null)]
	public string[]? ProposedNames
	{
		[DebuggerStepThrough]
		get => this.proposedNames;

		[DebuggerStepThrough]
		set => this.proposedNames = value;
	}

	/// <summary>
	/// Falls back to 23 when RowHeight is negative. Otherwise it returns the configured height,
	/// which the designer sets to 19.
	/// </summary>
	public int GetRowHeight() => this.gridView.RowHeight < 0 ? 23 : this.gridView.RowHeight;

	/// <summary>
	/// Passes on the BindingList as sender, not this control.
	/// </summary>
	private void spectrums_ListChanged(object? sender, ListChangedEventArgs eventArgs)
	{
		if (this.SampleListChanged is not null)
		{
			this.SampleListChanged(sender, eventArgs);
		}
	}

	/// <summary>
	/// Ajoute un spectre dans la collection des spectres si aucun spectre n'est courant.
	/// Sinon, met à jour le spectre désigné par currentSpectrum.
	/// </summary>
	/// <param name="spOverWhiteAverage">Spectre contenant les mesures prisent avec 
	/// l'echantillon posé sur un matériel blanc.</param>
	/// <param name="spOverBlackAverage">Spectre contenant les mesures prisent avec l'échantillon posé
	/// sur un mateirel noir.</param>
	public void UpdateOrAddSpectrum(Selratia.BusinessObject.SpectrumBO spOverWhiteAverage, Selratia.BusinessObject.SpectrumBO spOverBlackAverage)
	{
		if (this.currentSpectrum is null)
		{
			// When only the over-black measurement has data, it is treated as the over-white one
			// and the black slot gets an empty SpectrumBO. For example, white count 0 and black
			// count 5 means the 5 points become the white spectrum.
			if (spOverBlackAverage.Count > 0 && spOverWhiteAverage.Count == 0)
			{
				spOverWhiteAverage = spOverBlackAverage;
				spOverBlackAverage = new SpectrumBO();
			}

			// AddSpectrum returns null when the white spectrum is empty, so currentSpectrum stays
			// null and the next call tries to add again.
			this.currentSpectrum = this.AddSpectrum(spOverWhiteAverage, spOverBlackAverage);
			if (this.currentSpectrum is not null)
			{
				this.currentSpectrum.IlluminantBo = this.illuminantBo;
				this.currentSpectrum.UpdateGloss();
				this.currentSpectrum.UpdateTemperatures();
			}
		}
		else
		{
			this.currentSpectrum.UpdateSample(spOverWhiteAverage, spOverBlackAverage);
			// ResetItem raises an ItemChanged notification so the grid redraws this row with the
			// new values.
			this.spectrums.ResetItem(this.spectrums.IndexOf(this.currentSpectrum));
			this.currentSpectrum.UpdateGloss();
			this.currentSpectrum.UpdateTemperatures();
		}
	}

	/// <summary>
	/// Fusionne dans le spectre courant les données d'échantillon du spectre donné.
	/// </summary>
	public void EndMeasure(Selratia.BusinessObject.SpectrumBO spectrum)
	{
		if (this.currentSpectrum is not null)
		{
			// Merges only when the incoming spectrum carries sample rows, creating the current
			// row's SampleBO if it is missing. Each table is merged only when it is non-empty.
			if (spectrum.SampleBO is not null && (spectrum.SampleBO.Sample_Spectrum_Ext.Count > 0 || spectrum.SampleBO.Sample_Spectrum.Count > 0))
			{
				if (this.currentSpectrum.Spectrum.SampleBO is null)
				{
					this.currentSpectrum.Spectrum.SampleBO = new Selratia.BusinessObject.SampleBO();
				}

				if (spectrum.SampleBO.Sample_Spectrum_Ext.Count > 0)
				{
					this.currentSpectrum.Spectrum.SampleBO.Sample_Spectrum_Ext.Merge(spectrum.SampleBO.Sample_Spectrum_Ext);
				}

				if (spectrum.SampleBO.Sample_Spectrum.Count > 0)
				{
					this.currentSpectrum.Spectrum.SampleBO.Sample_Spectrum.Merge(spectrum.SampleBO.Sample_Spectrum);
				}
			}
		}

		// Gloss and temperatures are recomputed even when nothing was merged.
		if (this.currentSpectrum is not null)
		{
			this.currentSpectrum.UpdateGloss();
			this.currentSpectrum.UpdateTemperatures();
		}
	}

	/// <summary>
	/// Retire du spectre courant la mesure désignée par spectrumOid.
	/// </summary>
	public void RemoveSpectrum(Guid spectrumOid)
	{
		// Does nothing when no spectrum is current.
		if (this.currentSpectrum is not null)
		{
			this.currentSpectrum.Spectrum.RemoveSpectrum(spectrumOid);
			this.currentSpectrum.UpdateGloss();
			this.currentSpectrum.UpdateTemperatures();
		}
	}

	public void RemoveCurrentSpectrum()
	{
		if (this.currentSpectrum is not null)
		{
			this.spectrums.Remove(this.currentSpectrum);
			SetCurrentSpectrumToNone();
		}
	}

	public void SetCurrentSpectrumToNone() => this.currentSpectrum = null;

	/// <summary>
	/// Stores the hit at press time so MouseMove can decide whether the drag began over a data
	/// cell.
	/// </summary>
	private void gridControl1_MouseDown(object? sender, System.Windows.Forms.MouseEventArgs e) => this.grHitInfo = gridView.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));

	/// <summary>
	/// Every left-button move that began on a data cell other than the remove column starts
	/// DoDragDrop, which blocks until the drop ends. The payload is the selected samples, gathered
	/// into ExportSamples, with their angles updated and serialised to XML. After a drop with any
	/// effect, the same text goes to the clipboard, and all rows are cleared if Control is held at
	/// that moment.
	/// </summary>
	private void gridControl1_MouseMove(object? sender, System.Windows.Forms.MouseEventArgs e)
	{
		if (grHitInfo is null) return;
		if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
		if (sender is null || grHitInfo is null || grHitInfo.Column is null || grHitInfo.Column.Name is null) return;

		if (grHitInfo.InRowCell && grHitInfo.Column == gridColumnDelete) return;

		if (grHitInfo.InRowCell && grHitInfo.Column != gridColumnDelete)
		{
			var selectedSamples = GetSelectedSamples();
			var es = new Selratia.BusinessObject.Export.ExportSamples();
			foreach (ISample ibo in selectedSamples)
			{
				es.AddSample(ibo, false, null);
			}

			// Capacity is an estimate of 200 characters per selected sample; the builder holds
			// only the single XML string.
			System.Text.StringBuilder sb = new System.Text.StringBuilder(selectedSamples.Count * 200);
			SampleBO bo = es.SampleBO;
			bo.UpdateAnglesInSpectra();
			CVizSampleBO Xmlcvisesystem = new CVizSampleBO(bo);
			string dataAsXml = Xmlcvisesystem.GetXml();
			sb.Append(dataAsXml);

			var sampleData = sb.ToString();
			if (gridControl.DoDragDrop(sampleData, System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Move) != System.Windows.Forms.DragDropEffects.None)
			{
				System.Windows.Forms.Clipboard.SetData(System.Windows.Forms.DataFormats.Text, sampleData);
				bool controlPressed = (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control;
				if (controlPressed)
				{
					RemoveAllSamples();
				}
			}
		}
	}

	/// <summary>
	/// Hooked on both the grid and this control so drag feedback uses the standard cursors.
	/// </summary>
	private void gridControl_GiveFeedback(object? sender, System.Windows.Forms.GiveFeedbackEventArgs e) => e.UseDefaultCursors = true;

	public void CollectData()
	{
	}

	/// <summary>
	/// Returns each row's Sample in list order, newest first.
	/// </summary>
	public IList<ISample> GetSamples()
	{
		var result = new List<ISample>();
		foreach (SpectrumWrapper w in this.spectrums)
		{
			result.Add(w.Sample);
		}
		return result;
	}

	public int SampleCount() => this.spectrums.Count;

	/// <summary>
	/// Returns the live list, so changes made through it show in the grid and raise
	/// SampleListChanged.
	/// </summary>
	public BindingList<SpectrumWrapper> GetDataSource() => this.spectrums;

	public void RemoveAllSamples()
	{
		this.spectrums.Clear();
		this.SetCurrentSpectrumToNone();
	}

	/// <summary>
	/// Out-of-range indexes are ignored. Otherwise the selection is cleared, and the list index is
	/// mapped to a row handle that is selected and focused alone.
	/// </summary>
	public void SetSelectedRowIndex(int index)
	{
		if (index >= 0 && index < this.spectrums.Count)
		{
			gridView.ClearSelection();
			int rowHandle = this.gridView.GetRowHandle(index);
			this.gridView.SelectRow(rowHandle);
			gridView.FocusedRowHandle = rowHandle;
		}
	}

	public void SelectAll() => gridView.SelectAll();

	/// <summary>
	/// Maps each selected row handle back to its wrapper through GetRow.
	/// </summary>
	public IList<ISample> GetSelectedSamples()
	{
		IList<ISample> result = new List<ISample>();
		foreach (int rowHandle in this.gridView.GetSelectedRows())
		{
			var w = (SpectrumWrapper?)gridView.GetRow(rowHandle);
			result.Add(w!.Sample);
		}
		return result;
	}

	public IList<ISample> GetAllSamples()
	{
		IList<ISample> result = new List<ISample>();
		foreach (SpectrumWrapper w in this.spectrums)
		{
			result.Add(w.Sample);
		}
		return result;
	}

	/// <summary>
	/// Builds a new SampleBO on every get. For each row it merges the sample's DataSet and images,
	/// then, if the row's spectrum has a SampleBO, fills extension rows, gloss, temperatures and
	/// humidity on that sample's spectrum rows.
	/// </summary>
	public SampleBO AllSamplesDs
	{
		get
		{
			// Returns a setter bound to t when t has a value, else the clearing action. For
			// example, a surface temperature of 21.5 sets 21.5 on every spectrum row, while null
			// calls SetSurfaceTemperatureNull on each.
			Action<Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow> MakeUpdateRowTemperatureAction(
				double? t,
				Func<Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow, bool> isRowTemperatureNull,
				Action<Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow, double> setRowTemperature,
				Action<Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow> clearRowTemperature)
			{
				if (t is not null)
				{
					return row =>
					{
						setRowTemperature(row, t.Value);
					};
				}

				return clearRowTemperature;
			}

			var result = new SampleBO();
			foreach (SpectrumWrapper w in this.spectrums)
			{
				result.Merge(w.Sample.SampleRow.Table.DataSet);

				var spectrum = w.Spectrum;
				result.MergeImages(spectrum.ImageBO, w.Sample.OID);

				if (spectrum.SampleBO is not null)
				{
					// Adding extension rows below leaves the sample's spectrum rows as they are, so
					// this one lookup serves every step.
					Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow[] sampleSpectrumRows = result.Sample.FindBySample_OID(w.Sample.OID).GetSample_SpectrumRows();
					// Copies the first extension row onto each spectrum row that has none,
					// replacing column 0 with that row's Sample_Spectrum_OID to link the copy.
					// With 3 spectrum rows, one of which already has an extension, 2 copies are
					// loaded.
					if (spectrum.SampleBO.Sample_Spectrum_Ext.Count > 0)
					{
						Selratia.Biz.Datasets.SampleDS.Sample_Spectrum_ExtRow sseRow = spectrum.SampleBO.Sample_Spectrum_Ext[0];
						foreach (Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow ssRow in sampleSpectrumRows)
						{
							if (ssRow.GetSample_Spectrum_ExtRows().Length == 0)
							{
								object[] itemArray = sseRow.ItemArray;
								itemArray[0] = ssRow.Sample_Spectrum_OID;
								result.Sample_Spectrum_Ext.LoadDataRow(itemArray, false);
							}
						}

						// Without a gloss value no extension row of this sample is updated.
						if (w.GlossValue is not null)
						{
							// Only the first extension row with a non-null gloss receives
							// GlossValue; the break stops after that one.
							foreach (Selratia.Biz.Datasets.SampleDS.Sample_Spectrum_ExtRow sspeRow in sampleSpectrumRows.SelectMany(r => r.GetSample_Spectrum_ExtRows()))
							{
								if (!sspeRow.IsGlossNull())
								{
									sspeRow.Gloss = w.GlossValue.Value;
									break;
								}
							}
						}
					}

					Action<Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow> updateRowSurface = MakeUpdateRowTemperatureAction(
						w.SurfaceTemperature.GetValueInDbFormat(),
						row => row.IsSurfaceTemperatureNull(),
						(row, t) => row.SurfaceTemperature = t,
						row => row.SetSurfaceTemperatureNull());

					Action<Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow> updateRowUnit = MakeUpdateRowTemperatureAction(
						w.UnitTemperature.GetValueInDbFormat(),
						row => row.IsUnitTemperatureNull(),
						(row, t) => row.UnitTemperature = t,
						row => row.SetUnitTemperatureNull());

					Action<Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow> updateRowHumidity = MakeUpdateRowTemperatureAction(
						w.Humidity,
						row => row.IsHumidityNull(),
						(row, t) => row.Humidity = t,
						row => row.SetHumidityNull());

					// All three values are written to every spectrum row of this sample, so no row
					// keeps an older value.
					foreach (Selratia.Biz.Datasets.SampleDS.Sample_SpectrumRow ssRow in sampleSpectrumRows)
					{
						updateRowSurface(ssRow);
						updateRowUnit(ssRow);
						updateRowHumidity(ssRow);
					}
				}
			}

			return result;
		}
	}

	public SpectrumWrapper? CurrentSpectrum => currentSpectrum;

	/// <summary>
	/// A mouse-up over a row cell in the remove column deletes the row under the pointer.
	/// </summary>
	private void gridView1_MouseUp(object? sender, System.Windows.Forms.MouseEventArgs e)
	{
		GridView? view = sender as GridView;
		if (view is null) return;

		GridHitInfo hInfo = view.CalcHitInfo(new System.Drawing.Point(e.X, e.Y));
		if (hInfo is null) return;
		if (hInfo.Column is null) return;
		if (hInfo.Column.Name is null) return;

		if (hInfo.InRowCell && hInfo.Column == gridColumnDelete)
		{
			DeleteRow();
		}
	}

	/// <summary>
	/// Builds the remove button editor with a 58-pixel, centred REMOVE button, then the 70-pixel
	/// fixed column at the given visible index. ShowAlways draws the button in every row without
	/// entering edit mode.
	/// </summary>
	private void InitRemoveButton(int index)
	{
		this.repositoryItemRemoveButton = new RepositoryItemButtonEdit();
		this.repositoryItemRemoveButton.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
		this.repositoryItemRemoveButton.Buttons.AddRange(
		[
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, LiteralsResx.REMOVE, 58, true, true, false, DevExpress.Utils.HorzAlignment.Center, null)
		]);
		this.repositoryItemRemoveButton.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
		this.repositoryItemRemoveButton.LookAndFeel.Style = LookAndFeelStyle.Skin;
		this.repositoryItemRemoveButton.LookAndFeel.UseDefaultLookAndFeel = true;
		this.repositoryItemRemoveButton.Name = "repositoryItemRemoveButton";
		this.gridControl.RepositoryItems.Add(this.repositoryItemRemoveButton);

		this.gridColumnDelete.VisibleIndex = index;
		this.gridColumnDelete.ColumnEdit = this.repositoryItemRemoveButton;
		this.gridColumnDelete.Name = "gridColumnDelete";
		this.gridColumnDelete.OptionsColumn.AllowEdit = false;
		this.gridColumnDelete.OptionsColumn.AllowFocus = false;
		this.gridColumnDelete.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
		this.gridColumnDelete.OptionsColumn.AllowMove = false;
		this.gridColumnDelete.OptionsColumn.AllowSize = false;
		this.gridColumnDelete.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
		this.gridColumnDelete.OptionsColumn.FixedWidth = true;
		this.gridColumnDelete.OptionsColumn.ReadOnly = true;
		this.gridColumnDelete.OptionsColumn.ShowInCustomizationForm = false;
		this.gridColumnDelete.OptionsFilter.AllowFilter = false;
		this.gridColumnDelete.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
		this.gridColumnDelete.Caption = LiteralsResx.REMOVE;
		this.gridColumnDelete.Width = 70;
		this.gridView.Columns.Add(this.gridColumnDelete);
	}

	/// <summary>
	/// Colour preview cells are drawn by the helper; setting Handled skips the grid's default
	/// drawing.
	/// </summary>
	private void gridView1_CustomDrawCell(object? sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
	{
		if (e.Column == colorPreviewColumn)
		{
			DevExpressHelperWin.DrawColorPreview(e);
			e.Handled = true;
		}
	}

	private void DeleteRow()
	{
		// Recomputes the hit from the current cursor position rather than the event arguments.
		// Negative row handles are ignored.
		GridHitInfo hitInfo = this.gridView.CalcHitInfo(this.gridControl.PointToClient(System.Windows.Forms.Control.MousePosition));

		if (hitInfo.RowHandle >= 0)
		{
			int dataSourceIndex = this.gridView.GetDataSourceRowIndex(hitInfo.RowHandle);

			// The index check must run before RemoveAt; once the row is gone, IndexOf would no
			// longer find it.
			if (this.currentSpectrum is not null && this.spectrums.IndexOf(this.currentSpectrum) == dataSourceIndex)
			{
				this.SetCurrentSpectrumToNone();
			}

			spectrums.RemoveAt(dataSourceIndex);
		}
	}

	/// <summary>
	/// Adds nothing and returns null when the white spectrum has no points. The name is
	/// proposedNames at the current row count, else count + 1 in the UI culture. For example, with
	/// proposed names ["A","B"] and 2 rows, the new row is named "3". The row is inserted at the
	/// top and selected.
	/// </summary>
	public SpectrumWrapper? AddSpectrum(Selratia.BusinessObject.SpectrumBO overWhite, Selratia.BusinessObject.SpectrumBO overBlack)
	{
		if (overWhite.Spectrum.Count == 0) return null;
		string name;
		if (this.proposedNames is not null && this.proposedNames.Length > this.spectrums.Count)
		{
			name = this.proposedNames[this.spectrums.Count];
		}
		else
		{
			name = (this.spectrums.Count + 1).ToString(System.Globalization.CultureInfo.CurrentUICulture);
		}
		var newSpectrum = new SpectrumWrapper(overWhite, name, this.illuminantBo!);
		newSpectrum.AddOverBlackMeasurement(overBlack);
		this.spectrums.Insert(0, newSpectrum);
		this.SetSelectedRowIndex(0);

		return newSpectrum;
	}

	public IList<SpectrumBO> GetSpectrums()
	{
		var result = new List<SpectrumBO>();
		foreach (SpectrumWrapper w in this.spectrums)
		{
			result.Add(w.Spectrum);
		}
		return result;
	}

	/// <summary>
	/// Fixed at width 100 with grouping, sorting, filtering and incremental search off. Editable
	/// columns are also focusable and writable; the others are neither.
	/// </summary>
	class ValueGridColumn : ColibriGridColumn
	{
		public ValueGridColumn(string fieldName, int index, string caption, bool bAllowEdit)
		{
			this.Caption = caption;
			this.FieldName = fieldName;
			this.Name = fieldName;
			this.Visible = true;
			this.VisibleIndex = index;
			this.Width = 100;
			this.OptionsColumn.AllowEdit = bAllowEdit;
			this.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
			this.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
			this.OptionsColumn.AllowIncrementalSearch = false;
			this.OptionsFilter.AllowFilter = false;

			if (!bAllowEdit)
			{
				this.OptionsColumn.AllowFocus = false;
				this.OptionsColumn.ReadOnly = true;
			}
			else
			{
				this.OptionsColumn.AllowFocus = true;
				this.OptionsColumn.ReadOnly = false;
			}
		}
	}
}
