/*
 * Turns a colour-difference tolerance type identifier into a delta formula and a fixed parameter
 * set, or into nothing when the type has none. The identifier is compared against known attribute
 * identifiers in a fixed order, and the first match wins.
 */
using Selratia.Compute.Abstractions.Common.Limits;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Compute.Attributes.Abstractions.Enums;
using System;

namespace Selvera.Evaluation.Application.Mappers;

public static class ColorDifferenceToleranceTypeMapper
{
    public static bool IsDeltaL(Guid toleranceType) => toleranceType == AttributeTypeCore.DeltaL.AttributeOid;
    /// <summary>
    /// Each supported identifier gets a new parameter object built from constant arguments. The
    /// result is a nullable tuple, so callers must check for null before using the delta type or
    /// the parameters.
    /// </summary>
    public static (DeltaTypeEnum DeltaType, ParametersDto Parameters)? ToHullParameters(Guid toleranceType)
    {
        if (toleranceType == AttributeTypeCore.DeltaE.AttributeOid)
        {
            return (DeltaTypeEnum.CieLab, new CieLabParametersDto());
        }

        if (toleranceType == AttributeTypeCore.DeltaECmc.AttributeOid)
        {
            return (DeltaTypeEnum.CMC, new CmcParameterDto(2, 1));
        }

        if (toleranceType == AttributeTypeCore.DeltaE2000DeltaE.AttributeOid)
        {
            return (DeltaTypeEnum.E2000, new E2000ParametersDto(1, 1, 1));
        }

        if (toleranceType == AttributeTypeCore.DeltaE94DeltaE.AttributeOid)
        {
            return (DeltaTypeEnum.E94, new E94ParametersDto(1, 1, 1));
        }

        // Any identifier not listed above ends here, including the DeltaL identifier that IsDeltaL
        // tests for, so it yields no hull parameters.
        return null;
    }
}
