using Selratia.Domain.Abstractions;
using System;
using System.Collections.Generic;
using ModelPropertyAttribute = Selratia.Domain.Abstractions.ModelPropertyAttribute;

namespace Selratia.Domain.EntitySearchParameters;

/// <summary>
/// Filter criteria for ProductTemplate.
/// </summary>
public class ProductTemplateFilterSet : FolderPkFilterSet
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ProductTemplateFilterSet"/> class.
    /// </summary>
    public ProductTemplateFilterSet()
    { }
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ProductTemplateFilterSet"/> class.
	/// </summary>
	/// <param name="id">ProductTemplate Id.</param>
	public ProductTemplateFilterSet(Guid id) : base(id)
	{ }

	/// <summary>
	/// Initializes a new instance of the <see cref="ProductTemplateFilterSet"/> class.
	/// </summary>
	/// <param name="productTemplateOids">ProductTemplate Id.</param>
	public ProductTemplateFilterSet(IEnumerable<Guid> productTemplateOids) : base(productTemplateOids)
	{ }
}
