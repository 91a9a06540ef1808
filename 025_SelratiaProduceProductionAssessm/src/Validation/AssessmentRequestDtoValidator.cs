/*
 * Checks an assessment request before it is used. It rejects a blank sequence id and any fixed
 * ingredient SKU that is missing from the sample recipe.
 */
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Domain.Exceptions;

namespace Selratia.Produce.ProductionAssessment.Client.Validation;

public sealed class AssessmentRequestDtoValidator : IAssessmentRequestDtoValidator
{
    public void Validate(AssessmentRequestDto assessmentRequestDto)
    {
        // The request, its Identifier and Sequence must be non-null. A null, empty or
        // whitespace-only id throws, reporting the job id instead.
        if (string.IsNullOrWhiteSpace(assessmentRequestDto.Identifier.Sequence.Id))
        {
            throw new MissingSampleIdException(assessmentRequestDto.Identifier.Job.Id);
        }

        var fixedSkus = assessmentRequestDto.CorrectionSettings?.FixedIngredientSkus;
        if (fixedSkus is null || fixedSkus.Length == 0)
        {
            return;
        }

        // A null recipe counts as empty, so any fixed SKU then fails. For example, fixed ["K1"]
        // with recipe SKUs ["K2"] throws for "K1". The first missing SKU stops the loop.
        var skus = (assessmentRequestDto.PhysicalSample.OptionalSampleRecipe ?? Array.Empty<IngredientDto>())
            .Select(i => i.Sku)
            .ToHashSet();

        foreach (var sku in fixedSkus)
        {
            if (!skus.Contains(sku))
            {
                throw new InvalidFixedIngredientsException(sku);
            }
        }
    }
}
