/*
 * Chart delta types; -2 to 7 line up numerically with CQDELTA_TYPEEnum, and CMetric is implicitly
 * 8.
 */
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Produce.Cq.Entities.Constants;

public enum CieLabChartDeltaTypeEnum
{
    NONE = -2,
    UNKNOWN = -1,
    DeltaE = 0,
    DeltaECmc = 1,
    DeltaE94 = 2,
    DeltaE2000 = 3,
    Hunter = 4,
    FMC2 = 5,
    DeltaLab = 6,
    DeltaLch = 7,
    CMetric,
}
