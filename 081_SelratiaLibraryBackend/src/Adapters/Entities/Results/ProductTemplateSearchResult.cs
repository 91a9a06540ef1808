/*
 * Minimal search-result row for a product template: oid, name and two dates.
 */
using System;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class ProductTemplateSearchResult
{
	public Guid Oid { get; set; }
	public string Name { get; set; }
	public DateTime? CreationDate { get; set; }
	public DateTime? ModificationDate { get; set; }
}
