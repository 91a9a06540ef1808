/*
 * Grid view that keeps paging state (current page, total records, page size), derives the page
 * count from it and enables navigator buttons by page position. Setting any of the three inputs to
 * a new value recomputes the page count. Reading PagingMaxPages also recomputes it while it is
 * below 2.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using System;
using System.ComponentModel;

namespace Selratia.XtraGrid
{
    public class SelratiaGridViewPaging : SelratiaGridView
    {
        public SelratiaGridViewPaging() : this(null) { }

        /// <summary>
        /// The current page starts at 1 and the other fields start at 0, which yields one page.
        /// </summary>
        private int pagingCurrentPage = 1, pagingMaxRecords, pagingTakeRecords, pagingMaxPages;

        public SelratiaGridViewPaging(DevExpress.XtraGrid.GridControl grid) : base(grid) {}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PagingCurrentPage
        {
            get => pagingCurrentPage;
            set
            {
                if (pagingCurrentPage != value)
                {
                    pagingCurrentPage = value;
                    CalcPagingMaxPages();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PagingMaxRecords
        {
            get => pagingMaxRecords;
            set
            {
                if (pagingMaxRecords != value)
                {
                    pagingMaxRecords = value;
                    CalcPagingMaxPages();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PagingTakeRecords
        {
            get => pagingTakeRecords;
            set
            {
                if (pagingTakeRecords != value)
                {
                    pagingTakeRecords = value;
                    CalcPagingMaxPages();
                }
            }
        }

        public int PagingMaxPages
        {
            get
            {
                if (pagingMaxPages < 2)
                {
                    // A value under 2 is recomputed on read, which covers the initial 0.
                    CalcPagingMaxPages();
                }
                return pagingMaxPages;
            }
        }

        private void CalcPagingMaxPages()
        {
            // A total that does not exceed the page size means one page; this also covers 0
            // records with a page size of 0.
            if(pagingMaxRecords <= pagingTakeRecords)
            {
                pagingMaxPages = 1;
                return;
            }

            // A page size of zero or less, with records above it, counts as one page.
            double cnt = pagingTakeRecords > 0 ? (double)pagingMaxRecords / pagingTakeRecords : 1;
            // The ratio is rounded up: 25 records at 10 per page give 2.5 and so 3 pages, while 20
            // at 10 give exactly 2.
            pagingMaxPages = Math.Abs(cnt % 1) < 0 ? (int)Math.Floor(cnt) : (int)Math.Ceiling(cnt);
            // Guarantees at least one page.
            pagingMaxPages = pagingMaxPages > 0 ? pagingMaxPages : 1;
        }

        protected override bool IsNavigatorActionEnabled(NavigatorButtonType type)
        {
            // Example: on page 3 of 3, First and Prev are enabled and Next and Last are disabled.
            if(type == NavigatorButtonType.First || type == NavigatorButtonType.Prev)
            {
                return PagingCurrentPage > 1;
            }
            else
                if(type == NavigatorButtonType.Last || type == NavigatorButtonType.Next)
                {
                    return PagingCurrentPage < PagingMaxPages;
                }
                else
                    if(type == NavigatorButtonType.EndEdit)
                    {
                        // EndEdit is enabled only when there is more than one page.
                        return PagingMaxPages > 1;
                    }

            return base.IsNavigatorActionEnabled(type);
        }
    }
}
