/*
 * Implements IColordiffWrapperService by converting the application's DELTA_TYPE and raw k array
 * into compute-layer types. Each call is then passed to a ColorDiffWrapperService instance, with
 * no added logic. The static Colordiff class is not used here.
 */
using System.Collections.Generic;

using Selratia.Compute.Abstractions.Common.Limits;
using Selratia.Compute.Services.Limits;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Controls
{
    public class ColordiffWrapperService : IColordiffWrapperService
    {
        /// <summary>
        /// One instance per wrapper; with the singleton registration, every resolved service shares
        /// it.
        /// </summary>
        public ColorDiffWrapperService colorDiff = new();

        public void GetLimitHullForAAndB(DELTA_TYPE deltaType, double[] kParams, int steps, IColorCoordLabCh standard, double sampleL, double deltaE, out double[] plotA, out double[] plotB, out double[] plotSize, bool subtractStandard)
        {
            // The k array is mapped together with deltaType, and the standard is converted with
            // ToColorDiffLabChDto.
            var computeDeltaType = DeltaTypeMapper.ToComputeEnum(deltaType);
            var parameters = KParamsMapper.ToDto(deltaType, kParams);

            colorDiff.GetLimitHullForAAndB(computeDeltaType, parameters, steps, standard.ToColorDiffLabChDto(), sampleL, deltaE, out plotA, out plotB, out plotSize, subtractStandard);
        }

        public void GetLimitHullForL(DELTA_TYPE deltaType, double[] kParams, IColorCoordLabCh standard, out double[] plotL, double sampleA, double sampleB, double deltaE, bool subtractStandard)
        {
            var computeDeltaType = DeltaTypeMapper.ToComputeEnum(deltaType);
            var parameters = KParamsMapper.ToDto(deltaType, kParams);

            // subtractStandard is passed through unchanged, as in the other two methods.
            colorDiff.GetLimitHullForL(computeDeltaType, parameters, standard.ToColorDiffLabChDto(), out plotL, sampleA, sampleB, deltaE, subtractStandard);
        }

        public void GetLimitHullForLAndAAndB(DELTA_TYPE deltaType, double[] kParams, int steps, IColorCoordLabCh standard, double tolerance, out IList<double> plotL, out IList<double> plotA, out IList<double> plotB, bool subtractStandard)
        {
            var computeDeltaType = DeltaTypeMapper.ToComputeEnum(deltaType);
            var parameters = KParamsMapper.ToDto(deltaType, kParams);

            // The out lists come straight from the compute service, without copying.
            colorDiff.GetLimitHullForLAndAAndB(computeDeltaType, parameters, steps, standard.ToColorDiffLabChDto(), tolerance, out plotL, out plotA, out plotB, subtractStandard);
        }
    }
}
