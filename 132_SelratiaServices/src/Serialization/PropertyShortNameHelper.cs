/*
 * Builds a short name from a property name: the first one or two letters of up to four words,
 * followed by the length of the name. Names of four chars or fewer are kept as they are.
 */
using System;
using System.Text.RegularExpressions;

namespace Selratia.Services.Serialization;

public class PropertyShortNameHelper
{
    /// <summary>
    /// Splits on capitals or digits, and each word keeps its capital plus one following lowercase
    /// letter or underscore; e.g. "CustomerName" gives "CuNa".
    /// </summary>
    private readonly Regex regex4 = new(
        "(?<firstWord>(?<firstWord2Letters>[A-Z0-9]{1}[a-z_]?)?([a-z_]*))(?<secondWord>(?<secondWord2Letters>[A-Z0-9]{1}[a-z_]?)?([a-z_]*))(?<thirdWord>(?<thirdWord2Letters>[A-Z0-9]{1}[a-z_]?)?([a-z_]*))(?<fourthWord>(?<fourthWord2Letters>[A-Z0-9]{1}[a-z_]?)?([a-z_]*))");

    /// <summary>
    /// Splits on underscores, and each part keeps its first one or two letters or digits; e.g.
    /// "first_second" gives "fise".
    /// </summary>
    private readonly Regex regex5 = new(
        @"((?<first>((?<firstWord2Letters>[A-Za-z0-9]{1,2})[A-Za-z0-9]*))([_]))?((?<second>((?<secondWord2Letters>[A-Za-z0-9]{1,2})[A-Za-z0-9]*))([_]))?((?<third>((?<thirdWord2Letters>[A-Za-z0-9]{1,2})[A-Za-z0-9]*))([_])?)((?<fourth>((?<fourthWord2Letters>[A-Za-z0-9]{1,2})[A-Za-z0-9]*))?)",
        RegexOptions.CultureInvariant,
        TimeSpan.FromSeconds(3));

    public string GetShortName(string longName)
    {
        var match = regex4.Match(longName);
        var groups = match.Groups;
        string oldShortName =
            groups["firstWord2Letters"].Value + 
            groups["secondWord2Letters"].Value +
            groups["thirdWord2Letters"].Value + 
            groups["fourthWord2Letters"].Value;

        match = regex5.Match(longName);
        groups = match.Groups;
        string shortName =
            groups["firstWord2Letters"].Value +
            groups["secondWord2Letters"].Value +
            groups["thirdWord2Letters"].Value +
            groups["fourthWord2Letters"].Value;

        string returnValue;

        if (longName.Length <= 4)
        {
            returnValue = longName;
        }
        else if (longName.Contains("_"))
        {
            // The full length is appended to the letters; e.g. "first_second" gives "fise12" and
            // "CustomerName" gives "CuNa12".
            returnValue = shortName + longName.Length;
        }
        else
        {
            returnValue = oldShortName + longName.Length;
        }

        // Reached only for an empty longName; a null one has already thrown in Regex.Match.
        if (returnValue == "") throw new Exception();

        return returnValue;
    }
}
