using System;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.StringUtils;

public class NumberToLetterConverter : INumberToLetterConverter
{
    /// <summary>
    /// Converts a 0-based index to spreadsheet-style column letters: 0 gives A, 25 gives Z, 26
    /// gives AA. Negative input gives an empty string.
    /// </summary>
    public string Convert(int number)
    {
        // Makes it 1 indexed for more readability of the parameter, 1 would be A, 2 B, 27 AA,...
        number++;

        var result = "";
        while (number > 0)
        {
            // Get current unit value
            int unit = (number - 1) % 26;
            // This is bijective base 26 with no zero digit, so 27 (after the increment) gives "AA"
            // rather than "BA".
            var currentLetter = (char)(unit + 'A');
            result = currentLetter + result;

            // Step to the next unit, by subtracting the current unit and dividing by 26.
            number = (number - (unit + 1)) / 26;
        }

        return result;
    }
}
