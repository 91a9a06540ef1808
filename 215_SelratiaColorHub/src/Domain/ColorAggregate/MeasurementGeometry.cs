/*
 * Provides one shared instance for each MeasurementGeometryEnum value, pairing the enum with a
 * default sequence index, and maps an enum value back to its instance. The constructor is private,
 * so the static fields below are the only instances the class creates. Since each enum value has
 * exactly one field, two references to the same geometry are the same object. The obsolete entries
 * still exist and still resolve through GetFromEnum, so stored values of those kinds keep mapping
 * to an instance.
 */
using System;

namespace Selratia.ColorHub.Domain.ColorAggregate
{
    public class MeasurementGeometry
    {
        /// <summary>
        /// Every predefined instance in this class is built with default sequence index 0.
        /// </summary>
        public static readonly MeasurementGeometry FortyfiveZero = new(
            typeEnum: MeasurementGeometryEnum.FortyfiveZero,
            defaultSequenceIndex: 0
        );

        public static readonly MeasurementGeometry D8Sci = new(
            typeEnum: MeasurementGeometryEnum.D8Sci,
            defaultSequenceIndex: 0
        );

        public static readonly MeasurementGeometry D8Sce = new(
            typeEnum: MeasurementGeometryEnum.D8Sce,
            defaultSequenceIndex: 0
        );

        /// <summary>
        /// The field is still created and returned by GetFromEnum for its enum value. The attribute
        /// only warns code that names the field directly and points it to the replacement field.
        /// </summary>
        [Obsolete($"Use '{nameof(MultiAngle3Circular)}' instead.")]
        public static readonly MeasurementGeometry Ma3CircularObsolete = new(
            typeEnum: MeasurementGeometryEnum.Ma3CircularObsolete,
            defaultSequenceIndex: 0
        );

        [Obsolete($"Use '{nameof(MultiAngle4Circular)}' instead.")]
        public static readonly MeasurementGeometry Ma4CircularObsolete = new(
            typeEnum: MeasurementGeometryEnum.Ma4CircularObsolete,
            defaultSequenceIndex: 0
        );

        [Obsolete($"Use '{nameof(MultiAngle5)}' instead.")]
        public static readonly MeasurementGeometry Ma5Obsolete = new(
            typeEnum: MeasurementGeometryEnum.Ma5Obsolete,
            defaultSequenceIndex: 0
        );

        [Obsolete($"Use '{nameof(MultiAngle6)}' instead.")]
        public static readonly MeasurementGeometry Ma6Obsolete = new(
            typeEnum: MeasurementGeometryEnum.Ma6Obsolete,
            defaultSequenceIndex: 0
        );

        public static readonly MeasurementGeometry Transmittance = new(
            typeEnum: MeasurementGeometryEnum.Transmittance,
            defaultSequenceIndex: 0
        );

        public static readonly MeasurementGeometry D8SciSce = new(
            typeEnum: MeasurementGeometryEnum.D8SciSce,
            defaultSequenceIndex: 0
        );

        public static readonly MeasurementGeometry MultiAngle3Circular = new(
            typeEnum: MeasurementGeometryEnum.MultiAngle3Circular,
            defaultSequenceIndex: 0
        );

        public static readonly MeasurementGeometry MultiAngle4Circular = new(
            typeEnum: MeasurementGeometryEnum.MultiAngle4Circular,
            defaultSequenceIndex: 0
        );

        public static readonly MeasurementGeometry MultiAngle5 = new(
            typeEnum: MeasurementGeometryEnum.MultiAngle5,
            defaultSequenceIndex: 0
        );

        public static readonly MeasurementGeometry MultiAngle6 = new(
            typeEnum: MeasurementGeometryEnum.MultiAngle6,
            defaultSequenceIndex: 0
        );

        /// <summary>
        /// The enum value this instance stands for; GetFromEnum maps it back to this same instance.
        /// </summary>
        public readonly MeasurementGeometryEnum TypeEnum;
        /// <summary>
        /// Fixed at construction; it is 0 for every predefined instance.
        /// </summary>
        public readonly int DefaultSequenceIndex;

        /// <summary>
        /// Private, so no instances exist beyond the static fields, and callers get instances only
        /// through those fields or GetFromEnum.
        /// </summary>
        private MeasurementGeometry(MeasurementGeometryEnum typeEnum, int defaultSequenceIndex)
        {
            this.TypeEnum = typeEnum;
            this.DefaultSequenceIndex = defaultSequenceIndex;
        }

        /// <summary>
        /// Returns the shared instance for the given value; for example,
        /// MeasurementGeometryEnum.D8Sci yields MeasurementGeometry.D8Sci. Any value without an arm
        /// here, including an undefined integer cast to the enum, throws
        /// ArgumentOutOfRangeException naming the parameter and carrying the offending value.
        /// </summary>
        public static MeasurementGeometry GetFromEnum(MeasurementGeometryEnum measurementGeometryEnum)
        {
            return measurementGeometryEnum switch
            {
                MeasurementGeometryEnum.FortyfiveZero => MeasurementGeometry.FortyfiveZero,
                MeasurementGeometryEnum.D8Sci => MeasurementGeometry.D8Sci,
                MeasurementGeometryEnum.D8Sce => MeasurementGeometry.D8Sce,
                MeasurementGeometryEnum.Ma3CircularObsolete => MeasurementGeometry.Ma3CircularObsolete,
                MeasurementGeometryEnum.Ma4CircularObsolete => MeasurementGeometry.Ma4CircularObsolete,
                MeasurementGeometryEnum.Ma5Obsolete => MeasurementGeometry.Ma5Obsolete,
                MeasurementGeometryEnum.Ma6Obsolete => MeasurementGeometry.Ma6Obsolete,
                MeasurementGeometryEnum.Transmittance => MeasurementGeometry.Transmittance,
                MeasurementGeometryEnum.D8SciSce => MeasurementGeometry.D8SciSce,
                MeasurementGeometryEnum.MultiAngle3Circular => MeasurementGeometry.MultiAngle3Circular,
                MeasurementGeometryEnum.MultiAngle4Circular => MeasurementGeometry.MultiAngle4Circular,
                MeasurementGeometryEnum.MultiAngle5 => MeasurementGeometry.MultiAngle5,
                MeasurementGeometryEnum.MultiAngle6 => MeasurementGeometry.MultiAngle6,

                _ => throw new ArgumentOutOfRangeException(nameof(measurementGeometryEnum), measurementGeometryEnum, null),
            };
        }
    }
}
