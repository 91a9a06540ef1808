/*
 * Defines a fixed set of error codes, each wrapping a string value, and keeps a registry from
 * value to code so a message string can be mapped back to its code. Each code registers itself
 * when constructed, and unknown strings fall back to BD0.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class ErrorCode
{
    /// <summary>
    /// The private constructor means only the static fields below create instances, and
    /// Dictionary.Add throws if two codes share a value.
    /// </summary>
    private ErrorCode(string message)
    {
        Value = message;
        Dictionary.Add(Value, this);
    }
    public string   Value { get; }

    /// <summary>
    /// This must stay declared above the code fields: static initializers run in textual order, and
    /// each code's constructor adds itself to this dictionary, which would still be null if
    /// declared later.
    /// </summary>
    private static readonly Dictionary<string, ErrorCode> Dictionary = new();

    public static readonly ErrorCode    BD0  = new("BD:Unknown-error");
    public static readonly ErrorCode    BD1  = new("BD:Cant-add-brand-to-sub-brand");
    public static readonly ErrorCode    BD2  = new("BD:Duplicated-key-in-db");
    public static readonly ErrorCode    BD3  = new("BD:Mandatory-value-not-provided");
    public static readonly ErrorCode    BD4  = new("BD:Image-not-found-in-db");
    public static readonly ErrorCode    BD5  = new("BD:Invalid-status");
    public static readonly ErrorCode    BD6  = new("BD:BrandItem-not-found");
    public static readonly ErrorCode    BD7  = new("BD:Brand-not-found");
    public static readonly ErrorCode    BD8  = new("BD:Invalid-Guid-provided");
    public static readonly ErrorCode    BD9  = new("BD:Invalid-Image-Content-Type");
    public static readonly ErrorCode    BD10 = new("BD:Invalid-Image-Extension");
    public static readonly ErrorCode    BD12 = new("BD:Invalid-Image-Size");
    public static readonly ErrorCode    BD13 = new("BD:Maximum-images-limit-reached");
    public static readonly ErrorCode    BD14 = new("BD:Number-must-be-positive");
    public static readonly ErrorCode    BD15 = new("BD:Standard-not-found-in-db");
    public static readonly ErrorCode    BD16 = new("BD:Entity-Not-Found-In-Db");
    public static readonly ErrorCode    BD17 = new("BD:Duplicated-name-in-folder-in-db");
    public static readonly ErrorCode    BD18 = new("BD:Mismatch-Image-Extension-Content-Type");
    public static readonly ErrorCode    BD19 = new("BD:Duplicated-sub-brand-name-in-brand");
    public static readonly ErrorCode    BD20 = new("BD:Duplicated-brandItem-name-in-brand");
    public static readonly ErrorCode    BD21 = new("BD:tag-not-found");
    public static readonly ErrorCode    BD22 = new("BD:Image-Format-Not-Supported");

    public override string ToString()
    {
        return Value;
    }

    /// <summary>
    /// Looks up by the exact string value, not the field name; for example "BD:Brand-not-found"
    /// returns BD7, while "BD7" or any unknown text returns BD0.
    /// </summary>
    public static ErrorCode GetFromErrorMessageOrDefault(string errorMessage)
    {
        if (!Dictionary.TryGetValue(errorMessage, out var errorCode))
        {
            return BD0;
        }

        return errorCode;
    }
}
