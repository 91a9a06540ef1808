/*
 * Pairs a property value with its read-only type definition and checks the value's length against
 * the type's MinValue and MaxValue. IsStringLengthValid combines both bound checks, and each check
 * first asks MustCheckStringLength whether the data type is text-like.
 */
namespace Selratia.CustomProperties.Abstractions.PublishedLanguage;

public class CustomPropertyReadWriteModel
{
    public CustomPropertyReadWriteModel(CustomPropertyTypeReadOnlyModel type, string propertyValue)
    {
        Type = type;
        PropertyValue = propertyValue;
    }

    public CustomPropertyTypeReadOnlyModel Type { get; }
    public string PropertyValue { get; set; }

    public bool IsStringLengthValid()
    {
        return !IsValueTooShort() && !IsValueTooLong();
    }

    public bool IsValueTooShort()
    {
        // A MinValue that fails to parse as an int skips the check. For example, MinValue "3" with
        // value "ab" gives 2 < 3, so the value is too short.
        return MustCheckStringLength() && int.TryParse(Type.MinValue, out var minLength) && PropertyValue.Length < minLength;
    }

    public bool IsValueTooLong()
    {
        return MustCheckStringLength() && int.TryParse(Type.MaxValue, out var maxLength) && PropertyValue.Length > maxLength;
    }

    private bool MustCheckStringLength()
    {
        // Undefined, or any value not listed, falls to the default arm and throws
        // ArgumentOutOfRangeException, so every length check throws for it.
        return Type.DataType switch
        {
            CustomPropertyDataTypeEnum.String or CustomPropertyDataTypeEnum.ReadOnlyString or CustomPropertyDataTypeEnum.Text => true,
            CustomPropertyDataTypeEnum.Integer or CustomPropertyDataTypeEnum.Real or CustomPropertyDataTypeEnum.Date or CustomPropertyDataTypeEnum.Time or CustomPropertyDataTypeEnum.DateTime
                or CustomPropertyDataTypeEnum.Enum or CustomPropertyDataTypeEnum.Url or CustomPropertyDataTypeEnum.RadioEnum or CustomPropertyDataTypeEnum.Bool or CustomPropertyDataTypeEnum.File
                or CustomPropertyDataTypeEnum.LookupEnum => false,
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
