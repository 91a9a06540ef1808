/*
 * Models a product as a name, a template name, links to its ingredients and the ids of its cans.
 * Most constructors chain to the six-argument one, which sets Cans and then calls AddIngredients.
 * CheckAndAddCans checks incoming cans against the product's ingredients by source id and maps
 * each valid can's component ids to ingredient ids. It returns the valid cans and reports the rest
 * as messages.
 */
using Selratia.ColorHub.Domain.CanAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.ColorHub.Dtos;
using Selratia.ColorHub.Exceptions;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Text.Json.Serialization;

namespace Selratia.ColorHub.Domain.ProductAggregate
{
    public class Product : DomainObjectWithSourceId
    {
        public string Name { get; set; } = string.Empty;
        public string TemplateName{ get; set; } = string.Empty;
        /// <summary>
        /// ProductWithIngredients reads this field by reflection using the literal name
        /// "InternalIngredients". If the field is renamed, that property quietly returns an empty
        /// list.
        /// </summary>
        protected List<ProductIngredient> InternalIngredients = new();
        /// <summary>
        /// Stays free of duplicates because the Cans setter deduplicates its input.
        /// </summary>
        private IList<Guid> canIds = new List<Guid>();

        public Product()
        {
        }

        public Product(Guid id, string name, Guid sourceId) : base(id, sourceId)
        {
            Name = name;
        }
        public Product(string name, Guid sourceId) : this(
            SequentialGuidCreatorStatic.NewGuid(),
            name,
            sourceId)
        {

        }
        /// <summary>
        /// Cans is assigned through its setter, which drops duplicates. AddIngredients then creates
        /// a ProductIngredient link for each distinct component.
        /// </summary>
        public Product(
            Guid id,
            Guid sourceId,
            string templateName,
            string name,
            IList<Guid> components,
            IList<Guid> cans) : base(id, sourceId)
        {
            this.TemplateName = templateName;
            Name = name;
            Cans = cans;
            AddIngredients(components);
        }
        /// <summary>
        /// Generates the id and starts with no components and no cans.
        /// </summary>
        public Product(
            Guid sourceId,
            string templateName,
            string name) : this(
                SequentialGuidCreatorStatic.NewGuid(),
                sourceId,
                templateName,
                name,
                new List<Guid>(),
                new List<Guid>())
        {

        }
        public Product(
            Guid sourceId,
            string templateName,
            string name,
            IList<Guid> components) : this(
                SequentialGuidCreatorStatic.NewGuid(),
                sourceId,
                templateName,
                name,
                components,
                new List<Guid>())
        {

        }
        public Product(
            Guid sourceId,
            string templateName,
            string name,
            IList<Guid> components,
            IList<Guid> cans) : this(
                SequentialGuidCreatorStatic.NewGuid(),
                sourceId,
                templateName,
                name,
                components,
                cans)
        {

        }
        public IReadOnlyList<Guid> Components
        {
            get
            {
                // Each read projects the links into a new read-only list, so the result is a
                // snapshot of the ingredient ids.
                return InternalIngredients.Select(x => x.IngredientId).ToList().AsReadOnly();
            }
        }
        public IList<Guid> Cans
        {
            get
            {
                // Returns a copy, so adding to the returned list does not change the product.
                // Changes must be made by assigning a whole list.
                return new List<Guid>(canIds);
            }
            set
            {
                // A HashSet removes duplicates, so setting [A, B, A] stores two ids. A null value
                // makes the HashSet constructor throw ArgumentNullException.
                canIds = new HashSet<Guid>(value).ToList();
            }
        }

        /// <summary>
        /// Does not change this product's can ids. It only returns the cans that passed and sets
        /// rejectedCans to one message for each can that failed.
        /// </summary>
        public IList<Can> CheckAndAddCans(IList<Can> cansToAdd, IList<Ingredient> productIngredients, out IList<string> rejectedCans, ILogger logger)
        {
            IList<Can> cansValid = new List<Can>();
            var ingredientsSourceIds = productIngredients.Select(i => i.SourceId).ToList();

            // Maps ingredient SourceId to Id. ToDictionary throws if two of the given ingredients
            // share a SourceId.
            var ingredientDict = productIngredients.ToDictionary(i => i.SourceId, i=>i.Id);

            rejectedCans = [];

            foreach (Can can in cansToAdd)   //EACH CAN
            {
                // A can is valid only if every component's IngredientId is one of the ingredients'
                // SourceIds. A can with no components passes, because All is true for an empty
                // sequence.
                var cansourceIds = can.Components.All(component => ingredientsSourceIds.Contains(component.IngredientId));

                if (cansourceIds)
                {
                    can.Components.ToList().ForEach((CanComponent c) => 
                    { 
                        // The All check above guarantees every lookup key is present, so the
                        // indexer cannot throw here.
                        c.IngredientId = ingredientDict[c.IngredientId]; 
                    });
                    cansValid.Add(can);
                }
                else
                {
                    // The else branch is only reached when the can has at least one component.
                    // Only the first component's binder decides which of the two messages is used.
                    var binder = can.Components.FirstOrDefault()?.BinderId;
                    if (binder == Guid.Empty)
                    {

                        // The log text does not include the can's name. Only the rejectedCans
                        // message names it.
                        logger.Log(LogLevel.Warning, "The following can had no binder");
                        rejectedCans.Add("Can " + can.Name + " is rejected as it has no binder");
                    }
                    else
                    {

                        logger.Log(LogLevel.Warning, "The following can had one or more invalid binder");
                        rejectedCans.Add("Can " + can.Name + " is rejected as it has one or multiple invalid binders");
                    } 
                }
            }
            return cansValid;
        }
        /// <summary>
        /// Keeps only Id, SourceId, Name and CreationDate, and drops the ingredient and can links.
        /// </summary>
        public static implicit operator ProductItemDto(Product p)
        {
            return new ProductItemDto(p.Id, p.SourceId, p.Name, p.CreationDate);
        }
        /// <summary>
        /// All or nothing: if any given id is already linked, DuplicatedKeyException is thrown
        /// before anything is added. With [A] linked, adding [B, A] throws and adds nothing, while
        /// adding [B, B] adds one B link.
        /// </summary>
        public void AddIngredients(IList<Guid> ingredients)
        {
            var ingredientIdSet = ingredients.ToHashSet();

            if (InternalIngredients.Any(i => ingredientIdSet.Contains(i.IngredientId)))
            {
                throw new DuplicatedKeyException();
            }

            var newIngredients = ingredientIdSet.Select(i => new ProductIngredient
            {
                ProductId = Id,
                IngredientId = i
            });

            InternalIngredients.AddRange(newIngredients);
        }
    }
}
