/*
 * Hosts a DevExpress grid bound to a BindingList of ISample, so adding to or clearing that list
 * refreshes the rows. Selection queries turn the view's row handles into list indexes through
 * GetDataSourceRowIndex, because the view's row order need not match the list order. Removal is
 * delegated: a click in the remove-button column hands that row's sample to the ISampleRemover set
 * beforehand. A separate formatter turns a value into a sample type literal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Domain;
using Selratia.Services.SampleUtils;
using Selratia.Biz.Interfaces.Windows;
using Constants = Selratia.Domain.Constants;

namespace Selratia.XtraGrid
{
	
	public partial class SampleGrid : DevExpress.XtraEditors.XtraUserControl, INavigationBarControl, IReadOnly
	{
		/// <summary>
		/// The constructor binds the grid to this list, and every add and clear goes through it, so
		/// the grid always shows its current content.
		/// </summary>
		readonly BindingList<ISample> dataSource = new BindingList<ISample>();
		public SampleGrid()
		{
			InitializeComponent();
			grid.DataSource = dataSource;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowRemoveButton
		{
			set
			{
				removeRowColumn.Visible = value;
			}
		}
		
		public DevExpress.XtraGrid.Views.Grid.GridView GridView
		{
			get
			{
				return gridView;
			}
		}

		public void UpdateVisibility()
		{

		}

		bool readOnly = false;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ReadOnly 
		{
			get
			{
				return readOnly;
			}
			set
			{
				// Read-only disables the whole control, so selection and the remove button stop
				// responding as well.
				this.Enabled = !value;
				this.readOnly = value;
			}
		}

		/// <summary>
		/// Stays null until SetSampleRemover is called, and while it is null, clicks on the remove
		/// column are ignored.
		/// </summary>
		ISampleRemover sampleRemover = null;

		public void SetSampleRemover(ISampleRemover sampleRemover)
		{
			this.sampleRemover = sampleRemover;
		}


		public void Clear()
		{
			dataSource.Clear();
		}

		/// <summary>
		/// Replaces the rows. The enumerator must yield ISample items, or the cast in AddData
		/// throws an InvalidCastException partway through, leaving only the rows added before it.
		/// </summary>
		public void SetData(IEnumerator en)
		{
			this.Clear();
			this.AddData(en);
		}

		public void AddData(IEnumerator en)
		{
			while (en.MoveNext())
				this.AddSample((ISample)en.Current);
		}

		public void AddSample(ISample sample)
		{
			dataSource.Add(sample);
		}


		public ISample SelectedSample
		{
			get
			{
				// Returns only the first selected row, or null when nothing is selected.
				int[] selectedRows = gridView.GetSelectedRows();
				foreach (int v in selectedRows)
				{
					int rowIndex = gridView.GetDataSourceRowIndex(v);
					return (ISample)dataSource[rowIndex];
				}
				return null;
			}
		}

		public List<ISample> SelectedSampleList
		{
			get
			{
				List<ISample> result = new List<ISample>();
				int[] selectedRows = gridView.GetSelectedRows();
				foreach (int v in selectedRows)
				{
					int rowIndex = gridView.GetDataSourceRowIndex(v);
					result.Add((ISample)dataSource[rowIndex]);
				}
				return result;
			}
		}

		public void SetSelectedSample(ISample selected)
		{
			// Matches by OID, not by reference, and focuses the first match. rowIndex counts list
			// positions, which GetRowHandle turns into a view handle; when nothing matches, the
			// focus is left unchanged.
			int rowIndex = 0;
			foreach (ISample sa in dataSource)
			{
                if(sa.OID == selected.OID)
				{
					gridView.FocusedRowHandle = gridView.GetRowHandle(rowIndex);
					return;
				}
				rowIndex++;
            }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex
		{
			get
			{
				// Returns the list index of the first selected row, or 0 when nothing is selected,
				// so an empty selection reads the same as the first row.
				int[] selectedRows = gridView.GetSelectedRows();
				foreach (int v in selectedRows)
				{
					return gridView.GetDataSourceRowIndex(v);
				}
				return 0;
			}
			
			set
			{
				// Values at or past the list count are ignored.
				if (value < dataSource.Count)
				{
					gridView.FocusedRowHandle = gridView.GetRowHandle(value);
				}
			}
		}

		private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		{
			if(e.Column.Name == this.colorPreviewColumn.Name)
			{
				C5.Windows.Utils.DevExpressHelperWin.DrawColorPreview(e);
			}
		}

		private void gridView1_MouseUp(object sender, MouseEventArgs e)
		{
			if (sampleRemover == null) return;
			DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
			DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo = view.CalcHitInfo(e.Location);
			if (sender == null || hitInfo == null || hitInfo.Column == null || hitInfo.Column.Name == null) return;
			// Only a click inside a cell of the remove column starts a removal, and negative row
			// handles are skipped.
			if (hitInfo.InRowCell && hitInfo.Column == removeRowColumn)
			{
				if (hitInfo.RowHandle >= 0)
				{
					int rowIndex = gridView.GetDataSourceRowIndex(hitInfo.RowHandle);
					// The list here is not changed; whether the row disappears depends on what the
					// remover does.
					sampleRemover.RemoveSample(dataSource[rowIndex]);
				}
			}
		}

		public DevExpress.XtraGrid.GridControl Grid
		{
			get
			{
				return grid;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowMultiSelection
		{
			get
			{
				return gridView.OptionsSelection.MultiSelect;
			}
			set
			{
				gridView.OptionsSelection.MultiSelect = value;
			}
		}

		public IList<Control> VisibilityControlledControls => null;

		public UserControl UserControl => this;
	}

	/// <summary>
	/// Formats any value as a sample type literal. GetFormat returns this object for every
	/// requested type, and Format ignores the format string and the provider.
	/// </summary>
	public class SampleTypeFormatter: IFormatProvider, ICustomFormatter
	{
		public object GetFormat(Type type)
		{
			return this;
		}

		private static readonly SampleTypeFormatter StaticSampleTypeFormatter = new SampleTypeFormatter();

		public static string Format(object arg)
		{
			return StaticSampleTypeFormatter.Format(null, arg, null);
		}

		public string Format(string formatString, object arg, IFormatProvider formatProvider)
		{
			// Enum.ToObject throws when arg is null or is not an integral or enum value.
			Constants.SAMPLE_TYPE doBaseType = (Constants.SAMPLE_TYPE)Enum.ToObject(typeof(Constants.SAMPLE_TYPE), arg);
			return new SampleTypeHelper().GetSampleTypeLiteral(doBaseType);
		}
	}
}
