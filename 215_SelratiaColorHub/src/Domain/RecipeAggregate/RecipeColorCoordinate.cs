/*
 * Stores a recipe's colour coordinate by passing every value to CieLabCoordinate, with one
 * constructor for a known id and one that creates a new id.
 */
using Selratia.ColorHub.Domain.ColorAggregate;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;

namespace Selratia.ColorHub.Domain.RecipeAggregate
{
    public class RecipeColorCoordinate : CieLabCoordinate
    {
        /// <summary>
        /// Marked as the JSON constructor, so deserialisation keeps the stored id and does not
        /// generate a new one.
        /// </summary>
        [JsonConstructor]
        public RecipeColorCoordinate(
            Guid id,
            double ciel,
            double ciea,
            double cieb,
            double c,
            double h,
            IlluminantObserverEnum illuminantObserver)
            : base(
            id,
            ciel,
            ciea,
            cieb,
            c,
            h,
            illuminantObserver)
        { }
        /// <summary>
        /// Generates the id with SequentialGuidCreatorStatic and forwards the values in the same
        /// order.
        /// </summary>
        public RecipeColorCoordinate(
            double ciel,
            double ciea,
            double cieb,
            double c,
            double h,
            IlluminantObserverEnum illuminantObserver)
            : this(
                  SequentialGuidCreatorStatic.NewGuid(),
                  ciel,
                  ciea,
                  cieb,
                  c,
                  h,
                  illuminantObserver
                  )
        { }
    }
}
