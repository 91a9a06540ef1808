/*
 * Keeps four shared assessment-type instances and converts each one both ways, to its string id
 * and to AssessmentTypeEnum. The private constructor registers every instance in two static
 * tables. The explicit conversions look a value up in those tables and throw a plain Exception
 * when nothing was registered for it.
 */
namespace Selratia.Produce.ProductionAssessment.Domain.Enums
{
    /// <summary>
    /// The Assessment Class.
    /// </summary>
    public class AssessmentType
    {
        /// <summary>
        /// These tables must stay above the four instance fields. Static initializers run top to
        /// bottom, and the constructor writes into both tables.
        /// </summary>
        private static readonly Dictionary<string, AssessmentType> idDictionary = new();
        private static readonly Dictionary<AssessmentTypeEnum, AssessmentType> enumDictionary = new();

        public static readonly AssessmentType ColorimetricWithRecipe = new(AssessmentTypeEnum.ColorimetricWithRecipe, "ColorimetricWithRecipe");
        public static readonly AssessmentType VisualWithRecipe = new(AssessmentTypeEnum.VisualWithRecipe, "VisualWithRecipe");
        public static readonly AssessmentType StandardCreation = new(AssessmentTypeEnum.StandardCreation, "StandardCreation");
        public static readonly AssessmentType ColorimetricWithoutRecipe = new(AssessmentTypeEnum.ColorimetricWithoutRecipe, "ColorimetricWithoutRecipe");

        private AssessmentType(AssessmentTypeEnum assessmentType, string id)
        {
            Type = assessmentType;
            Id = id;
            // A duplicate id or enum value makes Add throw during type initialization.
            idDictionary.Add(id, this);
            enumDictionary.Add(assessmentType, this);
        }

        private string Id { get; }
        private AssessmentTypeEnum Type { get; }

        public static implicit operator string(AssessmentType type) => type.Id;

        public static explicit operator AssessmentType(string id) => FromId(id);

        private static AssessmentType FromId(string id)
        {
            // Matching is exact and case-sensitive, so "ColorimetricWithRecipe" succeeds and
            // "colorimetricwithrecipe" throws.
            if (!idDictionary.TryGetValue(id, out var containerType))
                throw new Exception($"Invalid Assessment Type: '{id}'");

            return containerType;
        }

        /// <inheritdoc />
        public static implicit operator AssessmentTypeEnum(AssessmentType type) => type.Type;

        /// <inheritdoc />
        public static explicit operator AssessmentType(AssessmentTypeEnum assessmentType) => FromEnum(assessmentType);

        private static AssessmentType FromEnum(AssessmentTypeEnum assessmentType)
        {
            // Only four of the enum's members are registered. A value such as
            // AssessmentTypeEnum.Batch therefore throws here.
            if (!enumDictionary.TryGetValue(assessmentType, out var type))
                throw new Exception($"Invalid Assessment Type: '{assessmentType}'");

            return type;
        }
    }
}
