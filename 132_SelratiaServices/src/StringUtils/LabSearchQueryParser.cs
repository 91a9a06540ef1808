/*
 * Extracts L, a and b values and at most one color-difference tolerance from a query such as
 * L=50a=10b=-5deltaE=2. Each value is the text between its own marker and the next one, parsed
 * with the caller's culture. The method returns true only when all three color values parse. The
 * tolerance goes to the out parameter matching its marker, and the other tolerance outputs stay
 * null.
 */
using System;
using System.Globalization;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;

namespace Selratia.Services.StringUtils;

/// <summary>
/// Parses Lab search query strings containing CIELAB color values.
/// </summary>
public class LabSearchQueryParser : ILabSearchQueryParser
{
    /// <summary>
    /// Markers are matched case-sensitively at their first occurrence. "deltaE=" is not contained
    /// in the two longer tolerance markers, so each tolerance marker is found independently.
    /// </summary>
    private const string MarkerL = "L=";
    private const string MarkerA = "a=";
    private const string MarkerB = "b=";
    private const string MarkerDeltaE = "deltaE=";
    private const string MarkerDeltaE00 = "deltaE00=";
    private const string MarkerDeltaECmc = "deltaECmc=";

    /// <inheritdoc />
    public bool TryParse(
        string query,
        CultureInfo cultureInfo,
        out double? cieL,
        out double? cieA,
        out double? cieB,
        out double? deltaE,
        out double? deltaE00,
        out double? deltaECmc
    )
    {
        Check.ArgumentNullCheck(cultureInfo, nameof(cultureInfo), nameof(TryParse));

        // The outputs are cleared first, so every false return leaves all six null.
        cieL = null;
        cieA = null;
        cieB = null;
        deltaE = null;
        deltaE00 = null;
        deltaECmc = null;

        if (string.IsNullOrWhiteSpace(query))
        {
            return false;
        }

        int indexL = query.IndexOf(MarkerL, StringComparison.InvariantCulture);
        int indexA = query.IndexOf(MarkerA, StringComparison.InvariantCulture);
        int indexB = query.IndexOf(MarkerB, StringComparison.InvariantCulture);

        if (indexL < 0 || indexA < 0 || indexB < 0)
        {
            return false;
        }

        int start = indexL + MarkerL.Length;
        int aStart = indexA + MarkerA.Length;
        int bStart = indexB + MarkerB.Length;
        // Rejects a marker at the very end of the query, where no value could follow it.
        if (start >= query.Length || aStart >= query.Length || bStart >= query.Length)
        {
            return false;
        }

        // Enforces the order L, a, b. For example, "a=1L=2b=3" fails because the a marker comes
        // before L's value.
        if (indexA < start || indexB < aStart)
        {
            return false;
        }

        // Parse L
        string lString = query.Substring(start, indexA - start);
        // NumberStyles.Any accepts signs, whitespace, group separators and currency symbols of the
        // given culture. L must also be non-negative, while a and b may be negative.
        if (!double.TryParse(lString, NumberStyles.Any, cultureInfo, out double lValue))
        {
            return false;
        }

        if (lValue < 0)
        {
            return false;
        }

        // Parse a
        string aString = query.Substring(indexA + MarkerA.Length, indexB - (indexA + MarkerA.Length));
        if (!double.TryParse(aString, NumberStyles.Any, cultureInfo, out double aValue))
        {
            return false;
        }

        // Parse b
        int indexDeltaE = query.IndexOf(MarkerDeltaE, StringComparison.InvariantCulture);
        int indexDeltaE00 = query.IndexOf(MarkerDeltaE00, StringComparison.InvariantCulture);
        int indexDeltaCMC = query.IndexOf(MarkerDeltaECmc, StringComparison.InvariantCulture);
        // Chooses the marker that ends b. It uses deltaE when neither deltaE00 nor deltaECmc
        // appears, and deltaE00 when neither deltaE nor deltaECmc appears; otherwise it uses
        // deltaECmc. If deltaE and deltaE00 both appear without deltaECmc, indexBend is -1, so b
        // runs to the end of the query including marker text and fails to parse.
        bool noDeltaCMC = indexDeltaE00 < 0 && indexDeltaCMC < 0;
        bool noDeltaCie76 = indexDeltaE < 0 && indexDeltaCMC < 0;

        int indexBend;
        if (noDeltaCMC)
        {
            indexBend = indexDeltaE;
        }
        else if (noDeltaCie76)
        {
            indexBend = indexDeltaE00;
        }
        else
        {
            indexBend = indexDeltaCMC;
        }

        // Trace for L=50a=10b=-5deltaE=2: b's value starts at 10 and deltaE= sits at 12, so
        // bLength is 2 and b reads -5. A negative length means the tolerance marker comes before
        // b.
        int bLength = indexBend < 0 ? query.Length - (indexB + MarkerB.Length) : indexBend - (indexB + MarkerB.Length);
        if (bLength < 0)
        {
            return false;
        }

        var bString = query.Substring(indexB + MarkerB.Length, bLength);

        if (!double.TryParse(bString, NumberStyles.Any, cultureInfo, out double bValue))
        {
            return false;
        }

        // With no tolerance marker, only the three color values are set.
        if (indexBend < 0)
        {
            cieL = lValue;
            cieA = aValue;
            cieB = bValue;
            return true;
        }

        // Parse deltaE
        int markerDeltaALength;
        if (noDeltaCMC)
        {
            markerDeltaALength = MarkerDeltaE.Length;
        }
        else if (noDeltaCie76)
        {
            markerDeltaALength = MarkerDeltaE00.Length;
        }
        else
        {
            markerDeltaALength = MarkerDeltaECmc.Length;
        }

        int deltaEStart = indexBend + markerDeltaALength;
        if (deltaEStart >= query.Length)
        {
            return false;
        }

        // The tolerance takes the rest of the query. In the trace it starts at 19, reads 2, and
        // must be non-negative.
        string deltaEString = query.Substring(deltaEStart, query.Length - deltaEStart);
        if (!double.TryParse(deltaEString, NumberStyles.Any, cultureInfo, out double deltaEValue))
        {
            return false;
        }

        if (deltaEValue < 0)
        {
            return false;
        }

        cieL = lValue;
        cieA = aValue;
        cieB = bValue;

        // The same three-way choice used for indexBend routes the value to deltaE, deltaE00 or
        // deltaECmc.
        if (noDeltaCMC)
        {
            deltaE = deltaEValue;
        }
        else if (noDeltaCie76)
        {
            deltaE00 = deltaEValue;
        }
        else
        {
            deltaECmc = deltaEValue;
        }

        return true;
    }
}
