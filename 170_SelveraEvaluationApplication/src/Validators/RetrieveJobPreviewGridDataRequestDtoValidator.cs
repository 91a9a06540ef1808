using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Application.Validators.Interfaces;
using FluentValidation;

namespace Selvera.Evaluation.Application.Validators;

/// <summary>
/// Validates a <see cref="RetrieveJobPreviewGridDataRequestDto"/>.
/// </summary>
/// <remarks>
/// <list type="bullet">
///   <item>Pagination details and display attributes must be supplied.</item>
///   <item>The page size is optional: null means "no page size limit"; a
///         supplied value must be greater than zero.</item>
/// </list>
/// </remarks>
public class RetrieveJobPreviewGridDataRequestDtoValidator : AbstractValidator<RetrieveJobPreviewGridDataRequestDto>, IDtoValidator
{
    /// <summary>
    /// Rules on nested properties sit behind null guards so a missing PaginationDetails or
    /// DisplayAttributes reports its own message rather than throwing during evaluation.
    /// </summary>
    public RetrieveJobPreviewGridDataRequestDtoValidator()
    {
        RuleFor(r => r.PaginationDetails)
            .NotNull()
            .WithMessage("Pagination details must be provided.");

        // PageSize is read only inside this block, where PaginationDetails is known non-null,
        // which justifies the null-forgiving operator.
        When(r => r.PaginationDetails != null, () =>
        {
            RuleFor(r => r.PaginationDetails!.PageSize)
                .GreaterThan(0)
                .When(r => r.PaginationDetails!.PageSize != null)
                .WithMessage("Page size must be greater than zero when provided.");
        });

        // NotEmpty alone also rejects null; the separate NotNull gives null its own message, so a
        // null list may report both.
        RuleFor(r => r.DisplayAttributes)
            .NotNull()
            .WithMessage("Display attributes must be provided.")
            .NotEmpty()
            .WithMessage("At least one display attribute must be provided.");

        // Each attribute must be recognised by AttributeMapper; a single unknown entry fails the
        // request.
        RuleForEach(r => r.DisplayAttributes)
            .Must(AttributeMapper.IsDefinedAttribute)
            .When(r => r.DisplayAttributes != null)
            .WithMessage("Display attribute is not a recognized attribute.");
    }
}
