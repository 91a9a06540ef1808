/*
 * Declares ordered limit lookups for a claims principal and an attribute type list, optionally
 * narrowed to one limit group type. It also declares a grouping keyed by Guid that pairs a string
 * with an array of limit identifiers.
 */
using Selratia.Domain.Constants;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.Interfaces.Services.Job;

public interface ILimitIdentifierService
{
  List<LimitIdentifier> GetOrderedLimits(
    ClaimsPrincipal claimsPrincipal,
    AttributeTypeListEnum attributeTypeListEnum);

  List<LimitIdentifier> GetOrderedLimits(
    ClaimsPrincipal claimsPrincipal,
    AttributeTypeListEnum attributeTypeListEnum, 
    JobLimitGroupType jobLimitGroupType);

  Dictionary<Guid, Tuple<string, LimitIdentifier[]>> GetGroupedLimits();
}
