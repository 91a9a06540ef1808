/*
 * Immutable outcome of pushing standards: a success flag plus the excluded standards, where the
 * list is stored as passed, so later changes to the caller's list show through.
 */
using System.Collections.Generic;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

namespace Selratia.Domain.Tuples.ColorManager
{
    public class PushStandardsSuccessResult
    {
        public PushStandardsSuccessResult(bool pushSuccessful, List<FromColibriColorDto> excludedStandards)
        {
            PushSuccessful = pushSuccessful;
            ExcludedStandards = excludedStandards;
        }

        public bool PushSuccessful { get; }

        public List<FromColibriColorDto> ExcludedStandards { get; }
    }
}
