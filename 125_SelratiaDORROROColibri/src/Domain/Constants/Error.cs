/*
 * Defines a closed set of numbered error codes. Each code is a static instance that registers
 * itself in a shared lookup when created, so FromCode can map an integer back to its instance.
 * Codes must exceed 1000, which keeps them apart from Warning codes in the range 0 to 1000.
 */
using System;
using System.Collections.Generic;

namespace Selratia.DORRORO.Colibri.Domain.Constants;
using Interfaces;

public class Error : IMessage
{
    /// <summary>
    /// Must stay declared before the static instances. Static initializers run in text order, so
    /// this map has to exist before the first constructor adds to it, or type initialization fails.
    /// </summary>
    private static readonly Dictionary<int, Error> Dictionary = new Dictionary<int, Error>();

    private Error(int code)
    {
        if (code < 1001)
        {
            throw new ArgumentException("Error code has to be greater than 1000, but was " + code);
        }

        Code = code;

        // A duplicate code makes Add throw, which aborts static initialization of the whole class.
        Dictionary.Add(Code, this);
    }

    public int Code { get; }


    /// <summary>
    /// Returns null for unregistered codes. For example, 1001 gives NoTarget but 1500 gives null.
    /// </summary>
    public static Error? FromCode(int code)
    {
        return Dictionary.TryGetValue(code, out Error? error) ? error : null;
    }


    public static readonly Error NoTarget = new Error(1001);
    public static readonly Error NoTrial = new Error(1002);
    public static readonly Error NoTemplateIdAndNoRecipeId = new Error(1003);
    public static readonly Error NoJobId = new Error(1004);
    public static readonly Error NoJobName = new Error(1005);
    public static readonly Error FileTypeNotColibriRequest = new Error(1006);
    public static readonly Error NoSubstrate = new Error(1007);
    public static readonly Error InvalidThicknessUnit = new Error(1008);
    public static readonly Error NumberOfRecipesOutsideAgreedLimit = new Error(1009);
    public static readonly Error UnknownDeltaType = new Error(1010);
    public static readonly Error NoSpectralValuesForSubstrate = new Error(1011);
    public static readonly Error NoSpectralValuesForTarget = new Error(1012);
    public static readonly Error NoSpectralValuesForTrial = new Error(1013);
    public static readonly Error IncompatibleSpectralDataInTargetOrTrialOrSubstrate = new Error(1014);

    public static readonly Error TemplateNotFound = new Error(2001);
    public static readonly Error RecipeNotFoundOnDatabase = new Error(2002);

    public static readonly Error FatalError = new Error(9999);
}
