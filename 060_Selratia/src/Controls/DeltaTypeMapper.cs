/*
 * Converts a persisted DELTA_TYPE into the compute DeltaTypeEnum by its integer value, rejecting
 * values outside the range -2 to 21.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System;

namespace Selratia.Controls
{
    public static class DeltaTypeMapper
    {
        private const int MinSupportedValue = -2;
        private const int MaxSupportedValue = 21;

        public static DeltaTypeEnum ToComputeEnum(DELTA_TYPE deltaType)
        {
            int value = (int)deltaType;
            if (value < MinSupportedValue || value > MaxSupportedValue)
            {
                throw new ArgumentOutOfRangeException(nameof(deltaType), deltaType, "Unsupported DELTA_TYPE value");
            }
            // The cast matches by numeric value only, not by name, so both enums must keep the
            // same numbering; for example, a value of 22 throws above.
            return (DeltaTypeEnum)value;
        }
    }
}
