/*
 * Pairs a pigment's guid and sort index with two RGB integer arrays.
 */
using System;

namespace Selratia.ScientificEngine.Abstractions
{
    public record PigmentColorDto(Guid guid, int sort_index, int[] rgb_w, int[] rgb_b);
}
