/*
 * Search-result row for a brand. It holds the brand's identity, two nullable life-cycle statuses,
 * a standard name, creation and modification date bounds and custom properties kept as one raw
 * string.
 */
using System;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class BrandSearchResult
{
	public Guid Oid { get; set; }
	public string Name { get; set; }
	public string? Id { get; set; }
	public LifeCycleStatusEnum? Status { get; set; }
	public LifeCycleStatusEnum? SubBrandStatus { get; set; }

	public string? StandardName {  get; set; }

	/// <summary>
	/// Each start and end bound is nullable, so either side of a range may be absent.
	/// </summary>
	public DateTime? CreationDateStart { get; set; }
	public DateTime? CreationDateEnd { get; set; }
	public DateTime? ModificationDateStar { get; set; }
	public DateTime? ModificationDateEnd { get; set; }

	public string? CustomProperties { get; set; }
}
