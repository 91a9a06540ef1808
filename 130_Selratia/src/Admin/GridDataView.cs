/*
 * Lets code fix a permanent restriction while a grid sets its own filter on top. InternalRowFilter
 * holds the code's part and RowFilter holds the grid's part. The two are joined into the base
 * filter the view applies. RowFilter's getter returns only the grid's part, so the grid never
 * reads or overwrites the internal restriction.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selratia.Admin
{
	public class GridDataView : DataView
	{
		private string gridFilter = string.Empty;
		private string internalFilter = string.Empty;

		public GridDataView()
		{
		}

		public GridDataView(DataTable table)
			: base(table)
		{
		}

		/// <summary>
		/// Null becomes empty and spaces are trimmed, so equal filters do not cause recomposition.
		/// </summary>
		private string CheckFilterString(string filter)
		{
			if ( filter == null )
			{
				return string.Empty;
			}
			
			return filter.Trim();
		}

		public override string RowFilter
		{
			get
			{
				return gridFilter;
			}

			set
			{
				value = CheckFilterString(value);
				if (gridFilter != value)
				{
					gridFilter = value;
					ComposeFilter();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string InternalRowFilter
		{
			get
			{
				return internalFilter;
			}

			set
			{
				value = CheckFilterString(value);
				if (internalFilter != value)
				{
					internalFilter = value;
					ComposeFilter();
				}
			}
		}

		public string RealRowFilter
		{
			get
			{
				return base.RowFilter;
			}
		}

		/// <summary>
		/// With internal "A='1'" and grid "B&gt;2", the result is "(A='1') AND (B&gt;2)"; if either
		/// is empty, plain joining yields just the other.
		/// </summary>
		private void ComposeFilter()
		{
			if (internalFilter != string.Empty && gridFilter != string.Empty)
			{
				base.RowFilter = String.Format("({0}) AND ({1})", internalFilter, gridFilter);
			}
			else
			{
				base.RowFilter = internalFilter + gridFilter;
			}
		}

		private void InitializeComponent()
		{
			((ISupportInitialize)(this)).BeginInit();
			((ISupportInitialize)(this)).EndInit();
		}
	}
}
