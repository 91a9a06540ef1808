/*
 * Checks a batch of incoming colors for repeated source names or SKUs and throws an exception
 * naming each repeat.
 */
using System.Text;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Services.Interfaces;

namespace Selratia.ColorHub.Services;

public class SelratiaColorValidatorService : ISelratiaColorValidatorService
{
    public void EnsureUniqueNames(IList<FromColibriColorDto> selratiaColors)
    {
        var sourceNames = new HashSet<string>(selratiaColors.Select(i => i.SourceName));
        // Equal counts mean no duplicates, so the method returns early. Otherwise every occurrence
        // after the first is listed, using case-sensitive matching, so names a, b, a, a list a
        // twice, each followed by a newline.
        if (sourceNames.Count == selratiaColors.Count) return;

        var sb = new StringBuilder();
        var visited = new HashSet<string>();
        foreach (var selratiaColor in selratiaColors)
        {
            var sourceName = selratiaColor.SourceName;
            if (visited.Contains(sourceName)) sb.Append(sourceName).Append('\n');
            visited.Add(sourceName);
        }

        throw new DuplicateShadeNamesInCollection(sb.ToString());
    }

    public void EnsureUniqueSkus(IList<FromColibriColorDto> selratiaColors)
    {
        // Null, empty or whitespace SKUs are skipped, so colors without a SKU never conflict;
        // matching is case-sensitive, and repeats are separated by a semicolon and a newline.
        var nonNullSkus = selratiaColors.Where(i => !string.IsNullOrWhiteSpace(i.Sku)).ToList();
        if (nonNullSkus.Count == 0) return;

        var sourceNames = new HashSet<string>(nonNullSkus.Select(i => i.Sku));
        if (sourceNames.Count == nonNullSkus.Count) return;

        var sb = new StringBuilder();
        var visited = new HashSet<string>();
        foreach (var selratiaColor in nonNullSkus)
        {
            var sourceName = selratiaColor.Sku;
            if (visited.Contains(sourceName)) sb.Append(sourceName).Append(";\n");
            visited.Add(sourceName);
        }

        throw new DuplicateShadeSkuException(sb.ToString());
    }
}
