/*
 * Models a dealer package's named alias for a can, linking a can id, a product alias id and the
 * owning dealer package id. ToDetail combines the alias with a loaded Can to form a
 * CanAliasDetail. CanAliasCreationResult groups the aliases that were accepted with the Guids of
 * those that were rejected.
 */
using Selratia.ColorHub.Domain.ProductAggregate;
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using Selratia.ColorHub.Domain.CanAggregate;

namespace Selratia.ColorHub.Domain.PackageAggregate
{
    public class CanAlias : DomainObject
    {
        public CanAlias(
            Guid id,
            string name,
            Guid canId,
            Guid productAliasId,
            Guid dealerPackageId) : base(id)
        {
            Name = name;
            CanId = canId;
            ProductAliasId = productAliasId;
            DealerPackageId = dealerPackageId;
        }
        /// <summary>
        /// Creates a new alias with an id from SequentialGuidCreatorStatic. The argument named
        /// productId is forwarded into the ProductAliasId slot.
        /// </summary>
        public CanAlias(
            string name,
            Guid canId,
            Guid productId,
            Guid dealerPackageId) :
            this(SequentialGuidCreatorStatic.NewGuid(),
            name,
            canId,
            productId,
            dealerPackageId)
        {
        }
        public string Name { get; set; }
        public Guid CanId { get; set; }
        public Guid ProductAliasId { get; set; }
        public Guid DealerPackageId { get; set; }

        /// <summary>
        /// Copies every scalar field into a new detail object and attaches the given can as Entity.
        /// Nothing compares that can with CanId, so the caller must pass the matching one.
        /// </summary>
        public CanAliasDetail ToDetail(Can can)
        {
            return new CanAliasDetail(Id, Name, CanId, ProductAliasId, DealerPackageId, can);
        }
    }

    /// <summary>
    /// Both lists are stored as the references passed in, so later changes to them by the caller
    /// show through this result.
    /// </summary>
    public class CanAliasCreationResult
    {
        public CanAliasCreationResult(IList<CanAlias> accepted, IList<Guid> rejected)
        {
            AcceptedCans = accepted;
            RejectedCans = rejected;
        }

        public IList<CanAlias> AcceptedCans { get; set; }
        public IList<Guid> RejectedCans { get; set; }
    }

    public class CanAliasDetail : CanAlias
    {
        public CanAliasDetail(
            Guid id,
            string name,
            Guid canId,
            Guid productAliasId,
            Guid dealerPackageId,
            Can can) : base(id, name, canId, productAliasId, dealerPackageId)
        {
            Entity = can;
        }
        public Can Entity { get; set; }

    }
}
