/*
 * Keeps exactly three shared container-type instances and converts each one both ways, to its
 * string id and to AssessmentContainerTypeEnum. The private constructor registers every instance
 * in two static lookup tables. The explicit conversions read those tables back and throw a plain
 * Exception for any value that was never registered.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

public class AssessmentContainerType
{
    /// <summary>
    /// Both tables must be declared above the instances. Static initializers run in textual order,
    /// and each constructor call below adds to these tables.
    /// </summary>
    private static readonly Dictionary<string, AssessmentContainerType> idDictionary = new();
    private static readonly Dictionary<AssessmentContainerTypeEnum, AssessmentContainerType> enumDictionary = new();

    public static readonly AssessmentContainerType ClassicalRecipe = new(AssessmentContainerTypeEnum.ClassicalRecipe, "ClassicalRecipe");
    public static readonly AssessmentContainerType ColorQualityJob = new(AssessmentContainerTypeEnum.ColorQualityJob, "ColorQualityJob");
    public static readonly AssessmentContainerType ClassicalStandard = new(AssessmentContainerTypeEnum.ClassicalStandard, "ClassicalStandard");

    private AssessmentContainerType(AssessmentContainerTypeEnum type, string id)
    {
        Type = type;
        Id = id;
        // A repeated id or enum value makes Add throw while the type initializes, which breaks
        // every later use of the class.
        idDictionary.Add(id, this);
        enumDictionary.Add(type, this);
    }

    private AssessmentContainerTypeEnum Type { get; }
    private string Id { get; }

    public static implicit operator string(AssessmentContainerType type) => type.Id;

    public static explicit operator AssessmentContainerType(string id) => FromId(id);

    private static AssessmentContainerType FromId(string id)
    {
        // The lookup uses the dictionary's default ordinal, case-sensitive comparison, so
        // "classicalrecipe" throws. A null id throws ArgumentNullException from TryGetValue.
        if (!idDictionary.TryGetValue(id, out var containerType))
            throw new Exception($"Invalid Assessment Container Type: '{id}'");

        return containerType;
    }

    /// <inheritdoc />
    public static implicit operator AssessmentContainerTypeEnum(AssessmentContainerType type) => type.Type;

    /// <inheritdoc />
    public static explicit operator AssessmentContainerType(AssessmentContainerTypeEnum containerType) => FromEnum(containerType);

    private static AssessmentContainerType FromEnum(AssessmentContainerTypeEnum containerType)
    {
        // AssessmentContainerTypeEnum.Sample has no instance here, so converting it lands in this
        // throw.
        if (!enumDictionary.TryGetValue(containerType, out var assessmentType))
            throw new Exception($"Invalid Assessment Container Type: '{containerType}'");

        return assessmentType;
    }
}
