using Selratia.Compute.Attributes.Abstractions;
using Selratia.Compute.Attributes.Abstractions.Interfaces.Metadata;
using Selratia.Framework.Entities.Result.Attributes;
using Selratia.Framework.Entities.Result.Attributes.Param;

namespace Selratia.Produce.Cq.Entities.Result.Parameters;

/// <summary>
/// Basic identity metadata for one ingredient group.
/// </summary>
/// <param name="IngredientGroupId">Ingredient group numeric identifier.</param>
/// <param name="Name">Ingredient group name.</param>
[ResultObject(ResultMessageIdentifier = "A9CE7454-1B9E-4CEB-BF28-260608F96F74",
	ComputeKeyContextProvider = typeof(CQIngredientGroup))]
public record CQIngredientGroup(
	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Produce.Cq.Entities.Common.Models.CQIngredientGroup.IngredientGroupId)}")]
	[ColibriParam(nameof(Produce.Cq.Entities.Common.Models.CQIngredientGroup.IngredientGroupId))]
	int IngredientGroupId,
	[ResultAttribute(PropertyPath = $"Object.{nameof(Produce.Cq.Entities.Common.Models.CQIngredientGroup.Name)}")]
	[ColibriParam(nameof(Produce.Cq.Entities.Common.Models.CQIngredientGroup.Name))]
	string? Name
);
