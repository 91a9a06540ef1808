/*
 * Pairs optional substrate calibration data with an optional thickness value, so either one may be
 * null.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record SubstrateAndThicknessCalibrationDto
{
    public SubstrateCalibrationDto? SubstrateData { get; init; }
    public double? ThicknessValue { get; init; }
}
