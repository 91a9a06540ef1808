/*
 * Keeps the SplitterKeeper rows and keys each one by form, parent and splitter name. Save finds or
 * creates the keeper for a splitter and stores its position. Restore looks up an existing keeper
 * and forwards to it, and does nothing when no row matches. Lookups go through the inherited
 * Instance method with the string key built by GetPKFromSplitter.
 */
using System.Windows.Forms;
using System.Text;
using Selratia.Biz.Datasets;
using System.Diagnostics.CodeAnalysis;
using DevExpress.XtraEditors;

#pragma warning disable

namespace Selratia.BusinessObject
{
    //-------------------------- SplitterKeeperSet ---------------------------

    public class SplitterKeeperSet : BaseSet<UIFormsDS,
                                            UIFormsDS.SplitterKeeperDataTable,
                                            UIFormsDS.SplitterKeeperRow,
                                            SplitterKeeperSet,
                                            SplitterKeeper>
    {
        internal SplitterKeeperSet(UIFormsDS.SplitterKeeperDataTable splitterKeeperDataTable, UIFormsBO parentBO)
            : base(splitterKeeperDataTable, parentBO)
        {
        }

        /// <summary>
        /// Builds a key of the form Form_Parent_Splitter, using each Name, or its Text when the
        /// Name is empty; for example "MainForm_panel1_splitMain". A control that is not on a form
        /// yields an empty string.
        /// </summary>
        protected static string GetPKFromSplitter(Control splitter)
        {
            var pk = new StringBuilder(100);
            Form form = splitter.FindForm();
            if (form == null) return "";

            pk.Append((form.Name.Length > 0) ? form.Name : form.Text);
            pk.Append("_");
            pk.Append((splitter.Parent.Name.Length > 0) ? splitter.Parent.Name : splitter.Parent.Text);
            pk.Append("_");
            pk.Append((splitter.Name.Length > 0) ? splitter.Name : splitter.Text);

            return pk.ToString();
        }

        public SplitterKeeper GetOrAdd(Control splitter)
        {
            string pk = GetPKFromSplitter(splitter);
            // Looks the key up among existing keepers; a null result means no row exists yet and
            // one is created below.
            SplitterKeeper splitterKeeper = this.Instance(pk);
            if (splitterKeeper == null)
            {
                splitterKeeper = new SplitterKeeper(this);
                // Set before the first Save, so a new keeper records the splitter's current
                // position straight away instead of skipping it.
                splitterKeeper.WasEverVisible = true;
                splitterKeeper.DataRow.fullNameSplitter = pk;
                splitterKeeper.PrimaryKey = pk;
                // Dispatches on the control type, so an unsupported control type throws here after
                // the keeper has been given its key.
                splitterKeeper.Save(splitter);
            }
            return splitterKeeper;
        }

        public void Save(SplitContainerControl splitter)
        {
            // Creates the keeper on first use and then saves again; for a new keeper the position
            // is therefore written twice with the same value.
            GetOrAdd(splitter).Save(splitter);
        }

        public void Save(SplitContainer splitter)
        {
            GetOrAdd(splitter).Save(splitter);
        }

        public void Save(SplitterControl splitter)
        {
            GetOrAdd(splitter).Save(splitter);
        }

        public void Restore(SplitContainerControl splitter, RESTORE_PHASE restorePhase)
        {
            // Unlike Save, Restore never creates a keeper; splitters that have no stored row keep
            // their designer position.
            SplitterKeeper splitterKeeper = Instance(GetPKFromSplitter(splitter));
            if (splitterKeeper != null)
                splitterKeeper.Restore(splitter, restorePhase);
        }

        public void Restore(SplitContainer splitter, RESTORE_PHASE restorePhase)
        {
            SplitterKeeper splitterKeeper = Instance(GetPKFromSplitter(splitter));
            if (splitterKeeper != null)
                splitterKeeper.Restore(splitter, restorePhase);
        }

        public void Restore(SplitterControl splitter, RESTORE_PHASE restorePhase)
        {
            SplitterKeeper splitterKeeper = Instance(GetPKFromSplitter(splitter));
            if (splitterKeeper != null)
                splitterKeeper.Restore(splitter, restorePhase);
        }
    }
}
