/*
 * Shows the name and colorant set of the current standard's recipe result in two read-only boxes,
 * and offers buttons that generate or remove that recipe directly on the standard. The host sets
 * StandardData and then calls UpdateData; each button handler calls back into UpdateData
 * afterwards, so the boxes and button states always follow the standard. UpdateButtons is the
 * single place that decides what is enabled, from the standard's presence, the ReadOnly flag and
 * whether a recipe exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.EditSample.Interfaces;
using Selratia.EditSample.Model;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;

namespace Selratia.EditSample
{
    /// <summary>
    /// The formulation page of the standard editor: the recipe the standard carries (its
    /// RecipeResult: name and colorant set), with buttons to calculate a recipe for the standard
    /// (GenerateRecipe) and to remove it (RemoveRecipe). Changes act on the standard and are saved
    /// with it.
    /// </summary>
    public class FormulationInputControl : XtraUserControl, IStandardDataAccessor, INavigationBarControl, IReadOnly
    {
        /// <summary>
        /// Null until the host assigns it; Standard is null as long as this is null.
        /// </summary>
        private StandardData standardData;
        private bool readOnly;

        private LabelControl labelControlRecipe;
        private TextEdit textEditRecipe;
        private LabelControl labelControlColorantSet;
        private TextEdit textEditColorantSet;
        private SimpleButton simpleButtonGenerateRecipe;
        private SimpleButton simpleButtonRemoveRecipe;

        public FormulationInputControl()
        {
            InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public StandardData StandardData
        {
            get { return standardData; }
            set { standardData = value; }
        }

        public IStandard Standard
        {
            get { return standardData?.Standard; }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return readOnly; }
            set
            {
                // Button states are recomputed at once, which also works before any standard is
                // set, because UpdateButtons handles a null Standard.
                readOnly = value;
                UpdateButtons();
            }
        }

        /// <summary>
        /// Shows the recipe of the current standard.
        /// </summary>
        public void UpdateData()
        {
            // A missing standard or a missing recipe gives empty text in both boxes, not null.
            IRecipeResult recipeResult = Standard?.RecipeResult;
            textEditRecipe.Text = recipeResult?.Name ?? string.Empty;
            textEditColorantSet.Text = recipeResult?.ColorantSetName ?? string.Empty;
            UpdateButtons();
        }

        /// <summary>
        /// Nothing is held back on this page: its actions change the standard at once.
        /// </summary>
        public bool AcceptData()
        {
            return true;
        }

        private void UpdateButtons()
        {
            bool hasStandard = Standard != null;
            simpleButtonGenerateRecipe.Enabled = hasStandard && !readOnly;
            // The && chain short-circuits, so RecipeResult is only read when a standard exists;
            // Remove needs an existing recipe, Generate does not.
            simpleButtonRemoveRecipe.Enabled = hasStandard && !readOnly && Standard.RecipeResult != null;
        }

        private void simpleButtonGenerateRecipe_Click(object sender, EventArgs e)
        {
            // The finally block restores the cursor even when generation throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                Standard.GenerateRecipe();
            }
            catch (Exception ex)
            {
                // Only the message is shown; UpdateData below still runs, so the page shows
                // whatever state the standard was left in.
                MessageBoxHelper.Instance.Error(ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            UpdateData();
        }

        private void simpleButtonRemoveRecipe_Click(object sender, EventArgs e)
        {
            // Relies on the button being enabled only when a standard with a recipe exists; no
            // check is made here.
            Standard.RemoveRecipe();
            UpdateData();
        }

        #region INavigationBarControl Members

        public IList<Control> VisibilityControlledControls
        {
            // A fresh empty list on each call: no controls on this page are governed by
            // visibility, which is also why UpdateVisibility does nothing.
            get { return new List<Control>(); }
        }

        public UserControl UserControl
        {
            get { return this; }
        }

        public void UpdateVisibility()
        {
        }

        #endregion

        private void InitializeComponent()
        {
            Literals lit = Literals.Instance;
            this.labelControlRecipe = new LabelControl { Name = "labelControlRecipe", Text = lit.GetLiteral("RECIPE"), Location = new Point(10, 13) };
            this.textEditRecipe = new TextEdit { Name = "textEditRecipe", Location = new Point(130, 10), Width = 250 };
            this.textEditRecipe.Properties.ReadOnly = true;
            this.labelControlColorantSet = new LabelControl { Name = "labelControlColorantSet", Text = lit.GetLiteral("COLORANT_SET"), Location = new Point(10, 39) };
            this.textEditColorantSet = new TextEdit { Name = "textEditColorantSet", Location = new Point(130, 36), Width = 250 };
            this.textEditColorantSet.Properties.ReadOnly = true;
            this.simpleButtonGenerateRecipe = new SimpleButton { Name = "simpleButtonGenerateRecipe", Text = lit.GetLiteral("GENERATE_RECIPE"), Location = new Point(130, 66), Width = 120 };
            this.simpleButtonGenerateRecipe.Click += new EventHandler(this.simpleButtonGenerateRecipe_Click);
            this.simpleButtonRemoveRecipe = new SimpleButton { Name = "simpleButtonRemoveRecipe", Text = lit.GetLiteral("REMOVE_RECIPE"), Location = new Point(260, 66), Width = 120 };
            this.simpleButtonRemoveRecipe.Click += new EventHandler(this.simpleButtonRemoveRecipe_Click);
            this.SuspendLayout();
            this.Controls.AddRange(new Control[]
            {
                this.labelControlRecipe, this.textEditRecipe, this.labelControlColorantSet, this.textEditColorantSet,
                this.simpleButtonGenerateRecipe, this.simpleButtonRemoveRecipe
            });
            this.Name = "FormulationInputControl";
            this.Size = new Size(400, 100);
            this.ResumeLayout(false);
        }
    }
}
