/*
 * Builds the parameter DTO for a delta type, copying weighting values by position from kParams.
 * The number of entries read depends on the case: none, two, three or six.
 */
using Selratia.Compute.Abstractions.Common.Limits;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Controls
{
    public class KParamsMapper
    {
        public static ParametersDto ToDto(DELTA_TYPE deltaType, double[] kParams)
        {
            switch(deltaType)
            {
                case DELTA_TYPE.CIELab:
                    // CIELab, FMC2, Hunter and the default case never read kParams, so a null or
                    // short array is accepted for them.
                    return new CieLabParametersDto();
                case DELTA_TYPE.CMC:
                    // CMC reads indexes 0 and 1. An array shorter than a case needs throws
                    // IndexOutOfRangeException, and a null array throws for every case that reads
                    // it.
                    return new CmcParameterDto(kParams[0], kParams[1]);
                case DELTA_TYPE.E94:
                    return new E94ParametersDto(kParams[0],kParams[1],kParams[2]);
                case DELTA_TYPE.E2000:
                    return new E2000ParametersDto(kParams[0],kParams[1],kParams[2]);
                case DELTA_TYPE.FMC2:
                    return new Fmc2ParametersDto();
                case DELTA_TYPE.Hunter:
                    return new HunterParametersDto(); 
                case DELTA_TYPE.Lab:
                    // Lab and LCH both need at least six entries, passed in array order, indexes 0
                    // through 5.
                    return new LabParametersDto(kParams[0],kParams[1],kParams[2],kParams[3],kParams[4],kParams[5]);
                case DELTA_TYPE.LCH:
                    return new LchParametersDto(kParams[0],kParams[1],kParams[2],kParams[3],kParams[4],kParams[5]);
                default:
                    // Any delta type not listed, including Hunter-like variants outside these
                    // cases, falls back to the default DTO without reading kParams.
                    return new DefaultParametersDto(); 
            }
        }
    }
}
