/*
 * Grid navigator for a paging grid that holds the paging control and view and reports their
 * current page and page count. It also caches the last shown text, page and page count, so the
 * text view info can tell when the paging state has changed. It creates custom buttons, and those
 * lead to the view info that renders the page text.
 */
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors.ViewInfo;

namespace Selratia.XtraGrid
{
	public class ColibriControlNavigator : GridControlNavigator
	{		
		private string currentText;
		private int currentPage;
		private int maxPages;

		private readonly SelratiaGridViewPaging gridView;
		private readonly SelratiaGridControlPaging gridControl;
		
		/// <summary>
		/// With no paging view, as after the parameterless constructor, both grid getters fall back
		/// to 1.
		/// </summary>
		public int GridCurrentPage
		{
			get
			{
				return gridView != null ? this.gridView.PagingCurrentPage : 1;
			}
		}

		public int GridMaxPages
		{
			get
			{
				return gridView != null ? this.gridView.PagingMaxPages : 1;
			}
		}

		public SpinEdit ResultPageSpinEdit
		{
			get { return this.gridControl?.ResultPageSpinEdit; }
		}

		/// <summary>
		/// These three cached values are hidden from designer serialization;
		/// ColibriNavigatorTextViewInfo compares them with the grid values to decide whether to
		/// rebuild the text.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string NavText
		{
			get
			{
				return currentText;
			}
			set
			{
				currentText = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int NavPage
		{
			get
			{
				return currentPage;
			}
			set
			{
				currentPage = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int NavMaxPages
		{
			get
			{
				return maxPages;
			}
			set
			{
				maxPages = value;
			}
		}

		public ColibriControlNavigator()
			: this(null, null)
		{ }
		
		public ColibriControlNavigator(SelratiaGridControlPaging gridControlPaging, SelratiaGridViewPaging gridViewPaging)
			: base(gridControlPaging)
		{
			this.gridView = gridViewPaging;
			this.gridControl = gridControlPaging;
		}

		protected override NavigatorButtonsBase CreateButtons()
		{
			return new ColibriControlNavigatorButtons(this);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new NavigatorCustomButtons CustomButtons
		{
			get
			{
				return base.CustomButtons;
			}
		}
	}
}
