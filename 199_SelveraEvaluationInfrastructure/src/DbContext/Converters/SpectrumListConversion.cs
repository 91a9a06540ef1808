/*
 * Stores a list of Spectrum values in one string column as compact JSON with exact-case property
 * names. CreateConverter gives EF Core a converter whose two lambdas call Serialize and
 * Deserialize.
 */
using System.Text.Json;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Selvera.Evaluation.Infrastructure.DbContext.Converters;

public static class SpectrumListConversion
{
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        PropertyNameCaseInsensitive = false,
        WriteIndented = false
    };

    public static ValueConverter<IReadOnlyList<Spectrum>, string> CreateConverter()
    {
        return new NullTolerantConverter();
    }

    private static string Serialize(IReadOnlyList<Spectrum>? spectra)
    {
        return JsonSerializer.Serialize(spectra ?? Array.Empty<Spectrum>(), JsonOptions);
    }

    private static IReadOnlyList<Spectrum> Deserialize(string? json)
    {
        return string.IsNullOrWhiteSpace(json)
            ? new List<Spectrum>()
            : JsonSerializer.Deserialize<List<Spectrum>>(json, JsonOptions) ?? new List<Spectrum>();
    }

    private sealed class NullTolerantConverter : ValueConverter<IReadOnlyList<Spectrum>, string>
    {
        public NullTolerantConverter()
            : base(
                v => Serialize(v),
                v => Deserialize(v))
        {
        }

        /// <summary>
        /// EF Core then hands nulls to the converter as well: a null list is written as [], and a
        /// null or blank column reads back as an empty list, never null.
        /// </summary>
        public override bool ConvertsNulls => true;
    }
}
