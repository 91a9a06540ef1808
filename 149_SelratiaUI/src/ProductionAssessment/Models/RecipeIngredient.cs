/*
 * Wraps a fixed set of ingredient values (sequence, ingredient Guid, name, product code, amount
 * and colour preview) behind the recipe ingredient interfaces. Only those values come from the
 * constructor. The other getters return fixed defaults such as NaN, None or GENERIC. The backing
 * fields are readonly, so nothing in this class changes them after construction. Each instance
 * also gets its own sequential Guid as Oid, separate from the ingredient Guid it carries.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using global::Selratia.Framework.SequentialGuids;

namespace Selratia.Ui.ProductionAssessment.Models
{
    public class RecipeIngredient : IRecipeIngredient, IReadonlyRecipeIngredient, ISlimReadonlySolidRecipe
    {
        /// <summary>
        /// These readonly fields are assigned only in the constructor, and the getters below read
        /// them back unchanged.
        /// </summary>
        private readonly int sequence;
        private readonly Guid ingredientOid;
        private readonly string ingredientName;
        private readonly string productCode;
        private readonly double amount;
        private readonly string colorPreview;

        public RecipeIngredient(int sequence, Guid ingredientOid, string ingredientName, string productCode, double amount, string colorPreview)
        {
            this.sequence = sequence;
            this.ingredientOid = ingredientOid;
            this.ingredientName = ingredientName;
            this.productCode = productCode;
            this.amount = amount;
            this.colorPreview = colorPreview;
            
            // Oid is a new sequential Guid for each instance and is distinct from ingredientOid,
            // so two entries built with the same ingredient Guid still have different Oids.
            Oid = SequentialGuidCreator.NewGuid();
        }

        public Guid IngredientOid => ingredientOid;
        public string IngredientName => ingredientName;
        public string ProductCode => productCode;

        #region IEntity<Guid> Implementation

        public Guid Oid { get; }

        #endregion
        
        #region IReadonlyRecipeIngredient Implementation
        public int GetSequence()
        {
            return sequence;
        }

        public string LotNo => "";

        /// <summary>
        /// Every numeric getter in this group returns NaN rather than zero, so callers that test
        /// double.IsNaN can tell an absent value from a real 0. NaN compares unequal to everything,
        /// itself included, so equality checks against it always fail.
        /// </summary>
        public double GetViscosityOrDefault()
        {
            return double.NaN;
        }
        public double GetHeavyInkViscosityOrDefault()
        {
            return double.NaN;
        }

        /// <summary>
        /// The unit is fixed at DIN_Cup_4 for every instance, even though the viscosity getters
        /// return NaN.
        /// </summary>
        public VISCOSITY_UNIT GetViscosityUnitOrDefault()
        {
            return VISCOSITY_UNIT.DIN_Cup_4;
        }

        public double GetSolvConcOrDefault()
        {
            return double.NaN;
        }

        public double GetInkConcOrDefault()
        {
            return double.NaN;
        }

        public double GetInkPasteConcOrDefault()
        {
            return double.NaN;
        }

        public double GetInkTechBinderConcOrDefault()
        {
            return double.NaN;
        }

        public double GetIngredientDensityOrDefault()
        {
            return double.NaN;
        }

        public double GetConcentrationFactorOrDefault()
        {
            return double.NaN;
        }

        public double GetIngredientConcOrDefault()
        {
            return double.NaN;
        }

        public double GetIngredientBindConcOrDefault()
        {
            return double.NaN;
        }

        /// <summary>
        /// Type and colour group come back as None and GENERIC for every instance, whatever
        /// ingredient was passed in.
        /// </summary>
        public IngredientType GetIngredientType()
        {
            return IngredientType.None;
        }

        public ColorGroup GetIngredientColorGroup()
        {
            return ColorGroup.GENERIC;
        }

        #endregion
        
        #region IRecipeIngredient Implementation
        
        public bool GetIsFixedOrDefault()
        {
            return false;
        }

        public bool GetFixFormulationConcentration()
        {
            return false;
        }

        public string GetComment()
        {
            return "";
        }

        public string GetLotNo()
        {
            return "";
        }

        #endregion
        
        public void SetComment(string newComment)
        {
            
        }
        
        #region ISlimReadonlySolidRecipe implementation

        /// <summary>
        /// Returns the preview string exactly as passed to the constructor.
        /// </summary>
        public string GetColorPreview()
        {
            return colorPreview;
        }

        /// <summary>
        /// The amountType argument is not consulted, so the one stored amount is returned for every
        /// amount type. For example, an ingredient built with 12.5 yields 12.5 whichever type is
        /// asked for.
        /// </summary>
        public double GetAmount(AmountTypeEnum amountType)
        {
            return amount;
        }

        public void SetInkPasteConc(double val)
        {
            
        }

        public void SetInkTechBinderConc(double val)
        {
          
        }

        public void SetDefaultConcentrationFactorIfIsNull()
        {
            
        }

        public void SetIsFixed(bool newIsFixed)
        {
          
        }

        public void SetFixFormulationConcentration(bool newFixFormulationConcentration)
        {
           
        }
        
        #endregion

        public void SetSequence(int newSequence)
        {
           
        }

        public void SetAmount(double val, AmountTypeEnum amountType)
        {
            
        }
    }
}
