/*
 * Dialog for entering a prefilled amount, nominal amount and capacity per binder of a colorant
 * set. Setting ColorantSetOid loads the set through the repository and hands the names of its Base
 * ingredients to the embedded selection control, and setting CanDataBinders shows existing entries
 * in that control. On OK, the control's BinderDictionary, keyed by binder name, is turned into
 * fresh CanData_Binder objects stored in canDataBinders for the caller to read back.
 * LoadDisplayText renders that list as one summary string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Selratia.Controls.UI;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using DevExpress.XtraEditors;

namespace Selratia.Dispenser.UI
{
    /// <summary>
    /// form to select one or more binders
    /// { binder; prefilledAmount; nominalAmount; capacity } ; {...} ; ...
    /// </summary>
    public partial class MultipleBinderSelectionForm : RootForm2
    {
        private readonly IColorantSetRepository colorantSetRepository;
        
        private readonly IColibriLogger log;

        private Guid colorantSetOid;
        /// <summary>
        /// Null until InitBinders runs with a non-empty Oid, and stays null if the repository finds
        /// no set; the save handler skips building entries in that case.
        /// </summary>
        private ColorantSet colorantSet;
        /// <summary>
        /// Base ingredients of colorantSet, in the same order as the names given to the control, so
        /// names from the control can be mapped back to ingredients.
        /// </summary>
        private IList<Ingredient> binderList;
        /// <summary>
        /// Shared between the CanDataBinders property, the save handler and LoadDisplayText; the
        /// save handler reads it to reuse Oids, so callers set it before the dialog is confirmed.
        /// </summary>
        private List<CanData_Binder> canDataBinders;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="colorantSetRepository">colorantSetRepository</param>
        public MultipleBinderSelectionForm(IColorantSetRepository colorantSetRepository)
        {
            InitializeComponent();
            this.log = ObjectFactory.CreateLogger(typeof(MultipleBinderSelectionForm));
            // This runs InitBinders before colorantSetRepository is assigned; it does no harm only
            // because InitBinders does nothing for Guid.Empty.
            ColorantSetOid = Guid.Empty;
            this.colorantSetRepository = colorantSetRepository;
        }

        /// <summary>
        /// get or set colorantSetOid
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid ColorantSetOid
        {
            get { return colorantSetOid; }
            set
            {
                colorantSetOid = value;
                // Every assignment reloads from the repository, even when the same Oid is set
                // again.
                InitBinders();
            }
        }

        /// <summary>
        /// get or set canData binder list
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CanData_Binder> CanDataBinders
        {
            get { return canDataBinders; }
            set
            {
                canDataBinders = value;
                // The control receives the same list instance, not a copy.
                this.multipleBinderSelectionControl.CanDataBinderList = this.canDataBinders;
            }
        }

        private void InitBinders()
        {
            if (ColorantSetOid != Guid.Empty)
            {
                this.colorantSet = this.colorantSetRepository.GetSingleForCan(ColorantSetOid, CancellationToken.None);
                List<string> binderListString = new List<string>();
                this.binderList = new List<Ingredient>();
                if (this.colorantSet != null)
                {
                    foreach (ColorantSet_Ingredient colorantSetIngredient in this.colorantSet.ColorantSetIngredient)
                    {
                        // Only ingredients of type Base count as binders; their names become the
                        // keys the control later reports back.
                        if (colorantSetIngredient.Ingredient.IngredientType == IngredientType.Base)
                        {
                            this.binderList.Add(colorantSetIngredient.Ingredient);
                            binderListString.Add(colorantSetIngredient.Ingredient.Name);
                        }
                    }
                }
                // With no matching set the control gets an empty name list rather than null.
                this.multipleBinderSelectionControl.BinderList = binderListString;
            }
        }

        /// <summary>
        /// click on button "Save"
        /// </summary>
        /// <param name="sender">data passed by event</param>
        /// <param name="e">data passed by event</param>
        private void SimpleButtonSaveClick(object sender, EventArgs e)
        {
            this.log.InfoFormat("SimpleButtonSaveClick");
            this.Cursor = Cursors.WaitCursor;
            // If validation fails the dialog stays open and only the cursor is reset below.
            if (Validate())
            {
                // Without a loaded set the dialog still closes with OK, leaving canDataBinders as
                // it was.
                if (this.colorantSet != null)
                {
                    List<CanData_Binder> canDataBinderTemp = new List<CanData_Binder>();
                    foreach (KeyValuePair<string, BinderCanDataValues> binderCanDataValues in this.multipleBinderSelectionControl.BinderDictionary)
                    {
                        // Matching is by name, so each key must equal the name of a binder in
                        // binderList; First throws when none does.
                        Ingredient binder = this.binderList.First(i => i.Name.Equals(binderCanDataValues.Key));
                        if (binder != null)
                        {
                            CanData_Binder canDataBinderX = new CanData_Binder();
                            // An existing entry for the same binder passes its Oid on, so the new
                            // object keeps that record's identity; SingleOrDefault throws if two
                            // entries share a BinderOid.
                            CanData_Binder binderTemp = this.canDataBinders.SingleOrDefault(cdb => cdb.BinderOid == binder.Oid);
                            if (binderTemp != null)
                            {
                                canDataBinderX.Oid = binderTemp.Oid;
                            }

                            canDataBinderX.BinderOid = binder.Oid;
                            canDataBinderX.Binder = binder;
                            // Links both sides: the entry points to the ingredient and the
                            // ingredient's collection holds the entry.
                            binder.CanData_Binder.Add(canDataBinderX);

                            canDataBinderX.PrefilledAmount =
                                binderCanDataValues.Value.PrefilledAmount;

                            canDataBinderX.NominalAmount = binderCanDataValues.Value.NominalAmount;
                            canDataBinderX.Capacity = binderCanDataValues.Value.Capacity;

                            this.log.InfoFormat("SimpleButtonSaveClick re-add canDataBinder {0};{1};{2} with ingredient: {3} {4}",
                            canDataBinderX.PrefilledAmount,
                            canDataBinderX.NominalAmount,
                            canDataBinderX.Capacity,
                            binder.Name,
                            "oid" + binder.Oid.ToString());

                            canDataBinderTemp.Add(canDataBinderX);
                        }
                    }
                    // The list is replaced wholesale, so binders no longer in the dictionary are
                    // dropped; the field is set directly, so the control is not refreshed.
                    this.canDataBinders = canDataBinderTemp;
                    this.log.InfoFormat("SimpleButtonSaveClick saved! :-)");
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// click on button "Cancel"
        /// </summary>
        /// <param name="sender">data passed by event</param>
        /// <param name="e">data passed by event</param>
        private void SimpleButtonCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// load Display Text which looks like that:
        /// type: prefilled amount; nominal amount; can capacity / type: prefilled amount; nominal amount; can capacity / ..
        /// so semicolon separates amounts of one type. space slash space ( " / ") separates types.
        /// all stuff without quotes
        /// </summary>
        public string LoadDisplayText()
        {
            string displayText = "";
            if (this.canDataBinders != null)
            {
                // A null list and an empty list both display "<None>".
                if (this.canDataBinders.Count > 0)
                {
                    foreach (CanData_Binder binder in this.canDataBinders)
                    {
                        displayText += binder.Binder.Name + ": " + binder.PrefilledAmount.ToString() + ";" +
                                       binder.NominalAmount.ToString() + ";" + binder.Capacity.ToString() + " / ";
                    }
                    // Example: binders A (1;2;3) and B (4;5;6) build "A: 1;2;3 / B: 4;5;6 / ";
                    // Trim removes the final space and TrimEnd removes the slash, leaving "A:
                    // 1;2;3 / B: 4;5;6 " with one trailing space.
                    displayText = displayText.Trim().TrimEnd('/');
                }
                else
                {
                    displayText = "<None>";
                }
            }
            else
            {
                displayText = "<None>";
            }
            return displayText;
        }

        /// <summary>
        /// clear (empty) Multiple Binder Selection
        /// </summary>
        public void ClearMultipleBinderSelection()
        {
            // Assigning through the property also clears the list shown in the control.
            this.CanDataBinders = new List<CanData_Binder>();
        }
    }
}
