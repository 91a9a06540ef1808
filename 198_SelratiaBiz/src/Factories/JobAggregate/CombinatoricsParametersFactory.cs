/*
 * Builds CombinatoricsParameters. Every path goes through CreateInternal, which rebuilds each
 * ingredient group, ingredient and attached ingredient through its sub-factory. It copies the sum
 * limits and combination-list data, or creates empty ones when they are null. The colorant-set
 * overloads then apply the domain method SetColorantSet to that result. Building from a set alone
 * starts from an empty instance and afterwards puts every ingredient into the calculation with all
 * three pots off.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Ingredient = Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.Ingredient;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using System;
using System.Collections.Generic;

namespace Selratia.Biz.Factories.JobAggregate
{
    public class CombinatoricsParametersFactory : EntityFactoryBase<CombinatoricsParameters>,
        ICombinatoricsParametersFactory
    {
        private readonly ICombiParamIngredientFactory combiParamIngredientFactory;
        private readonly ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory;
        private readonly ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory;
        private readonly ISumLimitsFactory sumLimitsFactory;
        private readonly IIngredientCombiListDataFactory ingredientCombiListDataFactory;

        public CombinatoricsParametersFactory(ICombiParamIngredientFactory combiParamIngredientFactory,
                                              ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory,
                                              ISumLimitsFactory sumLimitsFactory,
                                              IIngredientCombiListDataFactory ingredientCombiListDataFactory,
                                              ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory)
        {
            this.combiParamIngredientFactory = combiParamIngredientFactory;
            this.combiParamIngredientGroupFactory = combiParamIngredientGroupFactory;
            this.sumLimitsFactory = sumLimitsFactory;
            this.ingredientCombiListDataFactory = ingredientCombiListDataFactory;
            this.combiParamAttachedIngredientFactory = combiParamAttachedIngredientFactory;
        }

        /// <summary>
        /// The empty instance is not manually changed and has no groups, ingredients or attached
        /// ingredients. Its null sum limits and list data become empty objects inside
        /// CreateInternal.
        /// </summary>
        public CombinatoricsParameters CreateEmpty()
        {
            return CreateInternal(false,
                                  Array.Empty<IngredientGroup>(),
                                  Array.Empty<Ingredient>(),
                                  Array.Empty<AttachedIngredient>(),
                                  null,
                                  null);
        }

        public CombinatoricsParameters Create(ColorantSet colorantSet, IReadOnlyList<Ingredient_UserGroup_Price> visibilities)
        {
            // Starting from an empty instance means only what SetColorantSet adds ends up in the
            // collections.
            var newCombinatoricsParameter = CreateEmpty();
            newCombinatoricsParameter.SetColorantSet(combiParamIngredientFactory,
                                                     combiParamIngredientGroupFactory,
                                                     colorantSet,
                                                     visibilities,
                                                     false);
            // This overrides whatever SetColorantSet assigned: every ingredient it added is in the
            // calculation, and Pot1, Pot2 and Pot3 are all false.
            foreach (var ingredient in newCombinatoricsParameter.Ingredients)
            {
                ingredient.InCalculation = true;
                ingredient.Pot1 = false;
                ingredient.Pot2 = false;
                ingredient.Pot3 = false;
            }

            return newCombinatoricsParameter;
        }

        /// <summary>
        /// Every child is rebuilt through its sub-factory, so the copy gets new objects, and
        /// ManuallyChanged is carried over. The three collections are enumerated with foreach, so
        /// none of them may be null.
        /// </summary>
        public CombinatoricsParameters Create(CombinatoricsParameters combinatoricsParameters)
        {
            Check.ArgumentNullCheck(combinatoricsParameters, nameof(combinatoricsParameters), nameof(Create));

            return CreateInternal(combinatoricsParameters.ManuallyChanged,
                                  combinatoricsParameters.IngredientGroups,
                                  combinatoricsParameters.Ingredients,
                                  combinatoricsParameters.AttachedIngredients,
                                  combinatoricsParameters.SumLimits,
                                  combinatoricsParameters.IngredientCombiListData);
        }

        /// <summary>
        /// This is a copy of the given parameters with the colorant set then applied through
        /// SetColorantSet, using an empty visibility list. The pot and InCalculation reset from the
        /// set-only overload is not applied here.
        /// </summary>
        public CombinatoricsParameters Create(CombinatoricsParameters combinatoricsParameters, ColorantSet colorantSet)
        {
            var newCombinatoricsParameters = Create(combinatoricsParameters);

            newCombinatoricsParameters.SetColorantSet(combiParamIngredientFactory,
                                                      combiParamIngredientGroupFactory,
                                                      colorantSet,
                                                      Array.Empty<Ingredient_UserGroup_Price>(),
                                                      false);

            return newCombinatoricsParameters;
        }

        private CombinatoricsParameters CreateInternal(bool manuallyChanged,
                                                       IEnumerable<IngredientGroup> ingredientGroups,
                                                       IEnumerable<Ingredient> ingredients,
                                                       IEnumerable<AttachedIngredient> attachedIngredients,
                                                       SumLimits sumLimits,
                                                       IngredientCombiListData ingredientCombiListData)
        {
            // The collections are filled through the Add methods, in this order: groups first,
            // then ingredients, then attached ingredients.
            var combinatoricsParameters = Create();
            combinatoricsParameters.ManuallyChanged = manuallyChanged;

            foreach (var ingredientGroup in ingredientGroups)
            {
                var newIngredientGroup = combiParamIngredientGroupFactory.Create(ingredientGroup);
                combinatoricsParameters.AddIngredientGroup(newIngredientGroup);
            }

            foreach (var ingredient in ingredients)
            {
                var newIngredient = combiParamIngredientFactory.Create(ingredient);
                combinatoricsParameters.AddIngredient(newIngredient);
            }

            foreach (var attachedIngredient in attachedIngredients)
            {
                var newAttachedIngredient = combiParamAttachedIngredientFactory.Create(attachedIngredient);
                combinatoricsParameters.AddAttachedIngredient(newAttachedIngredient);
            }

            // A null input becomes an empty object, so the result never holds null for
            // IngredientCombiListData or SumLimits. A non-null input is passed through its
            // factory's Create rather than stored as the same reference.
            combinatoricsParameters.IngredientCombiListData = ingredientCombiListData == null ? ingredientCombiListDataFactory.CreateEmpty()
                                                                                              : ingredientCombiListDataFactory.Create(ingredientCombiListData);
            combinatoricsParameters.SumLimits = sumLimits == null ? sumLimitsFactory.CreateEmpty()
                                                                  : sumLimitsFactory.Create(sumLimits);
            return combinatoricsParameters;
        }
    }
}
