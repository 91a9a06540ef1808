using Selratia.Compute.Attributes.Abstractions;
using Selratia.Compute.Attributes.Abstractions.Interfaces.Metadata;
using Selratia.Framework.Entities.Result.Attributes;
using Selratia.Framework.Entities.Result.Attributes.Param;

namespace Selratia.Produce.Cq.Entities.Result.Parameters;

/// <summary>
/// Wrapper around exclude list OID used by ingredient combi list search.
/// </summary>
/// <param name="ExcludeListOid">Exclude list OID.</param>
[ResultObject(ResultMessageIdentifier = "80F2AD89-C42D-4D62-B7E7-036DEC7A14B2",
	ComputeKeyContextProvider = typeof(CQIngredientCombiListData))]
public record CQIngredientCombiListData(
	[ResultAttribute(
		 RootPropertyPath = $"Object.{nameof(Produce.Cq.Entities.Common.Models.CQExcludeList.ExcludeListOid)}",
		 PropertyPath = $"Object.{nameof(Produce.Cq.Entities.Common.Models.CQIngredient.IngredientOid)}")]
	[ColibriParam(nameof(Produce.Cq.Entities.Common.Models.CQExcludeList.ExcludeListOid))]
	Guid ExcludeListOid
);
