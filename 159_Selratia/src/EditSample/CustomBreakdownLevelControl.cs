/*
 * Shows an editable grid of custom breakdown-level limits for one delta type and returns the
 * edited rows. The constructor fills a single list, either from the given limits or from the
 * standard's defined breakdown levels, and binds that list directly to the grid. The context menu
 * adds empty rows to the list or deletes the focused row through the view. The column layout
 * depends on whether the limit uses explicit inner limits and whether the delta type is
 * only-positive. Reading CustomBreakdownLimits sorts the same list and, if needed, derives the
 * inner limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selratia.Biz.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.EditSample
{
    public partial class CustomBreakdownLevelControl : XtraUserControl
    {
        private readonly ICustomBreakdownLevelLimitFactory customBreakdownLevelLimitFactory;
        private readonly ILimit limit;
        /// <summary>
        /// This list is the grid's data source, so grid edits and menu additions go straight into
        /// it, and the CustomBreakdownLimits getter reorders it in place.
        /// </summary>
        private readonly List<ICustomBreakdownLimit> limits = new List<ICustomBreakdownLimit>();
        private DXMenuItem[] menuItems;

        /// <summary>
        /// With a null limit and no initial limits the list starts empty and the inner-limit
        /// columns stay hidden.
        /// </summary>
        public CustomBreakdownLevelControl() : this(null!, null!, null!, (DELTA_TYPE)(-1))
        {
        }

        public CustomBreakdownLevelControl(
            IReadOnlyCollection<ICustomBreakdownLimit> initialLimits,
            ILimit limit,
            ICustomBreakdownLevelLimitFactory customBreakdownLevelLimitFactory,
            DELTA_TYPE                        deltaType)
        {
            // Must run first, because it creates the label and the grid used in the steps below.
            InitializeComponent();
            InitializeMenuItems();
            gridControlCustomBreakdownLevelLimit.Tag = "NoStateRestauration";
            // Set before GetTitle, whose switch reads DeltaType.
            DeltaType                                = deltaType;
            this.limit                               = limit;
            string title = this.GetTitle();
            labelControlCustomBreakdownLevel.Text = title;

            this.customBreakdownLevelLimitFactory = customBreakdownLevelLimitFactory ;

            // Non-empty initial limits take precedence; otherwise each defined breakdown level
            // gets default limits of -3, -2, 2 and 3 for Lower, LowerInner, UpperInner and Upper.
            if (initialLimits != null && initialLimits.Count > 0)
            {
                this.limits.AddRange(initialLimits);
            }
            else if (limit != null)
            {
                foreach (double newBreakdownLevel in limit.Standard.DefinedBreakdownLevels)
                {
                    this.limits.Add(
                        customBreakdownLevelLimitFactory.Create(
                            newBreakdownLevel,
                            -3.0,
                            -2.0,
                            2.0,
                            3.0));
                }
            }

            this.gridControlCustomBreakdownLevelLimit.DataSource = this.limits;
            // Column visibility is applied here and again in the Load handler.
            this.SetLimitByDeltaType();
        }

        public DELTA_TYPE DeltaType { get; }

        public List<ICustomBreakdownLimit> CustomBreakdownLimits
        {
            get
            {
                // An empty list yields null, not an empty list.
                if (limits.Count <= 0)
                {
                    return null;
                }
                
                // Sorts by breakdown level, highest first, then refills the same list object so
                // the grid's data source keeps the new order.
                var tmp = limits.OrderByDescending(d => d.Breakdownlevel).ToList();
                limits.Clear();

                foreach (var limit in tmp)
                {
                    // Without explicit inner limits, any typed inner values are overwritten with
                    // values derived from BorderlinePercent. For example, at 80 percent the factor
                    // is 0.2, so Lower -3 gives LowerInner -3 + 0.6 = -2.4 and Upper 3 gives
                    // UpperInner 3 - 0.6 = 2.4.
                    if (! this.limit.UseExplicitInnerLimits)
                    {
                        double factor = 1.0 - (this.limit.BorderlinePercent / 100.0);
                        limit.LowerInner = limit.Lower + (Math.Abs(limit.Lower) * factor);
                        limit.UpperInner = limit.Upper - (Math.Abs(limit.Upper) * factor);
                    }
                    limits.Add(limit);
                }

                return limits;
            }
        }

        /// <summary>
        /// Any delta type without a case here gets "?" as the label text.
        /// </summary>
        private string GetTitle() => DeltaType switch
        {
            DELTA_TYPE.DotGain           => LiteralsResx.TVI,
            DELTA_TYPE.SpotColorToneValueIncrease => LiteralsResx.DeltaDescription_SpotColorToneValueIncrease,
            DELTA_TYPE.DeltaSpotColorToneValue => LiteralsResx.DeltaDescription_DeltaSpotColorToneValue,
            DELTA_TYPE.ToneSpread            => LiteralsResx.DeltaDescription_ToneSpread,
            _                        => "?"
        };

        /// <summary>
        /// The same two item instances are added to the menu each time it opens.
        /// </summary>
        private void InitializeMenuItems()
        {
            DXMenuItem itemAdd    = new DXMenuItem(LiteralsResx.ADD, ItemAdd_Click);
            DXMenuItem itemDelete = new DXMenuItem(LiteralsResx.DELETE, ItemDelete_Click);
            this.menuItems = new[] { itemAdd, itemDelete };
        }

        private void gridViewCustomBreakdownLevelLimit_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Column header clicks get no added items.
            if (e.HitInfo.InColumn)
            {
                return;
            }

            GridView view = sender as GridView;

            if (view != null)
            {
                // Focusing the clicked row makes Delete act on the row under the cursor.
                view.FocusedRowHandle = e.HitInfo.RowHandle;
                if (e.Menu == null)
                {
                    e.Menu                = new GridViewMenu(view);
                }
            }

            foreach (DXMenuItem itemMenu in this.menuItems)
            {
                e.Menu.Items.Add(itemMenu);
            }
        }

        private void ItemAdd_Click(object sender, EventArgs e)
        {
            // List<T> raises no change notifications, so the add is wrapped in a data update to
            // make the grid reload the list.
            this.gridViewCustomBreakdownLevelLimit.BeginDataUpdate();
            this.limits.Add(this.customBreakdownLevelLimitFactory.CreateEmpty());
            this.gridViewCustomBreakdownLevelLimit.EndDataUpdate();
        }

        private void ItemDelete_Click(object sender, EventArgs e)
        {
            // Deleting through the view removes the row from the bound list.
            this.gridViewCustomBreakdownLevelLimit.DeleteRow(this.gridViewCustomBreakdownLevelLimit.FocusedRowHandle);
        }

        public void SetVisibleColumns(bool showInnerLimits)
        {
            // Only the first limit identifier for the delta type is checked; if there is none, the
            // limit is treated as not only-positive and the lower columns stay visible.
            LimitIdentifier limitIdentifier = LimitIdentifier.FromDeltaTypeOrDefault(this.DeltaType)?.FirstOrDefault();
            var isToneValue = limitIdentifier?.LimitType == LimitType.OnlyPositive;

            this.gridColumnLower.Visible = !isToneValue;
            this.gridColumnLowerInner.Visible = showInnerLimits && !isToneValue;
            this.gridColumnUpperInner.Visible = showInnerLimits;
            this.gridColumnUpper.Visible = true;

            // Breakdownlevel keeps index 0, and the visible columns after it are numbered
            // consecutively from 1.
            if (showInnerLimits)
            {
                if (isToneValue)
                {
                    this.gridColumnUpperInner.VisibleIndex = 1;
                    this.gridColumnUpper.VisibleIndex = 2;
                }
                else
                {
                    this.gridColumnLower.VisibleIndex = 1;
                    this.gridColumnLowerInner.VisibleIndex = 2;
                    this.gridColumnUpperInner.VisibleIndex = 3;
                    this.gridColumnUpper.VisibleIndex = 4;
                }
            }
            else
            {
                if (isToneValue)
                {
                    this.gridColumnUpper.VisibleIndex = 1;
                }
                else
                {
                    this.gridColumnLower.VisibleIndex = 1;
                    this.gridColumnUpper.VisibleIndex = 2;
                }
            }
        }

        private void CustomBreakdownLevelControl_Load(object sender, EventArgs e)
        {
            this.SetLimitByDeltaType();
            // Column widths are fitted after visibility is set, so only the shown columns are
            // measured.
            this.gridViewCustomBreakdownLevelLimit.BestFitColumns();
        }

        private void SetLimitByDeltaType()
        {
            // Inner columns are shown only for explicit inner limits; otherwise the
            // CustomBreakdownLimits getter computes those values.
            bool showInnerLimits = this.limit != null && this.limit.UseExplicitInnerLimits;
            this.SetVisibleColumns(showInnerLimits);
        }
    }
}
