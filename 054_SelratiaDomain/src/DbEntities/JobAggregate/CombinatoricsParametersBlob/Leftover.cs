/*
 * Model of an ink leftover with an amount, a location and a list of leftover ingredients; its
 * scalar properties write through SetValue instead of SetValuePersistent, and the Get methods
 * return the same values as the properties.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob
{
    public class Leftover : ModelBase, IReadOnlyLeftover
    {
        [ModelProperty(PropertyAlias = "InLeOi")]
        public Guid InkLeftoverOid { get => inkLeftoverOid; set => SetValue(ref inkLeftoverOid, value); }

        [ModelProperty(PropertyAlias = "Am")]
        public double Amount { get => amount; set => SetValue(ref amount, value); }

        [ModelProperty(PropertyAlias = "Lo")] 
        public string Location { get => location; set => SetValue(ref location, value); }

        /// <summary>
        /// Exposes the live list, so callers can change it directly; such changes, like the Add and
        /// Remove methods, do not go through SetValue.
        /// </summary>
        [ModelProperty(PropertyAlias = "Ing")]
        public List<LeftoverIngredient> Ingredients => ingredients;

        public void AddIngredient(LeftoverIngredient ingredient)
        {
            ingredients.Add(ingredient);
        }

        public void AddIngredients(IEnumerable<LeftoverIngredient> leftoverIngredients)
        {
            // Keeps duplicates and the given order; a null sequence makes List.AddRange throw.
            ingredients.AddRange(leftoverIngredients);
        }

        public void RemoveIngredient(LeftoverIngredient ingredient)
        {
            // Removes only the first matching entry and does nothing if none matches.
            ingredients.Remove(ingredient);
        }

        public Guid GetInkLeftoverOid()
        {
            return InkLeftoverOid;
        }

        public double GetAmount()
        {
            return Amount;
        }

        public string GetLocation()
        {
            return Location;
        }

        private List<LeftoverIngredient> ingredients = new();
        private Guid inkLeftoverOid;
        private double amount;
        private string location;
    }
}
