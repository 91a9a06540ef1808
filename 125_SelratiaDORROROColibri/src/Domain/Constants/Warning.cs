/*
 * Defines numbered warnings that carry a priority. Each static instance registers itself in a
 * shared map so FromCode and AllWarnings can find it. Codes are limited to 0 through 1000, below
 * every Error code.
 */
using System;
using System.Collections.Generic;
using Selratia.DORRORO.Colibri.Domain.Interfaces;

namespace Selratia.DORRORO.Colibri.Domain.Constants;

public class Warning : IMessage
{
    /// <summary>
    /// Must precede the static instances, since initializers run in text order and the constructor
    /// adds to this map.
    /// </summary>
    private static readonly Dictionary<int, Warning> Dictionary = new Dictionary<int, Warning>();

    /// <summary>
    /// Only the code is range-checked, and priority accepts any int. A duplicate code makes Add
    /// throw during type initialization.
    /// </summary>
    private Warning(int code, int priority)
    {
        if (code is < 0 or > 1000)
        {
            throw new ArgumentException("Code for warnings has to be in range 0 to 1000, but was " + code);
        }

        Code = code;
        Priority = priority;

        Dictionary.Add(Code, this);
    }

    public int Code { get; }

    public int Priority { get; }

    public override string ToString()
    {
        return Code.ToString();
    }

    public static Warning? FromCode(int code)
    {
        return Dictionary.GetValueOrDefault(code);
    }

    public static IReadOnlyCollection<Warning> AllWarnings => Dictionary.Values;

    public static readonly Warning CouldNotCalculateAnyFirstShotRecipes = new(2, 90);
    public static readonly Warning LargeDeltaBetweenTargetAndSample = new(3, 30);
    public static readonly Warning CorrectionNotPossible = new(4, 80);
    public static readonly Warning DarkSubstrate = new(5, 20);
    public static readonly Warning NoRecipesFound = new(6, 70);
    public static readonly Warning ALotOfVarnishAdditionNeeded = new(7, 50);
    public static readonly Warning ThicknessTooLowChangeAniloxRoller = new(8, 60);
    public static readonly Warning Only6Flux = new(9, 110);
    public static readonly Warning LessThanThreePots = new(10, 115);
}
