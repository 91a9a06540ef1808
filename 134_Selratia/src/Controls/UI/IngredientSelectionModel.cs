/*
 * Holds the set of ingredient OIDs ticked for a sample and reports each change through the
 * DataModel base's FireValueChanged. It starts from the sample's current solid recipe.
 * UpdateSample writes the selection back into the sample by way of a CombinatoricsParametersBO.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Utils;
using System.Diagnostics;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Interfaces.Windows;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.Constants;
using Selratia.Biz.LocalSettings;
using System.Data;

#endregion

namespace Selratia.Controls.UI
{
    public class IngredientSelectionModel : DataModel
    {
        /// <summary>
        /// Seeds the set with every solid recipe ingredient whose row is not marked deleted. The
        /// fields of a deleted DataRow cannot be read through its current version.
        /// </summary>
        public IngredientSelectionModel(SampleBO sampleBo)
        {
            foreach (SampleDS.SolidRecipeRow solidRecipeRow in sampleBo.SolidRecipe)
            {
                if (solidRecipeRow.RowState != DataRowState.Deleted)
                {
                    SetSelected(solidRecipeRow.Ingredient_OID, true);
                }
            }
        }
        private readonly ISet<Guid> selectedIngredients = new HashSet<Guid>();

        /// <summary>
        /// Returns the live set, not a copy; adding or removing through it changes the selection
        /// without calling FireValueChanged.
        /// </summary>
        public ICollection<Guid> SelectedIngredients
        {
            [DebuggerStepThrough]
            get
            {
                return selectedIngredients;
            }
        }

        public void Clear()
        {
            selectedIngredients.Clear();
            // Null is passed because no single OID changed.
            FireValueChanged(null);
        }

        public bool IsSelected(Guid ingredientOid)
        {
            return selectedIngredients.Contains(ingredientOid);
        }

        /// <summary>
        /// Calls FireValueChanged only when membership actually changes. Selecting an OID already
        /// selected, or deselecting one that is not, does nothing.
        /// </summary>
        public void SetSelected(Guid ingredientOid, bool on)
        {
            if (selectedIngredients.Contains(ingredientOid))
            {
                if (!on)
                {
                    selectedIngredients.Remove(ingredientOid);
                    FireValueChanged(ingredientOid);
                }
                return;
            }

            if (on)
            {
                selectedIngredients.Add(ingredientOid);
                FireValueChanged(ingredientOid);
            }
        }

        public void UpdateSample(SampleBO sampleBo, FormulationParametersBO formulationParametersBo, ColorantSetBO colorantSetBo, bool volumetric)
        {
            // Builds calculation parameters from the sample as it stands now, then aligns their
            // InCalculation flags with the selection before writing them back.
            var combinatoricsParametersBO = new CombinatoricsParametersBO();
            combinatoricsParametersBO.SetColorantSet(colorantSetBo);
            combinatoricsParametersBO.InitWithRecipeDs(IndustryTypeSafe.FromGuid(colorantSetBo.Industry_OID), sampleBo, volumetric);

            // Recipe ingredients the user has unticked are taken out of the calculation with both
            // concentrations set to 0.
            foreach (SampleDS.SolidRecipeRow solidRecipeRow in sampleBo.SolidRecipe)
            {
                if (solidRecipeRow.RowState != DataRowState.Deleted
                    && !selectedIngredients.Contains(solidRecipeRow.Ingredient_OID))
                {
                    CombinatoricsParametersDS.IngredientRow ingredientRow = combinatoricsParametersBO.Ingredient.FindByIngredient_OID(solidRecipeRow.Ingredient_OID);
                    if (ingredientRow != null)
                    {
                        ingredientRow.InCalculation = false;
                        ingredientRow.FormulationConcentration = 0;
                        ingredientRow.fixConc = 0;
                    }
                }
            }

            // Newly ticked ingredients join the calculation with zero concentrations, while
            // ingredients already in it keep theirs. OIDs with no row in the parameter table are
            // skipped.
            foreach (Guid ingredientOid in selectedIngredients)
            {
                CombinatoricsParametersDS.IngredientRow ingredientRow = combinatoricsParametersBO.Ingredient.FindByIngredient_OID(ingredientOid);
                if (ingredientRow != null
                    && ! ingredientRow.InCalculation)
                {
                    ingredientRow.FormulationConcentration = 0;
                    ingredientRow.fixConc = 0;
                    ingredientRow.InCalculation = true;
                }
            }

            // Writes the adjusted parameters back into sampleBo.
            combinatoricsParametersBO.ToSampleBo(sampleBo, formulationParametersBo, colorantSetBo, volumetric);
        }
    }
}
