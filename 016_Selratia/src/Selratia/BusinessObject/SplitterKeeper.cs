/*
 * Saves and restores the position of one splitter control as a row in the UI settings dataset;
 * this file handles the DevExpress SplitContainerControl and SplitterControl and the WinForms
 * SplitContainer. Save copies the live position into the row, but only once the keeper has seen
 * the splitter visible. Restore applies the stored position in the SHOWN phase. If the splitter is
 * still hidden, a DelayedSplitterRestorer waits for the outermost hidden ancestor to change
 * visibility and then applies the position. The restorer sets the keeper's WasEverVisible flag, so
 * that later Saves are no longer skipped.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using DevExpress.XtraEditors;

#pragma warning disable

namespace Selratia.BusinessObject
{
	// ---------------- SplitterKeeper -------------------------------	
    public class SplitterKeeper : Base<
        UIFormsDS,
        UIFormsDS.SplitterKeeperDataTable,
        UIFormsDS.SplitterKeeperRow,
        SplitterKeeperSet,
        SplitterKeeper>
    {
        /// <summary>
        /// Gates every Save: while false, the stored position is left unchanged, so a never-shown
        /// splitter does not overwrite the saved value. It becomes true when a position is applied
        /// to a visible splitter, when a delayed restorer fires, or when the set creates a new
        /// keeper.
        /// </summary>
        protected bool wasEverVisible = false;

        public SplitterKeeper(SplitterKeeperSet parentSet)
            : base(parentSet.DataTable.NewSplitterKeeperRow(), parentSet)
        {
        }

        public SplitterKeeper(UIFormsDS.SplitterKeeperRow SplitterKeeperRow, SplitterKeeperSet parentSet)
            : base(SplitterKeeperRow, parentSet)
        {
        }

        /// <summary>
        /// Dispatches on the runtime type to the typed overloads. Any other control type, including
        /// plain Splitter, throws ApplicationException.
        /// </summary>
        public void Save(Control splitter)
        {
            if (splitter is SplitContainerControl)
                Save((SplitContainerControl)splitter);
            else if (splitter is SplitContainer)
                Save((SplitContainer)splitter);
            else if (splitter is SplitterControl)
                Save((SplitterControl)splitter);
            else
                throw new ApplicationException("Unsupported Control: " + splitter.GetType());
        }

        public void Save(SplitContainerControl splitter)
        {
            if (wasEverVisible == true)
            {
                // The position is narrowed to short to fit the row's column.
                DataRow.splitterPosition = (short)splitter.SplitterPosition;
            }
        }

        public void Save(SplitContainer splitter)
        {
            if (wasEverVisible == true)
            {
                DataRow.splitterPosition = (short)splitter.SplitterDistance;
            }
        }

        public void Save(SplitterControl splitter)
        {
            if (wasEverVisible == true)
            {
                // The SplitterControl is read through the Splitter SplitPosition property, as in
                // the matching restore path.
                DataRow.splitterPosition = (short)((Splitter)splitter).SplitPosition;
            }
        }

        public void Restore(SplitContainerControl splitter, RESTORE_PHASE restorePhase)
        {
            // Any phase other than SHOWN is ignored, so calling Restore in earlier phases is
            // harmless.
            if (restorePhase == RESTORE_PHASE.SHOWN)
            {
                int newPosition = DataRow.splitterPosition;
                TryToSetSplitterPosition(newPosition, splitter);
            }
        }

        public void Restore(SplitContainer splitter, RESTORE_PHASE restorePhase)
        {
            if (restorePhase == RESTORE_PHASE.SHOWN)
            {
                int newPosition = DataRow.splitterPosition;
                TryToSetSplitterPosition(newPosition, splitter);
            }
        }

        public void Restore(SplitterControl splitter, RESTORE_PHASE restorePhase)
        {
            if (restorePhase == RESTORE_PHASE.SHOWN)
            {
                int newPosition = DataRow.splitterPosition;
                TryToSetSplitterPosition(newPosition, splitter);
            }
        }

        private void TryToSetSplitterPosition(int newPosition, SplitContainerControl splitter)
        {
            // A visible splitter gets the position at once. A hidden one hands it to a restorer,
            // which applies it after a visibility change.
            if (splitter.Visible == true)
            {
                splitter.SplitterPosition = newPosition;
                wasEverVisible = true;
            }
            else
            {
                // The instance is not stored here; it stays reachable only through the event
                // handler it attaches in its constructor.
                new DelayedSplitterRestorer(this, splitter, newPosition);
            }
        }

        private void TryToSetSplitterPosition(int newPosition, SplitContainer splitter)
        {
            if (splitter.Visible == true)
            {
                splitter.SplitterDistance = newPosition;
                wasEverVisible = true;
            }
            else
            {
                new DelayedSplitterRestorer(this, splitter, newPosition);
            }
        }

        private void TryToSetSplitterPosition(int newPosition, SplitterControl splitter)
        {
            if (splitter.Visible == true)
            {
                ((Splitter)splitter).SplitPosition = newPosition;
                wasEverVisible = true;
            }
            else
            {
                new DelayedSplitterRestorer(this, splitter, newPosition);
            }
        }

        /// <summary>
        /// Lets the set and the delayed restorer mark the keeper as seen, which enables its Save
        /// methods.
        /// </summary>
        internal bool WasEverVisible
        {
            get { return wasEverVisible; }
            set { wasEverVisible = value; }
        }
    }

    /// <summary>
    /// Applies a stored splitter position later, when the outermost invisible ancestor of the
    /// splitter changes visibility. It then unsubscribes, so the position is applied once.
    /// </summary>
    public class DelayedSplitterRestorer
    {
        private readonly SplitterKeeper splitterKeeper;
        private readonly Control splitter;
        private readonly int newPosition;
        /// <summary>
        /// Remains null when the splitter was already visible at construction; in that case no
        /// handler is attached.
        /// </summary>
        private readonly Control invisibleParentControl;

        public DelayedSplitterRestorer(SplitterKeeper splitterKeeper, SplitContainerControl splitter,
            int newPosition) : this(splitterKeeper, (Control)splitter, newPosition)
        {
        }

        public DelayedSplitterRestorer(SplitterKeeper splitterKeeper, SplitContainer splitter,
            int newPosition) : this(splitterKeeper, (Control)splitter, newPosition)
        {
        }


        public DelayedSplitterRestorer(SplitterKeeper splitterKeeper, SplitterControl splitter,
            int newPosition) : this(splitterKeeper, (Control)splitter, newPosition)
        {
        }


        protected DelayedSplitterRestorer(SplitterKeeper splitterKeeper, Control splitter,
            int newPosition)
        {
            this.splitterKeeper = splitterKeeper;
            this.splitter = splitter;
            this.newPosition = newPosition;

            if (splitter.Visible == false)
            {
                invisibleParentControl = splitter;

                // Climbs the parent chain while the parent is also invisible. Example: a splitter
                // in a hidden panel on a hidden tab ends at the tab; that tab's VisibleChanged is
                // the event watched.
                while ((invisibleParentControl.Parent != null) && (invisibleParentControl.Parent.Visible == false))
                    invisibleParentControl = invisibleParentControl.Parent;

                invisibleParentControl.VisibleChanged += new EventHandler(splitter_VisibleChanged);
            }
        }

        private void splitter_VisibleChanged(object sender, EventArgs e)
        {
            // Enables later Saves on the keeper before the position is written.
            splitterKeeper.WasEverVisible = true;

            if (splitter is SplitContainerControl)
                ((SplitContainerControl)splitter).SplitterPosition = newPosition;
            else if (splitter is SplitContainer)
                ((SplitContainer)splitter).SplitterDistance = newPosition;
            else if (splitter is SplitterControl)
                ((Splitter)(SplitterControl)splitter).SplitPosition = newPosition;

            // A fresh delegate over the same target and method compares equal, so this removes the
            // handler added in the constructor.
            invisibleParentControl.VisibleChanged -= new EventHandler(splitter_VisibleChanged);
        }
    }

}
