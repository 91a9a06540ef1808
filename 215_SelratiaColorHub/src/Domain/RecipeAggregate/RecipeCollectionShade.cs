/*
 * Summarises one collection's match for a recipe: the collection's name and id, its shades, two
 * metamerism values and three colour difference values.
 */
using System;
using System.Collections.Generic;
using Selratia.ColorHub.Dtos;

namespace Selratia.ColorHub.Domain.RecipeAggregate
{
    public class RecipeCollectionShade
    {
        /// <summary>
        /// All five doubles are positional and of the same type. Swapping any of metamerism,
        /// metamerism2, deltaE2000, deltaE76 or deltaECMC still compiles and misplaces the value.
        /// The values are stored as passed.
        /// </summary>
        public RecipeCollectionShade(string collectionName, Guid collectionId, List<ShadeRgbDto> shadesList, double metamerism, double metamerism2, double deltaE2000, double deltaE76, double deltaECMC)
        {
            CollectionName = collectionName;
            CollectionId = collectionId;
            ShadesList = shadesList;
            Metamerism = metamerism;
            Metamerism2 = metamerism2;
            DeltaE2000 = deltaE2000;
            DeltaE76 = deltaE76;
            DeltaECMC = deltaECMC;

        }
        public string CollectionName { get; set; }
        public Guid CollectionId { get; set; }
        public double Metamerism { get; set; }
        public double Metamerism2 { get; set; }
        public double DeltaE2000 { get; set; }
        public double DeltaE76 { get; set; }
        public double DeltaECMC { get; set; }
        public List<ShadeRgbDto> ShadesList { get; set; }
    }
}
