using Selratia.Compute.Attributes.Entities.Core;
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Dtos;
using System.Linq;

namespace Selratia.Compute.Attributes.Entities.Evaluators;

/// <summary>
/// Provides functionality for attribute evaluation.
/// </summary>
public abstract class EvaluatorBase
{
    /// <summary>
    /// Creates an instance of <see cref="AttributeDouble"/> containing the given value, attribute type, evaluation index, and result status.
    /// </summary>
    /// <param name="value">The double value.</param>
    /// <param name="attributeTypeCore">The attribute type associated with the value.</param>
    /// <param name="limitToleranceDto">The limit tolerance.</param>
    /// <returns>An instance of <see cref="AttributeDouble"/> containing the given values.</returns>
    protected AttributeDouble CreateDouble(double? value, AttributeTypeCore attributeTypeCore, LimitToleranceDto? limitToleranceDto)
    {
        // The index is computed first because the pass or fail flag is derived from it.
        int? index = EvaluateIndex(value, limitToleranceDto);
        return new AttributeDouble(value, attributeTypeCore, index, EvaluatePassed(index, limitToleranceDto?.PassedIndex));
    }

    /// <summary>
    /// Creates an instance of <see cref="AttributeInteger"/> containing the given value, attribute type, evaluation index, and result status.
    /// </summary>
    /// <param name="value">The integer value.</param>
    /// <param name="attributeTypeCore">The attribute type associated with the value.</param>
    /// <param name="limitToleranceDto">The limit tolerance.</param>
    /// <returns>An instance of <see cref="AttributeInteger"/> containing the given values.</returns>
    protected AttributeInteger CreateInteger(int? value, AttributeTypeCore attributeTypeCore, LimitToleranceDto? limitToleranceDto)
    {
        int? index = EvaluateIndex(value, limitToleranceDto);
        return new AttributeInteger(value, attributeTypeCore, index, EvaluatePassed(index, limitToleranceDto?.PassedIndex));
    }

    /// <summary>
    /// Creates an instance of <see cref="AttributeString"/> containing the given value, attribute type, evaluation index, and result status.
    /// </summary>
    /// <param name="value">The string value.</param>
    /// <param name="attributeTypeCore">The attribute type associated with the value.</param>
    /// <param name="limitToleranceDto">The limit tolerance.</param>
    /// <returns>An instance of <see cref="AttributeString"/> containing the given values.</returns>
    protected AttributeString CreateString(string? value, AttributeTypeCore attributeTypeCore, LimitToleranceDto? limitToleranceDto)
    {
        int? index = EvaluateIndex(value, limitToleranceDto);
        return new AttributeString(value, attributeTypeCore, index, EvaluatePassed(index, limitToleranceDto?.PassedIndex));
    }

    /// <summary>
    /// Returns the lowest evaluation index whose band contains the value, or null when there is no
    /// value, no tolerance, no bands, a non-numeric value, or no band matches.
    /// </summary>
    private int? EvaluateIndex(object? value, LimitToleranceDto? limitToleranceDto)
    {
        if (value == null || limitToleranceDto == null || limitToleranceDto.ToleranceValues.Count == 0)
        {
            return null;
        }

        double val;
        if (value is double dValue)
        {
            val = dValue;
        }
        else if (value is int iValue)
        {
            val = iValue;
        }
        else
        {
            // Strings are never graded, so CreateString always gets a null index and a null pass
            // or fail.
            return null;
        }

        if (double.IsNaN(val))
        {
            return null;
        }

        int? matchingIndex = null;
        // Bands are visited from highest index to lowest and each match overwrites the previous
        // one, so the lowest matching index wins. With bands 1 = [0, 1] and 2 = [0, 2], the value
        // 0.5 gives 1 and the value 1.5 gives 2.
        foreach (ToleranceValueDto item in limitToleranceDto.ToleranceValues.OrderByDescending(i => i.EvaluationIndex).ToArray())
        {
            // A NaN bound means that side is open; the comparisons are inclusive, so a value on a
            // bound is inside the band.
            if (double.IsNaN(item.Lower) || !(val < item.Lower))
            {
                if (double.IsNaN(item.Upper) || !(val > item.Upper))
                {
                    matchingIndex = item.EvaluationIndex;
                }
            }
        }

        return matchingIndex;
    }

    private bool? EvaluatePassed(int? index, int? passedIndex)
    {
        if (!index.HasValue || !passedIndex.HasValue)
        {
            return null;
        }

        // Indices at or below the pass index pass. With a pass index of 2, index 1 or 2 passes and
        // index 3 fails.
        return index!.Value <= passedIndex!.Value;
    }
}
