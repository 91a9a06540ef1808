using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.Biz.LocalSettings.Windows;
using C5.Windows.Utils;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataBrowser.Explorer.DataModel;
using Selratia.DataBrowser.Explorer.DataView;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Localization;
using Selratia.EditSample;
using Selratia.Framework;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;
using Selratia.Localization.Abstractions;
using Selratia.QC.Interfaces;
using Selratia.QC.Model;
using Selratia.Spectrometer.Legacy.UI;
using Selratia.StandardCloud;
using Selratia.XtraGrid;
using DevExpress.Data;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Permissions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Localization;
using DevExpress.Skins;
using System.Windows.Forms;
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.QC
{
	public class ResultGrid : XtraUserControl, IResultGrid, INavigationBarControl, IReadOnly
	{
		public class ResultGridColumn : ColibriGridColumn
		{
			public void Init(string fieldName, int index, string caption, string description, UnboundColumnType unboundColumnType, bool editable)
			{
				Caption = caption;
				FieldName = fieldName;
				Name = fieldName;
				Visible = true;
				VisibleIndex = index;
				ToolTip = description;
				OptionsColumn.AllowEdit = editable;
				OptionsColumn.AllowFocus = editable;
				OptionsColumn.AllowIncrementalSearch = false;
				OptionsColumn.ReadOnly = !editable;
				UnboundType = unboundColumnType;
			}
		}

		private QCControl qcControl;

		private QCSummaryControl qcSummaryControl;

		private BarButtonItem editButton;

		private BarButtonItem renameButton;

		private BarButtonItem removeButton;

		private BarButtonItem saveAsButton;

		private BarButtonItem swapButton;

		private BarButtonItem toggleButton;

		private BarButtonItem saveAverageButton;

		private BarButtonItem copyButton;

		private BarButtonItem editCategoryButton;

		private BarButtonItem printButton;

		private BarButtonItem reportButton;

		private BarButtonItem reportButtonOption1;

		private BarButtonItem reportButtonOption2;

		private DXMenuItem miCustomize;

		private Font strikeoutFont;

		private Font boldFont;

		private bool readOnly;

		private ResultGridColumn glossColumn;

		private bool isLoaded;

		private IContainer components;

		private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.CreateLogger(typeof(ResultGrid));

		private BarManager barManager1;

		private BarDockControl barDockControlTop;

		private BarDockControl barDockControlBottom;

		private BarDockControl barDockControlLeft;

		private BarDockControl barDockControlRight;

		private PopupMenu popupMenu1;

		private RepositoryItemSnapSpinEdit repositoryItemSpinEditGloss;

		private SelratiaGridControlPaging gridControl1;

		private SelratiaGridViewPaging gridView1;

		private ColibriGridColumn nrColumn;

		private ColibriGridColumn colorPreviewColumn;

		private ColibriGridColumn colorPreviewStandardColumn;

		private ColibriGridColumn breakdownLevelColumn;

		private static Color FromColibriColor(Selratia.Domain.Constants.SelratiaColor c)
		{
			return Color.FromArgb(c.A, c.R, c.G, c.B);
		}

		public ResultGrid()
		{
			InitializeComponent();
			gridView1.PopupMenuShowing += gridView1_PopupMenuShowing;
		}

		protected override void OnLoad(EventArgs e)
		{
			if (!DesignMode && !isLoaded && ServiceLocator.ObjectFactory != null)
			{
				// When control is being loaded
				isLoaded = true;

				gridView1.CustomDrawCell += gridView1_CustomDrawCell;
				gridView1.CustomUnboundColumnData += gridView1_CustomUnboundColumnData;

				// gridView1_RowCellStyle wird benötigt um die Hintergrundfarbe zu setzen
				gridView1.RowCellStyle += gridView1_RowCellStyle;
				gridControl1.MouseUp += OnGridControlMouseUpEvent;

				var claimsPrincipal = ServiceLocator.ObjectFactory.Create<IUserState>().Principal;

				editButton = AddPopupMenu(
					"EDIT",
					edit_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.JobEdit));
				renameButton = AddPopupMenu(
					"RENAME",
					rename_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.JobEdit));
				removeButton = AddPopupMenu("REMOVE",
					remove_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.JobEdit));
				saveAsButton = AddPopupMenu("SAVE_AS_STANDARD",
					saveAs_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.StandardCreate));
				swapButton = AddPopupMenu("DO_SWAP_STANDARD",
					swap_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.JobEdit));
				toggleButton = AddPopupMenu("TOGGLE_ACTIVE",
					toggle_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.JobEdit));
				saveAverageButton = AddPopupMenu("SAVE_AVERAGE_SAMPLE",
					saveAverageSample_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.CombineSamples));
				copyButton = AddPopupMenu("COPY_TO_CLIPBOARD",
					copy_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.JobView));
				editCategoryButton = AddPopupMenu("EDIT_CATEGORY",
					editCategory_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.JobEdit));
				printButton = AddPopupMenu("PRINT_SELECTED_SAMPLE",
					print_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.JobView) &&
					claimsPrincipal.HasColibriPermission(Permission.PrintQc));
				reportButton = AddPopupMenu("REPORT_SELECTED_SAMPLE",
					report_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.JobView) &&
					claimsPrincipal.HasColibriPermission(Permission.ReportTemplateViewUse) &&
					(claimsPrincipal.HasColibriPermission(Permission.JobReport) ||
					claimsPrincipal.HasColibriPermission(Permission.AdvancedJobReport)));

				var connectionString = SelratiaPersistenceManager.Instance.ConnectionString;
				reportButtonOption1 = AddPopupMenuReportOption(
					UserSettings.Instance.GetPrintSettingsQcReportOption1(connectionString),
					reportOption1_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.JobView) &&
					(claimsPrincipal.HasColibriPermission(Permission.JobReport) ||
					claimsPrincipal.HasColibriPermission(Permission.AdvancedJobReport)));
				reportButtonOption2 = AddPopupMenuReportOption(
					UserSettings.Instance.GetPrintSettingsQcReportOption2(connectionString),
					reportOption2_ItemClick,
					claimsPrincipal.HasColibriPermission(Permission.JobView) &&
					(claimsPrincipal.HasColibriPermission(Permission.JobReport) ||
					 claimsPrincipal.HasColibriPermission(Permission.AdvancedJobReport)));
				if (ColibriStatus.GetAllQCSampleNames() == null)
				{
					editCategoryButton.Visibility = BarItemVisibility.Never;
				}

				gridControl1.DoubleClick += ResultGrid_DoubleClick;
				gridView1.OptionsHint.ShowColumnHeaderHints = true;
				gridView1.OptionsHint.ShowCellHints = true;
				gridView1.CustomDrawCell += gridView1_CustomDrawCell;
				gridView1.BestFitColumns();
			}

			base.OnLoad(e);
		}

		public void UpdateVisibility()
		{
			// do nothing
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				Enabled = !value;
				readOnly = value;
			}
		}

		private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			GridColumn column = e.Column;
			int rowHandle = e.RowHandle;

			Boolean isFocusedRow = false;
			Boolean isSelectedRow = false;

			if (rowHandle == gridView1.FocusedRowHandle)
			{
				isFocusedRow = true;
			}

			foreach (int selectedRowHandle in gridView1.GetSelectedRows())
			{
				if (rowHandle == selectedRowHandle)
				{
					isSelectedRow = true;
				}
			}

			String columnName = column.FieldName;

			// Note: Setting of Background color of the Active Line (selected line with color nuaces of brightness and saturation) was not
			// possible, because it were always the same color when returned from GridSkins (e.g. #1B75DC). Therefore, the active line will be
			// determined and returned separated of the other lines.

			try
			{
				LookAndFeel.Style = LookAndFeelStyle.Skin;

				Skin activeSkin = GridSkins.GetSkin(UserLookAndFeel.Default);

				Color colorOfEvenLine = activeSkin[GridSkins.SkinGridEvenRow].Color.BackColor;
				Color colorOfOddLine = activeSkin[GridSkins.SkinGridOddRow].Color.BackColor;

				ResultGridData data = DataSource[gridView1.GetDataSourceRowIndex(rowHandle)];
				var backgroundColor = data.GetBackgroundColor(columnName, colorOfEvenLine, colorOfOddLine);

				if ((isFocusedRow || isSelectedRow) == false ||
					backgroundColor == FromColibriColor(Passed.PASSED_COLOR_OPAQUE) ||
					backgroundColor == FromColibriColor(Passed.FAILED_COLOR_OPAQUE) ||
					backgroundColor == FromColibriColor(Passed.BORDERLINE_COLOR_OPAQUE))
				{
					e.Appearance.BackColor = backgroundColor;

					if (isFocusedRow || isSelectedRow)
					{
						e.Appearance.ForeColor = Color.DarkBlue;
					}
				}

				if (data.ResultSequenceLine.GetActive() == false)
				{
					e.Appearance.Font = GetStrikeoutFont(e.Appearance);
				}
				else if (data.ResultSequenceLine.ResultSequence == null)
				{
					e.Appearance.Font = GetBoldFont(e.Appearance);
				}
			}
			catch (Exception)
			{
				e.Appearance.BackColor = Color.White;
			}
		}

		private Font GetBoldFont(AppearanceObject appearance)
		{
			if (boldFont != null)
			{
				return boldFont;
			}

			boldFont = new Font(appearance.Font.FontFamily, appearance.Font.Size, FontStyle.Bold);
			return boldFont;
		}

		private Font GetStrikeoutFont(AppearanceObject appearance)
		{
			if (strikeoutFont != null)
			{
				return strikeoutFont;
			}

			strikeoutFont = new Font(appearance.Font.FontFamily, appearance.Font.Size, FontStyle.Strikeout);
			return strikeoutFont;
		}

		private void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
		{
			if (e.IsGetData)
			{
				ResultGridData data = e.Row as ResultGridData;
				if (data != null)
				{
					string fieldName = e.Column.FieldName;
					if (e.Column.UnboundType == UnboundColumnType.Decimal)
					{
						e.Value = data.GetAttributeValue(fieldName);
					}
					else
					{
						if (fieldName == "DATE")
						{
							e.Value = data.Date;
						}
						else if (fieldName == "Nr")
						{
							e.Value = data.Sequence;
						}
						else
						{
							double value = data.GetAttributeValue(fieldName);
							if (!double.IsNaN(value))
							{
								e.Column.DisplayFormat.FormatType = FormatType.Numeric;
								e.Column.DisplayFormat.FormatString = data.GetPrecision(fieldName);
								if (e.Column.ColumnEdit != null)
								{
									e.Column.ColumnEdit.DisplayFormat.FormatString = e.Column.DisplayFormat.FormatString;
									e.Column.ColumnEdit.EditFormat.FormatString = e.Column.DisplayFormat.FormatString;
								}
								e.Value = value;
							}
							else
							{
							e.Value = data.GetText(fieldName);
							}
						}
					}
				}
			}
		}

		private void gridView1_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
			string fieldName = e.Column.FieldName;
			if (e.ListSourceRowIndex != int.MinValue)
				e.DisplayText = DataSource[e.ListSourceRowIndex].GetText(fieldName);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components?.Dispose();
				DisposeGlossColumn();

				// Gefahr des mehrfachen Löschens, wenn Dispose mehrmals aufgerufen wird -> Bedingung einfügen
				// Der code greift evtl. auf disposete Controls zu -> problem
				if (gridView1 != null)
				{
					gridView1.PopupMenuShowing -= gridView1_PopupMenuShowing;
					gridView1.CustomDrawCell -= gridView1_CustomDrawCell;
					gridView1.CustomUnboundColumnData -= gridView1_CustomUnboundColumnData;
					gridView1.RowCellStyle -= gridView1_RowCellStyle;
				}

				if (gridControl1 != null)
				{
					gridControl1.DataSource = null;
					gridControl1.MouseUp -= OnGridControlMouseUpEvent;
					gridControl1.DoubleClick -= ResultGrid_DoubleClick;
				}

				if (editButton != null) editButton.ItemClick -= edit_ItemClick;
				if (renameButton != null) renameButton.ItemClick -= rename_ItemClick;
				if (saveAsButton != null) saveAsButton.ItemClick -= saveAs_ItemClick;
				if (removeButton != null) removeButton.ItemClick -= remove_ItemClick;
				if (swapButton != null) swapButton.ItemClick -= swap_ItemClick;
				if (toggleButton != null) toggleButton.ItemClick -= toggle_ItemClick;
				if (saveAverageButton != null) saveAverageButton.ItemClick -= saveAverageSample_ItemClick;
				if (copyButton != null) copyButton.ItemClick -= copy_ItemClick;
				if (editCategoryButton != null) editCategoryButton.ItemClick -= editCategory_ItemClick;
				if (printButton != null) printButton.ItemClick -= print_ItemClick;
				if (reportButton != null) reportButton.ItemClick -= report_ItemClick;
				if (reportButtonOption1 != null) reportButtonOption1.ItemClick -= reportOption1_ItemClick;
				if (reportButtonOption2 != null) reportButtonOption2.ItemClick -= reportOption2_ItemClick;
				if (miCustomize != null) miCustomize.Click -= miCustomize_Click;
			}

			base.Dispose(disposing);
		}

		private void DisposeGlossColumn()
		{
			if (glossColumn?.ColumnEdit != null)
			{
				glossColumn.ColumnEdit.Enter -= OnGlossColumnEditEnter;
				glossColumn.ColumnEdit.Leave -= OnGlossColumnEditLeave;
			}
		}

		public void SetQCControl(QCControl newQcControl)
		{
			qcControl = newQcControl;
		}

		private void SortGrid()
		{
			if (Job != null)
			{
				string sortOrder = Job.SortOrder;

				if (!String.IsNullOrEmpty(sortOrder))
				{
					ColumnSortOrder colSortOrder = ColumnSortOrder.Ascending;
					string[] splitArray = sortOrder.Split(';');
					string colFieldName = splitArray[0];

					if (splitArray[1] == ColumnSortOrder.Ascending.ToString())
					{
						colSortOrder = ColumnSortOrder.Ascending;
					}
					if (splitArray[1] == ColumnSortOrder.Descending.ToString())
					{
						colSortOrder = ColumnSortOrder.Descending;
					}

					gridView1.SortInfo.ClearAndAddRange(new[] { new GridColumnSortInfo(gridView1.Columns[colFieldName], colSortOrder) });
				}
			}
		}

		public void SetQCSummaryControl(QCSummaryControl newQcSummaryControl)
		{
			qcSummaryControl = newQcSummaryControl;
			gridView1.Columns["ColorPreview"].Visible = false;
			gridView1.Columns["Nr"].Visible = true;
			gridView1.Columns["BreakdownLevel"].Visible = true;
			gridView1.Columns["ColorPreviewStandard"].Visible = true;
			gridView1.Columns["Nr"].VisibleIndex = 3;
			gridView1.Columns["BreakdownLevel"].VisibleIndex = 0;
			gridView1.Columns["ColorPreviewStandard"].VisibleIndex = 1;
		}

		private void ResultGrid_DoubleClick(object sender, EventArgs e)
		{
			DXMouseEventArgs mouseInfo = DXMouseEventArgs.GetMouseArgs((MouseEventArgs)e);
			if (mouseInfo.Handled)
				return;

			Point pt = gridView1.GridControl.PointToClient(Control.MousePosition);

			GridHitInfo info = gridView1.CalcHitInfo(pt);

			// check whether right cell is clicked
			if (!info.InRow && !info.InRowCell)
				return;

			// extract the selected row
			ResultGridData selectedRowData = GetSelectedRow();

			if (selectedRowData == null)
				return;

			if (qcControl == null && qcSummaryControl == null)
			{
				Cursor = Cursors.WaitCursor;
				var qcMainForm = new QCMainForm();
				qcMainForm.BO = selectedRowData.ResultSequenceLine.Job;
				if (ParentForm == null)
				{
					throw new Exception("Parent From is null!");
				}
				qcMainForm.MyShow();
				Cursor = Cursors.Default;
				return;
			}

			if (qcSummaryControl != null)
			{
				ISample sampleOfSelectedRow = selectedRowData.ResultSequenceLine.DependentStandard;

				qcSummaryControl.ChangeTab(sampleOfSelectedRow.OID);
				return;
			}

			IResultSequence selectedResult = selectedRowData.ResultSequenceLine.ResultSequence;

			var isStandard = false;
			ISample sample;
			if (qcControl == null)
			{
				throw new Exception("QCControl is null!");
			}
			if (selectedResult == null)
			{
				// Don't perform a double click action when in measure standards mode for a non-active pseudo standard.
				// Otherwise, ctor's who do not want to measure standards are able to edit the displayed spectrum.
				if (qcControl.QCData.Job != null && !qcControl.QCData.Job.MeasureStandard)
				{
					return;
				}
				// No result here? Get the standard!
				sample = selectedRowData.ResultSequenceLine.DependentStandard;
				isStandard = true;
			}
			else
			{
				// Don't perform a double click action while processing results and results are uneditable.
				// Otherwise, ctor's who do not want to process results are able to edit the displayed spectrum.
				if (qcControl.QCData.Job != null && !qcControl.QCData.Job.AllowEditSamples)
				{
					return;
				}
				sample = selectedResult.PhysicalSample;
			}

			if (sample != null)
			{
				// this is only allowed if there is a meascoll
				if (sample.SampleType == SAMPLE_TYPE.SampleMeasCollectionSingle)
				{
					if (qcControl?.QCData?.Job != null && !sample.GetHasSpectrumMeasCollection(qcControl.QCData.Job.Slot))
					{
						// We need a measurement collection first!!!
						MeasureSample(sample);
					}
					else
					{
						var standardDefForm = new StandardDefForm();
						standardDefForm.ShowControls(true, isStandard, false,
													 false, false);
						standardDefForm.Edit(sample, TRI_STATE_BOOL.FALSE);
					}
				}
				else
				{
					var standardDefForm = new StandardDefForm();
					standardDefForm.ShowControls(true, isStandard, false,
												 false, false);
					standardDefForm.Edit(sample, TRI_STATE_BOOL.FALSE);
				}

				qcControl.QCData.NeedSaving = true;
				qcControl.UpdateData();
				qcControl.UpdateSelection();
				qcControl.QCData.FireUpdateStandard();
			}
		}

		private void MeasureSample(ISample sample)
		{
			if (sample == null)
			{
				return;
			}

			var form = FindForm();
			if (form != null)
			{
				form.Cursor = Cursors.WaitCursor;
			}

			if (qcControl.CanMeasure())
			{
				var measForm = new EMeasForm
				{
					RequestMeasureType = qcControl.MeasureType,
					Design = qcControl.QCData.Job.Design,
					Standard = GetSelectedRow().ResultSequenceLine.DependentStandard,
					MinNumberOfReadings = 1,
					MaxNumberOfReadings = 1
				};

				if (!measForm.Valid)
				{
					if (form != null)
					{
						form.Cursor = Cursors.Default;
					}
					return;
				}
				DialogResult dlgresult = measForm.ShowDialog();
				measForm.Dispose();

				if (dlgresult == DialogResult.Cancel)
				{
					if (form != null)
					{
						form.Cursor = Cursors.Default;
					}
					return;
				}
				var newSamples = BusinessObject.SampleImpl.CreateSamples((SampleDS)measForm.GetAllSamples());
				foreach (ISample newSample in newSamples)
				{
					sample.CopySpectrumFrom(newSample, true);
				}
				sample.Save();
			}

			if (form != null)
			{
				form.Cursor = Cursors.Default;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList<ResultGridData> DataSource
		{
			get { return (IList<ResultGridData>)gridControl1.DataSource; }
			set
			{
				gridControl1.DataSource = value;
				gridControl1.RefreshDataSource();
				SortGrid();
				gridView1.BestFitColumns();
			}
		}

		public GridView GridView
		{
			get { return gridView1; }
		}

		public ResultGridData GetSelectedRow()
		{
			int selectedRowHandle = gridView1.FocusedRowHandle;
			int index = gridView1.GetDataSourceRowIndex(selectedRowHandle);
			if (index >= 0)
			{
				return DataSource[index];
			}

			return null;
		}

		public List<ResultGridData> GetSelectedRows()
		{
			int[] selRows = gridView1.GetSelectedRows();
			var ret = new List<ResultGridData>(selRows.Length);

			foreach (int hRow in selRows)
			{
				int index = gridView1.GetDataSourceRowIndex(hRow);
				if (index < 0)
				{
					return null;
				}

				ret.Add(DataSource[index]);
			}

			return ret;
		}

		// Used for selection of rows via external triggers -> to have automatic selection of the rows
		// in chart and in result grid. In db we have resultSequenceSequence
		public void SetSelectedRowIndex(int index)
		{
			if (index >= 0 && index < DataSource.Count)
			{
				int gridIndex = gridView1.GetRowHandle(index);
				gridView1.ClearSelection();
				gridView1.SelectRow(gridIndex);
				gridView1.FocusedRowHandle = gridIndex;
			}
		}


		public void SetSelectedRowByResultSequenceSequence(int resultSequenceSequence, Guid dependentStandardOid, ICoordCalcCondition cccOfSelected)
		{
			IList<int> indicesWhereDependentStandardMatches = new List<int>();
			var indexForAppropriateCCC = -1;

			for (int i = 0; i < DataSource.Count; i++)
			{
				var currentResult = DataSource[i];

				if (currentResult.ResultSequenceLine?.ResultSequence == null)
					continue;
				if (resultSequenceSequence == currentResult.ResultSequenceLine.ResultSequence.Sequence)
				{
					indexForAppropriateCCC = i;

					if (Equals(currentResult.ResultSequenceLine.CoordCalcCondition, cccOfSelected) || currentResult.ResultSequenceLine.CoordCalcCondition !=null && cccOfSelected != null && currentResult.ResultSequenceLine.CoordCalcCondition.DisplayString == cccOfSelected.DisplayString)
					{
						if (currentResult.ResultSequenceLine.DependentStandard.OID.Equals(dependentStandardOid))
						{
							indicesWhereDependentStandardMatches.Add(i);
						}
					}
				}
			}

			if (indicesWhereDependentStandardMatches.Count > 0)
			{
				SetSelectedRowIndex(indicesWhereDependentStandardMatches[0]);
			}
			else if (indexForAppropriateCCC >= 0)
			{
				SetSelectedRowIndex(indexForAppropriateCCC);
			}
			else
			{
				Log?.Warn("selected in chart but not found in ");
			}
		}

		private static void InitializeBarButtonItemVisibilityAndEnableState(BarButtonItem button, bool hasRelatedColibriPermission)
		{
			button.Enabled = hasRelatedColibriPermission;
			button.Visibility = hasRelatedColibriPermission ? BarItemVisibility.Always : BarItemVisibility.Never;
		}

		private BarButtonItem AddPopupMenu(string name, ItemClickEventHandler handler, bool hasRelatedColibriPermission)
		{
			var button = new BarButtonItem(barManager1, Literals.Instance.GetLiteral(name)) { Name = name };
			button.ItemClick += handler;

			InitializeBarButtonItemVisibilityAndEnableState(button, hasRelatedColibriPermission);

			// add the button to be managed by the manager for form hosting
			barManager1.Items.Add(button);
			popupMenu1.AddItem(button);

			return button;
		}

		private BarButtonItem AddPopupMenuReportOption(PrintSettings printSettings, ItemClickEventHandler handler, bool enabled)
		{
			var button = new BarButtonItem(barManager1, Literals.Instance.GetLiteral("REPORT_SELECTED_SAMPLE") + " " + printSettings.Name);

			if (!printSettings.Active)
			{
				InitializeBarButtonItemVisibilityAndEnableState(button, false);
				return button;
			}

			button.Name = printSettings.Name;
			button.ItemClick += handler;

			InitializeBarButtonItemVisibilityAndEnableState(button, enabled);

			// add the button to be managed by the manager for form hosting
			barManager1.Items.Add(button);
			popupMenu1.AddItem(button);

			return button;
		}

		private static void gridView1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			if (e.Column.FieldName == "ColorPreview" ||
				e.Column.FieldName == "ColorPreviewStandard")
			{
				DevExpressHelperWin.DrawColorPreview(e);
				e.Handled = true;
			}
			else if (e.DisplayText != null && e.DisplayText.Contains("\n"))
			{
				Rectangle bounds = e.Bounds;

				// Paint bounds with background color
				e.Graphics.FillRectangle(new SolidBrush(e.Appearance.BackColor), bounds);

				// Calculate where to draw the text
				int x = bounds.X;
				int y = bounds.Y;

				// Draw the text
				e.Graphics.DrawString(e.DisplayText, e.Appearance.Font, new SolidBrush(e.Appearance.ForeColor), new Point(x, y));

				e.Handled = true;
			}
		}

		public void SetDataSourceAndColumns(IList<ResultGridData> data, List<QCTableColumn> columns)
		{
			gridControl1.BeginUpdate();
			this.SuspendLayout();
			gridControl1.DataSource = null;

			AddColumns(columns, data);

			DataSource = data;
			this.ResumeLayout();
			gridControl1.EndUpdate();
		}

		public void AddColumns(List<QCTableColumn> columns)
		{
			AddColumns(columns, null);
		}

		public void AddColumns(List<QCTableColumn> columns, IList<ResultGridData> data)
		{
			gridView1.Columns.Clear();
			int index = 3;

			List<GridColumn> gridColumns = new List<GridColumn> { colorPreviewColumn, nrColumn, breakdownLevelColumn, colorPreviewStandardColumn };
			colorPreviewColumn.VisibleIndex = 0;
			nrColumn.VisibleIndex = 1;

			foreach (var item in columns)
			{
				if (!item.Visible)
					continue;

				var column = new ResultGridColumn();
				UnboundColumnType unboundColumnType = UnboundColumnType.Decimal;

				if (item.FieldName == "DATE")
				{
					unboundColumnType = UnboundColumnType.DateTime;
				}
				else if (item.FieldName == "Nr")
				{
					unboundColumnType = UnboundColumnType.Integer;
				}
				else if (data != null && data.Count > 0)
				{
					foreach (var entry in data)
					{
						if (!(entry is StandardGridData))
						{
							if (Double.IsNaN(entry.GetAttributeValue(item.FieldName)))
							{
								unboundColumnType = UnboundColumnType.String;
							}

							break;
						}
					}
				}

				if (item.FieldName == "Gloss")
				{
					DisposeGlossColumn();

					// When job is not in database (template tab), user cannot copy job. Therefore, it is necessary to edit the result
					string userGroupName = "";
					bool editingEnabled = Job == null || Job.IsNew ||
					Job.HasCurrentUserGroupAccess(false, ref userGroupName);

					column.Init(item.FieldName, index++, item.ToString(), item.ColumnDescription,
								unboundColumnType, editingEnabled);
					column.ColumnEdit = repositoryItemSpinEditGloss;
					column.ColumnEdit.Enter += OnGlossColumnEditEnter;
					column.ColumnEdit.Leave += OnGlossColumnEditLeave;
					column.ColumnEdit.DisplayFormat.FormatType = column.DisplayFormat.FormatType;
					column.ColumnEdit.DisplayFormat.FormatString = column.DisplayFormat.FormatString;
					column.ColumnEdit.EditFormat.FormatType = column.DisplayFormat.FormatType;
					column.ColumnEdit.EditFormat.FormatString = column.DisplayFormat.FormatString;
					glossColumn = column;
				}
				else
				{
					column.Init(item.FieldName, index++, item.ToString(), item.ColumnDescription,
								unboundColumnType, false);
				}

				column.SortMode = ColumnSortMode.Custom;
				gridColumns.Add(column);
			}

			gridView1.Columns.AddRange(gridColumns.ToArray());
		}

		private void OnGlossColumnEditEnter(object sender, EventArgs e)
		{
			var spinEdit = sender as SpinEdit;
			if (spinEdit == null)
			{
				return;
			}

			AllowedGlossEdit(spinEdit);
		}
		private void OnGlossColumnEditLeave(object sender, EventArgs e)
		{
			var spinEdit = sender as SpinEdit;
			if (spinEdit == null)
			{
				return;
			}

			//to prevent the active aspect of the spin edit editor from leaving, when not allowed to edit
			if (!AllowedGlossEdit(spinEdit))
			{
				return;
			}

			if (spinEdit.Value > 0 && GetSelectedRow().ResultSequenceLine.SetGloss((double)spinEdit.Value))
			{
				qcControl.QCData.NeedSaving = true;
				gridView1.RefreshData();
				qcControl.QCData.FireAcceptData(); //to update bk, pass, fail aspects ->e.g. in chart
			}
		}

		private void CancelSpinEditor(SpinEdit spinEdit)
		{
			spinEdit.Enabled = false;
			spinEdit.Properties.ReadOnly = true;
			spinEdit.ClosePopup();
		}

		private bool AllowedGlossEdit(SpinEdit spinEdit)
		{
			ResultGridData selectedRow = GetSelectedRow();
			if (selectedRow == null)
			{
				CancelSpinEditor(spinEdit);
				return false;
			}

			ISample sample = null;

			if (selectedRow is StandardGridData)
			{
				IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
				if (userState.Principal.HasColibriPermission(Permission.StandardRw) && Job != null && Job.MeasureStandard && Job.AllowEditSamples)
				{
					sample = selectedRow.ResultSequenceLine.DependentStandard;
				}
			}
			else
			{
				if (Job != null && Job.AllowEditSamples)
				{
					sample = selectedRow.ResultSequenceLine.PhysicalSample;
				}
			}

			if (sample == null)
			{
				CancelSpinEditor(spinEdit);
				return false;
			}

			//C9DSC9VALF1: forbid editing samples from other user groups
			if (!sample.IsNew && !sample.HasCurrentUserGroupAccess)
			{
				String message = String.Format(Literals.Instance.GetLiteral("EDIT_SAMPLE_DENIED"),
																   Literals.Instance.GetLiteral("SAMPLE_TYPE_" + sample.SampleType.ToString())) +
																   Environment.NewLine +
																   Literals.Instance.GetLiteral("INSUFFICIENT_GROUPACCESS") +
																   Environment.NewLine;

				MessageBoxHelper.Instance.Warning(message);
				CancelSpinEditor(spinEdit);
				gridView1.RefreshData();
				return false;
			}

			return true;
		}

		private void OnGridControlMouseUpEvent(object sender, MouseEventArgs e)
		{
			if (!e.Button.Equals(MouseButtons.Right) || gridView1.GridControl != sender)
				return;

			OpenPopupMenu();
		}

		private void OpenPopupMenu()
		{
			IJob job = qcControl?.QCData?.Job;

			if (job == null || gridView1.SelectedRowsCount < 1)
				return;

			// when it is more than one, only the delete button works
			if (gridView1.SelectedRowsCount > 1)
			{
				editButton.Enabled = false;
				renameButton.Enabled = false;
				// if the job o is open in view mode the delete button should be disabled
				removeButton.Enabled = job.AllowEditSamples;
				saveAsButton.Enabled = false;
				swapButton.Enabled = false;
				toggleButton.Enabled = job.AllowEditSamples;
				copyButton.Enabled = false;
				editCategoryButton.Enabled = false;
			}
			else
			{
				ResultGridData currentResult = GetSelectedRow();
				if (currentResult == null)
				{
					return;
				}

				if (currentResult is StandardGridData)
				{
					editButton.Enabled = job.MeasureStandard;
					renameButton.Enabled = job.MeasureStandard;
					removeButton.Enabled = job.MeasureStandard;
					saveAsButton.Enabled = true;
					swapButton.Enabled = false;
					toggleButton.Enabled = false;
					copyButton.Enabled = true;
					editCategoryButton.Enabled = false;
					//C8DSC23QAIN: Do not allow to rename a pseudo standard
					var standardSample = currentResult.ResultSequenceLine?.DependentStandard;
					if (standardSample == null || !standardSample.HasCurrentUserEditPermission())
					{
						renameButton.Enabled = false;
					}

					editButton.Caption = Literals.Instance.GetLiteral("VIEW");
					printButton.Caption = string.Format(LiteralsResx.PrintSelected0, CustomizedLiterals.Standard);
					string reportSelected = string.Format(LiteralsResx.ReportSelected0, CustomizedLiterals.Standard);
					reportButton.Caption = reportSelected;
					reportButtonOption1.Caption = reportSelected + " " + UserSettings.Instance.GetPrintSettingsQcReportOption1(SelratiaPersistenceManager.Instance.ConnectionString).Name;
					reportButtonOption2.Caption = reportSelected + " " + UserSettings.Instance.GetPrintSettingsQcReportOption2(SelratiaPersistenceManager.Instance.ConnectionString).Name;
				}
				else
				{
					editButton.Enabled = job.AllowEditSamples;
					renameButton.Enabled = job.AllowEditSamples;
					removeButton.Enabled = job.AllowEditSamples;
					saveAsButton.Enabled = true;
					swapButton.Enabled = job.AllowSwapStandard;
					toggleButton.Enabled = job.AllowEditSamples;
					copyButton.Enabled = true;
					editCategoryButton.Enabled = job.AllowEditSamples;
					//C8DSC23QAIN: Do not allow to rename without edit permission
					ISample sample = currentResult.ResultSequenceLine?.PhysicalSample;
					if (sample == null || !sample.HasCurrentUserEditPermission())
					{
						renameButton.Enabled = false;
					}

					editButton.Caption = Literals.Instance.GetLiteral("EDIT");
					printButton.Caption = Literals.Instance.GetLiteral("PRINT_SELECTED_SAMPLE");
					string reportSelected = Literals.Instance.GetLiteral("REPORT_SELECTED_SAMPLE");
					reportButton.Caption = reportSelected;
					reportButtonOption1.Caption = reportSelected + " " + UserSettings.Instance.GetPrintSettingsQcReportOption1(SelratiaPersistenceManager.Instance.ConnectionString).Name;
					reportButtonOption2.Caption = reportSelected + " " + UserSettings.Instance.GetPrintSettingsQcReportOption2(SelratiaPersistenceManager.Instance.ConnectionString).Name;
				}
			}

			// show the popup menu
			popupMenu1.ShowPopup(barManager1, Control.MousePosition);
		}

		private void rename_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			ResultGridData bc = GetSelectedRow();
			if (bc == null)
			{
				return;
			}

			ISample sample;
			if (bc is StandardGridData)
			{
				sample = bc.ResultSequenceLine.DependentStandard;
			}
			else
			{
				sample = bc.ResultSequenceLine.PhysicalSample;
			}

			//C9DSC9VALF1: forbid editing samples from other user groups
			if (sample != null)
			{
				String message = "";
				bool detected = false;
				if (!sample.IsNew && !sample.HasCurrentUserGroupAccess)
				{
					message = message + Literals.Instance.GetLiteral("INSUFFICIENT_GROUPACCESS") + Environment.NewLine;
					detected = true;
				}

				if (detected)
				{
					message = String.Format(Literals.Instance.GetLiteral("EDIT_SAMPLE_DENIED"),
																	   Literals.Instance.GetLiteral("SAMPLE_TYPE_" + sample.SampleType.ToString())) +
																	   Environment.NewLine + message;

					MessageBoxHelper.Instance.Warning(message);
					return;
				}
			}

			var nef = new NameEditForm((SampleDS)null, bc.ResultSequenceLine.GetName(), Guid.Empty)
			{
				IgnorePreviousFormLocation = false
			};
			nef.ShowDialog(FindForm());

			if (nef.NewName != null)
			{
				if (GetSelectedRow().ResultSequenceLine.Rename(nef.NewName))
				{
					qcControl.QCData.NeedSaving = true;
					gridView1.RefreshData();
					qcControl.QCData.FireAcceptData(); //to update Gloss aspects ->e.g. in chart
				}
			}

			nef.Dispose();
		}

		public void edit_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			qcControl.EditHighlightedItem();
		}

		public void editCategory_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			qcControl.EditCategoryOfHighlightedItem();
		}

		public void print_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			qcControl.PrintHighlightedItem();
		}

		public void report_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			qcControl.ReportHighlightedItem();
		}

		public void reportOption1_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			qcControl.ReportHighlightedItem(UserSettings.Instance.GetPrintSettingsQcReportOption1(SelratiaPersistenceManager.Instance.ConnectionString));
		}

		public void reportOption2_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			qcControl.ReportHighlightedItem(UserSettings.Instance.GetPrintSettingsQcReportOption2(SelratiaPersistenceManager.Instance.ConnectionString));
		}

		public void remove_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			qcControl.removeButton_Click();
		}

		public void swap_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			qcControl.swapButton_Click();
		}

		public void saveAs_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			var result = GetSelectedRow();
			if (result != null)
			{
				ISample sampleToSave;
				if (result.ResultSequenceLine.ResultSequence == null)
				{
					// no result here, so its a standard
					ISample standard = result.ResultSequenceLine.DependentStandard;
					sampleToSave = standard;
				}
				else
				{
					sampleToSave = result.ResultSequenceLine.ResultSequence.PhysicalSample;
				}

				if (sampleToSave != null)
				{
					sampleToSave = sampleToSave.Clone(false, true, true, false, true);
					SaveSample(sampleToSave);
				}
			}
		}

		public void saveAverageSample_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			ISlot slot = null;
			var standardCloudModel = new StandardCloudModel();
			if (GetSelectedRow() != null)
			{
				((IStandard)standardCloudModel.AverageSample).AddLimit(GetSelectedRow().ResultSequenceLine.CoordCalcCondition);
			}

			List<ResultGridData> rows = GetSelectedRows();
			bool singleStandardRow = rows.Count == 1 && rows[0].IsStandardGridData;
			IResultSequence mostRecentSampleResult = null;
			foreach (ResultGridData gridDataRow in DataSource)
			{
				IResultSequence current_seq = gridDataRow.ResultSequenceLine.ResultSequence;
				if (current_seq != null)
				{
					ISample current_sample = current_seq.PhysicalSample;
					slot = gridDataRow.ResultSequenceLine.Slot;
					if (current_sample != null)
					{
						bool use = current_seq.IsActive;

						if (!singleStandardRow)
						{
							//only active results or results which are explicitly selected should be used
							use = false;
							foreach (ResultGridData row in rows)
							{
								if (row.Sequence == gridDataRow.Sequence)
								{
									use = true;
									break;
								}
							}
						}

						if (use)  // only those results where a sample is laying underneath should be used
						{
							mostRecentSampleResult = current_seq;
							standardCloudModel.Add(current_sample, true);
						}
					}
				}
			}
			standardCloudModel.Slot = slot;

			var scf = new StandardCloudForm(standardCloudModel);
			scf.UpdateAverage();
			scf.ShowDialog();

			// was averaging desired?
			if (scf.DialogResult == DialogResult.OK)
			{
				if (scf.SaveAsStandard)
				{
					SaveSample(scf.AverageSample);
				}
				else if (mostRecentSampleResult == null)
				{
					MessageBoxHelper.Instance.Error(LiteralsResx.AverageSampleCouldNotBeAdded);
				}
				else
				{
					qcControl.Result.CreateNewSequence(scf.AverageSample);

					// set/overwrite base and substrate by the qc properties
					ISubstrate substrate = qcControl.QCData.Job.Substrate;
					if (substrate != null)
					{
						scf.AverageSample.Substrate = substrate;
					}
					IStandard whitebase = qcControl.QCData.Job.WhiteBase;
					if (whitebase != null)
					{
						scf.AverageSample.WhiteBase = whitebase;
					}

					qcControl.QCData.NeedSaving = true;
					qcControl.UpdateData();

					// focus on new sample line
					qcControl.FocusLastRow(qcControl.Result);
				}
			}

			scf.Dispose();
		}

		public void copy_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			GridColumnCollection columns = gridView1.Columns;
			var sBuilder = new System.Text.StringBuilder();

			// get column headers
			bool first = true;
			foreach (GridColumn column in columns)
			{
				if (first)
					first = false;
				else
					sBuilder.Append('\t');

				sBuilder.Append(column == colorPreviewColumn ? column.FieldName : column.Caption);
			}

			// get values
			foreach (ResultGridData row in DataSource)
			{
				sBuilder.Append(Environment.NewLine);
				first = true;
				var extended = 1;
				for (var k = 0; k < extended; k++)
				{
					// add one line of data
					foreach (GridColumn column in columns)
					{
						if (first)
							first = false;
						else
							sBuilder.Append('\t');

						String text = row.GetText(column.FieldName);
						if (text == null)
							text = " ";

						String[] splittedText = text.Split('\n');

						if (splittedText.Length > extended)
						{
							extended = splittedText.Length;
						}

						if (splittedText.Length > 1)
						{
							text = k < splittedText.Length ? splittedText[k] : " ";
						}
						sBuilder.Append(text);
					}
					if (k < extended - 1)
					{
						sBuilder.Append(Environment.NewLine);
						first = true;
					}
				}
			}
			// set clipboard data
			Clipboard.SetDataObject(sBuilder.ToString(), true);
		}

		private void SaveSample(ISample sample)
		{
			var nef = new FolderExplorerForm
			{
				ExplorerNodes = new ExplorerNode[] { new StandardFolderNode(), new CatalogFolderNode() }
			};
			nef.SetForceSelectNode();
			nef.ShowNameEdit = true;
			nef.NameEditValue = sample.Name;
			nef.ShowIDEdit = true;
			nef.IDEditValue = sample.ID;
			nef.Text = Literals.Instance.GetLiteral("SELECT_FOLDER");
			nef.EnableDetails = true;
			nef.ShowDialog();

			var node = nef.SelectedNode as FolderNode;
			if (node != null)
			{
				sample.Name = nef.NameEditValue;
				sample.ID = nef.IDEditValue;
				IFolder folder = node.Folder;
				((SampleImpl)sample).Status = SampleLifeCycleStatus.Development;
				sample.RemoveFromAllFolders();
				sample.AddToFolder(folder);
				((SampleImpl)sample).SampleType = folder.FolderType == FolderType.Catalog
										? SAMPLE_TYPE.CatalogShade
										: SAMPLE_TYPE.Standard;
				if (sample.IsIdUnique)
				{
					sample.Save();
				}
				else
				{
					DialogResult dr = MessageBoxHelper.Instance.YesNoQuestion(Literals.Instance.GetLiteral("ID_EXISTS"));
					if (dr == DialogResult.Yes)
					{
						sample.Save();
					}
				}

				OpenFoldersKeeper.Instance.SetLastSelectedItem(folder.OID,sample.OID);
			}

			nef.Dispose();
		}

		public void toggle_ItemClick(object o, ItemClickEventArgs eventArgs)
		{
			List<ResultGridData> rows = GetSelectedRows();
			if (rows == null)
				return;

			ISet<IResultSequence> doneResultsSequences = new HashSet<IResultSequence>();

			foreach (ResultGridData row in rows)
			{
				if (!(row.IsStandardGridData) &&
					doneResultsSequences.Contains(row.ResultSequenceLine.ResultSequence) == false)
				{
					row.ResultSequenceLine.ResultSequence.SetActive(!row.ResultSequenceLine.ResultSequence.IsActive, false);
					doneResultsSequences.Add(row.ResultSequenceLine.ResultSequence);
				}
			}
			qcControl.QCData.NeedSaving = true;
			gridView1.RefreshData();
		}

		public IList<Control> VisibilityControlledControls
		{
			get { return null; }
		}

		public UserControl UserControl
		{
			get { return this; }
		}

		private void gridView1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			var currentDataSource = gridView1.DataSource as IList<ResultGridData>;
			if (currentDataSource != null)
			{
				ResultGridData rowObject1 = currentDataSource[e.ListSourceRowIndex1];
				ResultGridData rowObject2 = currentDataSource[e.ListSourceRowIndex2];
				e.Handled = true;
				var comparer = new ResultGridDataComparer(
					e.Column.FieldName + ";" + e.SortOrder, true);
				e.Result = comparer.Compare(rowObject1, rowObject2);
			}
		}

		private void gridView1_StartSorting(object sender, EventArgs e)
		{
			if (qcControl?.QCData.Job == null)
				return;

			if (gridView1.SortInfo.Count > 0)
			{
				var column = gridView1.SortInfo[0].Column;
				qcControl.QCData.Job.SortOrder = column.FieldName + ";" + column.SortOrder;
			}
		}

		private void gridView1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
		{
			if (e.MenuType == GridMenuType.Column)
			{
				if (miCustomize != null)
				{
					miCustomize.Click -= miCustomize_Click;
				}
				miCustomize = GetItemByStringId(e.Menu, GridStringId.MenuCustomizeText);
				if (miCustomize != null)
				{
					miCustomize.Click += miCustomize_Click;
				}
			}
		}

		private DXMenuItem GetItemByStringId(DXPopupMenu menu, GridStringId id)
		{
			foreach (DXMenuItem item in menu.Items)
			{
				if (item.Caption == GridLocalizer.Active.GetLocalizedString(id))
				{
					return item;
				}
			}
			return null;
		}

		private void miCustomize_Click(object sender, EventArgs e)
		{
			if (qcControl.QCData.Job == null)
				return;
			qcControl.QCData.Job.SortOrder = "";
		}

		private IJob Job
		{
			get { return qcControl?.QCData?.Job; }
		}

		private void gridView1_CalcRowHeight(object sender, RowHeightEventArgs e)
		{
			int datasourceIndex = gridView1.GetDataSourceRowIndex(e.RowHandle);
			ResultGridData rowData = DataSource[datasourceIndex];

			e.RowHeight = rowData.NumberOfAngles * 14;
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ResultGrid));
			gridControl1 = new SelratiaGridControlPaging();
			gridView1 = new SelratiaGridViewPaging();
			colorPreviewColumn = new ColibriGridColumn();
			nrColumn = new ColibriGridColumn();
			breakdownLevelColumn = new ColibriGridColumn();
			colorPreviewStandardColumn = new ColibriGridColumn();
			repositoryItemSpinEditGloss = new RepositoryItemSnapSpinEdit();
			barManager1 = new BarManager(components);
			barDockControlTop = new BarDockControl();
			barDockControlBottom = new BarDockControl();
			barDockControlLeft = new BarDockControl();
			barDockControlRight = new BarDockControl();
			popupMenu1 = new PopupMenu(components);
			((ISupportInitialize)gridControl1).BeginInit();
			((ISupportInitialize)gridView1).BeginInit();
			((ISupportInitialize)repositoryItemSpinEditGloss).BeginInit();
			((ISupportInitialize)barManager1).BeginInit();
			((ISupportInitialize)popupMenu1).BeginInit();
			SuspendLayout();
			// 
			// gridControl1
			// 
			resources.ApplyResources(gridControl1, "gridControl1");
			gridControl1.MainView = gridView1;
			gridControl1.Name = "gridControl1";
			gridControl1.RepositoryItems.AddRange(new RepositoryItem[] { repositoryItemSpinEditGloss });
			gridControl1.ViewCollection.AddRange(new BaseView[] { gridView1 });
			// 
			// gridView1
			// 
			gridView1.ActiveFilterEnabled = false;
			gridView1.BorderStyle = BorderStyles.NoBorder;
			gridView1.Columns.AddRange(new GridColumn[] { colorPreviewColumn, nrColumn, breakdownLevelColumn, colorPreviewStandardColumn });
			gridView1.FocusRectStyle = DrawFocusRectStyle.RowFocus;
			gridView1.GridControl = gridControl1;
			gridView1.Name = "gridView1";
			gridView1.OptionsCustomization.AllowRowSizing = true;
			gridView1.OptionsSelection.MultiSelect = true;
			gridView1.OptionsSelection.UseIndicatorForSelection = false;
			gridView1.OptionsView.EnableAppearanceEvenRow = true;
			gridView1.OptionsView.EnableAppearanceOddRow = true;
			gridView1.OptionsView.RowAutoHeight = true;
			gridView1.OptionsView.ShowGroupPanel = false;
			gridView1.OptionsView.ShowHorizontalLines = DefaultBoolean.False;
			gridView1.OptionsView.ShowIndicator = false;
			gridView1.OptionsView.ShowVerticalLines = DefaultBoolean.False;
			gridView1.PagingCurrentPage = 1;
			gridView1.PagingMaxRecords = 0;
			gridView1.PagingTakeRecords = 0;
			gridView1.CalcRowHeight += gridView1_CalcRowHeight;
			gridView1.StartSorting += gridView1_StartSorting;
			gridView1.CustomColumnSort += gridView1_CustomColumnSort;
			gridView1.CustomColumnDisplayText += gridView1_CustomColumnDisplayText;
			// 
			// colorPreviewColumn
			// 
			colorPreviewColumn.FieldName = "ColorPreview";
			colorPreviewColumn.Name = "colorPreviewColumn";
			colorPreviewColumn.OptionsColumn.AllowEdit = false;
			colorPreviewColumn.OptionsColumn.AllowFocus = false;
			colorPreviewColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
			colorPreviewColumn.OptionsColumn.AllowIncrementalSearch = false;
			colorPreviewColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
			colorPreviewColumn.OptionsColumn.AllowMove = false;
			colorPreviewColumn.OptionsColumn.AllowSize = false;
			colorPreviewColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
			colorPreviewColumn.OptionsColumn.FixedWidth = true;
			colorPreviewColumn.OptionsColumn.ReadOnly = true;
			colorPreviewColumn.OptionsColumn.ShowCaption = false;
			colorPreviewColumn.OptionsFilter.AllowAutoFilter = false;
			colorPreviewColumn.OptionsFilter.AllowFilter = false;
			resources.ApplyResources(colorPreviewColumn, "colorPreviewColumn");
			// 
			// nrColumn
			// 
			resources.ApplyResources(nrColumn, "nrColumn");
			nrColumn.FieldName = "Nr";
			nrColumn.Name = "nrColumn";
			nrColumn.OptionsColumn.AllowEdit = false;
			nrColumn.OptionsColumn.AllowFocus = false;
			nrColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
			nrColumn.OptionsColumn.AllowSort = DefaultBoolean.True;
			nrColumn.OptionsColumn.FixedWidth = true;
			nrColumn.OptionsColumn.ReadOnly = true;
			nrColumn.SortMode = ColumnSortMode.Custom;
			nrColumn.UnboundType = UnboundColumnType.Integer;
			// 
			// breakdownLevelColumn
			// 
			resources.ApplyResources(breakdownLevelColumn, "breakdownLevelColumn");
			breakdownLevelColumn.FieldName = "BreakdownLevel";
			breakdownLevelColumn.Name = "breakdownLevelColumn";
			breakdownLevelColumn.OptionsFilter.AllowAutoFilter = false;
			breakdownLevelColumn.OptionsFilter.AllowFilter = false;
			// 
			// colorPreviewStandardColumn
			// 
			resources.ApplyResources(colorPreviewStandardColumn, "colorPreviewStandardColumn");
			colorPreviewStandardColumn.FieldName = "ColorPreviewStandard";
			colorPreviewStandardColumn.Name = "colorPreviewStandardColumn";
			colorPreviewStandardColumn.OptionsFilter.AllowAutoFilter = false;
			colorPreviewStandardColumn.OptionsFilter.AllowFilter = false;
			// 
			// repositoryItemSpinEditGloss
			// 
			resources.ApplyResources(repositoryItemSpinEditGloss, "repositoryItemSpinEditGloss");
			repositoryItemSpinEditGloss.Buttons.AddRange(new EditorButton[] { new EditorButton() });
			repositoryItemSpinEditGloss.DisplayFormat.FormatString = "f2";
			repositoryItemSpinEditGloss.DisplayFormat.FormatType = FormatType.Numeric;
			repositoryItemSpinEditGloss.EditFormat.FormatString = "f2";
			repositoryItemSpinEditGloss.EditFormat.FormatType = FormatType.Numeric;
			repositoryItemSpinEditGloss.IsFloatValue = false;
			repositoryItemSpinEditGloss.Mask.EditMask = resources.GetString("repositoryItemSpinEditGloss.Mask.EditMask");
			repositoryItemSpinEditGloss.MaxValue = new decimal(new int[] { int.MaxValue, 0, 0, 0 });
			repositoryItemSpinEditGloss.Name = "repositoryItemSpinEditGloss";
			// 
			// barManager1
			// 
			barManager1.DockControls.Add(barDockControlTop);
			barManager1.DockControls.Add(barDockControlBottom);
			barManager1.DockControls.Add(barDockControlLeft);
			barManager1.DockControls.Add(barDockControlRight);
			barManager1.Form = this;
			// 
			// barDockControlTop
			// 
			barDockControlTop.CausesValidation = false;
			resources.ApplyResources(barDockControlTop, "barDockControlTop");
			barDockControlTop.Manager = barManager1;
			// 
			// barDockControlBottom
			// 
			barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
			barDockControlBottom.Manager = barManager1;
			// 
			// barDockControlLeft
			// 
			barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
			barDockControlLeft.Manager = barManager1;
			// 
			// barDockControlRight
			// 
			barDockControlRight.CausesValidation = false;
			resources.ApplyResources(barDockControlRight, "barDockControlRight");
			barDockControlRight.Manager = barManager1;
			// 
			// popupMenu1
			// 
			popupMenu1.Manager = barManager1;
			popupMenu1.Name = "popupMenu1";
			// 
			// ResultGrid
			// 
			AutoScaleMode = AutoScaleMode.None;
			Controls.Add(gridControl1);
			Controls.Add(barDockControlLeft);
			Controls.Add(barDockControlRight);
			Controls.Add(barDockControlBottom);
			Controls.Add(barDockControlTop);
			Name = "ResultGrid";
			resources.ApplyResources(this, "$this");
			((ISupportInitialize)gridControl1).EndInit();
			((ISupportInitialize)gridView1).EndInit();
			((ISupportInitialize)repositoryItemSpinEditGloss).EndInit();
			((ISupportInitialize)barManager1).EndInit();
			((ISupportInitialize)popupMenu1).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
